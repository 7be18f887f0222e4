// Stand-in for Azure's Face service client (Microsoft.Azure.CognitiveServices.Vision.Face), whose service can't be had.
// It keeps the members its callers use. Its detect call finds the face in the photo it is given, on the plain
// background of a studio portrait: the subject is what differs from the colour of the photo's top corners, the face is
// the width of the subject just below the top of the head, and the landmarks are placed in the face as a face holds
// them. A photo with no subject has no face.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Azure.CognitiveServices.Vision.Face
{
    using Microsoft.Azure.CognitiveServices.Vision.Face.Models;

    public class ApiKeyServiceClientCredentials
    {
        public ApiKeyServiceClientCredentials(string subscriptionKey) { }
    }

    public interface IFaceClient
    {
        string Endpoint { get; set; }
        IFaceOperations Face { get; }
    }

    public interface IFaceOperations
    {
        Task<IList<DetectedFace>> DetectWithStreamAsync(Stream image, bool? returnFaceId = true, bool? returnFaceLandmarks = false,
            string recognitionModel = null, bool? returnRecognitionModel = false, string detectionModel = null, int? faceIdTimeToLive = null);
    }

    public class FaceClient : IFaceClient, IFaceOperations
    {
        public FaceClient(ApiKeyServiceClientCredentials credentials) { }

        public string Endpoint { get; set; }
        public IFaceOperations Face { get { return this; } }

        public Task<IList<DetectedFace>> DetectWithStreamAsync(Stream image, bool? returnFaceId = true, bool? returnFaceLandmarks = false,
            string recognitionModel = null, bool? returnRecognitionModel = false, string detectionModel = null, int? faceIdTimeToLive = null)
        {
            IList<DetectedFace> faces = new List<DetectedFace>();
            using (Bitmap photo = new Bitmap(image))
            {
                Rectangle? face = findFace(photo);
                if (face != null) faces.Add(new DetectedFace(face.Value, returnFaceLandmarks == true));
            }
            return Task.FromResult(faces);
        }

        static bool isSubject(Color pixel, Color background)
        {
            return Math.Abs(pixel.R - background.R) + Math.Abs(pixel.G - background.G) + Math.Abs(pixel.B - background.B) > 90;
        }

        static Rectangle? findFace(Bitmap photo)
        {
            int step = Math.Max(1, photo.Width / 200);
            Color corner1 = photo.GetPixel(0, 0), corner2 = photo.GetPixel(photo.Width - 1, 0);
            Color background = Color.FromArgb((corner1.R + corner2.R) / 2, (corner1.G + corner2.G) / 2, (corner1.B + corner2.B) / 2);
            // Top of the head: the first row with some subject in it.
            int top = -1;
            for (int y = 0; y < photo.Height && top < 0; y += step)
                for (int x = 0; x < photo.Width; x += step)
                    if (isSubject(photo.GetPixel(x, y), background)) { top = y; break; }
            if (top < 0) return null;
            // The face's width: the subject's width a little below the top of the head.
            int row = Math.Min(photo.Height - 1, top + photo.Height / 10);
            int left = -1, right = -1;
            for (int x = 0; x < photo.Width; x += step)
                if (isSubject(photo.GetPixel(x, row), background)) { if (left < 0) left = x; right = x; }
            if (left < 0 || right - left < 4 * step) return null;
            int width = right - left, height = width * 13 / 10;
            return new Rectangle(left, top + height / 10, width, Math.Min(height, photo.Height - top - height / 10));
        }
    }

    public class APIErrorException : Exception
    {
    }
}

namespace Microsoft.Azure.CognitiveServices.Vision.Face.Models
{
    public class Coordinate
    {
        public Coordinate() { }
        public Coordinate(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class FaceRectangle
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
    }

    public class FaceLandmarks
    {
        public Coordinate EyeLeftOuter { get; set; }
        public Coordinate EyeRightOuter { get; set; }
        public Coordinate NoseTip { get; set; }
        public Coordinate UnderLipBottom { get; set; }
    }

    public class DetectedFace
    {
        public DetectedFace() { }

        /// <summary>A face in the rectangle, its landmarks where a face upright and facing the camera holds them.</summary>
        internal DetectedFace(System.Drawing.Rectangle face, bool withLandmarks)
        {
            FaceRectangle = new FaceRectangle { Left = face.Left, Top = face.Top, Width = face.Width, Height = face.Height };
            if (!withLandmarks) return;
            Func<double, double, Coordinate> at = (x, y) => new Coordinate(face.Left + x * face.Width, face.Top + y * face.Height);
            FaceLandmarks = new FaceLandmarks
            {
                EyeLeftOuter = at(0.2, 0.4),
                EyeRightOuter = at(0.8, 0.4),
                NoseTip = at(0.5, 0.6),
                UnderLipBottom = at(0.5, 0.8)
            };
        }

        public FaceRectangle FaceRectangle { get; set; }
        public FaceLandmarks FaceLandmarks { get; set; }
    }
}
