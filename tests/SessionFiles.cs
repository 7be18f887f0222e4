using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace VelsaVia.Tests
{
    // Session files as the office's LoadSessionFilesTask reads them: a zip "<job>.<n>.zip" in the depository holding the
    // capture station's CapSureSysID.dat (id, GUID, version) and its photos "<12-digit photo key>.jpg", each a JPEG
    // whose EXIF block carries the title, comment and time tags the task parses.
    public static class SessionFiles
    {
        public class Shot
        {
            public int PhotoKey;
            public string SubjectId;
            public string Job;
            public DateTime Time;
            public string Marks = "Selected,Printed";
            public int Orientation = 1;
        }

        public static Shot Photo(int photoKey, string subjectId, string job, DateTime time)
        {
            return new Shot { PhotoKey = photoKey, SubjectId = subjectId, Job = job, Time = time };
        }

        // Writes the zip; station is null for a session file without CapSureSysID.dat.
        public static string Write(string folder, string name, string[] station, params Shot[] shots)
        {
            string path = Path.Combine(folder, name);
            File.Delete(path);
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                if (station != null)
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry("CapSureSysID.dat").Open()))
                        foreach (string line in station) writer.WriteLine(line);
                foreach (Shot shot in shots)
                    using (Stream entry = zip.CreateEntry(string.Format("{0:D12}.jpg", shot.PhotoKey)).Open())
                    {
                        byte[] jpeg = Jpeg(shot);
                        entry.Write(jpeg, 0, jpeg.Length);
                    }
            }
            return path;
        }

        // A portrait: a skin-coloured face on a plain background, the subject's tags in an APP1 EXIF block after JFIF.
        public static byte[] Jpeg(Shot shot)
        {
            byte[] image;
            using (Bitmap bitmap = new Bitmap(400, 500))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (MemoryStream stream = new MemoryStream())
            {
                graphics.Clear(Color.FromArgb(70, 110, 160));
                graphics.FillEllipse(new SolidBrush(Color.FromArgb(225, 180, 150)), 130, 110, 140, 180);
                graphics.FillRectangle(Brushes.DarkSlateGray, 90, 330, 220, 170);
                bitmap.Save(stream, ImageFormat.Jpeg);
                image = stream.ToArray();
            }
            string title = string.Format("Job: {0}\nSite: Main Hall\nPicId: {1}", shot.Job, shot.PhotoKey);
            string comment = string.Format("Contact: Office\nSubject: Student {0}\nSubject id#: {0}\n{1}", shot.SubjectId, shot.Marks);
            byte[] exif = exifBlock(shot.Orientation, title, comment, shot.Time.ToString("yyyy:MM:dd HH:mm:ss"));
            int app0End = image[3] == 0xE0 ? 4 + (image[4] << 8 | image[5]) : 2;
            return image.Take(app0End).Concat(exif).Concat(image.Skip(app0End)).ToArray();
        }

        // APP1 "Exif": a little-endian TIFF block, IFD0 with the orientation, the software (ASCII held in the entry),
        // XP_Title, XP_Comment and the Exif sub-IFD holding DateTimeOriginal.
        private static byte[] exifBlock(int orientation, string title, string comment, string time)
        {
            List<byte> tiff = new List<byte>(Encoding.ASCII.GetBytes("II"));
            tiff.AddRange(BitConverter.GetBytes((short)42));
            tiff.AddRange(BitConverter.GetBytes(8));
            byte[][] values = { ascii(title), ascii(comment), ascii(time) };
            int ifd0Size = 2 + 5 * 12 + 4, subIfdSize = 2 + 12 + 4;
            int valueOffset = 8 + ifd0Size + subIfdSize;
            int[] offsets = { valueOffset, valueOffset + values[0].Length, valueOffset + values[0].Length + values[1].Length };
            tiff.AddRange(BitConverter.GetBytes((short)5));
            tiff.AddRange(entry(274, 3, 1, orientation));
            tiff.AddRange(entry(305, 2, 4, BitConverter.ToInt32(ascii("Cap"), 0)));
            tiff.AddRange(entry(34665, 4, 1, 8 + ifd0Size));
            tiff.AddRange(entry(40091, 2, values[0].Length, offsets[0]));
            tiff.AddRange(entry(40092, 2, values[1].Length, offsets[1]));
            tiff.AddRange(BitConverter.GetBytes(0));
            tiff.AddRange(BitConverter.GetBytes((short)1));
            tiff.AddRange(entry(36867, 2, values[2].Length, offsets[2]));
            tiff.AddRange(BitConverter.GetBytes(0));
            foreach (byte[] value in values) tiff.AddRange(value);
            List<byte> app1 = new List<byte> { 0xFF, 0xE1, (byte)((tiff.Count + 8) >> 8), (byte)(tiff.Count + 8) };
            app1.AddRange(Encoding.ASCII.GetBytes("Exif\0\0"));
            app1.AddRange(tiff);
            return app1.ToArray();
        }

        private static byte[] ascii(string text) { return Encoding.ASCII.GetBytes(text + "\0"); }

        private static IEnumerable<byte> entry(int id, int type, int count, int value)
        {
            return BitConverter.GetBytes((short)id).Concat(BitConverter.GetBytes((short)type)).Concat(BitConverter.GetBytes(count)).Concat(BitConverter.GetBytes(value));
        }
    }
}
