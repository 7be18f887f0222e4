/*
 * Tests the office program in two ways: some start it as its own process through the fixture and
 * drive its windows by title, and others call its database layer directly in this process through
 * the extern alias. Every test shares the fixture's depository and database. Tests that change the
 * account id or office GUID restore them in finally blocks, so later tests still see an
 * unregistered office. The "Office" collection makes xUnit run these tests one after another
 * rather than in parallel.
 */
extern alias office;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using office::PicSureDataObjects;
using office::ZenriLor;
using office::ZenriLor.Dialogs;
using Xunit;

namespace VelsaVia.Tests
{
    // The office program's start (as its own process) and its database layer (in this process, as the program calls
    // it), on the depository of the fixture.
    [Collection("Office")]
    public class OfficeTests
    {
        /// <summary>
        /// Supplied by xUnit through the constructor; the tests use its folders, its start helpers
        /// and its record of what the first start showed.
        /// </summary>
        private readonly OfficeDepository depository;

        public OfficeTests(OfficeDepository depository)
        {
            this.depository = depository;
        }

        [Fact]
        public void FirstStartCreatesDepositoryAndDatabaseStoresOfficeGuidAndAsksToSignIn()
        {
            // These flags come from the fixture's own first start of the program, not from
            // anything this test does.
            Assert.True(depository.DepositoryPromptSeen);
            Assert.True(depository.SignInSeen);
            Assert.True(File.Exists(OfficeDepository.Folder + "/$ZenriLor.db"));
            // The GUID written to the office dat file must match the one in the database.
            Assert.Equal(File.ReadAllText(depository.OfficeDat), PicSureDatabase.GetOfficeGuid());
            Assert.Equal(-1, PicSureDatabase.GetAccId());
        }

        [Fact]
        public void RowsInsertedAreReadBackByTheGetMethods()
        {
            // One client, one job and two subjects. The second subject leaves PhotoStatus at its
            // default.
            var client = new Client { Name = "Lakeside School" };
            client.Insert();
            var job = new Job { JobNumber = "L2026", ClientKey = client.ClientKey };
            job.Insert();
            new Subject { JobNumber = "L2026", SubjectId = "1001", LastName = "Avery", FirstName = "Ann", GroupName = "Room 1", PhotoStatus = PhotoMatchStatus.Unmatched }.Insert();
            new Subject { JobNumber = "L2026", SubjectId = "1002", LastName = "Brook", FirstName = "Ben", GroupName = "Room 2" }.Insert();

            // Chains the job lookup by number into the client lookup by key.
            Assert.Equal("Lakeside School", PicSureDatabase.GetClientByKey(PicSureDatabase.GetJobByNumber("L2026").ClientKey).Name);
            Assert.Equal(job.JobKey, PicSureDatabase.GetJob(job.JobKey).JobKey);
            Assert.Null(PicSureDatabase.GetJob("NO-SUCH-JOB"));
            Subject ann = PicSureDatabase.GetSubject("L2026", "1001");
            Assert.Equal(new[] { "Avery", "Ann", "Room 1" }, new[] { ann.LastName, ann.FirstName, ann.GroupName });
            Assert.Equal(PhotoMatchStatus.Unmatched, ann.PhotoStatus);
            Assert.Null(PicSureDatabase.GetSubject("L2026", "9999"));
            // Subjects come back in id order, 1001 then 1002.
            Assert.Equal(new[] { "1001", "1002" }, PicSureDatabase.GetSubjects(job).Select(subject => subject.SubjectId));
            // First and Next step through the job's subjects. Next after the last one returns null
            // instead of wrapping round.
            Assert.Equal("1001", PicSureDatabase.GetSubject(job, GetMode.First).SubjectId);
            Assert.Equal("1002", PicSureDatabase.GetSubject(job, GetMode.Next).SubjectId);
            Assert.Null(PicSureDatabase.GetSubject(job, GetMode.Next));
            Assert.Equal(new[] { "Room 1", "Room 2" }, PicSureDatabase.GetJobGroups(job));
        }

