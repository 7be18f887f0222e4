using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CapSure;
using Xunit;

namespace VelsaVia.Tests
{
    // The capture jobs behind activation, run through the dialogs, Printer and the background task as CapSureForm calls them.
    [Collection("CapSure")]
    public class CapSureCaptureTests
    {
        private readonly CapSureStation station;
        private static readonly string pdfFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

        public CapSureCaptureTests(CapSureStation station)
        {
            this.station = station;
        }

        private Image cameraPhoto(string photoNumber)
        {
            using (var photo = new Bitmap(600, 750))
            {
                using (Graphics graphics = Graphics.FromImage(photo))
                    graphics.FillEllipse(Brushes.SaddleBrown, 100, 100, 400, 500);
                photo.Save(Path.Combine(CapSureForm.Ref.CameraFolderPath, photoNumber + ".jpg"), ImageFormat.Jpeg);
            }
            return (Image)PicSureCommon.BackgroundServer.Run(PicSureCommon.GetPhotoFileImage, InvokeType.Sync, photoNumber);
        }

        // Selects the printer as CapSureForm does before its first print, prints, and returns the first page of the
        // PDF that the printer stand-in wrote, as a bitmap.
        private static Bitmap printed(Action print)
        {
            Directory.CreateDirectory(pdfFolder);
            string[] before = Directory.GetFiles(pdfFolder, "*.pdf");
            var dismiss = new System.Windows.Forms.Timer { Interval = 200 };
            dismiss.Tick += (sender, e) => { foreach (Form open in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToArray()) open.DialogResult = DialogResult.OK; };
            dismiss.Start();
            Printer.SelectPrinter();
            print();
            dismiss.Stop();

            string pdf = null;
            for (int i = 0; i < 300 && pdf == null; i++, Thread.Sleep(100))
                pdf = Directory.GetFiles(pdfFolder, "*.pdf").Except(before).FirstOrDefault(file => new FileInfo(file).Length > 0);
            Assert.NotNull(pdf);
            Thread.Sleep(500);
            string png = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Process.Start(new ProcessStartInfo("pdftoppm", "-png -r 30 -f 1 -l 1 -singlefile \"" + pdf + "\" " + png) { UseShellExecute = false }).WaitForExit();
            return new Bitmap(png + ".png");
        }

        private static int darkPixels(Bitmap page)
        {
            int count = 0;
            for (int y = 0; y < page.Height; y++)
                for (int x = 0; x < page.Width; x++)
                    if (page.GetPixel(x, y).GetBrightness() < 0.3f) count++;
            return count;
        }

        [Fact]
        public void NewSessionNeedsJobAndSiteAndIsSavedAndContinuedTheSameDay()
        {
            var dialog = new PicSureNewSessionDialog(CapSureForm.Ref);
            dialog.Show();
            Button start = CapSureStation.Field<Button>(dialog, "buttonStart");
            Label error = CapSureStation.Field<Label>(dialog, "labelErrorMessage");

            start.PerformClick();
            Assert.Equal("Job number is a required field", error.Text);
            CapSureStation.Field<TextBox>(dialog, "textBoxJobNumber").Text = "J2026";
            start.PerformClick();
            Assert.Equal("Site Name is a required field", error.Text);
            CapSureStation.Field<TextBox>(dialog, "textBoxSiteName").Text = "Lakeside School";
            start.PerformClick();
            Assert.Equal(DialogResult.Yes, dialog.DialogResult);
            Assert.Equal("", CapSureConfig.SessionContactName);
            CapSureConfig.SaveStateFile();
            dialog.Hide();

            var next = new PicSureNewSessionDialog(CapSureForm.Ref);
            next.Show();
            CapSureStation.Field<TextBox>(next, "textBoxContactName").Text = "Ms Reyes";
            Button restart = CapSureStation.Field<Button>(next, "buttonRestart");
            restart.PerformClick();
            Assert.Equal("Job entries must be cleared to continue job", CapSureStation.Field<Label>(next, "labelErrorMessage").Text);
            CapSureStation.Field<Button>(next, "buttonClear").PerformClick();
            restart.PerformClick();
            Assert.Equal(DialogResult.Yes, next.DialogResult);
            Assert.Equal("J2026", next.SessionJobNumber);
            Assert.Equal("Lakeside School", next.SessionSiteName);
            next.Hide();

            using (var state = new BinaryReader(File.OpenRead(Path.Combine(station.Folder, "CapSure.State.dat"))))
            {
                state.ReadInt32();
                Assert.Equal("J2026", state.ReadString());
            }
        }

