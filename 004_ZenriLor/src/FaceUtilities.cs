using Microsoft.Azure.CognitiveServices.Vision.Face;
using Microsoft.Azure.CognitiveServices.Vision.Face.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace ZenriLor
{
	/// <summary>
	/// Graphics has no DrawRectangle overload taking a RectangleF, so this one passes the four
	/// float parts on.
	/// </summary>
	public static class Extensions
	{
		public static void DrawRectangle( this Graphics gr, Pen pen, RectangleF rect )
		{
			gr.DrawRectangle( pen, rect.X, rect.Y, rect.Width, rect.Height );
		}
		public static void DrawBox( this Graphics gr, Brush brush, Pen pen, PointF center, float radius )
		{
			// The square has side 2 * radius and is centred on center, e.g. center (10,10) and
			// radius 3 give (7,7,6,6). It is filled first so the outline stays on top.
			var box = new RectangleF( center.X - radius, center.Y - radius, 2 * radius, 2 * radius );
			gr.FillRectangle( brush, box );
			Extensions.DrawRectangle( gr, pen, box );
		}
	}

	class FaceUtilities
	{
		internal static string subscriptionKey = "<face-subscription-key>";
		private static string URL = "https://face-resource.example";
		private static UriBuilder uri = new UriBuilder(URL);
		private static string faceEndpoint = "https://face-resource.example";
		/// <summary>
		/// The endpoint is only set in the FaceUtilities constructor, so one instance must be built
		/// before any static method uses faceClient.
		/// </summary>
		internal static readonly IFaceClient faceClient = new FaceClient(
			new ApiKeyServiceClientCredentials(subscriptionKey))
		{
		};

		public FaceUtilities( )
		{

			// The |= adds TLS 1.1 and 1.2 to the protocols already enabled, for the whole process,
			// without removing any.
			ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
			if (Uri.IsWellFormedUriString( faceEndpoint, UriKind.Absolute ))
			{
				faceClient.Endpoint = faceEndpoint;
			}
			else
			{
				MessageBox.Show( faceEndpoint, "Invalid URI", MessageBoxButtons.OK, MessageBoxIcon.Error );
				// This ends the whole process, with exit code 0.
				System.Environment.Exit( 0 );
			}
		}
		/// <summary>
		/// Returns the faces only when the image passes validateImage. Otherwise the original is
		/// copied to rejectDirectory and null is returned. The copy is skipped when a file of that
		/// name is already there, so File.Copy never overwrites or throws on a duplicate.
		/// </summary>
		public static async Task<IList<DetectedFace>> returnFace( String imageFilePath, IFaceClient face_Client, string rejectDirectory )
		{
			string imageName = Path.GetFileName(imageFilePath);
			IList<DetectedFace> faceList = await detectFaces(imageFilePath, face_Client);
			Tuple<bool, IList<DetectedFace>> valid = await validateImage(faceList, imageFilePath, face_Client);
			if (valid.Item1 == true)
			{
				return valid.Item2;
			}
			else
			{
				if (!File.Exists(Path.Combine(rejectDirectory, imageName)))
				{
					File.Copy(imageFilePath, Path.Combine(rejectDirectory, imageName));
				}
				return null;
			}
		}
		/// <summary>
		/// Files over 4,000,000 bytes are scaled down and sent as temp.Jpeg in the same folder,
		/// which each large file overwrites. For example, 8,000,000 bytes gives 50 percent per
		/// side, and 6,000,000 gives 66.67, rounded up to 67. If resizing fails, the original is
		/// sent. Coordinates in the result are in the pixels of the original image.
		/// </summary>
		private static async Task<IList<DetectedFace>> detectFaces( String imagePath, IFaceClient face_Client )
		{
			long fileLength = new FileInfo( imagePath ).Length;
			double sentScale = 1;
			if (fileLength > 4000000)
			{
				Double percentScale =
					4000000.0 / fileLength * 100.0;
				if (resizeImage( imagePath, Path.Combine( Path.GetDirectoryName( imagePath ), "temp.Jpeg" ), ImageFormat.Jpeg, ( int ) Math.Ceiling(percentScale) ))
				{
					imagePath = Path.Combine( Path.GetDirectoryName( imagePath ), "temp.Jpeg" );
					sentScale = Math.Ceiling(percentScale) * 0.01;
				}
			}
			IList<DetectedFace> faceList;
			try
			{
				//THIS IS WHAT CALLS THE COGNITIVE SERVICE
				using (Stream imageFileStream = File.OpenRead( imagePath ))
				{
					// The two trues ask for face ids and landmarks. The eye, nose and lip checks
					// need the landmarks. The time to live of 86400 seconds is 24 hours.
					faceList =
						await face_Client.Face.DetectWithStreamAsync(
							imageFileStream, true, true,
							recognitionModel: "recognition_04",
							returnRecognitionModel: false,
							detectionModel: "detection_03",
							faceIdTimeToLive: 86400);
					imageFileStream.Close();
				}
			}
			catch (APIErrorException f)
			{
				MessageBox.Show(f.Message);
				// An empty list makes validateImage reject the image, so a service error sends the
				// photo to the reject folder.
				return new List<DetectedFace>();
			}

			catch (Exception e)
			{
				MessageBox.Show(e.Message, "Error");
				return new List<DetectedFace>();
			}
			// The coordinates go back to the pixels of the original photo, where the callers use them
			if (sentScale != 1)
			{
				foreach (DetectedFace detected in faceList)
				{
					detected.FaceRectangle.Left = (int)(detected.FaceRectangle.Left / sentScale);
					detected.FaceRectangle.Top = (int)(detected.FaceRectangle.Top / sentScale);
					detected.FaceRectangle.Width = (int)(detected.FaceRectangle.Width / sentScale);
					detected.FaceRectangle.Height = (int)(detected.FaceRectangle.Height / sentScale);
					foreach (Coordinate point in new[] { detected.FaceLandmarks.EyeLeftOuter, detected.FaceLandmarks.EyeRightOuter, detected.FaceLandmarks.NoseTip, detected.FaceLandmarks.UnderLipBottom })
					{
						point.X /= sentScale;
						point.Y /= sentScale;
					}
				}
			}
			return faceList;
		}

		private static double getHeadSize( DetectedFace face )
		{
			return face.FaceRectangle.Height;
		}
		/// <summary>
		/// Midpoint of the outer eye corners, e.g. (100,200) and (180,210) give (140,205).
		/// </summary>
		private static Coordinate getEyeCenter( DetectedFace face )
		{
			Coordinate eyeCenter = new Coordinate();
			eyeCenter.X = face.FaceLandmarks.EyeLeftOuter.X +
						(face.FaceLandmarks.EyeRightOuter.X -
						face.FaceLandmarks.EyeLeftOuter.X) / 2;
			eyeCenter.Y = face.FaceLandmarks.EyeLeftOuter.Y +
						(face.FaceLandmarks.EyeRightOuter.Y -
						face.FaceLandmarks.EyeLeftOuter.Y) / 2;
			return eyeCenter;
		}
		public static Rectangle constructCropRect( Image originalPhoto, DetectedFace Face, double faceScale )
		{
			//crop rect is around the most important part, the face, so it is always 
			//4x5 above the eyes.
			Coordinate eyeCenter = getEyeCenter(Face);
			int width = get4x5CropWidth( originalPhoto, eyeCenter );
			double maximumHeadSize = width * 1.25;
			// headSize is the face rectangle height divided by faceScale.
			int headSize = ( int ) ( getHeadSize( Face ) / faceScale );
			Coordinate newCenter;
			// The else branch below runs only when headSize equals maximumHeadSize exactly.
			if (headSize < maximumHeadSize)
			{
				//we are going to crop to the face, and that means that the crop will not be a 4x5
				//frame. Therefore, we will make headSize the height of the image, and we will
				//make the width 80 percent of the headSine. This will still looking aesthetically
				//appealing.
				int cropWidth = ( int ) ( headSize * 0.8 );
				Coordinate cornerOfCut1 = new Coordinate(
					Math.Abs(eyeCenter.X -
					cropWidth / 2),
				Math.Abs(eyeCenter.Y - cropWidth * 1.25 / 3));
				return new Rectangle( ( int ) cornerOfCut1.X,
						( int ) cornerOfCut1.Y - ( int ) ( maximumHeadSize * 0.05 ),
						cropWidth,
						( int ) Math.Floor( cropWidth * 1.25 ) );
			}
			else if (headSize > (width * 1.25))
			{
				double exactHeadSize = getHeadSize(Face) / faceScale;
				double cropWidth = exactHeadSize * 0.8;
				int x = ( int ) ( getEyeCenter( Face ).X - cropWidth / 2 );
				int y = ( int ) ( getEyeCenter( Face ).Y - exactHeadSize * 0.333 );
				return new Rectangle( x, y - ( int ) ( maximumHeadSize * 0.05 ), ( int ) cropWidth, ( int ) exactHeadSize );

			}
			else
			{
				newCenter = new Coordinate(
				Math.Abs(eyeCenter.X - width / 2),
				Math.Abs(eyeCenter.Y - width * 1.25 / 3));
				return new Rectangle( ( int ) newCenter.X, ( int ) newCenter.Y,
						width, ( int ) Math.Floor( width * 1.25 ) );
			}
		}
		/// <summary>
		/// The source is drawn shifted by -X,-Y, so only the part inside r lands on the new bitmap.
		/// </summary>
		private static Bitmap cropAtRect( Bitmap b, Rectangle r )
		{
			Bitmap nb = new Bitmap(r.Width, r.Height);
			using (Graphics g = Graphics.FromImage(nb))
				g.DrawImage(b, -r.X, -r.Y);
			return nb;
		}
		/// <summary>
		/// percent applies to each side, so 50 turns 4000x3000 into 2000x1500. Any failure returns
		/// false.
		/// </summary>
		private static bool resizeImage(String fileName, String imgFileName, ImageFormat format, int percent )
		{
			//This function is for images that are to large for the Azure detection Service.
			try
			{
				using (Image Imgs = Image.FromFile( fileName ))
				{
					double width = Imgs.Width * ( percent * 0.01 );
					double height = Imgs.Height * ( percent * 0.01 );
					Image destImage = new Bitmap( ( int ) width, ( int ) height, Imgs.PixelFormat );
					Graphics grPhoto = Graphics.FromImage( destImage );
					grPhoto.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
					grPhoto.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
					grPhoto.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
					System.Drawing.Rectangle to = new System.Drawing.Rectangle( 0, 0, ( int ) width, ( int ) height );
					grPhoto.DrawImage( Imgs, to );

					destImage.Save( imgFileName, format );
				}
				return true;
			}
			catch (Exception e)
			{
				return false;
			}

		}
		/// <summary>
		/// shortage is the larger of the eyes' distance from the vertical centre line and from the
		/// line a third of the way down. A far-off face can make the result zero or negative. For
		/// example, a 4000x3000 frame with shortage 240 gives 2400 - 2400 = 0.
		/// </summary>
		private static int get4x5CropWidth( Image originalPhoto, Coordinate eyesCenter )
		{
			//the maximum width is the closest edge to the eyes.
			int leftShortage = ( int ) Math.Abs(originalPhoto.Width / 2 - eyesCenter.X);
			int topShortage = ( int ) Math.Abs(originalPhoto.Height / 3.0 - eyesCenter.Y);
			int shortage;
			if (leftShortage > topShortage)
				shortage = leftShortage;
			else shortage = topShortage;

			//just to detect photos with full length space around the face.
			double ratio = ( double ) originalPhoto.Height / ( double ) originalPhoto.Width;
			if (ratio <= 1.0)
			{
				//Picture is at least as wide as it is tall, so the max width of the 4x5 photo
				//must be less or equal to 4/5 the hight
				return ( int ) Math.Floor((double)originalPhoto.Height * 0.8) - (shortage * 10);
			}
			else if (ratio > 1.0 && ratio < 1.25)
			{
				return ( int ) Math.Floor(originalPhoto.Height / 1.25) - (shortage * 10);
				//And the max width is determined by needing to chop of the bottom of the
				//frame so it it 4x5 ratio, which determines that the max 4x5 width is
				//The height divided by 1.25.
			}
			else
			{
				return originalPhoto.Width - (shortage * 2);
			}
		}

		/// <summary>
		/// Filters are extensions without the dot, e.g. "jpg". A file matched by two filters is
		/// listed twice. Any error shows a message and returns null.
		/// </summary>
		public static string[] GetFilesFrom(String searchFolder, string[] filters, bool isRecursive)
		{
			try
			{
				List<String> filesFound = new List<String>();
				var searchOption = isRecursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
				foreach (var filter in filters)
				{
					filesFound.AddRange(Directory.GetFiles(searchFolder, String.Format("*.{0}", filter), searchOption));
				}
				return filesFound.ToArray();
			}
			catch (Exception e)
			{
				MessageBox.Show( e.Message );
				return null;
			}
		}
		private static double getHeadtoFrameRatio( DetectedFace face, Image image )
		{
			return ( double ) face.FaceRectangle.Width / image.Width;
		}
		/// <summary>
		/// Returns null when cropArea does not lie inside the image. img itself is not changed.
		/// </summary>
		public static Image cropImage( Image img, Rectangle cropArea )
		{
			using (Bitmap bmpImage = new Bitmap(img))
			{
				try
				{
					Bitmap cropped = bmpImage.Clone(cropArea,
						bmpImage.PixelFormat);
					bmpImage.Dispose();
					return cropped;
				}
				catch
				{
					bmpImage.Dispose();
					return null;
				}
			}
		}

		private static async Task<Tuple<bool, IList<DetectedFace>>> validateImage( IList<DetectedFace> faceList, string imagePath, IFaceClient face_Client )
		{
			Image image;
			using (FileStream fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read))
			{
				// The image reads its stream for its lifetime: a copy in memory stays open
				var photoData = new MemoryStream();
				fs.CopyTo(photoData);
				image = Image.FromStream(photoData);
				fs.Close();
			}
			// No face means reject.
			if (faceList.Count == 0)
				return new Tuple<bool, IList<DetectedFace>>( false, null );

			DetectedFace face = faceList[0];

			// A single face in a landscape frame is taken as a sideways shot. The
			// nose-tip-to-lower-lip direction picks the turn. The file is rewritten and detected
			// again, because the old landmarks are in the unrotated coordinates.
			if (faceList.Count == 1 && image.Width > image.Height)
			{
				if (face.FaceLandmarks.NoseTip.X
				< face.FaceLandmarks.UnderLipBottom.X)

				{
					image.RotateFlip( RotateFlipType.Rotate90FlipNone );
				}
				else if (
				face.FaceLandmarks.NoseTip.X
					> face.FaceLandmarks.UnderLipBottom. X
				)
				{
					image.RotateFlip( RotateFlipType.Rotate270FlipNone );
				}
				File.Delete(imagePath);
				image.Save(imagePath);
				//I need to reevaluate the faces on the rotated image.
				faceList = await detectFaces(imagePath, face_Client);
			}
			else
			{
				// This turns only the in-memory copy used for the frame ratio below; the file is
				// not rewritten.
				if (face.FaceLandmarks.NoseTip.Y > face.FaceLandmarks.UnderLipBottom.Y)
				{
					image.RotateFlip( RotateFlipType.Rotate180FlipX );
				}
			}
			if (faceList.Count != 1)
			{
				return new Tuple<bool, IList<DetectedFace>>( false, null );
			}
			double angle = getEyeTiltAngle( faceList[0] );
			if (angle > 7)
			{
				return new Tuple<bool, IList<DetectedFace>>( false, null );
			}

			double ratio = getHeadtoFrameRatio(faceList[0], image);

			// Exactly 0.70 still passes, e.g. a 2100 px wide face in a 3000 px frame.
			if (ratio > 0.70)
			{
				return new Tuple<bool, IList<DetectedFace>>(false, null);
			}
			return new Tuple<bool, IList<DetectedFace>>( true, faceList );
		}

		/// <summary>
		/// Absolute angle of the outer-eye line from horizontal, from 0 to 180 degrees. dx 100 and
		/// dy 10 give about 5.7, which passes. Eyes in reversed left-right order give nearly 180
		/// and fail.
		/// </summary>
		private static double getEyeTiltAngle( DetectedFace face )
		{
			double xl = face.FaceLandmarks.EyeLeftOuter.X;
			double yl = face.FaceLandmarks.EyeLeftOuter.Y;
			double xr = face.FaceLandmarks.EyeRightOuter.X;
			double yr = face.FaceLandmarks.EyeRightOuter.Y;
			double slope_x = xr - xl;
			double slope_y = yr - yl;
			double slope_o = Math.Abs(Math.Atan2(slope_y, slope_x) * (180 / Math.PI));

			return slope_o;
		}
		internal static Bitmap getCropFromSource( CropType cropType, string path )
		{
			//this is the totally unpolished way. But done quickly it repurposes the
			//hardwork we have already done, and still is fast. for example
			//we are going to get the bitmap by picId, crop the id photo and just
			//display it.


			DirectoryInfo info = new DirectoryInfo(path);
			// Image.FromFile keeps the file locked until the bitmap is disposed.
			Bitmap bitmap = (Bitmap)Image.FromFile(path);

			//The EXIF title metadata holds the PicId

			try
			{
				JpegFile file = new JpegFile(info.FullName);
				string metadataPicId = file.GetTag(ExifTagId.XP_Title);
				string picid = LoadSessionFilesTask.getTaggedStringValue("PicId: ", metadataPicId);

				PicSureDataObjects.Photo photo = VelsaViaDatabase.GetPhoto(Convert.ToInt32(picid));

				switch (cropType)
				{
					case CropType.Internet:
						return ( Bitmap ) cropImage( bitmap, parseStringAsRect( photo.InternetCropDim ) );
					case CropType.Yearbook:
						return ( Bitmap ) cropImage( bitmap, parseStringAsRect( photo.PortraitCropDim ) );
					case CropType.Id:
						return ( Bitmap ) cropImage( bitmap, parseStringAsRect( photo.YearBookCropDim ) );
					default:
						return bitmap;
				}
			}
			catch (Exception e)
			{
				MessageBox.Show( e.Message, "Error reading photo data from database" );
				return null;
			}
		}

		/// <summary>
		/// The expected form is "x,y,width,height", e.g. "10,20,300,375". Fewer than four parts
		/// throws, and getCropFromSource catches it.
		/// </summary>
		private static Rectangle parseStringAsRect( string rect )
		{
			string[] strings = rect.Split( ',' );
			return new Rectangle( Convert.ToInt32( strings[ 0 ] ), Convert.ToInt32( strings[ 1 ] ),
				Convert.ToInt32( strings[ 2 ] ), Convert.ToInt32( strings[ 3 ] ) );
		}
#if WPF
		/// <summary>
		/// Converts a WPF BitmapSource to a GDI+ Bitmap by encoding it as BMP in memory.
		/// </summary>
		private static Bitmap BitmapFromSource( System.Windows.Media.Imaging.BitmapSource bitmapsource )
		{
			Bitmap bitmap;
			using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())

			{
				System.Windows.Media.Imaging.BitmapEncoder enc = new System.Windows.Media.Imaging.BmpBitmapEncoder();
				enc.Frames.Add( System.Windows.Media.Imaging.BitmapFrame.Create( bitmapsource ) );
				enc.Save( outStream );
				bitmap = new System.Drawing.Bitmap( outStream );
			}
			return bitmap;
		}