        [Fact]
        public void OfficeGuidIsStoredAndAccountIdIsMinusOneUntilRegistered()
        {
            // Kept so the finally block can put the real GUID back for the other tests.
            string officeGuid = PicSureDatabase.GetOfficeGuid();
            try
            {
                PicSureDatabase.UpdateOfficeGuid("0f0f0f0f-1111-2222-3333-444455556666");
                Assert.Equal("0f0f0f0f-1111-2222-3333-444455556666", PicSureDatabase.GetOfficeGuid());
                Assert.Equal(-1, PicSureDatabase.GetAccId());
                // Until the config holds an id, GetAccId reads -1.
                setAccId(4711);
                Assert.Equal(4711, PicSureDatabase.GetAccId());
            }
            finally
            {
                // Writes 0 back, the stored value the other tests expect to read as -1.
                setAccId(0);
                PicSureDatabase.UpdateOfficeGuid(officeGuid);
            }
        }

        /// <summary>
        /// Reads the whole config row, changes one field and writes it back with Update.
        /// </summary>
        private static void setAccId(int accId)
        {
            ConfigSetting settings = PicSureDatabase.GetConfigSettings();
            settings.Reg_VelsaViaAccId = accId;
            settings.Update();
        }

        [Fact]
        public void CancelledTransactionLeavesNothingBehind()
        {
            PicSureDatabase.BeginTransaction();
            Assert.True(PicSureDatabase.IsTransactionOpen);
            var client = new Client { Name = "Hillcrest Church" };
            // Insert returns the new key, so the client can be looked up again after the cancel.
            int clientKey = client.Insert();
            new Job { JobNumber = "H2026", ClientKey = clientKey }.Insert();
            // Rolls back both inserts, so neither the client's key nor the job number is found
            // afterwards.
            PicSureDatabase.CancelTransaction();

            Assert.False(PicSureDatabase.IsTransactionOpen);
            Assert.Null(PicSureDatabase.GetClientByKey(clientKey));
            Assert.Null(PicSureDatabase.GetJob("H2026"));
        }

