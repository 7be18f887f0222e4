using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ZenriLor
{
    /// <summary>
    /// The crop window: shows the folder's photos one at a time with a crop frame of the 4 x 5 portrait aspect ratio
    /// that the autocrop uses. Dragging moves the frame, the mouse wheel sizes it; Save writes the crop to the folder's
    /// Cropped subfolder and shows the next photo, Skip shows the next without saving.
    /// </summary>
    internal class CropWithAspectRatio : Form
    {
        private const float aspectRatio = 4f / 5f;
        private readonly string[] photoPaths;
        private readonly string cropFolderPath;
        private readonly bool keepAspectRatio;
        private int photoIndex = -1;
        private Image photo;
        private RectangleF crop;        // In the photo's pixels
        private Point dragStart;

        private PictureBox pictureBox_Photo;
        private Label label_Photo;
        private Button button_Save, button_Skip;

        internal CropWithAspectRatio(DirectoryInfo folder, bool keepAspectRatio)
        {
            InitializeComponent();
            this.keepAspectRatio = keepAspectRatio;
            cropFolderPath = Path.Combine(folder.FullName, "Cropped");
            photoPaths = FaceUtilities.GetFilesFrom(folder.FullName, new[] { "jpg", "jpeg", "png", "bmp" }, false);
            Shown += (sender, e) =>
            {
                if (photoPaths.Length == 0)
                {
                    MessageBox.Show(this, "No photos found in folder " + folder.FullName, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    Close();
                }
                else showNextPhoto();
            };
        }

        private void showNextPhoto()
        {
            photo?.Dispose();
            photo = null;
            if (++photoIndex >= photoPaths.Length)
            {
                MessageBox.Show(this, "All photos of the folder are done.", Text);
                Close();
                return;
            }
            using (FileStream stream = new FileStream(photoPaths[photoIndex], FileMode.Open, FileAccess.Read))
                photo = Image.FromStream(stream);
            float height = photo.Height * 0.8f, width = keepAspectRatio ? height * aspectRatio : photo.Width * 0.8f;
            if (width > photo.Width) { width = photo.Width; height = keepAspectRatio ? width / aspectRatio : height; }
            crop = new RectangleF((photo.Width - width) / 2, (photo.Height - height) / 2, width, height);
            label_Photo.Text = string.Format("{0}  ({1} of {2})", Path.GetFileName(photoPaths[photoIndex]), photoIndex + 1, photoPaths.Length);
            pictureBox_Photo.Invalidate();
        }

        /// <summary>Scale from the photo's pixels to the picture box.</summary>
        private float scale { get { return Math.Min((float)pictureBox_Photo.Width / photo.Width, (float)pictureBox_Photo.Height / photo.Height); } }

        private void pictureBox_Photo_Paint(object sender, PaintEventArgs e)
        {
            if (photo == null) return;
            e.Graphics.DrawImage(photo, 0, 0, photo.Width * scale, photo.Height * scale);
            using (Pen pen = new Pen(Color.Red, 2))
                e.Graphics.DrawRectangle(pen, crop.X * scale, crop.Y * scale, crop.Width * scale, crop.Height * scale);
        }

        private void pictureBox_Photo_MouseDown(object sender, MouseEventArgs e) { dragStart = e.Location; }

        private void pictureBox_Photo_MouseMove(object sender, MouseEventArgs e)
        {
            if (photo == null || e.Button != MouseButtons.Left) return;
            moveCrop((e.X - dragStart.X) / scale, (e.Y - dragStart.Y) / scale, 1);
            dragStart = e.Location;
        }

        private void pictureBox_Photo_MouseWheel(object sender, MouseEventArgs e)
        {
            if (photo == null) return;
            moveCrop(0, 0, e.Delta > 0 ? 1.05f : 1 / 1.05f);
        }

        /// <summary>
        /// Moves the frame and sizes it about its centre, keeping it inside the photo.
        /// </summary>
        internal void moveCrop(float dx, float dy, float sizeFactor)
        {
            float width = Math.Min(crop.Width * sizeFactor, photo.Width), height = Math.Min(crop.Height * sizeFactor, photo.Height);
            if (keepAspectRatio) { width = Math.Min(width, height * aspectRatio); height = width / aspectRatio; }
            float x = crop.X + dx - (width - crop.Width) / 2, y = crop.Y + dy - (height - crop.Height) / 2;
            crop = new RectangleF(Math.Max(0, Math.Min(x, photo.Width - width)), Math.Max(0, Math.Min(y, photo.Height - height)), width, height);
            pictureBox_Photo.Invalidate();
        }

        private void button_Save_Click(object sender, EventArgs e)
        {
            Directory.CreateDirectory(cropFolderPath);
            Rectangle cropRectangle = Rectangle.Round(crop);
            using (Image cropped = FaceUtilities.cropImage(photo, cropRectangle))
                cropped.Save(Path.Combine(cropFolderPath, Path.GetFileName(photoPaths[photoIndex])), photo.RawFormat.Equals(ImageFormat.Png) ? ImageFormat.Png : ImageFormat.Jpeg);
            showNextPhoto();
        }

        private void button_Skip_Click(object sender, EventArgs e) { showNextPhoto(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) photo?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            pictureBox_Photo = new PictureBox { Location = new Point(12, 12), Size = new Size(480, 600), Name = "pictureBox_Photo" };
            pictureBox_Photo.Paint += new PaintEventHandler(pictureBox_Photo_Paint);
            pictureBox_Photo.MouseDown += new MouseEventHandler(pictureBox_Photo_MouseDown);
            pictureBox_Photo.MouseMove += new MouseEventHandler(pictureBox_Photo_MouseMove);
            pictureBox_Photo.MouseWheel += new MouseEventHandler(pictureBox_Photo_MouseWheel);
            label_Photo = new Label { Location = new Point(12, 620), Size = new Size(300, 20), Name = "label_Photo" };
            button_Save = new Button { Location = new Point(336, 620), Size = new Size(75, 23), Text = "Save", Name = "button_Save" };
            button_Save.Click += new EventHandler(button_Save_Click);
            button_Skip = new Button { Location = new Point(417, 620), Size = new Size(75, 23), Text = "Skip", Name = "button_Skip" };
            button_Skip.Click += new EventHandler(button_Skip_Click);
            ClientSize = new Size(504, 655);
            Controls.AddRange(new Control[] { pictureBox_Photo, label_Photo, button_Save, button_Skip });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Manually Crop Photos";
        }
    }
}
