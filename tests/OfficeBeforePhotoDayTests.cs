/*
 * Drives the office program's "before photo day" list items in this process through OfficeDriver
 * and checks what each job left in PicSureDatabase, on the main form or in a printed PDF. Each
 * helper queues one answer per window the job is expected to open, then double-clicks a list item,
 * so the queued titles and their kinds (dialog or message box) must match what the job shows.
 * AddClientAndJob and LoadSubjectInfo are shared setups that other tests reuse. Every test here
 * uses its own job number, because the "Office" collection shares one OfficeDepository and so one
 * database across tests.
 */
extern alias office;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using office::PicSureDataObjects;
using office::ZenriLor;
using Xunit;

namespace VelsaVia.Tests
{
    // The "before photo day" jobs, run from the main form's list as a user runs them.
    [Collection("Office")]
    public class OfficeBeforePhotoDayTests
    {
        /// <summary>
        /// The parameter makes xUnit build the shared OfficeDepository, with its first-run setup,
        /// before these tests run.
        /// </summary>
        public OfficeBeforePhotoDayTests(OfficeDepository depository) { }

        /// <summary>
        /// Builds an answer from control name and text pairs followed by one button name. For
        /// example, fill("textBox_Answer", "Maple Academy", "button_Okay") sets the text box at i =
        /// 0, stops when i = 2 because 3 &lt; 3 fails, then presses button_Okay.
        /// </summary>
        private static Action<Form> fill(params string[] namesAndTexts)
        {
            return window =>
            {
                for (int i = 0; i + 1 < namesAndTexts.Length; i += 2)
                    OfficeDriver.Set(window, namesAndTexts[i], namesAndTexts[i + 1]);
                // The last element is always pressed as a button, so every call must end with a
                // button name; fill("button_Okay") sets nothing and only presses.
                OfficeDriver.Press(window, namesAndTexts.Last());
            };
        }

        // A client and its job, added through the list's first two items.
        internal static Job AddClientAndJob(string clientName, string jobNumber)
        {
            // List item 0 is Add Client: its dialog gets the name and Okay, and the Message answer
            // takes the confirmation box that follows.
            new OfficeDriver().Answer("Add Client", fill("textBox_Answer", clientName, "button_Okay")).Message("Add Client").DoubleClick("beforeListBox", 0);
            // List item 1 is Add Job, whose client is chosen by name; it needs the client added on
            // the line above.
            new OfficeDriver().Answer("Add Job", fill("textBox_JobNumber", jobNumber, "comboBox_Client", clientName, "button_Okay")).Message("Add Job").DoubleClick("beforeListBox", 1);
            // The job is read back from the database so callers get its keys, such as ClientKey
            // and JobKey.
            return PicSureDatabase.GetJob(jobNumber);
        }

        // Loads a subject info file of the job from the depository.
        internal static OfficeDriver LoadSubjectInfo(string jobNumber, params string[] lines)
        {
            // The file is written to the depository folder as "<job number> subjects.csv" before
            // the job runs. Of the two answers, the first picks the job and the second confirms;
            // the two message boxes' texts stay in the returned driver's Messages.
            File.WriteAllLines(Path.Combine(OfficeDepository.Folder, jobNumber + " subjects.csv"), lines);
            return new OfficeDriver()
                .Answer("Load Subject Info File", fill("comboBox_JobNumber", jobNumber, "button_Okay"))
                .Answer("Load Subject Info File", fill("button_Okay"))
                .Message("Load Subject Info File").Message("Load Subject Info File")
                .DoubleClick("beforeListBox", 2);
        }

        [Fact]
        public void AddClientThenAddJobForItWhichBecomesTheActiveJob()
        {
            Job job = AddClientAndJob("Maple Academy", "M2026");
            Assert.Equal("Maple Academy", PicSureDatabase.GetClientByKey(job.ClientKey).Name);
            // Adding a job also makes it the active job, which the main form shows in its status
            // label.
            Assert.Equal("M2026", OfficeDriver.Field<ToolStripStatusLabel>(OfficeDriver.Form, "prepayJobNumberStatusLabel").Text);
        }