        // Signs in through the dialog; the message boxes it shows are closed and counted.
        private static bool signIn(string email, string password, out int messages)
        {
            var dialog = new VelsaViaLoginDialog();
            // Show rather than ShowDialog, so this method keeps control and can set the fields and
            // click the button itself.
            dialog.Show();
            ((TextBox)typeof(VelsaViaLoginDialog).GetField("textBox_Email", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = email;
            ((TextBox)typeof(VelsaViaLoginDialog).GetField("textBox_Password", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = password;
            // PerformClick runs the login synchronously. Any message box it shows runs its own
            // modal loop, which still fires this WinForms timer. Every 200 ms the timer closes
            // each open modal form by setting its DialogResult and counts it.
            int shown = 0;
            var dismiss = new Timer { Interval = 200 };
            dismiss.Tick += (sender, e) => { foreach (Form open in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToArray()) { shown++; open.DialogResult = DialogResult.OK; } };
            dismiss.Start();
            ((Button)typeof(VelsaViaLoginDialog).GetField("button_Login", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();
            // Stops the timer only after the click has returned, so no box can be left open.
            dismiss.Stop();
            dialog.Dispose();
            messages = shown;
            // The field is still readable after Dispose.
            return dialog.loginSuccess;
        }

        [Fact]
        public void SignInTakesOnlyTheServiceAccountAndRefusesEmptyFieldsAndWrongPasswords()
        {
            int messages;
            // An empty password and a wrong one each give exactly one message and no sign-in.
            Assert.False(signIn("studio@example.com", "", out messages));
            Assert.Equal(1, messages);
            Assert.False(signIn("studio@example.com", "wrong", out messages));
            Assert.Equal(1, messages);
            Assert.True(signIn("studio@example.com", "secret1", out messages));
            Assert.Equal(0, messages);
            // A successful sign-in leaves a line "<office GUID> 4711" in the service folder's
            // signins.txt.
            Assert.Contains(PicSureDatabase.GetOfficeGuid() + " 4711", File.ReadAllLines(Path.Combine(depository.ServiceFolder, "signins.txt")));
        }

        [Fact]
        public void RegisteredOfficeOpensMainFormWithoutSignInAndASecondCopyIsAskedToStop()
        {
            // Registers the office both in the database and in the service's file, so the started
            // program goes straight to its main form.
            setAccId(4711);
            File.AppendAllText(Path.Combine(depository.ServiceFolder, "signins.txt"), PicSureDatabase.GetOfficeGuid() + " 4711\n");
            Process office = depository.Start(), second = null;
            try
            {
                // On failure, the message carries the fixture's recorded events to help find the
                // cause.
                Assert.True(OfficeDepository.WaitFor(() => OfficeDepository.WindowOpen("Before Photo Day", office)), "No main form. " + depository.Events());
                Assert.False(OfficeDepository.WindowOpen("VelsaVia Office Sign In", office));

                // A second start while the first is running shows a window with a "No" button.
                // Clicking it must end only the second process, within 10 seconds.
                second = depository.Start();
                Assert.True(OfficeDepository.WaitFor(() => OfficeDepository.WindowOpen("No", second)));
                OfficeDepository.Click("No", second);
                Assert.True(second.WaitForExit(10000));
                Assert.False(office.HasExited);
            }
            finally
            {
                // Cleans up even after a failed assert: resets the id and kills whichever process
                // is still running.
                setAccId(0);
                if (second != null && !second.HasExited) second.Kill();
                if (!office.HasExited) office.Kill();
                office.WaitForExit();
            }
        }

        [Fact]
        public void TheDepositoryAndDeliveryButtonsShowTheirFoldersInExplorer()
        {
            setAccId(4711);
            File.AppendAllText(Path.Combine(depository.ServiceFolder, "signins.txt"), PicSureDatabase.GetOfficeGuid() + " 4711\n");
            Directory.CreateDirectory(OfficeDepository.Delivery);
            // Output lines arrive on another thread, so they go into a concurrent queue.
            var output = new System.Collections.Concurrent.ConcurrentQueue<string>();
            Process office = depository.Start((sender, line) => output.Enqueue(line.Data));
            try
            {
                Assert.True(OfficeDepository.WaitFor(() => OfficeDepository.WindowOpen("Before Photo Day", office)), "No main form. " + depository.Events());
                OfficeDepository.Click("Depository", office);
                // The Depository button prints the depository folder and then a listing in which
                // one line ends with " $ZenriLor.db". The null check is needed because Data is
                // null when the output stream closes.
                Assert.True(OfficeDepository.WaitFor(() => output.Contains("/PicSure Depository/") && output.Any(line => line != null && line.EndsWith(" $ZenriLor.db"))));
                OfficeDepository.Click("Delivery", office);
                // The Delivery button prints the delivery folder created above.
                Assert.True(OfficeDepository.WaitFor(() => output.Contains("/PicSure Delivery/")));
                Assert.False(office.HasExited);
            }
            finally
            {
                setAccId(0);
                if (!office.HasExited) office.Kill();
                office.WaitForExit();
            }
        }

        [Fact]
        public void WithShowHelpCheckedTheItemUnderTheMouseShowsItsHelpText()
        {
            string help = null;
            // Runs the delegate against the program's form. The help text is kept in a local so it
            // can be checked after Run returns.
            new OfficeDriver().Run(() =>
            {
                ZenriLorForm form = OfficeDriver.Form;
                OfficeDriver.Field<CheckBox>(form, "showHelpCheckBox").Checked = true;
                ListBox list = OfficeDriver.Field<ListBox>(form, "maintenanceListBox");
                // Index 1 is the second item in the maintenance list.
                System.Drawing.Rectangle item = list.GetItemRectangle(1);
                // Puts the real cursor 5 px right and 12 px down inside that item.
                Cursor.Position = list.PointToScreen(new System.Drawing.Point(item.X + 5, item.Y + 12));
                // Calls the private mouse-move handler directly rather than waiting for a real
                // mouse event.
                typeof(ZenriLorForm).GetMethod("listBox_MouseMove", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { list, new MouseEventArgs(MouseButtons.None, 0, item.X + 5, item.Y + 40, 0) });
                help = OfficeDriver.Field<RichTextBox>(form, "helpTextBox").Text;
                // Unchecks the box again so the form is left as it was found.
                OfficeDriver.Field<CheckBox>(form, "showHelpCheckBox").Checked = false;
            });
            Assert.Equal("Shows the state of a job: subjects loaded and matched, photos and orders.", help);
        }
    }
}
