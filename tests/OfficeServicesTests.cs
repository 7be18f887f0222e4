/*
 * Clicks the main form's menu items and buttons, found by their field names, and answers the
 * windows they open with queued OfficeDriver steps. It then checks the messages, the stored rows
 * and the files written. click catches what the job throws, so a test can assert that a click
 * failed at the system browser or at an installer that isn't there. The CapSure tests decode each
 * shown registration key with CapSureKey and compare the result with the stored system's id, tag
 * and name. Settings that a test changes for its run are set back afterwards, because the
 * collection's tests share one database.
 */
extern alias office;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CapSure;
using office::PicSureDataObjects;
using office::ZenriLor;
using Xunit;

namespace VelsaVia.Tests
{
    // The menu and button jobs: CapSure registration, office registration, billing, upload, payments, the folders and
    // websites, the JPEG tag report and the subject id conversion.
    [Collection("Office")]
    public class OfficeServicesTests
    {
        private readonly OfficeDepository depository;

        public OfficeServicesTests(OfficeDepository depository) { this.depository = depository; }

        // Clicks a menu item or button of the main form, answering what opens; an exception of the job is answered.
        private static Exception click(OfficeDriver driver, string controlName)
        {
            // error stays null when the click completes, so a null result means the job ran
            // without an exception.
            Exception error = null;
            // The control is read from the form's private field of that name.
            object control = OfficeDriver.Field<object>(OfficeDriver.Form, controlName);
            // The click runs inside driver.Run, so the queued answers deal with the windows it
            // opens.
            driver.Run(() =>
            {
                try
                {
                    // ToolStripItem and Button each define PerformClick, but not through one
                    // shared type, hence the two casts.
                    if (control is ToolStripItem) ((ToolStripItem)control).PerformClick();
                    else ((Button)control).PerformClick();
                }
                catch (Exception exception) { error = exception; }
            });
            return error;
        }

        /// <summary>
        /// Builds an answer that only presses the named button.
        /// </summary>
        private static Action<Form> press(string buttonName) { return window => OfficeDriver.Press(window, buttonName); }

        /// <summary>
        /// Builds an answer that picks one kind of registration in the Register CapSure window and
        /// confirms it.
        /// </summary>
        private static Action<Form> registrationType(string radioButton)
        {
            return window => { ((RadioButton)window.Controls.Find(radioButton, true)[0]).Checked = true; OfficeDriver.Press(window, "button_Okay"); };
        }

        [Fact]
        public void RegisteringNewCapSureSystemsStoresThemAndShowsKeysThatDecodeToThemThenCopiesTheInstaller()
        {
            var keys = new List<ListViewItem>();
            // A quantity of 2 makes the next window offer two rows, each filled with a name and a
            // tag.
            var driver = new OfficeDriver().Answer("Register CapSure", registrationType("radioButton_Registration"))
                .Answer("CapSure Registration", window => { ((NumericUpDown)window.Controls.Find("numericUpDown_Quantity", true)[0]).Value = 2; OfficeDriver.Press(window, "button_Okay"); })
                .Answer("CapSure Registration", window =>
                {
                    // The rows are the UserControls on panel1, taken in order.
                    var rows = window.Controls.Find("panel1", true)[0].Controls.OfType<UserControl>().ToList();
                    for (int i = 0; i < 2; i++)
                    {
                        rows[i].Controls["textBox_CapSureName"].Text = "Gym Station " + i;
                        rows[i].Controls["textBox_CapSureTag"].Text = "GY" + i;
                    }
                    OfficeDriver.Press(window, "button_Okay");
                })
                .Answer("CapSure Registration", window => { keys.AddRange(((ListView)window.Controls.Find("listView_Keys", true)[0]).Items.Cast<ListViewItem>()); OfficeDriver.Press(window, "button_Okay"); });
            // The job carries on to copy the installer after the keys window closes, and it throws
            // there.
            Exception error = click(driver, "generateCapSureInstallToolStripMenuItem");

            // The installer is not part of this repo: the copy is reached and finds no installer.
            Assert.IsAssignableFrom<IOException>(error);
            Assert.Equal(2, keys.Count);
            foreach (ListViewItem key in keys)
            {
                // The stored entry is found by the name shown; Single requires exactly one entry
                // with that name.
                CapSureEntry entry = PicSureDatabase.GetAllCapsureEntry().Single(stored => stored.CapSureName == key.Text);
                bool nameOkay;
                int systemId, photoSeqNum;
                string tag;
                // DecodeCapSureKey takes a key and a system name and gives back the system id, tag
                // and photo sequence number. nameOkay tells whether the name fits the key.
                Assert.True(CapSureKey.DecodeCapSureKey(key.SubItems[1].Text, key.Text, out nameOkay, out systemId, out tag, out photoSeqNum));
                // A new system's key carries its entry key as the system id, its tag, and a
                // sequence number of 0.
                Assert.Equal(entry.CapsureEntryKey + " " + entry.Tag + " 0", systemId + " " + tag + " " + photoSeqNum);
                // Decoding with another name must either fail or mark the name as not fitting.
                Assert.False(CapSureKey.DecodeCapSureKey(key.SubItems[1].Text, "Other Station", out nameOkay, out systemId, out tag, out photoSeqNum) && nameOkay);
            }
        }

