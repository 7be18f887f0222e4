/*
 * Opens dialogs and controls by constructing them directly, shows them modally over the office's
 * main form through OfficeDriver.Run, and answers them with queued callbacks. The payment tests
 * share one two-item PaymentDetails. They check its totals, the lines each dialog shows, and the
 * last line that the service writes to charges.txt in the depository's service folder. The other
 * tests cover assign buttons spread across photo-link controls, a picture box that turns a photo
 * by its orientation tag, and a dialog that opens with its caption.
 */
extern alias office;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using office::PicSureDataObjects;
using office::VelsaViaClient;
using office::ZenriLor;
using office::ZenriLor.Dialogs;
using VelsaVia.DataObjects;
using Xunit;

namespace VelsaVia.Tests
{
    // The screens that nothing in the program opens yet, opened through their classes.
    [Collection("Office")]
    public class OfficeScreensTests
    {
        /// <summary>
        /// Kept so the payment test can read charges.txt from the fixture's service folder.
        /// </summary>
        private readonly OfficeDepository depository;

        public OfficeScreensTests(OfficeDepository depository) { this.depository = depository; }

        // Two prints at 12.50 and a retouch at 5.00, with 8% sales tax.
        private static PaymentDetails twoItems()
        {
            // TotalPurchase comes to 2 × 12.50 + 5.00 = 30.00, plus 8% tax of 2.40, giving 32.40.
            var details = new PaymentDetails { SalesTax = 8 };
            details.Items.Add(new PaymentDetails.Item { Name = "Two 5x7", Quantity = 2, UnitPrice = 12.50m });
            details.Items.Add(new PaymentDetails.Item { Name = "Retouch", Quantity = 1, UnitPrice = 5.00m });
            return details;
        }

        // Pays with the default saved card; the details shown afterwards are answered. Whether the payment went through.
        private static bool payWithDefaultCard(PaymentDetails details, List<string> shownDetails)
        {
            // query lives outside the Run action so that paymentSuccess can be read after the
            // modal dialog has closed.
            PaymentQueryDialog query = null;
            // The PicSure Office window is answered by choosing the default card. The details
            // window's cell texts are then copied into shownDetails before Okay is pressed.
            new OfficeDriver().Answer("PicSure Office", window => OfficeDriver.Press(window, "button_YesDefaultCard"))
                .Answer("Payment Details", window =>
                {
                    shownDetails.AddRange(window.Controls.Find("tableLayoutPanel_Details", true)[0].Controls.Cast<Control>().Select(cell => cell.Text));
                    OfficeDriver.Press(window, "button_Okay");
                })
                .Run(() => { query = new PaymentQueryDialog(details, new List<string> { "Card ending 4242" }); query.ShowDialog(OfficeDriver.Form); });
            return query.paymentSuccess;
        }

        [Fact]
        public void APaymentOfTwoItemsIsDeclinedByTheServiceStandInUnlessTheTestApprovesIt()
        {
            // A card is added only when none is stored. The id that AddCard returns is stored as
            // the card's service id.
            if (!PicSureDatabase.GetBillingEntries().Any())
                new BillingEntry { CardPicServerId = new VelsaViaComClient().AddCard(4711, "4242424242424242", "09/29", "123"), Last4 = "4242", DefaultCard = bool.TrueString }.Insert();
            PaymentDetails details = twoItems();
            Assert.Equal(32.40m, details.TotalPurchase);

            var shown = new List<string>();
            // With approval off the charge is declined, and the service appends a line ending in
            // the amount and the outcome.
            Assert.False(payWithDefaultCard(details, shown));
            Assert.Contains("Two 5x7", shown);
            Assert.Contains("32.40", shown);
            Assert.EndsWith("|32.40|declined", File.ReadAllLines(Path.Combine(depository.ServiceFolder, "charges.txt")).Last());

            // ApproveCharges is static and shared by every test, so it is set back to false in
            // finally.
            VelsaViaComClient.ApproveCharges = true;
            try { Assert.True(payWithDefaultCard(details, shown)); }
            finally { VelsaViaComClient.ApproveCharges = false; }
            Assert.EndsWith("|32.40|paid", File.ReadAllLines(Path.Combine(depository.ServiceFolder, "charges.txt")).Last());
        }

