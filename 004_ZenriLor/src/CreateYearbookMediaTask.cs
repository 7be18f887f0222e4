/*
 * Builds a yearbook delivery folder for one job by copying its deliverable low-res yearbook crops
 * and writing four text files that describe them. TaskWorkerAsync receives the job and yearbook
 * settings and looks up the client. It builds a photo list keyed by PhotoKey, resolves the
 * delivery folder, then hands the list to writeYearbookImageFiles, whose sorted entries feed the
 * Index and Master writers. The job, client, folder and one shared BackgroundUIRequest live in
 * fields set early in TaskWorkerAsync, so the helper methods only work after that setup. Every
 * exit returns null, and results and errors reach the user only through ReportProgress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Ookii.Dialogs.WinForms;

using PicSureDataObjects;
using ZenriLor;

namespace ZenriLor {
    /// <summary>
    /// Per-run state lives in fields that TaskWorkerAsync overwrites or resets at the start of each
    /// run.
    /// </summary>
    class CreateYearbookMediaTask : BackgroundTask {
        private string taskName = "CreateYearbookMedia";
        private Job job;
        private YearbookData yearbookData;
        /// <summary>
        /// Set in TaskWorkerAsync from GetDeliveryFolder; every write method builds its paths under
        /// it, so they must run after that call.
        /// </summary>
        private DirectoryInfo yearbookFolder;

        /// <summary>
        /// One request object is reused for every message: each report overwrites Request and
        /// Input, and query answers come back in Output.
        /// </summary>
        private BackgroundUIRequest uiRequest;
        private Client client;
        private IEnumerable<PhotoSubject> photoSubjects;
        /// <summary>
        /// Counts entries placed in the delivery dictionary; later compared with numPhotosExtracted
        /// to detect crops missing on disk.
        /// </summary>
        private int numPhotos;
        /// <summary>
        /// Incremented once per crop file found and copied.
        /// </summary>
        private int numPhotosExtracted;

        internal CreateYearbookMediaTask(SendOrPostCallback progressHandler, SendOrPostCallback completionHandler)
            : base(progressHandler, completionHandler)
        { }

        internal override string TaskName {
            get { return taskName; }
        }

        /// <summary>
        /// parameters[0] must be the Job and parameters[1] the YearbookData, and the casts throw on
        /// other types or order. The counters are zeroed here so a reused instance starts fresh.
        /// </summary>
        internal async override Task<object> TaskWorkerAsync(params object[] parameters) {

            job = (Job)parameters[0];
            yearbookData = (YearbookData)parameters[1];
            numPhotos = 0;
            numPhotosExtracted = 0;

            uiRequest = new BackgroundUIRequest("Create Yearbook File");

            client = new Client(job.ClientKey);
            // Get() returns false when no client matches the key; without a client the delivery
            // folders cannot be resolved, so the task stops here.
            if (!client.Get()) {
                uiRequest.Request = UIRequest.Error;
                uiRequest.Input = string.Format("Client for job {0} not found in database.", job.JobNumber);
                ReportProgress(uiRequest);
                return null;
            }

            // Create list of PhotoSubject records to load into yearbook files
            var photoDeliveryList = new Dictionary<int, PhotoSubject>();
            photoSubjects = PicSureDatabase.GetPhotosDeliverable(job);
            foreach (PhotoSubject thisPhotoSubject in photoSubjects) {
                // Use primary key of Photo table, as it may be repeated in Subject table
                photoDeliveryList.Add(thisPhotoSubject.Photo.PhotoKey, thisPhotoSubject);
                numPhotos++;
            }
            // numPhotos equals the dictionary count here and is the expected total checked against
            // files actually found after copying.
            if (numPhotos == 0) {
                uiRequest.Request = UIRequest.Alert;
                uiRequest.Input = string.Format("No deliverable photos found for job {0}.", job.JobNumber);
                ReportProgress(uiRequest);
                return null;
            }

            // Create folders for yearbook image files
            string yearbookSubfolder = string.Format(@"Yearbook\{0}", yearbookData.YearbookName);
            try {
                // Only this call is guarded; a failure to resolve or create the folder is shown as
                // an error and ends the task.
                yearbookFolder = Utility.GetDeliveryFolder(job, client, yearbookSubfolder, true, true);
            } catch (Exception exception) {
                uiRequest.Request = UIRequest.Error;
                uiRequest.Input = "Error creating yearbook media.\n\n" + exception.Message;
                ReportProgress(uiRequest);
                return null;
            }
            // Write yearbook image files into folder
            List<FileIndexItem> fileIndexList = writeYearbookImageFiles(photoDeliveryList);
            // Null means either the low-res folder was missing, reported as its own error first,
            // or the user declined to continue after missing crops; both then end with the
            // cancelled message.
            if (fileIndexList == null) {
                uiRequest.Request = UIRequest.Message;
                uiRequest.Input = string.Format("Yearbook file creation for job {0} cancelled.", job.JobNumber);
                ReportProgress(uiRequest);
                return null;
            }

            // Write yearbook meta files into folder
            writeYearbookReadMeFile(yearbookData);
            writeYearbookCopyrightFile(yearbookData);
            writeYearbookIndexFile(yearbookData, fileIndexList);
            writeYearbookMasterFile(yearbookData, fileIndexList);

            uiRequest.Request = UIRequest.Message;
            uiRequest.Input = string.Format("Success creating yearbook file for job {0}.\nSee Delivery folder.", job.JobNumber);
            ReportProgress(uiRequest);

            return null;

        }


        /// <summary>
        /// Lazily yields one comma-separated line per subject of the job, walking the database with
        /// GetMode.First then GetMode.Next until GetSubject returns null; nothing is read until the
        /// sequence is enumerated.
        /// </summary>
        private IEnumerable<string> infoFileRecordsFromDatabase(Job job) {

            Subject subject = PicSureDatabase.GetSubject(job, GetMode.First);
            while (subject != null) {

                // Values containing a comma are wrapped in double quotes so they stay one CSV
                // field, e.g. Smith, Jr. becomes "Smith, Jr.".
                string subjectLastName = subject.LastName.Contains(',') ? string.Format(@"""{0}""", subject.LastName) : subject.LastName;
                string subjectFirstName = subject.FirstName.Contains(',') ? string.Format(@"""{0}""", subject.FirstName) : subject.FirstName;
                string subjectGroupName = subject.GroupName.Contains(',') ? string.Format(@"""{0}""", subject.GroupName) : subject.GroupName;
                // A PhotoKey of 42 gives 000000000042.jpg; a zero key leaves the file name column
                // empty.
                string subjectFileName = (subject.PhotoKey == 0 || subject.PhotoKey == 0) ? "" : string.Format("{0:D12}.jpg", subject.PhotoKey);
                // Column order: subject ID, last name, first name, grade, group name, image file
                // name.
                yield return string.Format("{0},{1},{2},{3},{4},{5}", subject.SubjectId, subjectLastName, subjectFirstName, subject.Grade, subjectGroupName, subjectFileName);
                subject = PicSureDatabase.GetSubject(job, GetMode.Next);
            }

        }

        /// <summary>
        /// Writes Readme.txt as bracketed key = value lines describing the volume, its 12 index
        /// columns and the producer's contact data.
        /// </summary>
        private void writeYearbookReadMeFile(YearbookData yearbookData) {

            using (StreamWriter fileWriter = new StreamWriter(Path.Combine(yearbookFolder.FullName, "Readme.txt"))) {
                string imageSizeString = yearbookData.ImageSize;
                // Keeps only the text before the first space, e.g. "2x2.5 inches" becomes "2x2.5";
                // with no space, or a space at position 0, the value is kept whole.
                int pos = imageSizeString.IndexOf(' ');
                if (pos > 0) imageSizeString = imageSizeString.Remove(pos);
                fileWriter.WriteLine("[Image Size] = " + imageSizeString);                      // crop size in inches
                fileWriter.WriteLine("[Color Mode] = RGB");
                fileWriter.WriteLine("[School Name] = " + yearbookData.SchoolName);             // required for Jostens
                // The order of these names must match the 12 tab-separated values written per row
                // by writeYearbookIndexFile and writeYearbookMasterFile.
                var columnNames = new List<string> { "Volume Name", "Image Folder", "Image File Name", "Grade", "Last Name", "First Name", "Home Room", "Period", "Teacher Name", "Track", "Department", "Subject Id" };
                fileWriter.WriteLine("[# Fields] = " + columnNames.Count.ToString());           // required, customized columns used by some yearbook software
                // The delegate captures columnCount and post-increments it, so definitions are
                // numbered from 1 to 12.
                int columnCount = 1;
                columnNames.ForEach(delegate (string columnName) {
                    fileWriter.WriteLine("[Field Definition #{0}] = {1}", columnCount++, columnName);
                });
                fileWriter.WriteLine("[Group Fields] = ");
                fileWriter.WriteLine("[Group By] = ");
                fileWriter.WriteLine("[Sort By] = ");
                fileWriter.WriteLine("[Producer URL] = " + yearbookData.CreatorUrl);
                fileWriter.WriteLine("[Lab Name] = " + yearbookData.CreatorName);
                fileWriter.WriteLine("[Lab Location] = " + yearbookData.CreatorLocation);
                fileWriter.WriteLine("[Lab Contact Name] = " + yearbookData.CreatorContactName);
                fileWriter.WriteLine("[Lab Contact e-mail] = " + yearbookData.CreatorContactEmail);     // this is required by some yearbook software
                fileWriter.WriteLine("[Lab Contact Phone] = " + yearbookData.CreatorContactPhone);      // this is required by some yearbook software
                fileWriter.WriteLine("[Photo Job Number] = " + yearbookData.PhotoJobId);                // this is required by some yearbook software
                fileWriter.WriteLine("[Date Created] = " + yearbookData.DateCreated);
                fileWriter.WriteLine("[PSPA Version] = " + yearbookData.PspaVersion);
                fileWriter.WriteLine("[License] = " + yearbookData.CopyrightNotice);                    // this is required by some yearbook software
                fileWriter.WriteLine("[Comments] = " + yearbookData.Comments);
                fileWriter.WriteLine("[ICC] = " + yearbookData.Icc);
                fileWriter.WriteLine("[Grade] = ");
            }

        }

        private void writeYearbookCopyrightFile(YearbookData yearbookData) {

            File.WriteAllText(Path.Combine(yearbookFolder.FullName, "Copyright.txt"), yearbookData.CopyrightNotice);

        }

        /// <summary>
        /// Lists only entries that have a subject, i.e. those routed to Indexed Photos, one
        /// tab-separated row each in the sorted order received.
        /// </summary>
        private void writeYearbookIndexFile(YearbookData yearbookData, List<FileIndexItem> fileIndexList) {

            string filePath = Path.Combine(yearbookFolder.FullName, "Index.txt");

            using (StreamWriter fileWriter = new StreamWriter(filePath)) {
                foreach (var fileIndexItem in from item in fileIndexList where item.Subject != null select item) {
                    Subject subject = fileIndexItem.Subject;
                    // Blank strings fill Home Room, Period, Track and Department, and GroupName
                    // takes the Teacher Name slot.
                    string[] columns = new string[] { yearbookData.YearbookName, fileIndexItem.IndexSubfolderName, fileIndexItem.ImageFileName,
                        subject.Grade, subject.LastName, subject.FirstName, "", "", subject.GroupName, "", "", subject.SubjectId };
                    fileWriter.WriteLine(string.Join("\t", columns));
                }
            }

        }

        /// <summary>
        /// Lists every copied image, including unindexed ones, whose subject columns are left blank
        /// so each row still has 12 fields.
        /// </summary>
        private void writeYearbookMasterFile(YearbookData yearbookData, List<FileIndexItem> fileIndexList) {

            string filePath = Path.Combine(yearbookFolder.FullName, "Master.txt");

            using (StreamWriter fileWriter = new StreamWriter(filePath)) {
                foreach (FileIndexItem fileIndexItem in fileIndexList) {
                    Subject subject = fileIndexItem.Subject;
                    string[] columns;
                    if (subject == null) {
                        columns = new string[] { yearbookData.YearbookName, fileIndexItem.IndexSubfolderName, fileIndexItem.ImageFileName,
                            "", "", "", "", "", "", "", "", "" };
                    } else {
                        columns = new string[] { yearbookData.YearbookName, fileIndexItem.IndexSubfolderName, fileIndexItem.ImageFileName,
                            subject.Grade, subject.LastName, subject.FirstName, "", "", subject.GroupName, "", "", subject.SubjectId };
                    }
                    fileWriter.WriteLine(string.Join("\t", columns));
                }
            }

        }

        /// <summary>
        /// Copies each photo's YearbookCrop JPEG from the job's low-res delivery folder into the
        /// matching Indexed or Unindexed subfolder. It returns one index entry per copied file, or
        /// null if the low-res folder is absent or the user stops after a shortfall.
        /// </summary>
        private List<FileIndexItem> writeYearbookImageFiles(Dictionary<int, PhotoSubject> photoDeliveryList) {

            var yearbookIndexEntries = new List<FileIndexItem>();

            // Create index subfolders
            Directory.CreateDirectory(Path.Combine(yearbookFolder.FullName, "Indexed Photos"));
            Directory.CreateDirectory(Path.Combine(yearbookFolder.FullName, "Unindexed Photos"));

            // Locate low-res photos folder
            string lowResPhotoFolder = Utility.GetDeliveryFolderPath(job, client, Global.LowResPhotoFolderName);
            if (!Directory.Exists(lowResPhotoFolder)) {
                uiRequest.Request = UIRequest.Error;
                uiRequest.Input = string.Format("Cannot locate low-res photo files for job {0}.\nFolder {1} does not exist.",
                    job.JobNumber, lowResPhotoFolder);
                ReportProgress(uiRequest);
                return null;
            }

            // Loop through all photos in delivery list
            foreach (KeyValuePair<int, PhotoSubject> photoEntry in photoDeliveryList) {

                PhotoSubject photoSubject = photoEntry.Value;
                Subject subject;
                string indexSubfolderName, imageFileName;
                // A photo counts as indexed when its linked Subject has a SubjectId; the folder
                // and file name both follow from this choice.
                if (photoSubject.Subject.SubjectId == null) {
                    // Photo is not indexed to a subject, so use standard photo ID, routing it to Unindexed folder
                    subject = null;
                    indexSubfolderName = "Unindexed Photos";
                    imageFileName = (photoSubject.Photo.SubjectId == null ? photoSubject.PhotoId : Utility.ReplaceInvalidFileSystemCharacters(photoSubject.Photo.NormalSubjectId));
                } else {
                    // Photo is indexed to a subject, so use normalized subject ID, routing it to Indexed folder
                    subject = photoSubject.Subject;
                    indexSubfolderName = "Indexed Photos";
                    imageFileName = Utility.ReplaceInvalidFileSystemCharacters(photoSubject.Photo.NormalSubjectId);
                }

                // Determine yearbook crop file name and folder location 
                imageFileName += ".jpg";
                // For Indexed Photos and ABC123.jpg the source is <low-res>\Indexed
                // Photos\YearbookCrop\ABC123.jpg and the target <yearbook>\Indexed
                // Photos\ABC123.jpg.
                string lowResCropFile = Path.Combine(lowResPhotoFolder, indexSubfolderName, "YearbookCrop", imageFileName);
                string yearbookImageFile = Path.Combine(yearbookFolder.FullName, indexSubfolderName, imageFileName);

                // Copy low-res photo from PicSure delivery to Yearbook folder
                if (File.Exists(lowResCropFile)) {
                    numPhotosExtracted++;
                    yearbookIndexEntries.Add(new FileIndexItem(indexSubfolderName, imageFileName, subject));
                    File.Copy(lowResCropFile, yearbookImageFile);
                }
            }

            // Check for photos files really found in low-res folder
            if (numPhotosExtracted != numPhotos) {
                int photosMissing = numPhotos - numPhotosExtracted;
                uiRequest.Request = UIRequest.Query;
                string msg = Utility.FormatText("ALERT! Only {0} of {1} photos{?1} found in session files.\n" +
                    "{2} photos{?2} missing. A session file has been moved or\n" +
                    "deleted from PicSure Depository, or there is a possible\ndatabase integrity problem.\n\n" +
                    "Continue building yearbook media?", numPhotosExtracted, numPhotos, photosMissing);
                uiRequest.Input = msg;
                ReportProgress(uiRequest);
                // Output is read as soon as ReportProgress returns, so the answer must be in place
                // by then. Anything but OK abandons the run, and files already copied stay in the
                // folder.
                if ((DialogResult)uiRequest.Output != DialogResult.OK) {
                    return null;
                }
            }

            // Sorts Indexed Photos before Unindexed Photos, then by last name (file name for
            // unindexed entries) and first name.
            return yearbookIndexEntries.OrderBy(entry => entry.IndexSubfolderName)
                .ThenBy(entry => entry.Subject?.LastName ?? entry.ImageFileName)
                .ThenBy(entry => entry.Subject?.FirstName).ToList();

        }


    }
}