        [Fact]
        public void ReRegisteringKeepsTheSystemsIdAndCopiesTheInstallerCoRegisteringRefusesAKeyForAnotherNameOrASystemRegisteredHere()
        {
            var entry = new CapSureEntry { CapSureName = "Hall Station", Guid = "", Tag = "HL", Version = "" };
            // A system already stored here, to be re-registered by its name.
            entry.Insert();
            // The installer placed where the office reads it under Mono, where Program Files is "": the working folder.
            string installer = Path.Combine("PicSure Office", "CapSureSource", "CapSureSetup.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(installer));
            Directory.CreateDirectory(OfficeDepository.Delivery);
            OfficeDriver driver = null;
            try
            {
                // Two rounds with different installer contents show that each re-registration
                // copies the current installer over the delivered one.
                foreach (string setup in new[] { "setup 1", "setup 2" })
                {
                    File.WriteAllText(installer, setup);
                    driver = new OfficeDriver().Answer("Register CapSure", registrationType("radioButton_Reregistration"))
                        .Answer("CapSure Re-registration", window => { OfficeDriver.Set(window, "comboBox_CapSure", "Hall Station"); OfficeDriver.Press(window, "button_Okay"); })
                        .Message("CapSure Registration").Message("");
                    // Messages[0] carries the key and Messages[1] the location of the delivered
                    // installer.
                    Assert.Null(click(driver, "generateCapSureInstallToolStripMenuItem"));
                    Assert.StartsWith("Generated CapSure Install located in /PicSure Delivery/ ", driver.Messages[1]);
                    Assert.Equal(setup, File.ReadAllText(Path.Combine(OfficeDepository.Delivery, "CapSureSetup.exe")));
                }
            }
            finally
            {
                // The installer folder is removed even when an assertion fails, so it can't affect
                // later tests.
                Directory.Delete("PicSure Office", true);
            }
            // The key follows its label on the first line of the key message; driver here is the
            // second round's driver.
            string key = driver.Messages[0].Substring("CapSure registration key:  ".Length).Split('\n')[0];
            bool nameOkay;
            int systemId, photoSeqNum;
            string tag;
            Assert.True(CapSureKey.DecodeCapSureKey(key, "Hall Station", out nameOkay, out systemId, out tag, out photoSeqNum) && nameOkay);
            // Re-registering keeps the entry's key as the system id.
            Assert.Equal(entry.CapsureEntryKey, systemId);

            // Co-registering takes a key only with its own system's name, and a system not yet registered here.
            driver = new OfficeDriver().Answer("Register CapSure", registrationType("radioButton_Coregistration"))
                .Answer("CapSure Co-registration", window =>
                {
                    // The first Okay uses a name the key wasn't made for. The second uses the
                    // right name, but that system id is already registered here. Cancel then
                    // closes the window.
                    OfficeDriver.Set(window, "textBox_RegistrationKey", key);
                    OfficeDriver.Set(window, "textBox_CapSureName", "Other Station");
                    OfficeDriver.Press(window, "button_Okay");
                    OfficeDriver.Set(window, "textBox_CapSureName", "Hall Station");
                    OfficeDriver.Press(window, "button_Okay");
                    OfficeDriver.Press(window, "button_Cancel");
                }).Message("CapSure Co-registration").Message("CapSure Co-registration");
            click(driver, "generateCapSureInstallToolStripMenuItem");
            Assert.Equal(new[] { "The registration key is not the key of this CapSure system name.",
                string.Format("CapSure system id {0} is already registered with this Office system.", entry.CapsureEntryKey) }, driver.Messages);

            string[] listed = null;
            // The list is opened through its own button, and Hall Station must appear among
            // whatever systems other tests left.
            click(new OfficeDriver().Answer("Registered CapSure Systems", window =>
            {
                listed = ((ListView)window.Controls.Find("listView_CapSure", true)[0]).Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
                OfficeDriver.Press(window, "button_Close");
            }), "capSureSystemsButton");
            Assert.Contains("Hall Station", listed);
        }

        [Fact]
        public void RegisteringTheOfficeStoresItsAccountAfterTheServiceAcceptsTheSignIn()
        {
            // The settings read here are written back at the end, undoing the registration for
            // later tests.
            ConfigSetting before = PicSureDatabase.GetConfigSettings();
            Action<string, Form> register = (password, window) =>
            {
                OfficeDriver.Set(window, "textBox_FirstName", "Robin");
                OfficeDriver.Set(window, "textBox_LastName", "Hale");
                OfficeDriver.Set(window, "textBox_City", "Lakeside");
                OfficeDriver.Set(window, "textBox_Email", "studio@example.com");
                OfficeDriver.Set(window, "textBox_Password", password);
                OfficeDriver.Press(window, "button_Register");
            };
            var driver = new OfficeDriver().Answer("Register VelsaVia Office", window =>
            {
                // The wrong password is refused and the window stays open. The second try is
                // posted with BeginInvoke, so it runs after this answer returns.
                register("wrong", window);
                window.BeginInvoke((Action)(() => register("secret1", window)));
            }).Message("Register VelsaVia Office").Message("Register VelsaVia Office");
            click(driver, "registerToolStripMenuItem");
            Assert.Equal(new[] { "The VelsaVia service refused the e-mail or password.", "The office is registered." }, driver.Messages);
            ConfigSetting settings = PicSureDatabase.GetConfigSettings();
            // The account id that the service returns, 4711, is stored together with the name and
            // city.
            Assert.Equal("Robin Hale Lakeside 4711", string.Join(" ", settings.Reg_FirstName, settings.Reg_LastName, settings.Reg_City, settings.Reg_VelsaViaAccId));
            before.Update();
        }

        [Fact]
        public void BillingAddsTheOfficesCardsTheFirstAsDefaultAndSelectsAnotherOnAClick()
        {
            Action<Form, string> addCard = (window, number) =>
            {
                OfficeDriver.Set(window, "textBox_Number", number);
                OfficeDriver.Set(window, "textBox_Expiry", "09/29");
                OfficeDriver.Set(window, "textBox_Cvc", "123");
                OfficeDriver.Press(window, "button_AddCard");
            };
            // All cards are deleted first, so the first card added becomes the default.
            PicSureDatabase.GetBillingEntries().ForEach(entry => entry.Delete());
            string[] shown = null;
            var driver = new OfficeDriver().Answer("Billing", window =>
            {
                // An 8-digit number is refused with the only message. The next two are stored, the
                // first of them as default.
                addCard(window, "4242 4242");
                addCard(window, "4242 4242 4242 4242");
                addCard(window, "5555 5555 5555 4444");
                var cards = window.Controls.Find("flowLayoutPanel_Cards", true)[0].Controls;
                // OnClick is protected, so the second card is clicked through reflection; this
                // makes it the default in place of the first.
                cards[1].GetType().GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(cards[1], new object[] { EventArgs.Empty });
                shown = window.Controls.Find("flowLayoutPanel_Cards", true)[0].Controls.Cast<Control>().Select(card => card.Controls["label_Card"].Text).ToArray();
                OfficeDriver.Press(window, "button_Close");
            }).Message("Billing");
            click(driver, "billingToolStripMenuItem");
            Assert.Equal(new[] { "The card number must have 13 to 19 digits." }, driver.Messages);
            // Entries come back in the order they were added: 4242 is no longer default and 4444
            // now is.
            Assert.Equal(new[] { "4242 False", "4444 True" }, PicSureDatabase.GetBillingEntries().Select(entry => entry.Last4 + " " + entry.DefaultCard));
            // The refused number leaves no card behind, so only two are shown.
            Assert.Equal(2, shown.Length);
        }

        [Fact]
        public void UploadBatchZipsTheChosenFolderWithTheJobsPackageIndexAndHandsItToTheService()
        {
            Job job = OfficeAfterPhotoDayTests.JobWithPhotos("Elder Academy", "E4026");
            new JobPackage { JobKey = job.JobKey, Code = "A", Price = 1250, Description = "Two 5x7" }.Insert();
            // The folder chosen for upload is the job's Source Image Files MidRes folder under its
            // delivery folder.
            string batch = Utility.GetDeliveryFolderPath(job, PicSureDatabase.GetClientByKey(job.ClientKey), "Source Image Files MidRes");
            ConfigSetting settings = PicSureDatabase.GetConfigSettings();
            // An account id is set for the upload and reset to 0 right after the click.
            settings.Reg_VelsaViaAccId = 4711;
            settings.Update();
            // The job chooser and the folder browser are answered in turn; the Transfer Complete
            // message follows them.
            var driver = new OfficeDriver().Answer("Select Job", OfficeAfterPhotoDayTests.Pick("E4026"))
                .Answer("Browse For Folder", OfficeCropTests.PickFolder(batch)).Message("");
            click(driver, "uploadBatchButton");
            settings.Reg_VelsaViaAccId = 0;
            settings.Update();
            Assert.StartsWith("Transfer Complete", driver.Messages[0]);
            // Single expects exactly one zip anywhere under the service's uploads folder.
            string uploaded = Directory.GetFiles(Path.Combine(depository.ServiceFolder, "uploads"), "*.zip", SearchOption.AllDirectories).Single();
            // Only the presence of PackageIndex.csv among the zip's entries is checked.
            using (var zip = System.IO.Compression.ZipFile.OpenRead(uploaded))
                Assert.Contains("PackageIndex.csv", zip.Entries.Select(entry => entry.FullName));
        }

        [Fact]
        public void ThePaymentsDashboardListsTheOfficesPayments()
        {
            // -1 tells a window that never opened apart from an empty list.
            int rows = -1;
            click(new OfficeDriver().Answer("Payments", window =>
            {
                rows = ((ListView)window.Controls.Find("listView_Payments", true)[0]).Items.Count;
                OfficeDriver.Press(window, "button_Close");
            }), "paymentsButton");
            Assert.Equal(0, rows);
        }

        [Fact]
        public void TheWebsiteButtonsHandTheirAddressToTheSystemsBrowserThisMachineHasNot()
        {
            // The help text's search button shows with a help text.
            OfficeDriver.Field<CheckBox>(OfficeDriver.Form, "showHelpCheckBox").Checked = true;
            // The search button shows only when help is on and help text is present, hence both
            // settings.
            OfficeDriver.Field<RichTextBox>(OfficeDriver.Form, "helpTextBox").Text = "Load Subject Info";
            // Each of the three controls hands an address to the system, and click returns the
            // Win32Exception that this raises here.
            foreach (string control in new[] { "searchButton", "resourcesButton", "picSureDayMenuItem" })
                Assert.IsType<Win32Exception>(click(new OfficeDriver(), control));
        }

        [Fact]
        public void JpegTagReportWritesThePhotosTagsIntoTheWorkingFolder()
        {
            // A fresh temporary folder holds a single photo named by its 12-digit photo id.
            string folder = Path.Combine(Path.GetTempPath(), "Tags_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string photo = Path.Combine(folder, "000000001234.JPG");
            File.WriteAllBytes(photo, SessionFiles.Jpeg(SessionFiles.Photo(1234, "1001", "K2026", new DateTime(2026, 11, 20, 9, 0, 0))));
            var driver = new OfficeDriver().Answer("Open", window =>
            {
                // The open dialog is answered by typing the path into its private file name box
                // and pressing its private Open button. Both are reached through FileDialog fields
                // by reflection.
                var dialog = OfficeDriver.Field<OpenFileDialog>(OfficeDriver.Form, "openFileDialog");
                Func<string, object> field = name => typeof(FileDialog).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);
                ((ComboBox)field("fileNameComboBox")).Text = photo;
                ((Button)field("openSaveButton")).PerformClick();
            }).Message("");
            click(driver, "jpegTagReportMenuItem");
            // The report is named after the photo's base name plus .TagsReport.txt and is written
            // to the working folder, so it is read and deleted by that bare name.
            Assert.Equal("Report file generated.\nSee 000000001234.TagsReport.txt", driver.Messages[0]);
            string report = File.ReadAllText("000000001234.TagsReport.txt");
            File.Delete("000000001234.TagsReport.txt");
            // The report lists each tag with its type, the job number taken from the tags, and the
            // capture time in colon-separated form.
            Assert.Contains("Tag Software = (AsciiString) Cap", report);
            Assert.Contains("Job: K2026", report);
            Assert.Contains("2026:11:20 09:00:00", report);
        }

        [Fact]
        public void TheSubjectIdConversionLinksThePhotosOfJobT0024ToTheSubjectsOfTheirConvertedIds()
        {
            OfficeBeforePhotoDayTests.AddClientAndJob("Telrelix Academy", "T0024");
            // Two subjects are loaded, with ids 000111 and 00011A.
            OfficeBeforePhotoDayTests.LoadSubjectInfo("T0024", "Id Number,Last Name,First Name,Grade,Teacher", "000111,Avery,Ann,3,Room 1", "00011A,Brook,Ben,3,Room 1");
            // The session file's two photos carry the subject ids 000001057 and 000001066, and
            // neither matches a loaded subject id.
            SessionFiles.Write(OfficeDepository.Folder, "T0024.1.zip", null, SessionFiles.Photo(9401, "000001057", "T0024", DateTime.Now), SessionFiles.Photo(9402, "000001066", "T0024", DateTime.Now));
            OfficeAfterPhotoDayTests.LoadSessionFiles("T0024");
            var driver = new OfficeDriver().Message("");
            // The conversion turns each photo's subject id into a loaded id and links the photo to
            // that subject.
            click(driver, "telrelixFixMenuItem");
            Assert.Equal("Conversion completed successfully.\n2 photo entries converted and assigned to subject.", driver.Messages[0]);
            // Photo 9401 ends up with subject 000111 and photo 9402 with subject 00011A.
            Assert.Equal(9401, PicSureDatabase.GetSubject("T0024", "000111").PhotoKey);
            Assert.Equal(9402, PicSureDatabase.GetSubject("T0024", "00011A").PhotoKey);
            // Each conversion is written to the Telrelix report in the delivery folder, as the old
            // id converted to the new one.
            Assert.Contains("000001057 converted to 000111", File.ReadAllText(Path.Combine(Global.DeliveryFolderPath, "Telrelix report")));
        }
    }
}
