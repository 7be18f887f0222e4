/*
 * Runs the maintenance jobs that print, sends them to the PDF printer, and checks the results in
 * three ways. Order forms are checked by the Code 128 barcodes decoded from rendered pages, and
 * the batch worksheet by text lines counted from its pixels. Printer assignment is checked through
 * the stored settings. OfficePrinting.NextPdf wraps each driver run and returns the PDF file that
 * the print added. A printer setting changed during a test is written back in a finally block,
 * because later tests in the collection print through the same settings.
 */
extern alias office;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using office::PicSureDataObjects;
using office::ZenriLor;
using office::ZenriLor.Schema;
using Xunit;

namespace VelsaVia.Tests
{
    // The maintenance jobs that print: reprint order forms, reprint batch worksheet, assign printers.
    [Collection("Office")]
    public class OfficePrintingJobsTests
    {
        public OfficePrintingJobsTests(OfficeDepository depository) { }

        // The photo ids of the order forms printed, one form a page (its barcode's bars are 0.3 mm wide).
        private static string[] formPhotoIds(string pdf)
        {
            // pdfinfo prints a line such as Pages: 3. Substring(6) drops the six characters of
            // "Pages:" and the remaining text is parsed as the page count.
            int pages = int.Parse(OfficePrinting.Info(pdf).Split('\n').First(line => line.StartsWith("Pages:")).Substring(6).Trim());
            // Pages are rendered at 300 dpi, where a 0.3 mm bar spans about 3.5 pixels (0.3 / 25.4
            // × 300); at the default 150 dpi it would span under 2. Barcodes are sorted within a
            // page, and the pages follow in order.
            return Enumerable.Range(1, pages).SelectMany(page => OfficePrinting.Barcodes(OfficePrinting.Page(pdf, page, 300))).ToArray();
        }

        /// <summary>
        /// Builds a dialog answer that picks the job, applies the test's own choices, and then
        /// presses Print.
        /// </summary>
        private static Action<Form> reprint(string jobNumber, Action<Form> choose)
        {
            return window =>
            {
                OfficeDriver.Set(window, "comboBox_JobNumber", jobNumber);
                choose(window);
                OfficeDriver.Press(window, "button_Print");
            };
        }

        [Fact]
        public void ReprintOrderFormsPrintsAFormForEachPhotoOfTheJob()
        {
            Job job = OfficeAfterPhotoDayTests.JobWithPhotos("Aspen Academy", "A4026");
            // With checkBox_Unindexed checked, each of the job's three photos is expected to get
            // its own form.
            string pdf = OfficePrinting.NextPdf(() => new OfficeDriver()
                .Answer("Reprint Order Forms", reprint("A4026", window => ((CheckBox)window.Controls.Find("checkBox_Unindexed", true)[0]).Checked = true))
                .Message("Reprint Order Forms").DoubleClick("maintenanceListBox", 4));
            Assert.Equal(new[] { "000000006501", "000000006502", "000000006503" }, formPhotoIds(pdf));
        }

        [Fact]
        public void ReprintOrderFormsTakesTheChosenGroupsFromAPhotoIdAndRefusesNoGroup()
        {
            Job job = OfficeAfterPhotoDayTests.JobWithPhotos("Basswood Academy", "B4026");
            // Each subject gets a group of its own, "Room " plus its id, so each group holds
            // exactly one subject.
            PicSureDatabase.GetSubjects(job).ToList().ForEach(subject => { subject.GroupName = "Room " + subject.SubjectId; subject.Update(); });
            Action<Form> groups = window =>
            {
                OfficeDriver.Set(window, "comboBox_JobNumber", "B4026");
                ((RadioButton)window.Controls.Find("radioButton_Groups", true)[0]).Checked = true;
                // Pressing Print with no group checked raises No group selected and leaves the
                // dialog open.
                OfficeDriver.Press(window, "button_Print");
                var list = (CheckedListBox)window.Controls.Find("checkedListBox_Groups", true)[0];
                list.SetItemChecked(list.Items.IndexOf("Room B1"), true);
                list.SetItemChecked(list.Items.IndexOf("Room B2"), true);
                ((RadioButton)window.Controls.Find("radioButton_FromPhotoId", true)[0]).Checked = true;
                OfficeDriver.Set(window, "textBox_PhotoId", "6602");
                // The second Print is posted with BeginInvoke, so it runs from the message loop
                // after this answer has returned rather than inside it.
                window.BeginInvoke((Action)(() => OfficeDriver.Press(window, "button_Print")));
            };
            // driver is assigned inside the print action so that its Messages can still be read
            // after NextPdf returns.
            OfficeDriver driver = null;
            string pdf = OfficePrinting.NextPdf(() => driver = new OfficeDriver().Answer("Reprint Order Forms", groups)
                .Message("Reprint Order Forms").Message("Reprint Order Forms").DoubleClick("maintenanceListBox", 4));
            Assert.Equal(new[] { "No group selected.", "1 order form of job B4026 printed." }, driver.Messages);
            // With groups B1 and B2 checked and the start set at photo id 6602, only that photo's
            // form is printed.
            Assert.Equal(new[] { "000000006602" }, formPhotoIds(pdf));
        }