        [Fact]
        public void AddClientRefusesAnEmptyNameAndAddJobAJobNumberInUse()
        {
            int clients = PicSureDatabase.GetClients().Count();
            // A name of two spaces counts as empty and is refused with one message box.
            var driver = new OfficeDriver().Answer("Add Client", fill("textBox_Answer", "  ", "button_Okay")).Message("Add Client").DoubleClick("beforeListBox", 0);
            Assert.Equal(new[] { "Client name not specified." }, driver.Messages);
            // The refused name added no client.
            Assert.Equal(clients, PicSureDatabase.GetClients().Count());

            AddClientAndJob("Birch School", "B2026");
            // After the refusal the Add Job window comes up again, so a second answer presses
            // Cancel; without it the driver would close the window as unexpected after 5 seconds
            // and throw.
            driver = new OfficeDriver().Answer("Add Job", fill("textBox_JobNumber", "B2026", "comboBox_Client", "Birch School", "button_Okay"))
                .Message("Add Job").Answer("Add Job", fill("button_Cancel")).DoubleClick("beforeListBox", 1);
            Assert.Equal(new[] { "Job B2026 is already in the database." }, driver.Messages);
        }

        [Fact]
        public void LoadSubjectInfoStoresTheSubjectsOfTheFileForTheJob()
        {
            AddClientAndJob("Cedar School", "C2026");
            // The second row's last name is quoted because it holds a comma; the empty File Name
            // column is allowed.
            var driver = LoadSubjectInfo("C2026", "Id Number,Last Name,First Name,Grade,Teacher,File Name",
                "2001,Avery,Ann,3,Room 1,", "2002,\"Brook, Jr.\",Ben,3,Room 1,", "2003,Carter,Cal,4,Room 2,");
            // The expected text is matched word for word, the doubled "be" included.
            Assert.Contains("All subjects will be be added to the database.", driver.Messages[0]);
            Assert.Equal("3 subjects added and 0 subjects changed in database.", driver.Messages[1]);
            Job job = PicSureDatabase.GetJob("C2026");
            // Subjects come back in file order, with the quoted comma kept inside the last name.
            Assert.Equal(new[] { "Avery", "Brook, Jr.", "Carter" }, PicSureDatabase.GetSubjects(job).Select(subject => subject.LastName));
            Assert.Equal(3, job.NumSubjLoaded);
        }

        [Fact]
        public void InfoFileSkipsOrStopsAtABadLineAndNeedsTheIdAndNameColumns()
        {
            string path = Path.Combine(OfficeDepository.Folder, "info-rules.csv");
            // The header uses "Student ID", "Last", "First" and "Homeroom", which the file still
            // accepts. Row "2" has 6 fields and row ",C" has no id, so each is skipped with a
            // message.
            File.WriteAllLines(path, new[] { "Student ID,Last,First,Grade,Homeroom", "1,A,Al,1,R1", "2,B,Bo,1,R1,extra", ",C,Cy,1,R1", "4,\"D, Jr.\",Di,2,R2" });
            InfoFile infoFile = null;
            // Pressing OK on each of the two bad-line messages lets reading go on to the next
            // line.
            var driver = new OfficeDriver().Message("Subject Info File").Message("Subject Info File").Run(() => infoFile = new InfoFile(path));
            Assert.Equal(new[] { "1", "4" }, infoFile.InfoRows.Select(row => row.SubjectId));
            // The Homeroom column becomes each row's GroupName.
            Assert.Equal(new[] { "R1", "R2" }, infoFile.InfoRows.Select(row => row.GroupName));
            Assert.Equal("D, Jr.", infoFile.InfoRows[1].LastName);
            Assert.Contains("has 6 fields instead of 5", driver.Messages[0]);
            Assert.Contains("has no id number", driver.Messages[1]);

            // Pressing Cancel on the first bad-line message stops the load and leaves DataRowCount
            // at 0, even though the line before it was good.
            new OfficeDriver().Message("Subject Info File", DialogResult.Cancel).Run(() => infoFile = new InfoFile(path));
            Assert.Equal(0, infoFile.DataRowCount);

            // Without id, last name or first name columns, no row is read and one message says so.
            File.WriteAllLines(path, new[] { "Name,Grade", "Al,1" });
            driver = new OfficeDriver().Message("Subject Info File").Run(() => infoFile = new InfoFile(path));
            Assert.Equal(0, infoFile.DataRowCount);
            Assert.Contains("no id number, last name or first name column", driver.Messages[0]);
        }

