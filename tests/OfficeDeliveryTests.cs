/*
 * Runs the delivery list items 0 to 3 on jobs built by OfficeAfterPhotoDayTests.JobWithPhotos and
 * checks the CSV files and PDFs they produce. deliveryFile finds a file in the job's delivery
 * folder. jobWithIdCrops copies the job's indexed photos into an IDCrop folder so the sticker jobs
 * have pictures to print. stickerPhotos samples one pixel for each sticker place on a rendered
 * page to count the printed photos.
 */
extern alias office;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using office::PicSureDataObjects;
using office::ZenriLor;
using office::ZenriLor.Schema;
using Xunit;

namespace VelsaVia.Tests
{
    // The "delivery" jobs, run from the main form's list.
    [Collection("Office")]
    public class OfficeDeliveryTests
    {
        public OfficeDeliveryTests(OfficeDepository depository) { }

        private static string deliveryFile(Job job, string name)
        {
            // The job's delivery folder, got with an empty last argument, joined with the file
            // name.
            return Path.Combine(Utility.GetDeliveryFolderPath(job, PicSureDatabase.GetClientByKey(job.ClientKey), ""), name);
        }

        [Fact]
        public void OrderUploadInfoFileListsTheSubjectsThatHaveAPhoto()
        {
            Job job = OfficeAfterPhotoDayTests.JobWithPhotos("Quince School", "Q3026");
            var driver = new OfficeDriver().Answer("Create Order Upload Info File", OfficeAfterPhotoDayTests.Pick("Q3026"))
                .Message("Create Order Upload Info File").DoubleClick("deliveryListBox", 0);
            Assert.StartsWith("Order upload info file created:", driver.Messages[0]);
            // A header, then one line per subject with a photo; the File Name column is the id
            // number plus ".jpg".
            Assert.Equal(new[] { "Id Number,Last Name,First Name,Grade,Teacher,File Name", "Q1,Avery,Ann,3,Room 1,Q1.jpg", "Q2,Brook,Ben,3,Room 1,Q2.jpg" },
                File.ReadAllLines(deliveryFile(job, "Q3026.OrderUpload.csv")));
        }

        [Fact]
        public void JobOrdersInfoFileHasALineForEachOrderWithItsPackagesQuoted()
        {
            Job job = OfficeAfterPhotoDayTests.JobWithPhotos("Rowan School", "R3026");
            Photo[] photos = PicSureDatabase.GetPhotos(job).ToArray();
            // A package list holding a comma, which the CSV must quote.
            new Order { PhotoKey = photos[0].PhotoKey, Packages = "2A,B" }.Insert();
            new Order { PhotoKey = photos[2].PhotoKey, Packages = "C" }.Insert();
            var driver = new OfficeDriver().Answer("Create Job Orders Info File", OfficeAfterPhotoDayTests.Pick("R3026"))
                .Message("Create Job Orders Info File").DoubleClick("deliveryListBox", 1);
            Assert.StartsWith("Job orders info file created with 2 orders:", driver.Messages[0]);
            // The file name is the photo key padded to 12 digits. The third photo's subject "X9"
            // has empty name fields, and "C" stays unquoted because it has no comma.
            Assert.Equal(new[] { "Id Number,Last Name,First Name,Grade,Teacher,File Name,Packages",
                string.Format("R1,Avery,Ann,3,Room 1,{0:D12}.jpg,\"2A,B\"", photos[0].PhotoKey), string.Format("X9,,,,,{0:D12}.jpg,C", photos[2].PhotoKey) },
                File.ReadAllLines(deliveryFile(job, "R3026.JobOrders.csv")));
        }

        // A job whose subjects 1 and 2 (Room 1) have ID crops, and subject 3 (Room 2) none.
        private static void jobWithIdCrops(string client, string jobNumber)
        {
            Job job = OfficeAfterPhotoDayTests.JobWithPhotos(client, jobNumber);
            string indexed = Path.Combine(Utility.GetDeliveryFolderPath(job, PicSureDatabase.GetClientByKey(job.ClientKey), Global.LowResPhotoFolderName), "Indexed Photos");
            Directory.CreateDirectory(Path.Combine(indexed, "IDCrop"));
            // GetFiles lists only files, so the IDCrop folder just made is not copied into itself.
            foreach (string photo in Directory.GetFiles(indexed))
                File.Copy(photo, Path.Combine(indexed, "IDCrop", Path.GetFileName(photo)));
        }

        // The sticker places of a page (5 across from the right, 10 down) that hold a photo.
        private static int stickerPhotos(Bitmap page)
        {
            // Converts millimetres to pixels at the page's resolution; at 300 dpi, 25.4 mm is 300
            // pixels.
            Func<double, int> pixels = millimetres => (int)(millimetres * page.HorizontalResolution / 25.4);
            int count = 0;
            for (int row = 0; row < 5; row++)
                for (int column = 0; column < 10; column++)
                {
                    // The sample point is each place's centre. Across, places step 38.4 mm
                    // leftward from 160 mm, plus 23 mm; down, they step 25.6 mm from 9.5 mm, plus
                    // 12.8 mm.
                    Color color = page.GetPixel(pixels(160 - row * 38.4 + 23), pixels(9.5 + column * 25.6 + 12.8));
                    // White sums to 765, so a sum below 600 is taken as a printed photo.
                    if (color.R + color.G + color.B < 600) count++;
                }
            return count;
        }

        [Fact]
        public void PhotoIdStickersPrintOneStickerOfEachSubjectAPageForEachGroup()
        {
            jobWithIdCrops("Spruce School", "S3026");
            var pdf = OfficePrinting.NextPdf(() => new OfficeDriver()
                .Answer("Print Photo ID Stickers", window => { OfficeDriver.Set(window, "comboBox_JobNumber", "S3026"); OfficeDriver.Press(window, "button_Print"); })
                .DoubleClick("deliveryListBox", 2));
            // One page for each group: Room 1 and Room 2.
            Assert.Contains("Pages:           2", OfficePrinting.Info(pdf));
            // Room 1's two subjects print; Room 2's subject has no ID crop, so its page holds no
            // photo.
            Assert.Equal(2, stickerPhotos(OfficePrinting.Page(pdf, 1)));
            Assert.Equal(0, stickerPhotos(OfficePrinting.Page(pdf, 2)));
        }

        [Fact]
        public void PhotoIdStickerSheetsPrintTheStickersAskedForAndRefuseACountBelowOne()
        {
            jobWithIdCrops("Tamarack School", "T3026");
            OfficeDriver driver = null;
            var pdf = OfficePrinting.NextPdf(() => driver = new OfficeDriver()
                .Answer("Print Photo ID Stickers", window =>
                {
                    OfficeDriver.Set(window, "comboBox_JobNumber", "T3026");
                    // A count of 0 is refused with a message box before anything prints.
                    OfficeDriver.Set(window, "textBox_StickerCount", "0");
                    OfficeDriver.Press(window, "button_Print");
                    OfficeDriver.Set(window, "textBox_StickerCount", "3");
                    // The second print is queued with BeginInvoke, so it runs on the message loop
                    // after this answer returns.
                    window.BeginInvoke((Action)(() => OfficeDriver.Press(window, "button_Print")));
                })
                .Message("Print Photo ID Stickers").DoubleClick("deliveryListBox", 3));
            Assert.Equal(new[] { "Number of stickers must be a whole number from 1 up." }, driver.Messages);
            // 3 stickers for each of the 2 subjects with ID crops gives 6 photos on the first
            // page.
            Assert.Equal(6, stickerPhotos(OfficePrinting.Page(pdf, 1)));
        }
    }
}