#endif
		/// <summary>
		/// w is in degrees, clockwise on screen. Without keepWholeImg the canvas keeps its size and
		/// the corners are cut off. With it the canvas grows to the rotated bounds. The caller owns
		/// the result, which is null after a failure.
		/// </summary>
		internal static Bitmap RotatePic( Bitmap bmpBU, float w, bool keepWholeImg )
		{
			Bitmap bmp = null;
			Graphics gr = null;
			try
			{
				if (!keepWholeImg)
				{
					bmp = new Bitmap(bmpBU.Width, bmpBU.Height);
					gr = Graphics.FromImage(bmp);
					float rectX = bmp.Width / 2.0f;
					float rectY = bmp.Height / 2.0f;
					gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
					gr.TranslateTransform( rectX, rectY );
					gr.RotateTransform( w );
					gr.TranslateTransform( -rectX, -rectY );
					gr.DrawImage( bmpBU, new Point() );
					gr.Dispose();
				}
				else
				{
					float a = ( float ) (w / 180d* Math.PI);
					// For 400x300 at 30 degrees, A = 346.4 + 150 = 496.4 and B = 200 + 259.8 =
					// 459.8, rounded up to 497x460. At 90 degrees the size becomes 300x400.
					double A = Math.Abs( Math.Cos( a ) * bmpBU.Width ) + ( double ) Math.Abs( Math.Sin( a ) * bmpBU.Height );
					double B = ( double ) (Math.Abs(Math.Sin(a) * bmpBU.Width) +
						Math.Abs(Math.Cos(a) * bmpBU.Height));
					bmp = new Bitmap( ( int ) Math.Ceiling( A ), ( int ) Math.Ceiling( B ) );
					gr = Graphics.FromImage( bmp );
					gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
					System.Drawing.Drawing2D.Matrix M1 = gr.Transform;
					M1.RotateAt( w, new PointF( ( float ) ( bmp.Width / 2 ), ( float ) ( bmp.Height / 2 ) ),
						System.Drawing.Drawing2D.MatrixOrder.Append );
					gr.Transform = M1;
					gr.DrawImage( bmpBU, new PointF( ( bmp.Width - bmpBU.Width ) / 2, ( bmp.Height - bmpBU.Height ) / 2 ) );
					gr.Dispose();
				}
			}
			catch
			{
				if (bmp != null)
				{
					bmp.Dispose();
					bmp = null;
				}
				if (gr != null)
				{
					gr.Dispose();
				}
				MessageBox.Show( "Rotation Error" );
			}
			return bmp;
		}

		internal enum CropType
		{
			Internet, Yearbook, Id
		}
	}
}
