/*
 * Loads a job's subject info CSV from the depository into the database after showing the user what
 * would change. TaskWorkerAsync checks the job and depository folder, lets the user pick a
 * matching file and parses it with InfoFile. It compares each row with the database by subject ID,
 * queuing new and changed Subject records in memory. A summary query then decides whether the
 * queue is written inside one database transaction. All UI traffic, including dialogs and the
 * progress bar, goes through ReportProgress on one reused BackgroundUIRequest, and the method
 * always returns null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Ookii.Dialogs.WinForms;

using PicSureDataObjects;
using ZenriLor;

namespace ZenriLor {
    class LoadInfoFileTask : BackgroundTask {
        private string taskName = "LoadInfoFile";

        internal LoadInfoFileTask(SendOrPostCallback progressHandler, SendOrPostCallback completionHandler)
            : base(progressHandler, completionHandler)
        { }

        internal override string TaskName {
            get { return taskName; }
        }

        /// <summary>
        /// parameters[0] must be the job number string. updatedSubjects holds the records to write,
        /// the no-change, change and insert counts classify each row, and the per-field counts feed
        /// the summary text.
        /// </summary>
        internal async override Task<object> TaskWorkerAsync(params object[] parameters) {

            var updatedSubjects = new List<Subject>();
            int subjectNoChangeCount = 0, subjectChangeCount = 0, subjectInsertCount = 0;
            int newFieldCount = 0;
            int newLastNameCount = 0, newFirstNameCount = 0, newGradeCount = 0, newGroupNameCount = 0;

            // Extract arguments
            string jobNumber = (string)parameters[0];

            BackgroundUIRequest uiRequest = new BackgroundUIRequest("Load Subject Info File");

            // Verify that job number is assigned in database
            Job job = PicSureDatabase.GetJob(jobNumber);
            // The job record is needed later for the summary and to raise NumSubjLoaded.
            if (job == null) {
                uiRequest.Request = UIRequest.Alert;
                uiRequest.Input = string.Format("Job {0} not found in database.", jobNumber);
                ReportProgress(uiRequest);
                return null;
            }

            // Verify that depository folder exists
            var depositoryFolder = new DirectoryInfo(Global.DepositoryFolderPath);
            if (!depositoryFolder.Exists) {
                uiRequest.Request = UIRequest.Alert;
                uiRequest.Input = string.Format("Cannot locate subject info file for job {0}.\nDepository folder {1} does not exist.",
                    jobNumber, Global.DepositoryFolderPath);
                ReportProgress(uiRequest);
                return null;
            }

            // Find subject info files in depository
            var infoFileNameList = new List<string>();
            // Matches any CSV whose name starts with the job number, e.g. job 1234 matches
            // 1234.csv and 1234_b.csv, and also 12345.csv.
            string infoFileGenericName = jobNumber + "*.csv";
            foreach (var infoFileInfo in depositoryFolder.GetFiles(infoFileGenericName)) {
                infoFileNameList.Add(infoFileInfo.Name);
            }
            // Verify that at least one subject info file is found
            if (infoFileNameList.Count == 0) {
                uiRequest.Request = UIRequest.Alert;
                uiRequest.Input = string.Format("No subject info file found in depository for job {0}.", jobNumber);
                ReportProgress(uiRequest);
                return null;
            }

            // Ask user to select from available subject info files
            uiRequest.Request = UIRequest.FileSelectDialog;
            uiRequest.Input = infoFileNameList.ToArray();
            ReportProgress(uiRequest);
            if (uiRequest.Output == null) return null;
            string infoFileName = (string)uiRequest.Output;
            // Plain concatenation, so DepositoryFolderPath must end with a path separator for the
            // path to point inside the folder.
            string infoFilePath = Global.DepositoryFolderPath + infoFileName;

            // Open and parse the selected subject info file
            InfoFile infoFile = new InfoFile(infoFilePath);
            if (infoFile.DataRowCount == 0) return null;  // cancel button pressed

            // Display progress bar on Main thread
            uiRequest.Request = UIRequest.DescribeProgressBar;
            uiRequest.Input = string.Format("Loading subject info file ...", infoFile.DataRowCount);
            ReportProgress(uiRequest);
            uiRequest.Request = UIRequest.OpenProgressBar;
            uiRequest.Input = infoFile.DataRowCount;
            ReportProgress(uiRequest);

            // Load subject records from subject info file (in memory only)
            for (int rowIndex = 0; rowIndex < infoFile.DataRowCount; rowIndex++) {
                InfoFile.InfoRow infoRow = infoFile.InfoRows[rowIndex];

                // Check to see if this subject is already in database
                Subject subject = PicSureDatabase.GetSubject(jobNumber, infoRow.SubjectId);
                if (subject == null) {
                    // Create new Subject record from info file row
                    subject = new Subject();
                    subject.JobNumber = jobNumber;
                    subject.SubjectId = infoRow.SubjectId;
                    subject.LastName = infoRow.LastName;
                    subject.FirstName = infoRow.FirstName;
                    subject.Grade = infoRow.Grade;
                    subject.GroupName = infoRow.GroupName;
                    // New subjects start unmatched to any photo.
                    subject.PhotoStatus = PhotoMatchStatus.Unmatched;
                    updatedSubjects.Add(subject);
                    subjectInsertCount++;
                } else {
                    // Compare info file row data to existing subject
                    newFieldCount = 0;
                    if (subject.LastName != infoRow.LastName) {
                        subject.LastName = infoRow.LastName;
                        newLastNameCount++;
                        newFieldCount++;
                    }
                    if (subject.FirstName != infoRow.FirstName) {
                        subject.FirstName = infoRow.FirstName;
                        newFirstNameCount++;
                        newFieldCount++;
                    }
                    if (subject.Grade != infoRow.Grade) {
                        subject.Grade = infoRow.Grade;
                        newGradeCount++;
                        newFieldCount++;
                    }
                    if (subject.GroupName != infoRow.GroupName) {
                        subject.GroupName = infoRow.GroupName;
                        newGroupNameCount++;
                        newFieldCount++;
                    }
                    // A subject is queued once however many fields changed; identical rows are
                    // counted but not written.
                    if (newFieldCount == 0) {
                        subjectNoChangeCount++;
                    } else {
                        updatedSubjects.Add(subject);
                        subjectChangeCount++;
                    }
                }
                uiRequest.Request = UIRequest.UpdateProgressBar;
                // rowIndex + 1 so the bar reaches DataRowCount on the last row.
                uiRequest.Input = rowIndex + 1;
                ReportProgress(uiRequest);
            }

            // Display message showing result of the "verify data" operation (files intersection)
            var numberText = (job.NumSubjLoaded == 0 ? "no" : job.NumSubjLoaded.ToString());
            string messageText = string.Format("Database has {0} subject{1} previous loaded for job {2}.\n" +
                "Data for {3} subject{4} found in the subject info file.\n\n",
                numberText, Utility.PluralPostfix(job.NumSubjLoaded), jobNumber,
                infoFile.DataRowCount, Utility.PluralPostfix(infoFile.DataRowCount));
            string phraseText;
            // Every row matched an existing subject with no differences, so nothing is written and
            // no query is shown.
            if (subjectNoChangeCount == infoFile.DataRowCount) {
                messageText += "All subjects are already in  database with identical data values.\n\nNo update to database required.";
                uiRequest.Request = UIRequest.Alert;
                uiRequest.Input = messageText;
                ReportProgress(uiRequest);
            } else {
                if (subjectInsertCount > 0) {
                    // When every row is new the phrase is "All subjects", otherwise e.g. "5
                    // subjects".
                    if (subjectInsertCount == infoFile.DataRowCount) phraseText = "All subjects";
                    else phraseText = string.Format("{0} subject{1}", subjectInsertCount, Utility.PluralPostfix(subjectInsertCount));
                    messageText += phraseText + " will be be added to the database.\n";
                }
                if (subjectChangeCount > 0) {
                    if (subjectChangeCount == infoFile.DataRowCount) phraseText = "All subjects";
                    else phraseText = string.Format("{0} subject{1}", subjectChangeCount, Utility.PluralPostfix(subjectChangeCount));
                    messageText += phraseText + " will be changed in the database,\n   field change counts:\n";
                    // The largest count sets the zero-padding so the lines align: with counts 3
                    // and 12 and a width of 2, 3 prints as 03.
                    int maxCount = Utility.Max(new int[] { newLastNameCount, newFirstNameCount, newGradeCount, newGroupNameCount });
                    int numberDigits = Utility.NumberDigits(maxCount);
                    string lineFormat = "      {0:D" + numberDigits.ToString() + "} - {1}\n";
                    if (newLastNameCount > 0) messageText += string.Format(lineFormat, newLastNameCount, "Last Name");
                    if (newFirstNameCount > 0) messageText += string.Format(lineFormat, newFirstNameCount, "First Name");
                    if (newGradeCount > 0) messageText += string.Format(lineFormat, newGradeCount, "Grade");
                    if (newGroupNameCount > 0) messageText += string.Format(lineFormat, newGroupNameCount, "Group Name");
                }
                // Set before the user answers, so it is true whether or not the update is
                // confirmed.
                ZenriLorForm.Self.beforeListBoxComplete[2] = true;
                messageText += "\nUpdate the database with this subject info file?";
                uiRequest.Request = UIRequest.Query;
                uiRequest.Input = messageText;
                ReportProgress(uiRequest);
                // Any answer other than OK leaves the database untouched and the queued records
                // are dropped.
                if ((DialogResult)uiRequest.Output == DialogResult.OK) {
                    // The row-loading bar is closed and reopened with the queue size as its new
                    // maximum.
                    uiRequest.Request = UIRequest.CloseProgressBar;
                    ReportProgress(uiRequest);
                    uiRequest.Request = UIRequest.DescribeProgressBar;
                    uiRequest.Input = string.Format("Updating database for {0} new and {1} changed subjects...", subjectInsertCount, subjectChangeCount);
                    ReportProgress(uiRequest);
                    uiRequest.Request = UIRequest.OpenProgressBar;
                    uiRequest.Input = updatedSubjects.Count;
                    ReportProgress(uiRequest);
                    bool updateSucceeded = true;
                    try {
                        PicSureDatabase.BeginTransaction();
                        int subjectCount = 0;
                        // Request is set once before the loop; each iteration only changes Input.
                        uiRequest.Request = UIRequest.UpdateProgressBar;
                        foreach (var updatedSubject in updatedSubjects) {
                            // Records read from the database have a positive SubjectKey and are
                            // updated; the rest are inserted.
                            if (updatedSubject.SubjectKey > 0) updatedSubject.Update();
                            else updatedSubject.Insert();
                            uiRequest.Input = ++subjectCount;
                            ReportProgress(uiRequest);
                        }
                        // NumSubjLoaded grows by inserts only, and the job update runs inside the
                        // transaction so a database failure rolls it back with the subjects.
                        if (subjectInsertCount > 0) {
                            job.NumSubjLoaded += subjectInsertCount;
                            job.Update();
                        }
                        PicSureDatabase.CommitTransaction();
                    } catch (Exception exception) {
                        PicSureDatabase.CancelTransaction();
                        uiRequest.Request = UIRequest.Error;
                        uiRequest.Input = "Database error encounterd:\n" + exception.Message + "\nAll database modifications backed out.";
                        ReportProgress(uiRequest);
                        updateSucceeded = false;
                    }
                    if (updateSucceeded) {
                        uiRequest.Request = UIRequest.Message;
                        uiRequest.Input = string.Format("{0} subject{1} added and {2} subject{3} changed in database.",
                            subjectInsertCount, Utility.PluralPostfix(subjectInsertCount), subjectChangeCount, Utility.PluralPostfix(subjectChangeCount));
                        ReportProgress(uiRequest);
                    }
                }
            }

            // Closes whichever progress bar is open, on every path that reached the loading loop.
            uiRequest.Request = UIRequest.CloseProgressBar;
            ReportProgress(uiRequest);
            return null;
        }
    }
}