        [Fact]
        public void JobPackagesAddedInTheDialogAreStoredForTheJobAndBadCodesRefused()
        {
            Job job = AddClientAndJob("Dogwood School", "D2026");
            // Button_AddPackage appends a row to the package table. The new row is the table's
            // last, RowCount - 1, and its columns 0, 1 and 2 take code, price and description
            // before button_SavePackage is pressed.
            Action<Form, string, string, string> addPackage = (window, code, price, description) =>
            {
                OfficeDriver.Press(window, "button_AddPackage");
                var table = (TableLayoutPanel)window.Controls.Find("tableLayoutPanel_Packages", true)[0];
                int row = table.RowCount - 1;
                table.GetControlFromPosition(0, row).Text = code;
                table.GetControlFromPosition(1, row).Text = price;
                table.GetControlFromPosition(2, row).Text = description;
                OfficeDriver.Press(window, "button_SavePackage");
            };
            var driver = new OfficeDriver()
                .Answer("Maintain Job Packages", fill("comboBox_JobNumber", "D2026", "button_Okay"))
                .Answer("PicSure Maintain Packages", window =>
                {
                    addPackage(window, "A", "12.50", "Two 5x7");
                    addPackage(window, "B", "20", "Four wallets and one 8x10");
                    // A second "A" is refused; the cancel press after it drops the refused row
                    // before the next package is added.
                    addPackage(window, "A", "1", "Same code again");
                    OfficeDriver.Press(window, "button_CancelPackage");
                    // Codes holding digits are refused the same way.
                    addPackage(window, "C3", "1", "Digits in the code");
                    OfficeDriver.Press(window, "button_CancelPackage");
                    // CD can't be spelled out of C and the other codes
                    addPackage(window, "CD", "30", "Class photo");
                    addPackage(window, "C", "1.05", "One 8x10");
                    // SaveAll stores the whole set for the job.
                    OfficeDriver.Press(window, "button_SaveAll");
                })
                .Message("").Message("")
                .DoubleClick("beforeListBox", 3);
            // The refusals are listed in the order they happened: the duplicate first, then the
            // digits.
            Assert.Equal(new[] { "Invalid package code.\nAn existing package in this set has the same code.", "Invalid package code.\nPackage codes must consist of only letters." }, driver.Messages);
            // Prices are stored in cents, so "12.50" becomes 1250, "20" becomes 2000 and "1.05"
            // becomes 105. The packages keep the order they were added, and "CD" is kept even
            // though "C" is saved after it.
            Assert.Equal(new[] { "A 1250 Two 5x7", "B 2000 Four wallets and one 8x10", "CD 3000 Class photo", "C 105 One 8x10" },
                PicSureDatabase.GetJobPackages(job.JobKey).Select(package => package.Code + " " + package.Price + " " + package.Description));
        }

        [Fact]
        public void PrintCameraCardsPrintsACardForEachSubjectOfTheJob()
        {
            AddClientAndJob("Elm School", "E2026");
            // Two subjects in grades 3 and 4, so a page break by grade gives two pages.
            LoadSubjectInfo("E2026", "Id Number,Last Name,First Name,Grade,Teacher", "3001,Avery,Ann,3,Room 1", "3002,Brook,Ben,4,Room 2");
            // A new office's sort default: the first sort
            string first = OfficePrinting.NextPdf(() => new OfficeDriver()
                .Answer("Print Camera Cards", fill("comboBox_JobNumber", "E2026 (Elm School)", "button_Print"))
                .DoubleClick("beforeListBox", 4));
            // The first page's barcodes are the subjects' id numbers.
            Assert.Equal(new[] { "3001", "3002" }, OfficePrinting.Barcodes(OfficePrinting.Page(first)));
            // Page 2 of the cards broken by grade holds the second grade's card
            string second = OfficePrinting.NextPdf(() => new OfficeDriver()
                .Answer("Print Camera Cards", window =>
                {
                    ((RadioButton)window.Controls.Find("radioButton_SelectPages", true)[0]).Checked = true;
                    // The radio button is set first so the page range applies. The built answer is
                    // then called directly on the window: sort by grade, break by grade, print
                    // from page 2, which holds only the grade 4 card.
                    fill("comboBox_JobNumber", "E2026 (Elm School)", "comboBox_Sort", "Grade, Student", "comboBox_PageBreak", "Grade", "textBox_SelectPagesFrom", "2", "button_Print")(window);
                })
                .DoubleClick("beforeListBox", 4));
            Assert.Equal(new[] { "3002" }, OfficePrinting.Barcodes(OfficePrinting.Page(second)));
            string pdf = OfficePrinting.NextPdf(() => new OfficeDriver()
                .Answer("Print Camera Cards", fill("comboBox_JobNumber", "E2026 (Elm School)", "comboBox_Sort", "Grade, Student", "comboBox_PageBreak", "None", "button_Print"))
                .DoubleClick("beforeListBox", 4));
            // With no page break, both cards are on page 1 in grade order.
            Assert.Equal(new[] { "3001", "3002" }, OfficePrinting.Barcodes(OfficePrinting.Page(pdf)));
        }
    }
}
