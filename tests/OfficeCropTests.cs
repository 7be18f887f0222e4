/*
 * Checks auto-crop and manual crop, list items 8 and 9 of the maintenance list, and FaceUtilities'
 * crop geometry called directly. photoFolder makes a fresh folder of two generated portraits and
 * one plain photo with no face. PickFolder answers the framework's folder browser by walking its
 * controls, recording where the browser started in pickerStart so tests can check each job's
 * default folder. Crops are written to subfolders of the folder picked.
 */
extern alias office;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using office::Microsoft.Azure.CognitiveServices.Vision.Face.Models;
using office::ZenriLor;
using Xunit;

namespace VelsaVia.Tests
{
    // Auto-crop and manual crop, run from the main form's maintenance list.
    [Collection("Office")]
    public class OfficeCropTests
    {
        /// <summary>
        /// The parameter makes xUnit build the shared OfficeDepository first.
        /// </summary>
        public OfficeCropTests(OfficeDepository depository) { }

        // A folder with two portraits and a photo of the plain background.
        private static string photoFolder()
        {
            // A new GUID for each call keeps one test's crop output out of another's folder.
            string folder = Path.Combine(Path.GetTempPath(), "Crop_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (string name in new[] { "1001", "1002" })
                File.WriteAllBytes(Path.Combine(folder, name + ".jpg"), SessionFiles.Jpeg(SessionFiles.Photo(1, name, "X", DateTime.Now)));
            using (Bitmap plain = new Bitmap(400, 500))
            {
                // A single flat colour with no face, so auto-crop has no face to frame.
                using (Graphics graphics = Graphics.FromImage(plain)) graphics.Clear(Color.FromArgb(70, 110, 160));
                plain.Save(Path.Combine(folder, "empty.jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            return folder;
        }

        // The folder that the last picker answered started in.
        private static string pickerStart;

        // Answers the folder picker (the framework's folder browser) with the folder.
        internal static Action<Form> PickFolder(string folder)
        {
            return window =>
            {
                // Declared null first so the lambda can call itself and flatten the whole control
                // tree, depth first.
                Func<Control, System.Collections.Generic.IEnumerable<Control>> all = null;
                all = control => control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(all(child)));
                // The tree view is matched by its type name, and its parentDialog field leads back
                // to the FolderBrowserDialog.
                Control tree = all(window).First(control => control.GetType().Name == "FolderBrowserTreeView");
                pickerStart = OfficeDriver.Field<FolderBrowserDialog>(tree, "parentDialog").SelectedPath;
                // The start path is read before it is overwritten with the folder to return.
                OfficeDriver.Field<FolderBrowserDialog>(tree, "parentDialog").SelectedPath = folder;
                all(window).OfType<Button>().First(button => button.Text == "OK").PerformClick();
            };
        }

        [Fact]
        public void AutocropCropsEachPortraitThreeWaysAndRejectsAPhotoWithoutAFace()
        {
            string folder = photoFolder();
            Directory.CreateDirectory(OfficeDepository.Delivery);
            // The picker is answered first, then the Autocrop Photo Batch dialog is confirmed with
            // Okay.
            new OfficeDriver().Answer("Browse For Folder", PickFolder(folder))
                .Answer("Autocrop Photo Batch", window => OfficeDriver.Press(window, "button_Okay")).DoubleClick("maintenanceListBox", 8);
            // Auto-crop starts its picker in the delivery folder.
            Assert.Equal(Global.DeliveryFolderPath, pickerStart);
            // Every portrait gets one file in each of the three crop folders; the names are sorted
            // because GetFiles gives no order.
            foreach (string crop in new[] { "InternetCrop", "YearbookCrop", "IDCrop" })
                Assert.Equal(new[] { "1001.jpg", "1002.jpg" }, Directory.GetFiles(Path.Combine(folder, crop)).Select(Path.GetFileName).OrderBy(name => name));
            // The faceless photo goes to Rejects instead of any crop folder.
            Assert.Equal(new[] { "empty.jpg" }, Directory.GetFiles(Path.Combine(folder, "Rejects")).Select(Path.GetFileName));
            using (Image yearbook = Image.FromFile(Path.Combine(folder, "YearbookCrop", "1001.jpg")))
                Assert.Equal(0.8, (double)yearbook.Width / yearbook.Height, 2);
        }

        [Fact]
        public void ACropFramesTheFaceAt4x5AboveTheEyesAndACropOutsideThePhotoIsNone()
        {
            // Both the face box (130 + 140 / 2) and the midpoint of the eyes are at x 200, so the
            // crop's left is 200 - 288 / 2 = 56.
            var face = new DetectedFace
            {
                FaceRectangle = new FaceRectangle { Left = 130, Top = 110, Width = 140, Height = 180 },
                FaceLandmarks = new FaceLandmarks { EyeLeftOuter = new Coordinate { X = 160, Y = 180 }, EyeRightOuter = new Coordinate { X = 240, Y = 180 } }
            };
            using (Bitmap photo = new Bitmap(400, 500))
            {
                // Head 180 / 0.5 = 360 high: 288 wide (4x5), a third of it above the eyes, less 5% of the 4x5 frame's head room.
                Assert.Equal(new Rectangle(56, 37, 288, 360), FaceUtilities.constructCropRect(photo, face, 0.5));
                // The rectangle spans 56 to 344 across and 37 to 397 down, inside the 400 by 500
                // photo, so a crop is returned.
                Assert.NotNull(FaceUtilities.cropImage(photo, new Rectangle(56, 37, 288, 360)));
                // 200 + 288 = 488 passes the width of 400, so the crop gives null.
                Assert.Null(FaceUtilities.cropImage(photo, new Rectangle(200, 300, 288, 360)));
            }
        }

        [Fact]
        public void ManualCropSavesTheFramedPartOfEachPhotoAt4x5()
        {
            string folder = photoFolder();
            // Only the two portraits remain, so two saves finish the folder.
            File.Delete(Path.Combine(folder, "empty.jpg"));
            // One Save press for each photo, then a message says the folder is done.
            var driver = new OfficeDriver().Answer("Browse For Folder", PickFolder(folder))
                .Answer("Manually Crop Photos", window => { OfficeDriver.Press(window, "button_Save"); OfficeDriver.Press(window, "button_Save"); })
                .Message("Manually Crop Photos").DoubleClick("maintenanceListBox", 9);
            Assert.Equal(new[] { "All photos of the folder are done." }, driver.Messages);
            // Manual crop starts its picker in the depository's SPF folder.
            Assert.Equal(Path.Combine(Global.DepositoryFolderPath, "SPF"), pickerStart);
            // No folder named from a drive-letter path was made in the working directory.
            Assert.Empty(Directory.GetDirectories(".", "C:*"));
            using (Image cropped = Image.FromFile(Path.Combine(folder, "Cropped", "1002.jpg")))
                Assert.Equal(new Size(320, 400), cropped.Size);
        }
    }
}