        [Fact]
        public void ScanDialogReturnsSubjectIdOrItsCommands()
        {
            var dialog = new VelsaViaBarcodeDialog(true, true);
            CapSureStation.Field<TextBox>(dialog, "textBoxBarcodeEntry").Text = "100234]";
            CapSureStation.Key(dialog, Keys.Enter);
            Assert.Equal(DialogResult.Yes, dialog.DialogResult);
            Assert.Equal("100234", dialog.BarcodeNumber);

            foreach (var command in new[] { Tuple.Create(Keys.Alt | Keys.R, "Reprint"), Tuple.Create(Keys.Control | Keys.X, "Exit"), Tuple.Create(Keys.LButton | Keys.Back | Keys.Shift, "GoBack") })
            {
                dialog = new VelsaViaBarcodeDialog(true, true);
                CapSureStation.Key(dialog, command.Item1);
                Assert.Equal(DialogResult.No, dialog.DialogResult);
                Assert.Equal(command.Item2, dialog.ReturnStatus);
            }
        }

        [Fact]
        public void PhotoIsReadFromTheCameraFolderAndAMissingOneIsReported()
        {
            Image photo = cameraPhoto("000000000041");

            Assert.Equal(new Size(600, 750), photo.Size);
            File.Delete(Path.Combine(CapSureForm.Ref.CameraFolderPath, "000000000041.jpg"));
            Assert.Throws<FileNotFoundException>(() => PicSureCommon.BackgroundServer.Run(PicSureCommon.GetPhotoFileImage, InvokeType.Sync, "000000000042"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ProofOrderFormPrintsPhotosAndBarcodes(bool flipMode)
        {
            Printer.FormId formId = flipMode ? Printer.FormId.OrderFormFlip : Printer.FormId.OrderForm;
            Image photo = cameraPhoto("000000000043");

            Bitmap page = printed(() =>
            {
                Printer.PreSetup(formId, Printer.LayoutId.LordedorDemo, "J2026", "Lakeside School", CapSureConfig.CapSureGuid, "000000000043", photo);
                Printer.Print(formId, 1, photo);
            });

            Assert.True(darkPixels(page) > 500);
        }

        [Fact]
        public void InfoSheetPrintsThePhoto()
        {
            Image photo = cameraPhoto("000000000044");

            Bitmap page = printed(() => Printer.Print(Printer.FormId.InfoSheet, 1, photo));

            Assert.True(darkPixels(page) > 500);
        }

        [Fact]
        public void CopiesRunFromZeroToFiftyAndAreKeptPerJobAndSubject()
        {
            var dialog = new PicSureMultiPrintDialog();
            TextBox copies = CapSureStation.Field<TextBox>(dialog, "textBoxNumberCopies");
            copies.Text = "51";
            CapSureStation.Key(dialog, Keys.Return);
            Assert.Equal(DialogResult.None, dialog.DialogResult);
            Assert.Equal("Copies cannot exceed 50", CapSureStation.Field<Label>(dialog, "labelErrorMessage").Text);
            Assert.Equal("50", copies.Text);
            copies.Text = "3";
            CapSureStation.Key(dialog, Keys.Return);
            Assert.Equal(3, dialog.NumCopies);
            dialog = new PicSureMultiPrintDialog();
            CapSureStation.Field<TextBox>(dialog, "textBoxNumberCopies").Text = "7";
            CapSureStation.Key(dialog, Keys.Escape);
            Assert.Equal(DialogResult.Yes, dialog.DialogResult);
            Assert.Equal(0, dialog.NumCopies);

            new PersistantLookup("CapSure.Copies.dat", "J2026").SetEntry("100234", "3");
            Assert.Equal("3", new PersistantLookup("CapSure.Copies.dat", "J2026").GetEntry("100234"));
            Assert.Null(new PersistantLookup("CapSure.Copies.dat", "J2027").GetEntry("100234"));
        }

        [Fact]
        public void ReprintNeedsJobNumberAndAShortId()
        {
            var dialog = new PicSureReprintDialog();
            Label error = CapSureStation.Field<Label>(dialog, "labelErrorMessage");
            CapSureStation.Key(dialog, Keys.Enter);
            Assert.Equal("Enter job number or press Escape to cancel", error.Text);
            dialog.JobNumber = "J2026";
            dialog.IdNumber = new string('7', 21);
            CapSureStation.Key(dialog, Keys.Enter);
            Assert.Equal("Id cannot exceed 20 characters", error.Text);
            Assert.Equal(DialogResult.None, dialog.DialogResult);
            dialog.IdNumber = "";
            CapSureStation.Key(dialog, Keys.Enter);
            Assert.Equal(DialogResult.Yes, dialog.DialogResult);
            Assert.Equal("", dialog.IdNumber);

            dialog = new PicSureReprintDialog { JobNumber = "J2026" };
            CapSureStation.Key(dialog, Keys.Escape);
            Assert.Equal("", dialog.JobNumber);
        }
    }
}
