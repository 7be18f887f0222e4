/*
 * Handles the form's job menu commands. Each handler opens a dialog and, if the user confirms,
 * either works on PicSureDatabase itself and reports the result in a message box, or passes the
 * job to one of the background tasks through backgroundTaskServer. createBackgroundTasks builds
 * every task with the same two callbacks. backgroundTask_UIRequest answers the tasks' requests
 * with message boxes, dialogs and the status-strip progress bar, and backgroundTask_Completed
 * hides that bar. createBackgroundTasks must run before any handler that calls
 * backgroundTaskServer.Run, because the task fields stay null until then. Handlers mark steps done
 * in the beforeListBoxComplete, createListBoxComplete and deliveryListBoxComplete arrays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace ZenriLor
{
    internal partial class ZenriLorForm : Form
    {
        /// <summary>
        /// The job that prepaid photo orders belong to, and its packages.
        /// </summary>
        private Job activeJob;
        /// <summary>
        /// Set to a new empty list whenever a job is added, so packages from the previously active
        /// job are not carried over.
        /// </summary>
        private List<JobPackage> activeJobPackages;

        /// <summary>
        /// The server and the task fields below stay null until createBackgroundTasks runs.
        /// </summary>
        private BackgroundTaskServer backgroundTaskServer;
        private LoadInfoFileTask loadInfoFileTask;
        private LoadSessionFilesTask loadSessionFilesTask;
        private CreateYearbookMediaTask createYearbookMediaTask;
        private ReprintOrderFormsTask reprintOrderFormsTask;
        private PrintIdStickersTask printIdStickersTask;
        private AutoCropTask autoCropTask;

        /// <summary>
        /// The payments dashboard, one for the program's run.
        /// </summary>
        private PaymentsDashboard stripeDashboard = new PaymentsDashboard();

        /// <summary>
        /// Screen position of the form's client area, where the dialogs that place themselves open.
        /// </summary>
        internal Point ClientLocation { get { return PointToScreen(Point.Empty); } }

        /// <summary>
        /// Starts the background task server and makes the tasks, which report to this form.
        /// </summary>
        private void createBackgroundTasks()
        {
            backgroundTaskServer = new BackgroundTaskServer();
            // All six tasks share these two callbacks, and each task decides which requests it
            // sends through the first one.
            SendOrPostCallback progress = new SendOrPostCallback(backgroundTask_UIRequest);
            SendOrPostCallback completion = new SendOrPostCallback(backgroundTask_Completed);
            loadInfoFileTask = new LoadInfoFileTask(progress, completion);
            loadSessionFilesTask = new LoadSessionFilesTask(progress, completion);
            createYearbookMediaTask = new CreateYearbookMediaTask(progress, completion);
            reprintOrderFormsTask = new ReprintOrderFormsTask(progress, completion);
            printIdStickersTask = new PrintIdStickersTask(progress, completion);
            autoCropTask = new AutoCropTask(progress, completion);
        }

        #region Progress bar
        internal void describeProgressBar(string description)
        {
            progressBarDescriptionLabel.Text = description;
            progressBarDescriptionLabel.Visible = true;
        }

        internal void openProgressBar(int maximum)
        {
            // A zero or negative maximum becomes 1, so the bar always has a range to show;
            // openProgressBar(0) gives a bar from 0 to 1.
            progressBar.Maximum = Math.Max(1, maximum);
            // Resetting to 0 keeps a previous run's position from showing when the bar reopens.
            progressBar.Value = 0;
            progressBar.Visible = true;
            statusStrip1.Refresh();
        }

        internal void updateProgressBar(int position)
        {
            // Clamps the position into 0..Maximum, because ProgressBar.Value throws
            // ArgumentOutOfRangeException outside that range; with Maximum 10, 12 becomes 10 and
            // -3 becomes 0.
            progressBar.Value = Math.Min(progressBar.Maximum, Math.Max(0, position));
            statusStrip1.Refresh();
        }

        internal void closeProgressBar()
        {
            // Also hides the description label, which stays visible from describeProgressBar until
            // this call.
            progressBar.Visible = false;
            progressBarDescriptionLabel.Visible = false;
        }
        #endregion

        /// <summary>
        /// Answers a background task's request on this form's thread; the task reads any answer from the request's
        /// Output.
        /// </summary>
        private void backgroundTask_UIRequest(object data)
        {
            // The cast of Input depends on the case: a string for messages and queries, an int for
            // the progress bar, a string array for file selection.
            BackgroundUIRequest request = (BackgroundUIRequest)data;
            switch (request.Request)
            {
                case UIRequest.Message:
                    // Message, Alert and Error differ only in their icon; each shows a single OK
                    // button and sets no Output.
                    MessageBox.Show(this, (string)request.Input, request.DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case UIRequest.Alert:
                    MessageBox.Show(this, (string)request.Input, request.DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    break;
                case UIRequest.Error:
                    MessageBox.Show(this, (string)request.Input, request.DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case UIRequest.Query:
                    // Output receives DialogResult.OK or DialogResult.Cancel, depending on the
                    // button the user chose.
                    request.Output = MessageBox.Show(this, (string)request.Input, request.DialogTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    break;
                // The three special queries all get the same question; only the dialog title comes
                // from the request.
                case UIRequest.SpecialQuery1:
                case UIRequest.SpecialQuery2:
                case UIRequest.SpecialQuery3:
                    // A CapSure system new to this office: its tag (1-4 characters) is asked for.
                    request.Output = TextQueryDialog.Ask(this, request.DialogTitle, "A new CapSure system was found in the session files.\nIts tag (1-4 characters):", 4);
                    break;
                case UIRequest.FileSelectDialog:
                    // Input holds the choices offered, and Output receives whatever
                    // FileSelectDialog.Select returns.
                    request.Output = FileSelectDialog.Select(this, request.DialogTitle, (string[])request.Input);
                    break;
                case UIRequest.DescribeProgressBar:
                    describeProgressBar((string)request.Input);
                    break;
                case UIRequest.OpenProgressBar:
                    openProgressBar((int)request.Input);
                    break;
                case UIRequest.UpdateProgressBar:
                    updateProgressBar((int)request.Input);
                    break;
                case UIRequest.CloseProgressBar:
                    closeProgressBar();
                    // A request kind not listed here is ignored, and its Output is left as it was.
                    break;
            }
        }

        /// <summary>
        /// Ignores data and only hides the progress bar and its label, so any result message has to
        /// come from the task itself through a UI request.
        /// </summary>
        private void backgroundTask_Completed(object data)
        {
            closeProgressBar();
        }

        #region Before photo day
        private void addClientMenuItem_Click(object sender, EventArgs e)
        {
            // A null answer means the dialog was cancelled; a blank or all-space name is rejected,
            // and the stored name is trimmed, so "  North School " is saved as "North School".
            string name = TextQueryDialog.Ask(this, "Add Client", "Client name (the school or organization):", 100);
            if (name == null)
                return;
            if (name.Trim() == "")
            {
                MessageBox.Show(this, "Client name not specified.", "Add Client", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Client client = new Client { Name = name.Trim() };
            client.Insert();
            // Marks the first before-photo-day step as done.
            beforeListBoxComplete[0] = true;
            MessageBox.Show(this, string.Format("Client \"{0}\" added.", client.Name), "Add Client");
        }

        private void addJobMenuItem_Click(object sender, EventArgs e)
        {
            AddJobDialog dialog = new AddJobDialog();
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            Job job = new Job { JobNumber = dialog.JobNumber, ClientKey = dialog.ClientKey };
            job.Insert();
            // The newly added job becomes the active job for prepaid orders, and the status label
            // shows its number.
            activeJob = job;
            activeJobPackages = new List<JobPackage>();
            prepayJobNumberStatusLabel.Text = job.JobNumber;
            beforeListBoxComplete[1] = true;
            MessageBox.Show(this, string.Format("Job {0} added.", job.JobNumber), "Add Job");
        }

        private void loadSubjectInfoMenuItem_Click(object sender, EventArgs e)
        {
            JobSelectorDialog dialog = new JobSelectorDialog("Load Subject Info File");
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            // Only the job number goes to the task, which loads the subject info for that job.
            backgroundTaskServer.Run(loadInfoFileTask, dialog.SelectedJob.JobNumber);
        }

        private void printCameraCardsMenuItem_Click(object sender, EventArgs e)
        {
            CameraCardsDialog dialog = new CameraCardsDialog();
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            // The job is fetched again by the number chosen in the dialog, and its subjects are
            // read from the database.
            Job job = PicSureDatabase.GetJob(dialog.JobNumber);
            IEnumerable<Subject> subjects = PicSureDatabase.GetSubjects(job);
            // With "byGroup", only subjects whose GroupName is among the selected groups are kept.
            if (dialog.PrintOption == "byGroup")
                subjects = subjects.Where(subject => dialog.GroupSelection.Contains(subject.GroupName));
            // ToList runs the filter and the sort once, so the Count and the Print call below
            // don't run them again.
            subjects = sortSubjects(subjects, dialog.SortFieldSelections).ToList();
            // "None" gives no break fields; any other value is split on ", ", so "Grade, Group"
            // becomes ["Grade", "Group"].
            string[] breakFields = dialog.BreakFieldSelection == "None" ? new string[0] : dialog.BreakFieldSelection.Split(new[] { ", " }, StringSplitOptions.None);
            // Page ranges are passed only for "selectPages", as a single range taken from the
            // dialog, and groups only for "byGroup"; otherwise both are null.
            int[][] pageRanges = dialog.PrintOption == "selectPages" ? new[] { dialog.Selection } : null;
            List<string> groups = dialog.PrintOption == "byGroup" ? dialog.GroupSelection : null;
            Printer.Print(Printer.FormId.CameraCards, 1, subjects.Count(), subjects, breakFields, PicSureDatabase.GetClientByKey(job.ClientKey).Name, pageRanges, groups);
        }

        /// <summary>
        /// The subjects in the order of the sort fields ("Grade", "Group", "Student": last then first name).
        /// </summary>
        internal static IEnumerable<Subject> sortSubjects(IEnumerable<Subject> subjects, string[] sortFields)
        {
            // OrderBy with a constant key gives an ordered sequence in which every key is equal,
            // so each field can be chained with ThenBy. Because OrderBy is stable, an empty field
            // list keeps the input order. Unknown field names are skipped. ["Group", "Student"]
            // sorts by GroupName, then LastName, then FirstName. The sort runs only when the
            // result is enumerated.
            IOrderedEnumerable<Subject> sorted = subjects.OrderBy(subject => 0);
            foreach (string field in sortFields)
            {
                switch (field)
                {
                    case "Grade": sorted = sorted.ThenBy(subject => subject.Grade); break;
                    case "Group": sorted = sorted.ThenBy(subject => subject.GroupName); break;
                    case "Student": sorted = sorted.ThenBy(subject => subject.LastName).ThenBy(subject => subject.FirstName); break;
                }
            }
            return sorted;
        }
        #endregion

        #region After photo day and create
        private void loadSessionFilesMenuItem_Click(object sender, EventArgs e)
        {
            JobSelectorDialog dialog = new JobSelectorDialog("Load Photo Session Files");
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            // Only the job number goes to the task that loads this job's photo session files.
            backgroundTaskServer.Run(loadSessionFilesTask, dialog.SelectedJob.JobNumber);
        }

        private void createYearbookMediaMenuItem_Click(object sender, EventArgs e)
        {
            JobSelectorDialog dialog = new JobSelectorDialog("Create Yearbook Media");
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            Job job = dialog.SelectedJob;
            // The client supplies the school name, and the config settings supply the creator's
            // city, contact name, email and phone.
            Client client = PicSureDatabase.GetClientByKey(job.ClientKey);
            ConfigSetting settings = PicSureDatabase.GetConfigSettings();
            // Apart from those values, every field is a fixed string, the job number, or today's
            // date written as a four-digit year, month and day.
            YearbookData yearbookData = new YearbookData
            {
                YearbookName = job.JobNumber,
                PspaVersion = "3.0",
                SchoolName = client.Name,
                PhotoJobId = job.JobNumber,
                DateCreated = DateTime.Now.ToString("yyyy-MM-dd"),
                ImageSize = "640x800",
                Icc = "sRGB",
                CreatorName = Global.ProgramName,
                CreatorLocation = settings.Reg_City,
                CreatorContactName = (settings.Reg_FirstName + " " + settings.Reg_LastName).Trim(),
                CreatorContactEmail = settings.Reg_Email,
                CreatorContactPhone = settings.Reg_Telephone,
                CreatorUrl = "",
                CopyrightNotice = PicSureCommon.DefaultCopyrightText,
                Comments = ""
            };
            // The task receives both the job and the filled yearbook data.
            backgroundTaskServer.Run(createYearbookMediaTask, job, yearbookData);
        }

        /// <summary>
        /// Puts the job's orders that are in no batch yet into a new order batch, numbered after the job's last batch.
        /// </summary>
        private void createOrderBatchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string dialogTitle = "Create Order Batch";
            JobSelectorDialog dialog = new JobSelectorDialog(dialogTitle);
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            Job job = dialog.SelectedJob;
            // An OrderBatchKey of 0 marks an order that is in no batch, and orders are collected
            // across all of the job's photos.
            List<Order> orders = PicSureDatabase.GetPhotos(job).SelectMany(photo => PicSureDatabase.GetOrders(photo)).Where(order => order.OrderBatchKey == 0).ToList();
            if (orders.Count == 0)
            {
                MessageBox.Show(this, string.Format("Job {0} has no orders that are not in a batch.", job.JobNumber), dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The batch insert and every order update commit together; if any step throws, the
            // catch block cancels the transaction.
            PicSureDatabase.BeginTransaction();
            try
            {
                // BatchNumber is the job's highest batch number plus one. DefaultIfEmpty(0) makes
                // a job's first batch number 1, and batches 1, 2 and 4 give 5.
                OrderBatch orderBatch = new OrderBatch
                {
                    JobKey = job.JobKey,
                    BatchNumber = PicSureDatabase.GetOrderBatches(job.JobKey).Select(batch => batch.BatchNumber).DefaultIfEmpty(0).Max() + 1,
                    NumPhotoOrders = orders.Count
                };
                // The insert comes before the loop, because the loop copies
                // orderBatch.OrderBatchKey into each order.
                orderBatch.Insert();
                foreach (Order order in orders)
                {
                    order.OrderBatchKey = orderBatch.OrderBatchKey;
                    order.Update();
                }
                PicSureDatabase.CommitTransaction();
                // The step flag and the success message come only after the commit has returned.
                createListBoxComplete[1] = true;
                MessageBox.Show(this, string.Format("Batch {0} of job {1} created with {2} photo order{3}.", orderBatch.BatchNumber, job.JobNumber, orders.Count, Utility.IfPlural(orders.Count, "s")), dialogTitle);
            }
            catch (Exception ex)
            {
                // The error message shows the exception's text, and the step flag is left unset.
                PicSureDatabase.CancelTransaction();
                MessageBox.Show(this, "Database error encountered:\n" + ex.Message, dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Delivery
        /// <summary>
        /// Writes the info file that goes with the upload of the job's photos for ordering: one line for each subject
        /// with a photo, naming its photo file.
        /// </summary>
        private void createOrderUploadInfoFile_Click(object sender, EventArgs e)
        {
            JobSelectorDialog dialog = new JobSelectorDialog("Create Order Upload Info File");
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            Job job = dialog.SelectedJob;
            CsvExport csv = new CsvExport(",", false, true);
            // Only subjects with a nonzero PhotoKey, meaning those matched to a photo, get a row.
            foreach (Subject subject in PicSureDatabase.GetSubjects(job).Where(subject => subject.PhotoKey != 0))
            {
                addInfoFileRow(csv, subject.SubjectId, subject);
                // File Name is set after addInfoFileRow so that it goes into the row that call
                // added; characters not allowed in file names are replaced in NormalSubjectId.
                csv["File Name"] = Utility.ReplaceInvalidFileSystemCharacters(subject.NormalSubjectId) + ".jpg";
            }
            // For job 1234, the file is named "1234.OrderUpload.csv".
            string filePath = writeDeliveryInfoFile(job, ".OrderUpload.csv", csv);
            deliveryListBoxComplete[0] = true;
            MessageBox.Show(this, "Order upload info file created:\n" + filePath, "Create Order Upload Info File");
        }

        /// <summary>
        /// Writes the info file of the job's photo orders: one line for each order, with its subject and packages.
        /// </summary>
        private void createJobOrdersInfoFile_Click(object sender, EventArgs e)
        {
            JobSelectorDialog dialog = new JobSelectorDialog("Create Job Orders Info File");
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            Job job = dialog.SelectedJob;
            // Subjects are keyed by SubjectKey for the lookup below, and ToDictionary throws if
            // two subjects share a key.
            Dictionary<int, Subject> subjects = PicSureDatabase.GetSubjects(job).ToDictionary(subject => subject.SubjectKey);
            CsvExport csv = new CsvExport(",", false, true);
            int orderCount = 0;
            foreach (Photo photo in PicSureDatabase.GetPhotos(job))
                foreach (Order order in PicSureDatabase.GetOrders(photo))
                {
                    Subject subject;
                    // If the photo's subject is not in the dictionary, subject stays null, and the
                    // row gets only the photo's SubjectId with empty name, grade and teacher
                    // columns.
                    subjects.TryGetValue(photo.SubjectKey, out subject);
                    addInfoFileRow(csv, photo.SubjectId, subject);
                    // The photo key is padded to 12 digits, so key 42 gives "000000000042.jpg"; a
                    // photo with three orders gives three rows.
                    csv["File Name"] = photo.PhotoKey.ToString("D12") + ".jpg";
                    csv["Packages"] = order.Packages;
                    orderCount++;
                }
            string filePath = writeDeliveryInfoFile(job, ".JobOrders.csv", csv);
            deliveryListBoxComplete[1] = true;
            MessageBox.Show(this, string.Format("Job orders info file created with {0} order{1}:\n{2}", orderCount, Utility.IfPlural(orderCount, "s"), filePath), "Create Job Orders Info File");
        }

        /// <summary>
        /// Adds a row with the subject's columns of an info file, as LoadInfoFileTask reads them back.
        /// </summary>
        private static void addInfoFileRow(CsvExport csv, string subjectId, Subject subject)
        {
            // Each assignment below fills a named column of the row just added; a null subject
            // leaves the name, grade and teacher values null.
            csv.AddRow();
            csv["Id Number"] = subjectId;
            csv["Last Name"] = subject?.LastName;
            csv["First Name"] = subject?.FirstName;
            csv["Grade"] = subject?.Grade;
            csv["Teacher"] = subject?.GroupName;
        }

        /// <summary>
        /// Writes the info file into the job's delivery folder, named by the job number and the ending.
        /// </summary>
        private static string writeDeliveryInfoFile(Job job, string fileNameEnding, CsvExport csv)
        {
            // The folder comes from the job and its client, and CreateDirectory does nothing if
            // the folder already exists.
            string folderPath = Utility.GetDeliveryFolderPath(job, PicSureDatabase.GetClientByKey(job.ClientKey), "");
            Directory.CreateDirectory(folderPath);
            string filePath = Path.Combine(folderPath, job.JobNumber + fileNameEnding);
            csv.ExportToFile(filePath);
            return filePath;
        }

        /// <summary>
        /// Prints sheets of photo ID stickers, as many of each subject's as asked for.
        /// </summary>
        private void printPhotoIdStickers(object sender, EventArgs e)
        {
            PrintPhotoIdStickerDialog dialog = new PrintPhotoIdStickerDialog();
            // Only a Cancel result stops the handler here; any other dialog result goes on to
            // print.
            dialog.ShowDialog(this);
            if (dialog.DialogResult == DialogResult.Cancel)
                return;
            // The step is marked done before the task is started.
            deliveryListBoxComplete[3] = true;
            // The task receives its arguments as a single object array, in the order job number,
            // sticker count, selection.
            backgroundTaskServer.Run(printIdStickersTask, new object[] { dialog.SelectedJob.JobNumber, dialog.StickerCount, dialog.Selection });
        }
        #endregion

        #region Maintenance
        private void jobStatusMenuItem_Click(object sender, EventArgs e)
        {
            JobSelectorDialog dialog = new JobSelectorDialog("Job Status");
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            // The job is reloaded by its key, so the counts stored on the job record are current.
            Job job = PicSureDatabase.GetJob(dialog.SelectedJob.JobKey);
            List<Photo> photos = PicSureDatabase.GetPhotos(job).ToList();
            // GetOrders is called once for each photo, and the per-photo order counts are summed.
            int orderCount = photos.Sum(photo => PicSureDatabase.GetOrders(photo).Count());
            // The loaded and matched counts come from the job record, while photos, orders,
            // batches and packages are counted live. A missing client gives null through ?., which
            // string.Format shows as empty.
            MessageBox.Show(this, string.Format(
                "Job {0}, client {1}\n\n" +
                "Subjects loaded:  {2}\n" +
                "Subjects matched to a photo:  {3}\n" +
                "Photos:  {4}\n" +
                "Photo orders:  {5}\n" +
                "Order batches:  {6}\n" +
                "Packages:  {7}",
                job.JobNumber, PicSureDatabase.GetClientByKey(job.ClientKey)?.Name, job.NumSubjLoaded, job.NumSubjMatched, photos.Count, orderCount,
                PicSureDatabase.GetOrderBatches(job.JobKey).Count(), PicSureDatabase.GetJobPackages(job.JobKey).Count()), "Job Status");
        }

        private void changeSubjectInfoMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSubjectInfoDialog dialog = new ChangeSubjectInfoDialog();
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            // The message reads the changed subject's id and job number from dialog.Subject.
            MessageBox.Show(this, string.Format("Subject {0} of job {1} changed.", dialog.Subject.SubjectId, dialog.Subject.JobNumber), "Change Subject Info");
        }

        private void maintainPackagesMenuItem_Click(object sender, EventArgs e)
        {
            MaintainPackagesDialog dialog = new MaintainPackagesDialog();
            // The dialog's result is not checked.
            dialog.ShowDialog(this);
        }
        #endregion
    }
}