        [Fact]
        public void TheCheckoutListsThePaymentsItemsAndReportsADeclinedCharge()
        {
            // Every stored entry is deleted first, so exactly one default card exists for the
            // checkout.
            PicSureDatabase.GetBillingEntries().ForEach(entry => entry.Delete());
            new BillingEntry { CardPicServerId = new VelsaViaComClient().AddCard(4711, "4242424242424242", "09/29", "123"), Last4 = "4242", DefaultCard = bool.TrueString }.Insert();
            string[] lines = null;
            string total = null;
            var driver = new OfficeDriver().Answer("PicSureCheckoutDialog", window =>
            {
                // Each line of chargesPanel is a control whose labels are joined by single spaces.
                // Empty labels leave extra spaces: "Tax", two empty cells and "$2.40" join as "Tax
                // $2.40".
                lines = window.Controls.Find("chargesPanel", true)[0].Controls.Cast<Control>()
                    .Select(line => string.Join(" ", line.Controls.Cast<Control>().Select(label => label.Text))).ToArray();
                total = window.Controls.Find("FinalTotal", true)[0].Text;
                ((Button)window.Controls.Find("authorizePaymentButton", true)[0]).PerformClick();
                window.Close();
            }).Message("Payment Error");
            driver.Run(() => new PicSureCheckoutDialog(twoItems()).ShowDialog(OfficeDriver.Form));
            Assert.Equal(new[] { "Two 5x7 2 $12.50 $25.00", "Retouch 1 $5.00 $5.00", "Tax   $2.40" }, lines);
            Assert.Equal("$32.40", total);
            Assert.Equal(new[] { "Payment Error" }, driver.Messages);
        }

        [Fact]
        public void PaymentDetailsTotalTheItemsAndAddTheSalesTax()
        {
            PaymentDetails details = twoItems();
            // Each item's TotalPrice is quantity times unit price: 2 × 12.50 = 25.00 and 1 × 5.00
            // = 5.00.
            Assert.Equal(new[] { 25.00m, 5.00m }, details.Items.Select(item => item.TotalPrice));
            details.SalesTax = 0;
            // With no tax the total is just the items' 30.00.
            Assert.Equal(30.00m, details.TotalPurchase);
        }

        [Fact]
        public void LinkingPhotosKeepsOneAssignButtonCheckedAcrossTheLines()
        {
            bool[] checkedLines = null;
            new OfficeDriver().Answer("PicSureChangeLinkedPhotosDialog", window =>
            {
                var lines = Enumerable.Range(1, 4).Select(i => (PhotoLinkControl)window.Controls.Find("photoLinkControl" + i, true)[0]).ToList();
                lines[0].assignRadioButton.PerformClick();
                lines[2].assignRadioButton.PerformClick();
                lines[2].assignRadioButton.PerformClick();
                checkedLines = lines.Select(line => line.assignRadioButton.Checked).ToArray();
                window.Close();
            }).Run(() => new ChangeLinkedPhotosDialog().ShowDialog(OfficeDriver.Form));
            Assert.Equal(new[] { false, false, true, false }, checkedLines);
        }

        [Fact]
        public void ThePictureBoxTurnsItsPhotoUprightAsTheOrientationTagSays()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            var shot = SessionFiles.Photo(1, "1", "X", DateTime.Now);
            // Orientation 6 calls for a quarter turn.
            shot.Orientation = 6;
            File.WriteAllBytes(path, SessionFiles.Jpeg(shot));
            using (var box = new PictureBoxWithOrientation())
            using (System.Drawing.Image photo = System.Drawing.Image.FromFile(path))
            {
                box.Image = photo;
                // The box shows the turned image at 500 × 400.
                Assert.Equal(new System.Drawing.Size(500, 400), box.Image.Size);
                // 0x0112 is the orientation tag id. After the turn the image no longer carries it,
                // so a later reader would not turn it again.
                Assert.DoesNotContain(0x0112, box.Image.PropertyIdList);
            }
            // The temporary file is deleted only after the image has been disposed by the using
            // block.
            File.Delete(path);
        }

        [Fact]
        public void TheChangeAssignedImageDialogOpensWithItsCaption()
        {
            bool opened = false;
            // Only the window's caption is checked: the answer runs just when a window with that
            // caption opens, and then closes it.
            new OfficeDriver().Answer("Change Assigned Image", window => { opened = true; window.Close(); })
                .Run(() => new ChangeAssignedImageDialog().ShowDialog(OfficeDriver.Form));
            Assert.True(opened);
        }
    }
}