        [Fact]
        public void ReprintBatchWorksheetPrintsALineForEachOrderOfTheBatchAndReportsAMissingBatch()
        {
            Job job = OfficeAfterPhotoDayTests.JobWithPhotos("Cypress Academy", "C4026");
            new OrderBatch { JobKey = job.JobKey, BatchNumber = 1, NumPhotoOrders = 3 }.Insert();
            int batchKey = PicSureDatabase.GetOrderBatch(job.JobKey, 1).OrderBatchKey;
            foreach (Photo photo in PicSureDatabase.GetPhotos(job))
                new Order { PhotoKey = photo.PhotoKey, OrderBatchKey = batchKey, Packages = "A" }.Insert();
            // Builds an answer that asks for the given batch number of job C4026 and confirms it.
            Func<string, Action<Form>> batch = number => window =>
            {
                OfficeDriver.Set(window, "comboBox_JobNumber", "C4026");
                OfficeDriver.Set(window, "textBox_BatchNumber", number);
                OfficeDriver.Press(window, "button_Okay");
            };
            // Batch 2 was never inserted, so the run ends with a message and prints nothing.
            var driver = new OfficeDriver().Answer("Reprint Batch Worksheet", batch("2")).Message("Reprint Batch Worksheet").DoubleClick("maintenanceListBox", 5);
            Assert.Equal(new[] { "Batch 2 not found for job C4026 in database." }, driver.Messages);

            // Printing batch 1 shows no message, so no Message step is queued for it.
            string pdf = OfficePrinting.NextPdf(() => new OfficeDriver().Answer("Reprint Batch Worksheet", batch("1")).DoubleClick("maintenanceListBox", 5));
            // The heading, the column names and the three orders.
            Assert.Equal(5, textLines(OfficePrinting.Page(pdf)));

            // An assigned printer that is no longer installed.
            ConfigSetting settings = PicSureDatabase.GetConfigSettings();
            // The worksheet printer is set to a name that no installed printer has.
            settings.ORPrintDefault = "Removed Printer";
            settings.Update();
            try
            {
                driver = new OfficeDriver().Answer("Reprint Batch Worksheet", batch("1")).Message("").DoubleClick("maintenanceListBox", 5);
                Assert.Equal(new[] { "No printer found" }, driver.Messages);
            }
            finally
            {
                // The printer is set back to Default even if an assertion fails, since later tests
                // print through it.
                settings.ORPrintDefault = "Default";
                settings.Update();
            }
        }

        // The lines of text on a page: runs of at least three pixel rows with ink.
        private static int textLines(Bitmap page)
        {
            // A pixel row counts as ink when any sampled pixel, taking every second column, has
            // brightness below 0.5. run counts consecutive ink rows, and a line is counted only
            // when run reaches exactly 3. So one text line counts once however tall it is, and
            // rules or specks one or two rows thick are skipped. For example, rows ink, ink, ink,
            // ink, blank, ink, ink give runs 1, 2, 3, 4, 0, 1, 2, which is one line.
            int lines = 0, run = 0;
            for (int y = 0; y < page.Height; y++)
            {
                bool ink = false;
                for (int x = 0; x < page.Width && !ink; x += 2)
                    ink = page.GetPixel(x, y).GetBrightness() < 0.5;
                run = ink ? run + 1 : 0;
                if (run == 3) lines++;
            }
            return lines;
        }

        [Fact]
        public void AssignPrintersStoresThePrinterOfEachForm()
        {
            new OfficeDriver().Answer("Assign Printers", window =>
            {
                // Only the stickers printer changes, to PDF. The other two keep Default, which the
                // assertion checks in the order CC, ST, OR.
                OfficeDriver.Set(window, "comboBox_Stickers", "PDF");
                OfficeDriver.Press(window, "button_Okay");
            }).DoubleClick("maintenanceListBox", 6);
            ConfigSetting settings = PicSureDatabase.GetConfigSettings();
            Assert.Equal("Default PDF Default", string.Join(" ", settings.CCPrintDefault, settings.STPrintDefault, settings.ORPrintDefault));
        }
    }
}
