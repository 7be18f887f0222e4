/*
 * Drives the main form's maintenance list through OfficeDriver and checks what the database and
 * the shown messages hold afterwards. Each test first queues Answer and Message steps in the order
 * the windows will appear. DoubleClick then picks a list entry by index and runs those steps, and
 * Messages holds the message texts in the order they were shown. Tests that add data use their own
 * client names and job numbers, because the tests in the Office collection share one database.
 * jobWithOrders builds the job that the delete and status tests count, and rows reads those counts
 * back.
 */
extern alias office;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using office::PicSureDataObjects;
using office::ZenriLor;
using office::ZenriLor.Schema;
using Xunit;

namespace VelsaVia.Tests
{
    // The maintenance jobs that keep the data, run from the main form's list.
    [Collection("Office")]
    public class OfficeMaintenanceTests
    {
        /// <summary>
        /// The fixture is taken only so xUnit provides the collection's shared OfficeDepository; it
        /// is not kept.
        /// </summary>
        public OfficeMaintenanceTests(OfficeDepository depository) { }

        // A job with subjects, photos, an order in a batch and a job package.
        private static Job jobWithOrders(string client, string jobNumber)
        {
            Job job = OfficeAfterPhotoDayTests.JobWithPhotos(client, jobNumber);
            // Batch 1 declares one photo order, matching the single order inserted next.
            new OrderBatch { JobKey = job.JobKey, BatchNumber = 1, NumPhotoOrders = 1 }.Insert();
            // The order goes to the job's first photo and names package A, which is the code of
            // the job package inserted after it.
            new Order { PhotoKey = PicSureDatabase.GetPhotos(job).First().PhotoKey, OrderBatchKey = PicSureDatabase.GetOrderBatch(job.JobKey, 1).OrderBatchKey, Packages = "A" }.Insert();
            new JobPackage { JobKey = job.JobKey, Code = "A", Price = 1250, Description = "Two 5x7" }.Insert();
            return job;
        }

        /// <summary>
        /// Counts the job's rows table by table, so the same call can be compared before and after
        /// a delete. Orders are summed photo by photo because they are read through each photo. It
        /// reads by the job object's keys, so it still runs after the job row itself is gone.
        /// </summary>
        private static string rows(Job job)
        {
            var photos = PicSureDatabase.GetPhotos(job).ToList();
            return string.Format("{0} subjects, {1} photos, {2} orders, {3} batches, {4} packages", PicSureDatabase.GetSubjects(job).Count(), photos.Count,
                photos.Sum(photo => PicSureDatabase.GetOrders(photo).Count()), PicSureDatabase.GetOrderBatches(job.JobKey).Count(), PicSureDatabase.GetJobPackages(job.JobKey).Count());
        }

        [Fact]
        public void DeleteJobRemovesTheJobAndEveryRowOfItOnlyWhenConfirmed()
        {
            Job job = jobWithOrders("Umber School", "U3026");
            // delete builds a driver that says Yes to the first Delete Job question, picks U3026
            // in the job chooser, and then gives the chosen answer to the confirmation that lists
            // the rows.
            Func<DialogResult, OfficeDriver> delete = answer => new OfficeDriver().Message("Delete Job", DialogResult.Yes)
                .Answer("Delete Job", OfficeAfterPhotoDayTests.Pick("U3026")).Message("Delete Job U3026", answer);
            // Messages[0] is the first question and Messages[1] is the confirmation. Answering No
            // must leave every row in place.
            var driver = delete(DialogResult.No).DoubleClick("maintenanceListBox", 0);
            Assert.Contains("    3 subjects,\n    3 photos,\n    1 photo order batch,\n    1 photo order,\n    0 customers.\n    1 package.", driver.Messages[1]);
            Assert.Equal("3 subjects, 3 photos, 1 orders, 1 batches, 1 packages", rows(job));

            // With Yes, the result message is queued as well and becomes Messages[2].
            driver = delete(DialogResult.Yes).Message("Delete Job U3026").DoubleClick("maintenanceListBox", 0);
            Assert.Equal("Job U3026 deleted.", driver.Messages[2]);
            Assert.Null(PicSureDatabase.GetJob("U3026"));
            // The job's dependent rows go with it: subjects, photos, orders, batches and packages
            // all count zero.
            Assert.Equal("0 subjects, 0 photos, 0 orders, 0 batches, 0 packages", rows(job));
        }

        [Fact]
        public void JobStatusShowsTheJobsSubjectsPhotosAndOrders()
        {
            jobWithOrders("Viburnum School", "V3026");
            // Entry 1 of the maintenance list is Job Status, and its single message holds the
            // whole summary.
            var driver = new OfficeDriver().Answer("Job Status", OfficeAfterPhotoDayTests.Pick("V3026")).Message("Job Status").DoubleClick("maintenanceListBox", 1);
            // Only two of the three subjects set up by JobWithPhotos are matched to a photo; the
            // retake test below lists the remaining one.
            Assert.Equal("Job V3026, client Viburnum School\n\nSubjects loaded:  3\nSubjects matched to a photo:  2\nPhotos:  3\nPhoto orders:  1\n" +
                "Order batches:  1\nPackages:  1", driver.Messages[0]);
        }

