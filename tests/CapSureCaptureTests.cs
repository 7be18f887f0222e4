/*
 * Runs CapSure's capture steps through its own dialogs, its Printer and its background server:
 * starting and continuing a session, scan commands, loading camera photos, printing forms,
 * choosing copies and reprints. The helpers write a synthetic photo into the camera folder, print
 * through Printer and turn page 1 of the resulting PDF into a bitmap, cut out boxes given in
 * millimetres, decode barcodes with ZXing and count dark pixels. The tests share CapSureForm.Ref,
 * CapSureConfig and the station's folder, so the "CapSure" collection has xUnit run them one at a
 * time. Each photo test calls cameraPhoto first, because the loader reads only what is already in
 * the camera folder.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CapSure;
using ZenriLor;
using ZXing;
using ZXing.Common;
using Xunit;

namespace VelsaVia.Tests
{
    // The capture jobs behind activation, run through the dialogs, Printer and the background task as CapSureForm calls them.
    [Collection("CapSure")]
    public class CapSureCaptureTests
    {
        /// <summary>
        /// The station shared by the collection; its Folder holds the state file that the session
        /// test reads back.
        /// </summary>
        private readonly CapSureStation station;

        public CapSureCaptureTests(CapSureStation station)
        {
            this.station = station;
        }

        /// <summary>
        /// Saves a 600 x 750 JPEG holding one filled ellipse under the photo number, then loads it
        /// back synchronously through the background server, as the application loads camera
        /// photos.
        /// </summary>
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
        private static Bitmap printed(Action print, int dotsPerInch = 30)
        {
            // The print waits on this UI thread, so this WinForms timer fires every 200 ms during
            // it and closes any modal form that opens with OK.
            var dismiss = new System.Windows.Forms.Timer { Interval = 200 };
            dismiss.Tick += (sender, e) => { foreach (Form open in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToArray()) open.DialogResult = DialogResult.OK; };
            dismiss.Start();
            Printer.SelectPrinter();
            // Mono reads the printer's resolution (the PDF printer's 300 dpi) only into the first printer settings of a
            // process and gives later ones 200 dpi: CapSure's own process makes its settings first, this one the office's.
            Printer.Resolution = new Resolution(300, 300);
            string pdf = OfficePrinting.NextPdf(print);
            dismiss.Stop();
            // A null path means the print produced no PDF.
            Assert.NotNull(pdf);
            // The default 30 dpi is enough for counting dark pixels. The order form test asks for
            // 254 dpi, which is 10 dots a millimetre, the scale that part() assumes.
            return OfficePrinting.Page(pdf, 1, dotsPerInch);
        }

        // The part of a page printed at 10 dots a millimetre that lies in the box given in millimetres.
        private static Bitmap part(Bitmap page, float x, float y, float width, float height)
        {
            // Example: part(page, 0, 290, 60, 20) is the 600 x 200 pixel box whose top-left corner
            // is pixel (0, 2900).
            return page.Clone(new RectangleF(x * 10, y * 10, width * 10, height * 10), PixelFormat.Format24bppRgb);
        }

        private static Result read(Bitmap image, BarcodeFormat format)
        {
            // Only the one format is tried, so a Code 128 search never returns a QR code; Decode
            // returns null when nothing is found, which the callers meet with ?.Text.
            return new BarcodeReader { Options = new DecodingOptions { TryHarder = true, PossibleFormats = new[] { format } } }.Decode(image);
        }

        /// <summary>
        /// A brightness below 0.3 (0 is black, 1 is white) counts as dark. Every pixel is read with
        /// GetPixel, so the cost grows with the area given.
        /// </summary>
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

            // Fields are checked in order: the job number's error shows before the site name's.
            start.PerformClick();
            Assert.Equal("Job number is a required field", error.Text);
            CapSureStation.Field<TextBox>(dialog, "textBoxJobNumber").Text = "J2026";
            start.PerformClick();
            Assert.Equal("Site Name is a required field", error.Text);
            CapSureStation.Field<TextBox>(dialog, "textBoxSiteName").Text = "Lakeside School";
            start.PerformClick();
            Assert.Equal(DialogResult.Yes, dialog.DialogResult);
            // A contact name left blank is kept as an empty string.
            Assert.Equal("", CapSureConfig.SessionContactName);
            // The saved state is what lets the next dialog continue the job.
            CapSureConfig.SaveStateFile();
            dialog.Hide();

            var next = new PicSureNewSessionDialog(CapSureForm.Ref);
            next.Show();
            CapSureStation.Field<TextBox>(next, "textBoxContactName").Text = "Ms Reyes";
            Button restart = CapSureStation.Field<Button>(next, "buttonRestart");
            // Continuing is refused until the job's entries are cleared.
            restart.PerformClick();
            Assert.Equal("Job entries must be cleared to continue job", CapSureStation.Field<Label>(next, "labelErrorMessage").Text);
            CapSureStation.Field<Button>(next, "buttonClear").PerformClick();
            // Continued on a machine whose culture reads the day first
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE reads dates day first, and continuing must still find the saved session to be
            // from the same day. The finally block puts the culture back for the other tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                restart.PerformClick();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal(DialogResult.Yes, next.DialogResult);
            Assert.Equal("J2026", next.SessionJobNumber);
            Assert.Equal("Lakeside School", next.SessionSiteName);
            next.Hide();

            using (var state = new BinaryReader(File.OpenRead(Path.Combine(station.Folder, "CapSure.State.dat"))))
            {
                // The first Int32 is skipped; the job number follows as a length-prefixed string.
                state.ReadInt32();
                Assert.Equal("J2026", state.ReadString());
            }
        }

        [Fact]
        public void ScanDialogReturnsSubjectIdOrItsCommands()
        {
            var dialog = new VelsaViaBarcodeDialog(true, true);
            // The trailing "]" is dropped from the returned id.
            CapSureStation.Field<TextBox>(dialog, "textBoxBarcodeEntry").Text = "100234]";
            CapSureStation.Key(dialog, Keys.Enter);
            Assert.Equal(DialogResult.Yes, dialog.DialogResult);
            Assert.Equal("100234", dialog.BarcodeNumber);

            // LButton | Back is 1 | 8 = 9, the value of Keys.Tab, so the third command is
            // Shift+Tab. Each command closes the dialog with No and puts its name in ReturnStatus.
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
            // Photo 42 was never written, so the synchronous run passes on the
            // FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => PicSureCommon.BackgroundServer.Run(PicSureCommon.GetPhotoFileImage, InvokeType.Sync, "000000000042"));
        }

        // A portrait photo's form, top-first and twice bottom-first: on the layout's 214 x 357 mm paper, each photo's
        // barcode beside the photo, 1.5 mm from it and centred on it, barcode 3 and its text, the QR code with the photo's order code in its box.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ProofOrderFormPrintsOnItsPaperWithTheBarcodesBesideThePhotos(bool flipMode)
        {
            Printer.FormId formId = flipMode ? Printer.FormId.OrderFormFlip : Printer.FormId.OrderForm;
            Image photo = cameraPhoto("000000000043");

            // In flip mode the form is printed twice, and each print is checked.
            for (int print = 0; print < (flipMode ? 2 : 1); print++)
            {
                Bitmap page = printed(() =>
                {
                    Printer.PreSetup(formId, Printer.LayoutId.LordedorDemo, "J2026", "Lakeside School", CapSureConfig.CapSureGuid, "000000000043", photo);
                    Printer.Print(formId, 1, photo);
                }, 254);

                // At 254 dpi, dividing pixels by 10 gives millimetres, rounded to whole ones.
                Assert.Equal(214, page.Width / 10.0, 0);
                Assert.Equal(357, page.Height / 10.0, 0);
                foreach (int number in new[] { 1, 2 })
                {
                    // The photo's position and size are private static fields of OrderForm, in
                    // millimetres.
                    var position = (SuperPoint)typeof(OrderForm).GetField("photoImage" + number + "Pos", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    var size = (SuperSize)typeof(OrderForm).GetField("photoImage" + number + "Size", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    // Top-first the barcode runs down the photo's right side, bottom-first up its left side.
                    float edge = flipMode ? position.X : position.X + size.Width;
                    int outward = flipMode ? -1 : 1;
                    // A 5 mm strip beside the photo: top-first from 1 to 6 mm right of its edge,
                    // bottom-first from 6 to 1 mm left of it. The turn makes the vertical bars
                    // cross the rows that the 1D reader scans.
                    Bitmap strip = part(page, flipMode ? edge - 6 : edge + 1, position.Y, 5, size.Height);
                    strip.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    Result barcode = read(strip, BarcodeFormat.CODE_128);
                    Assert.Equal("000000000043", barcode?.Text);
                    // After the turn, X runs along the photo's height, so the barcode's middle
                    // must lie within 1 mm of the photo's middle.
                    Assert.InRange(barcode.ResultPoints.Average(point => point.X) / 10, size.Height / 2 - 1, size.Height / 2 + 1);
                    // The bars start beyond the photo's frame line (1 to 1.5 mm from the photo).
                    float bars = 1.6f;
                    // Steps outward from 1.6 mm in 0.1 mm steps, stopping at 10 mm, testing a 0.1
                    // x 20 mm box (1 x 200 pixels) centred on the photo's height until 50 of its
                    // pixels are dark. Bottom-first the box starts 0.1 mm further left, so it
                    // covers the tenth of a millimetre just outside the current distance.
                    while (bars < 10 && darkPixels(part(page, edge + outward * bars - (flipMode ? 0.1f : 0), position.Y + size.Height / 2 - 10, 0.1f, 20)) < 50)
                        bars += 0.1f;
                    Assert.InRange(bars, 1.5f, 2.5f);
                }
                // Barcode 3 lies bottom-left on a top-first print and top-right on a bottom-first
                // one.
                Assert.Equal("000000000043", read(flipMode ? part(page, 150, 44, 60, 20) : part(page, 0, 290, 60, 20), BarcodeFormat.CODE_128)?.Text);
                // The printed text under barcode 3 must show more than 500 dark pixels.
                Assert.True(darkPixels(flipMode ? part(page, 150, 32, 60, 14) : part(page, 0, 304, 60, 14)) > 500);
                // The QR code, read from its 42 mm box, must hold the order address ending in 12
                // capitals or digits.
                Assert.Matches("^HTTPS://ORDERS.PHOTO-PROOFS.EXAMPLE/[0-9A-Z]{12}$", read(flipMode ? part(page, 158, 152, 42, 42) : part(page, 14, 163, 42, 42), BarcodeFormat.QR_CODE)?.Text);
            }
        }

        [Fact]
        public void InfoSheetPrintsThePhoto()
        {
            Image photo = cameraPhoto("000000000044");

            Bitmap page = printed(() => Printer.Print(Printer.FormId.InfoSheet, 1, photo));

            // A blank page would fail this, so the photo must have been printed.
            Assert.True(darkPixels(page) > 500);
        }

        [Fact]
        public void CopiesRunFromZeroToFiftyAndAreKeptPerJobAndSubject()
        {
            var dialog = new PicSureMultiPrintDialog();
            TextBox copies = CapSureStation.Field<TextBox>(dialog, "textBoxNumberCopies");
            // 51 is refused: the dialog stays open and the box is set back to 50.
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
            // Escape closes with Yes but with no copies.
            CapSureStation.Key(dialog, Keys.Escape);
            Assert.Equal(DialogResult.Yes, dialog.DialogResult);
            Assert.Equal(0, dialog.NumCopies);

            // Entries are kept per file and job, so the same subject under job J2027 gives null.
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
            // 21 characters is one over the limit.
            dialog.IdNumber = new string('7', 21);
            CapSureStation.Key(dialog, Keys.Enter);
            Assert.Equal("Id cannot exceed 20 characters", error.Text);
            Assert.Equal(DialogResult.None, dialog.DialogResult);
            // An empty id is accepted.
            dialog.IdNumber = "";
            CapSureStation.Key(dialog, Keys.Enter);
            Assert.Equal(DialogResult.Yes, dialog.DialogResult);
            Assert.Equal("", dialog.IdNumber);

            dialog = new PicSureReprintDialog { JobNumber = "J2026" };
            // Escape clears the job number.
            CapSureStation.Key(dialog, Keys.Escape);
            Assert.Equal("", dialog.JobNumber);
        }
    }
}