        [Fact]
        public void ChangeSubjectInfoStoresTheChangedFieldsAndReportsASubjectNotInTheJob()
        {
            OfficeBeforePhotoDayTests.AddClientAndJob("Walnut School", "W3026");
            OfficeBeforePhotoDayTests.LoadSubjectInfo("W3026", "Id Number,Last Name,First Name,Grade,Teacher", "W1,Avery,Ann,3,Room 1");
            var driver = new OfficeDriver().Answer("Change Subject Info", window =>
            {
                OfficeDriver.Set(window, "comboBox_JobNumber", "W3026");
                // An id that isn't in the job comes first; it raises the first message and leaves
                // the window open for the second Find.
                OfficeDriver.Set(window, "textBox_SubjectId", "W7");
                OfficeDriver.Press(window, "button_Find");
                OfficeDriver.Set(window, "textBox_SubjectId", "W1");
                OfficeDriver.Press(window, "button_Find");
                // Only grade and group are edited, so the loaded names must come through
                // unchanged.
                OfficeDriver.Set(window, "textBox_Grade", "4");
                OfficeDriver.Set(window, "textBox_Group", "Room 7");
                OfficeDriver.Press(window, "button_Okay");
            }).Message("Change Subject Info").Message("Change Subject Info").DoubleClick("maintenanceListBox", 2);
            // Both messages arrive in order: the failed Find, then the saved change.
            Assert.Equal(new[] { "Subject W7 not found in job W3026.", "Subject W1 of job W3026 changed." }, driver.Messages);
            Subject subject = PicSureDatabase.GetSubject("W3026", "W1");
            Assert.Equal("Avery Ann 4 Room 7", string.Join(" ", subject.LastName, subject.FirstName, subject.Grade, subject.GroupName));
        }

        [Fact]
        public void MaintainPackageSetsStoresANewSetWithItsPackagesAndRefusesAnEmptyName()
        {
            var driver = new OfficeDriver().Answer("PicSure Maintain Packages", window =>
            {
                OfficeDriver.Press(window, "button_AddPackageSet");
                // A name of a single space counts as empty, so this save raises the only message,
                // which is answered through the empty caption queued below.
                OfficeDriver.Set(window, "comboBox_PackageSets", " ");
                OfficeDriver.Press(window, "button_SavePackageSet");
                OfficeDriver.Set(window, "comboBox_PackageSets", "Spring 2026");
                OfficeDriver.Set(window, "textBox_PackageSetDescription", "School portraits");
                OfficeDriver.Press(window, "button_SavePackageSet");
                // Each AddPackage appends a row, so the new row's cells sit at RowCount - 1, in
                // columns 0 to 2 for code, price and description.
                var table = (TableLayoutPanel)window.Controls.Find("tableLayoutPanel_Packages", true)[0];
                // CD can't be spelled out of C and the other codes
                foreach (string[] package in new[] { new[] { "A", "15", "One 8x10" }, new[] { "CD", "30", "Class photo" }, new[] { "C", "5", "Two 5x7" } })
                {
                    OfficeDriver.Press(window, "button_AddPackage");
                    for (int column = 0; column < 3; column++)
                        table.GetControlFromPosition(column, table.RowCount - 1).Text = package[column];
                    OfficeDriver.Press(window, "button_SavePackage");
                }
                OfficeDriver.Press(window, "button_SaveAll");
            }).Message("").DoubleClick("maintenanceListBox", 3);
            // Only the empty name fails; the set and all three packages save without any message.
            Assert.Equal(new[] { "Invalid package set name.\nRequired value is missing." }, driver.Messages);
            PackageSet set = PicSureDatabase.GetPackageSetByName("Spring 2026");
            Assert.Equal("School portraits", set.Description);
            // Prices typed in whole units are stored times 100, so 15 becomes 1500 and 5 becomes
            // 500. The packages come back in the order they were entered.
            Assert.Equal(new[] { "A 1500 One 8x10", "CD 3000 Class photo", "C 500 Two 5x7" }, PicSureDatabase.GetPackages(set.PackageSetKey).Select(package => package.Code + " " + package.Price + " " + package.Description));
        }

        [Fact]
        public void CreateRetakeIndexListsTheSubjectsWithoutAPhoto()
        {
            Job job = OfficeAfterPhotoDayTests.JobWithPhotos("Yew School", "Y3026");
            // Entry 7 is the retake list; the job chooser it opens carries the caption Load Photo
            // Sessions File(s).
            var driver = new OfficeDriver().Answer("Load Photo Sessions File(s)", OfficeAfterPhotoDayTests.Pick("Y3026")).Message("Subject Retake List")
                .DoubleClick("maintenanceListBox", 7);
            // The list is written as Retake.csv in the job's delivery folder, and the message ends
            // with that full path.
            string path = Path.Combine(Utility.GetDeliveryFolderPath(job, PicSureDatabase.GetClientByKey(job.ClientKey), ""), "Retake.csv");
            Assert.EndsWith(path, driver.Messages[0]);
            // The first line declares the separator, and only the subject without a photo is
            // listed.
            Assert.Equal(new[] { "sep=,", "First Name,Last Name,Student ID,Class Name", "Cal,Carter,Y3,Room 2" }, File.ReadAllLines(path));
        }

        [Fact]
        public void TutorialsHandsItsAddressToTheSystemsBrowserWhichThisMachineHasNot()
        {
            // The handler is private, so it is found and called through reflection, and Invoke
            // wraps whatever it throws in TargetInvocationException.
            var handler = typeof(ZenriLorForm).GetMethod("tutorialsToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            var error = Assert.Throws<TargetInvocationException>(() => handler.Invoke(OfficeDriver.Form, new object[] { null, EventArgs.Empty }));
            Assert.IsType<Win32Exception>(error.InnerException);
            // The stack trace ties the failure to Process.Start(string), the call that hands the
            // address to the system, and not to an earlier step.
            Assert.Contains("Process.Start (System.String fileName)", error.InnerException.StackTrace);
        }
    }
}
