/*
 * Loads a job's photo session zip archives from the depository folder into the job's delivery
 * folders and database. A first pass over the archives counts the photos and asks the user to go
 * on. A second pass reads the tags of each JPEG entry and merges the photos with the job's photo
 * records. The newest photo for each subject id is matched, and a report goes to the user for a
 * second yes or no. On approval it writes resized images, updates photos, subjects and job in one
 * transaction, and writes a CSV index. Each archive step sets Global.ZipServer.FileName, opens the
 * archive, searches or extracts, then closes it, so only one archive is open at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using ComponentAce.Compression.Archiver;
using PicSureDataObjects;

namespace ZenriLor
{
    /// <summary>
    /// Runs as a BackgroundTask. Every alert, query and progress-bar change goes through
    /// ReportProgress with the single uiRequest object, so the handler sees them in the order they
    /// are made here.
    /// </summary>
    class LoadSessionFilesTask : BackgroundTask
    {
        private readonly string taskName = "LoadSessionFiles";
        /// <summary>
        /// Compared as a double against the version line of the id file in processCapSureIdFile; a
        /// smaller file version raises an alert.
        /// </summary>
        private readonly string CapSureIdFileVersion = "1.0";

        /// <summary>
        /// Reused for every UI exchange: Request and Input are set before each ReportProgress call.
        /// Queries read Output right after the call, so the handler must fill Output before
        /// ReportProgress returns.
        /// </summary>
        private BackgroundUIRequest uiRequest = new BackgroundUIRequest("Load Photo Session File(s)");

        internal LoadSessionFilesTask(System.Threading.SendOrPostCallback progressHandler, System.Threading.SendOrPostCallback completionHandler) : base(progressHandler, completionHandler)
        { }

        internal override string TaskName
        {
            get { return taskName; }
        }

        /// <summary>
        /// parameters[0] must be the job number string. Every path returns null. Callers get the
        /// loaded job only through ReportCompletion, which is reached once the first query is
        /// accepted and no error return is taken.
        /// </summary>
        internal override async System.Threading.Tasks.Task<object> TaskWorkerAsync(params object[] parameters)
        {
            // Report counters. Duplicates are also counted in photoInputCount. Match, reshoot and
            // nonmatch counts are filled by the matching pass, not the archive scan.
            int photoInputCount = 0;
            int photoReshootCount = 0;
            int photoDuplicateCount = 0;
            int photoMatchCount = 0;
            int photoNonmatchCount = 0;
            bool idFileFound = false;

            string jobNumber = (string)parameters[0];
            Job job = PicSureDatabase.GetJob(jobNumber);
            if (job == null)
            {
                uiRequest.Request = UIRequest.Alert;
                uiRequest.Input = string.Format("Job {0} not found.", jobNumber);
                ReportProgress(uiRequest);
                return null;
            }
            Client client = new Client(job.ClientKey);
            if (!client.Get())
            {
                uiRequest.Request = UIRequest.Error;
                uiRequest.Input = string.Format("Client not found for job {0}.", jobNumber);
                ReportProgress(uiRequest);
                return null;
            }
            DirectoryInfo depositoryFolder = new DirectoryInfo(Global.DepositoryFolderPath);
            if (!depositoryFolder.Exists)
            {
                uiRequest.Request = UIRequest.Alert;
                uiRequest.Input = string.Format("Session files for job {0} not found.\nDepository folder {1} does not exist.", jobNumber, Global.DepositoryFolderPath);
                ReportProgress(uiRequest);
                return null;
            }

            int sessionFileCount = 0;
            int numberPhotos = 0;
            // Only receives the FindFirst result; processCapSureIdFile extracts its entry by a
            // fixed name instead.
            ArchiveItem capSureDatFile = new ArchiveItem();
            List<int> numberPhotosByFile = new List<int>();
            // Keyed by archive file name and read back in the second pass, which lists the folder
            // again and looks each file up by the same name.
            Dictionary<string, bool> sessionDatFileFlag = new Dictionary<string, bool>();

            // Get the total file count first.
            string sessionFileGenericName = string.Format("{0}.*.zip", jobNumber);
            foreach (FileInfo sessionFile in depositoryFolder.GetFiles(sessionFileGenericName))
            {
                Global.ZipServer.FileName = sessionFile.FullName;
                try
                {
                    Global.ZipServer.OpenArchive(FileMode.Open);
                }
                catch (Exception exception)
                {
                    uiRequest.Request = UIRequest.Error;
                    uiRequest.Input = "Session file error: \n  " + exception.Message;
                    ReportProgress(uiRequest);
                    return null;
                }
                sessionFileCount++;
                // FileCount counts every entry. When a .dat entry is found, one entry is taken
                // off, so 25 entries including the id file give 24 photos.
                int numberPhotosInFile = (int)Global.ZipServer.FileCount;

                // Determine if there is a CapSureDat file present.  This will affect the counts!
                idFileFound = Global.ZipServer.FindFirst("*.dat", ref capSureDatFile);
                sessionDatFileFlag.Add(sessionFile.Name, idFileFound);
                if (idFileFound)
                {
                    numberPhotosInFile -= 1;
                }
                numberPhotosByFile.Add(numberPhotosInFile);
                numberPhotos += numberPhotosInFile;
                Global.ZipServer.CloseArchive();
            }
            if (sessionFileCount == 0)
            {
                uiRequest.Request = UIRequest.Alert;
                uiRequest.Input = string.Format("No photo session file found in depository for job {0}.", jobNumber);
                ReportProgress(uiRequest);
                return null;
            }

            uiRequest.Request = UIRequest.Query;
            uiRequest.Input = Utility.FormatText("{0} photos{?0} found in {1} session files{?1} for job {2}.\n\nDo you want to scan these files in preparation for loading?", numberPhotos, sessionFileCount, jobNumber);
            ReportProgress(uiRequest);

            // canceled
            if ((DialogResult)uiRequest.Output != DialogResult.OK)
            {
                return null;
            }

            // Keyed by NormalSubjectId, which photos are later looked up by; ToDictionary throws
            // if two subjects share that key.
            var subjects = PicSureDatabase.GetSubjects(job).Select(subject => new workSubject(subject)).ToDictionary(workSubject => workSubject.NormalSubjectId);
            // The workSubject constructor zeroes PhotoKey for unmatched subjects, so this counts
            // only subjects already matched. It later decides whether this is a reload.
            var subjectMatchCountBefore = subjects.Count(subject => subject.Value.PhotoKey > 0);
            var photos = new Dictionary<int, workPhoto>();

            uiRequest.Request = UIRequest.OpenProgressBar;
            // The bar total is the first-pass photo count. It is advanced once per JPEG entry,
            // skipped ones included.
            uiRequest.Input = numberPhotos;
            ReportProgress(uiRequest);

            int sessionFileIndex = 0;
            int photoCount = 0;
            ArchiveItem photoFile = new ArchiveItem();
            // The folder is listed again. The position of each archive in this array is stored as
            // SessionFileIndex and used to reopen the same archive in the load phase.
            FileInfo[] sessionFiles = depositoryFolder.GetFiles(sessionFileGenericName);
            foreach (FileInfo sessionFile in sessionFiles)
            {
                uiRequest.Request = UIRequest.DescribeProgressBar;
                uiRequest.Input = (sessionFileCount == 1) ? string.Format("Scanning {0} photos from the session file...", numberPhotos)
                                                          : string.Format("Scanning {0} photos from file #{1} of {2} session files...", numberPhotosByFile[sessionFileIndex], sessionFileIndex + 1, sessionFileCount);
                ReportProgress(uiRequest);
                Global.ZipServer.FileName = sessionFile.FullName;
                try
                {
                    Global.ZipServer.OpenArchive(FileMode.Open);
                }
                catch (Exception exception)
                {
                    uiRequest.Request = UIRequest.Error;
                    uiRequest.Input = "Session file error: \n  " + exception.Message;
                    ReportProgress(uiRequest);
                    return null;

                }

                // Runs with this archive already open, before the JPEG search starts, because it
                // extracts from the currently open archive.
                if(sessionDatFileFlag[sessionFile.Name]) processCapSureIdFile();

                uiRequest.Request = UIRequest.UpdateProgressBar;
                // The request kind is set once per archive; inside the loop only Input changes.
                bool photoFound = Global.ZipServer.FindFirst("*.jpg", ref photoFile);
                while (photoFound)
                {
                    // The photo file name must start with a numeric photo key.
                    string photoId = (photoFile.FileName.Length == 16) ? photoFile.FileName.Substring(0, 12) : "#";

                    // A negative photo key means the photo was cancelled or there was no photo for this subject.
                    if (Int32.TryParse(photoId, out int photoKey) && photoKey >= 0)
                    {
                        string jobNumberPhoto;
                        string siteName;
                        string photoIdPhoto;
                        string contactName;
                        string subjectName;
                        string subjectId;
                        long photoTimeTag;
                        bool photoSelected;
                        bool photoPrinted;
                        // Throws ApplicationException when the title, comment or original-time tag
                        // is missing or empty. Nothing here catches it, so it propagates out of
                        // the task.
                        readPhotoTags(photoFile, out jobNumberPhoto, out siteName, out photoIdPhoto, out contactName, out subjectName, out subjectId, out photoTimeTag, out photoSelected, out photoPrinted);
                        // A photo without a subject id tag gets this placeholder, which then goes
                        // through subject lookup and duplicate-id grouping like any other id.
                        if (subjectId == null) subjectId = "[No subject id]";
                        PhotoStatus photoStatus;
                        // Selected is bit 0b010 and printed is bit 0b001; a photo that is
                        // neither selected nor printed has no status and is left out of the load.
                        switch ((photoSelected ? 0b010 : 0) + (photoPrinted ? 0b001 : 0))
                        {
                            case 0b001: photoStatus = PhotoStatus.PrintedOnly; break;
                            case 0b010: photoStatus = PhotoStatus.SelectedOnly; break;
                            case 0b011: photoStatus = PhotoStatus.SelectedPrinted; break;
                            default: photoStatus = 0; break;
                        };

                        if (photoStatus != 0)
                        {
                            // Create work photo object for image file.
                            workPhoto thisPhoto = new workPhoto
                            {
                                SessionFileIndex = sessionFileIndex,
                                FileName = photoFile.FileName,
                                IsNewPhoto = true,
                                PhotoKey = photoKey,
                                JobKey = job.JobKey,
                                SubjectId = subjectId,
                                ContactName = contactName,
                                PhotoTime = photoTimeTag,
                                Status = photoStatus
                            };

                            // The first photo seen with a key is kept, and later ones are only
                            // counted as duplicates. Both are still counted in photoInputCount.
                            if (photos.ContainsKey(photoKey)) 
                            { 
                                photoDuplicateCount++; 
                            } 
                            else photos.Add(thisPhoto.PhotoKey, thisPhoto);

                            photoInputCount++;
                        }
                    }

                    // Counts every JPEG entry, skipped ones included, so the bar moves through the
                    // total taken from the first pass.
                    uiRequest.Input = ++photoCount;
                    ReportProgress(uiRequest);
                    photoFound = Global.ZipServer.FindNext(ref photoFile);
                }
                Global.ZipServer.CloseArchive();
                sessionFileIndex++;
            }

            // Scan database for photo records, to check off and/or find existing unmatched.
            int photoUnmatchBeforeCount = 0;
            foreach (Photo dbPhoto in PicSureDatabase.GetPhotos(job))
            {
                // Counts database photos with no subject before this load, including ones that
                // will turn out to be missing from the archives.
                if (dbPhoto.SubjectKey == 0)
                {
                    // Photo is currently unmatched.  It doesn't matter if it was previously counted as matched.
                    photoUnmatchBeforeCount++;
                }
                // A database photo absent from the archives becomes an IsMissing entry carrying
                // its stored SubjectKey. A photo present in both keeps its stored SubjectKey so a
                // change of subject can be detected, and is marked as not new.
                if (!photos.TryGetValue(dbPhoto.PhotoKey, out workPhoto photo))
                {
                    photos.Add(dbPhoto.PhotoKey, new workPhoto(dbPhoto) { IsMissing = true });
                }
                else
                {
                    // This photo was loaded previously.
                    photo.SubjectKey = dbPhoto.SubjectKey;
                    photo.IsNewPhoto = false;
                }
            }

            // Find subject for each photo.
            foreach (workPhoto photo in photos.Values.OrderByDescending(photo => photo.PhotoTime))
            {
                if (subjects.TryGetValue(photo.NormalSubjectId, out workSubject subject))
                {
                    // A missing photo leaves the subject unmatched, unless a newer photo, reached
                    // before it in the time order, already matched it.
                    if (photo.IsMissing)
                    {
                        // There has been a change of unmatch subject photo
                        if (subject.NewPhotoKey == 0)
                            subject.NewPhotoStatus = PhotoMatchStatus.Unmatched;
                    }
                    else if (subject.NewPhotoKey == 0)
                    {
                        // This is the new photo
                        subject.NewPhotoStatus = PhotoMatchStatus.Matched;
                        subject.NewPhotoKey = photo.PhotoKey;
                        subject.NewPhotoTime = photo.PhotoTime;
                        photo.NewSubjectKey = subject.SubjectKey;
                        photoMatchCount++;
                    }
                    else
                    {
                        // This is a reshoot - another subject photo has more recent time
                        photo.WasReshot = true;
                        photoReshootCount++;
                    }
                }
                else if (!photo.IsMissing)
                {
                    // This is an unmatched photo
                    photoNonmatchCount++;
                }
            }
            var subjectMatchCountAfter = subjects.Count(subject => subject.Value.NewPhotoKey > 0);
            // Each subject gains a match only once, while NewPhotoKey is still zero, so matched
            // subjects equal photoMatchCount.
            Debug.Assert(subjectMatchCountAfter == photoMatchCount);
            // Unmatched photos after this load: present in the archives, not superseded by a newer
            // photo, and with no subject assigned.
            var photoUnmatchCountAfter = photos.Values.Count(photo => (photo.NewSubjectKey == 0) && !photo.IsMissing && !photo.WasReshot);
            // Text message indicator to suggest how it is changing.
            string subjectUnmatchChange = "";
            string subjectMatchChange = "";
            string photoUnmatchChange = "";
            // A job counts as a reload only if some subject was matched before. A job whose
            // earlier photos were all unmatched is reported as a first load.
            bool isReload = (subjectMatchCountBefore > 0);
            if (isReload)
            {
                subjectMatchChange = formatChangeText(subjectMatchCountBefore, subjectMatchCountAfter);
                // Unmatched subjects equal the subject total minus matched subjects, so negating
                // both counts gives their change. Matched going from 3 to 5 gives -3 and -5, which
                // reads " (decrease of 2)".
                subjectUnmatchChange = formatChangeText(-subjectMatchCountBefore, -subjectMatchCountAfter);
                photoUnmatchChange = formatChangeText(photoUnmatchBeforeCount, photoUnmatchCountAfter);
            }

            // Ask for validation to update the database.
            string results = string.Format("Session File Report for Job {0}\n\n", jobNumber);
            results += Utility.FormatText("This is {0} for this job.  The job has {1} subjects{?1} and the {?2} session files{?2} have{?2} {3} photos{?3}.\n\n", isReload ? "a reload of the photos" : "the first photo load", subjects.Count, sessionFileCount, photoInputCount);
            results += Utility.FormatText("{0} photos{?0} will be ignored because of newer photo.\n\n", photoReshootCount);
            if (photoDuplicateCount > 0) results += Utility.FormatText("{0} photos{?0} will be ignored because of duplicate photo.\n\n", photoDuplicateCount);
            results += Utility.FormatText("{0} subjects{?0} will be matched to a photo{1}.\n\n", photoMatchCount, subjectMatchChange);
            results += Utility.FormatText("{0} subjects{?0} will not have a matching photo{1}.\n\n", subjects.Count - subjectMatchCountAfter, subjectUnmatchChange);
            results += Utility.FormatText("{0} photos{?0} do{?0} not match a subject and will be saved separately{1}.\n\n", photoNonmatchCount, photoUnmatchChange);

            // Summary of the changes to the database.
            var updatedSubjectCount = subjects.Count(subject => subject.Value.PhotoKey != subject.Value.NewPhotoKey);
            // Mirrors the transaction below: a missing photo is deleted, a new one inserted, and
            // one with a changed subject updated. Reshot photos are never written.
            var updatedPhotoCount = photos.Count(photo => !photo.Value.WasReshot && ((photo.Value.IsMissing || photo.Value.IsNewPhoto || (photo.Value.SubjectKey != photo.Value.NewSubjectKey))));
            var databaseUpdateCount = updatedSubjectCount + updatedPhotoCount;
            // Compares the sums of matched subjects and unmatched photos before and after. The
            // assert checks this against the update count in debug builds only.
            var noChanges = (subjectMatchCountBefore + photoUnmatchBeforeCount) == (subjectMatchCountAfter + photoUnmatchCountAfter);
            Debug.Assert(noChanges == (databaseUpdateCount == 0));
            if (noChanges) results += "NOTE: There are no changes since session files were last loaded.  However, you might still want to proceed if you need to refresh your photo files.\n\n";
            results += string.Format("Do you want to {0} these photos?", isReload ? "reload" : "load");

            // Ask for permission to update the database
            uiRequest.Request = UIRequest.Query;
            uiRequest.Input = results;
            ReportProgress(uiRequest);
            // The answer is read before the scan progress bar is closed, and is acted on only
            // afterwards.
            DialogResult dialogResult = (DialogResult)uiRequest.Output;
            uiRequest.Request = UIRequest.CloseProgressBar;
            ReportProgress(uiRequest);

            // Update database and save the photos to the delivery folder.
            if (dialogResult == DialogResult.OK)
            {
                // Describe progress.
                uiRequest.Request = UIRequest.DescribeProgressBar;
                uiRequest.Input = "Updating job with session photos...";
                ReportProgress(uiRequest);

                // NOTE: progressCount is used to make progress count match progress total which is used for progress report.
                int progressCount = 0;

                // Open and set progress bar total count.
                uiRequest.Request = UIRequest.OpenProgressBar;
                // One step per extracted photo plus one for the database commit. Every photo that
                // is neither missing nor reshot is either matched or counted as nonmatched, so the
                // extraction loop makes exactly photoMatchCount + photoNonmatchCount steps.
                int totalProgressSteps = photoMatchCount + photoNonmatchCount + 1;
                uiRequest.Input = totalProgressSteps;
                ReportProgress(uiRequest);

                // Group by photo/subject Id - there can be multiple photos with the same photo/subject Id
                var photosWithDupeSubjIds = photos.Values
                    .Where(photo => photo.NewSubjectKey == 0)
                    .GroupBy(photo => photo.SubjectId.ToLower())
                    .Select(photoGroup => photoGroup.ToList())
                    .Where(photoList => photoList.Count > 1);
                foreach (var photoList in photosWithDupeSubjIds)
                {
                    int dupeCount = 0;
                    foreach (var photo in photoList)
                    {
                        photo.SubjectId = $"{photo.SubjectId}[{++dupeCount}]";
                    }
                }

                // Create delivery sub-folders for indexed and unindexed photos
                DirectoryInfo deliveryFolder = Utility.GetDeliveryFolder(job, client, $"Source Image Files {DeliveryImageRes.Mid.ToString()}Res", createFolder: true, emptyFolder: true);
                deliveryFolder.Refresh(); // See what's actually there

                // The subfolder used for each photo is chosen at extraction by whether it received
                // a subject key.
                DirectoryInfo deliveryFolderIndexed = new DirectoryInfo($"{deliveryFolder.FullName}\\Indexed Photos");
                deliveryFolderIndexed.Create();
                DirectoryInfo deliveryFolderUnindexed = new DirectoryInfo($"{deliveryFolder.FullName}\\Unindexed Photos");
                deliveryFolderUnindexed.Create();

                // Group the photos to load by photo key
                var photosToLoad = photos.Values
                    .Where(photo => !photo.IsMissing && !photo.WasReshot)
                    .OrderBy(photo => photo.PhotoKey)
                    .OrderBy(photo => photo.SessionFileIndex)
                    .GroupBy(photo => photo.PhotoKey)
                    .Select(group => group.ToList())
                    .ToList();

                // Extract photos from session file archive(s) and add them to the delivery folder
                int photoLoadCount = 0;
                foreach (List<workPhoto> photoGroup in photosToLoad)
                {
                    // The archive index recorded during the scan selects the same file from
                    // sessionFiles.
                    sessionFileIndex = photoGroup[0].SessionFileIndex;
                    uiRequest.Request = UIRequest.DescribeProgressBar;
                    uiRequest.Input = (sessionFileCount == 1) ? string.Format("Loading {0} photos from the session file...", numberPhotos)
                                                              : string.Format("Loading {0} photos from file #{1} of {2} session files...", photoGroup.Count, sessionFileIndex + 1, sessionFileCount);
                    ReportProgress(uiRequest);
                    Global.ZipServer.FileName = sessionFiles[sessionFileIndex].FullName;
                    Global.ZipServer.OpenArchive(FileMode.Open);
                    foreach (workPhoto photo in photoGroup)
                    {
                        DirectoryInfo deliverySubfolder = (photo.NewSubjectKey == 0) ? deliveryFolderUnindexed : deliveryFolderIndexed;
                        using (MemoryStream archiveStream = new MemoryStream())
                        {
                            // The entry is extracted into memory; resizeRotatePhoto copies it to a
                            // temporary file to decode it.
                            Global.ZipServer.ExtractToStream(photo.FileName, archiveStream);
                            // The 800 passed as photoImageHeight becomes the output width; see
                            // resizeRotatePhoto.
                            Bitmap photoImage = resizeRotatePhoto(archiveStream, 800);
                            // The file is named after the subject id rather than the archive
                            // entry, keeping the entry's extension.
                            string photoFilePath = Path.Combine(deliverySubfolder.FullName, $"{photo.NormalSubjectId}{Path.GetExtension(photo.FileName)}");
                            photoImage.Save(photoFilePath, ImageFormat.Jpeg);
                            photoImage.Dispose();
                            photoLoadCount++;
                            uiRequest.Request = UIRequest.UpdateProgressBar;
                            uiRequest.Input = ++progressCount;
                            ReportProgress(uiRequest);
                        }
                    }
                    Global.ZipServer.CloseArchive();
                }
                // Debug builds only: every photo that is neither missing nor reshot was written
                // exactly once.
                Debug.Assert(photoLoadCount == photos.Count(photo => !photo.Value.IsMissing && !photo.Value.WasReshot));

                // Copy the unmatched photos to the appropriate folder.
                DirectoryInfo unmatchedSubfolder = Utility.GetDeliveryFolder(job, client, "Unmatched", createFolder: true, emptyFolder: true);
                // Copies whatever now sits in the Unindexed Photos folder into the separate
                // Unmatched delivery folder.
                foreach (FileInfo file in deliveryFolderUnindexed.GetFiles()) File.Copy(file.FullName, Path.Combine(unmatchedSubfolder.FullName, file.Name));

                // Update the database within a transaction, so that it is not left in an inconsistent state on failure.
                string lastOperation = null;
                try
                {
                    PicSureDatabase.BeginTransaction();
                    foreach (workPhoto photo in photos.Values)
                    {
                        // Branch order matters. WasReshot is tested first so a new reshot is never
                        // inserted. Missing entries are built from database records and are never
                        // marked new, so they reach only the delete branch.
                        if (photo.WasReshot) // Ignore reshots
                        { }
                        else if (photo.IsMissing) // Delete missing photos
                        {
                            lastOperation = "Delete photo " + photo.PhotoKey;
                            photo.Delete();
                        }
                        else if (photo.IsNewPhoto) // Insert new photos
                        {
                            // NewSubjectKey is 0 for photos that matched no subject, so those are
                            // inserted without a subject.
                            photo.SubjectKey = photo.NewSubjectKey;
                            lastOperation = "Insert photo " + photo.PhotoKey;
                            photo.Insert();
                        }
                        else if (photo.SubjectKey != photo.NewSubjectKey) // Update subject key for relocated photo
                        {
                            photo.SubjectKey = photo.NewSubjectKey;
                            lastOperation = "Update photo " + photo.PhotoKey;
                            photo.Update();
                        }
                    }
                    foreach (workSubject subject in subjects.Values)
                    {
                        // Copies the matching result into the stored fields only for subjects
                        // whose photo changed, including subjects whose old photo went missing,
                        // which get key 0.
                        if (subject.PhotoKey != subject.NewPhotoKey)
                        {
                            subject.PhotoStatus = subject.NewPhotoStatus;
                            subject.PhotoTime = subject.NewPhotoTime;
                            subject.PhotoKey = subject.NewPhotoKey;
                            lastOperation = $"Update subject {subject.SubjectKey} (id: {subject.SubjectId})";
                            subject.Update();
                        }
                    }
                    // Stores the number of subjects matched after this load.
                    job.NumSubjMatched = subjectMatchCountAfter;
                    lastOperation = $"Update job {job.JobNumber}";
                    job.Update();
                    uiRequest.Request = UIRequest.UpdateProgressBar;
                    uiRequest.Input = ++progressCount;
                    ReportProgress(uiRequest);
                    Debug.Assert(progressCount == totalProgressSteps, $"ERROR: progressCount = {progressCount}, totalProgressSteps = {totalProgressSteps}");
                    PicSureDatabase.CommitTransaction();
                }
                catch (Exception exception)
                {
                    // The database work is rolled back and the task returns without
                    // ReportCompletion.
                    PicSureDatabase.CancelTransaction();
                    uiRequest.Request = UIRequest.Error;
                    uiRequest.Input = "Database error encounterd:\n" + exception.Message + "\nLast opertion: " + lastOperation + "\n\nAll modifications to job backed out.";
                    ReportProgress(uiRequest);
                    uiRequest.Request = UIRequest.CloseProgressBar;
                    ReportProgress(uiRequest);
                    return null;
                }

                // The index is built from the database once this load's photo keys are committed.
                InfoFile.WriteInfoFile("Id Number,Last Name,First Name,Grade,Teacher,File Name", infoFileRecordsFromDatabase(job), $"{deliveryFolder.FullName}\\{job.JobNumber}.PhotoIndex.csv");

                // Close status as done.
                uiRequest.Request = UIRequest.Message;
                uiRequest.Input = "Session file load complete.";
                ReportProgress(uiRequest);
            }

            // Close progress bar
            uiRequest.Request = UIRequest.CloseProgressBar;
            ReportProgress(uiRequest);

            // Reached both when the load is done and when the second query is declined, but not on
            // any of the early error returns.
            ZenriLorForm.Self.afterListBoxComplete[0] = true;
            ReportCompletion(job);
            return null;
        }

        /// <summary>
        /// Reads the id file from the archive currently open in Global.ZipServer and registers the
        /// sending station in the database. It may stop without a database change, may raise UI
        /// queries for a tag, and may update or insert an entry.
        /// </summary>
        private async void processCapSureIdFile()
        {
            string dataFileName = "CapSureSysID.dat";
            MemoryStream dataFileStream = new MemoryStream();
            // The entry name is fixed, whatever .dat entry the first pass found.
            Global.ZipServer.ExtractToStream(dataFileName, dataFileStream);
            // Rewinds the stream after extraction so the reader starts at its first byte.
            dataFileStream.Seek(0, SeekOrigin.Begin);
            StreamReader dataFileReader = new StreamReader(dataFileStream);

            int lines = totalLines(Path.Combine(Global.ZipServer.FileName, dataFileName));

            String systemID;
            String systemGUID;
            String systemVer;

            // With five lines, the first three are read as id, GUID and version. A GUID shorter
            // than 12 characters ends registration; any other line count ends it as well.
            switch (lines)
            {
                case 3:
                    systemID = "";
                    systemGUID = "";
                    systemVer = "";
                    return;
                case 5:
                    systemID = dataFileReader.ReadLine();
                    systemGUID = dataFileReader.ReadLine();
                    systemVer = dataFileReader.ReadLine();

                    if (systemGUID.Length < 12)
                        return;
                    break;
                default:
                    systemID = "";
                    systemGUID = "";
                    systemVer = "";
                    return;
            }


            dataFileReader.Close();

            // An id that is not a number or a missing or non-numeric version leaves the station
            // unregistered, as a malformed file above does.
            if (!int.TryParse(systemID, out _) || !double.TryParse(systemVer, out _))
                return;

            // The version is compared numerically; for example 0.9 is below 1.0 and triggers the
            // alert. Registration continues afterwards.
            if (double.Parse(systemVer) < double.Parse(CapSureIdFileVersion))
            {
                uiRequest.Request = UIRequest.Alert;
                uiRequest.Input = string.Format("A newer version of CapSure is available");
                ReportProgress(uiRequest);
            }

            // The station is looked up both by its GUID and by its id taken as an entry key.
            CapSureEntry guidMatch = PicSureDatabase.GetCapSureEntryByGuid(systemGUID);
            CapSureEntry idMatch = PicSureDatabase.GetCapSureEntryByKey(Convert.ToInt32(systemID));

            // Unknown GUID with a known id attaches the GUID and version to that entry. Unknown
            // GUID with an unknown id asks for a tag and inserts a new entry. A known GUID stored
            // under a key other than the id also asks for a tag and inserts another entry. A known
            // GUID under the same key changes nothing.
            if (guidMatch == null)
            {
                if (idMatch != null)
                {
                    idMatch.Guid = systemGUID;
                    idMatch.Version = systemVer;
                    idMatch.Update();
                }
                else
                {
                    uiRequest.Request = UIRequest.SpecialQuery2;
                    ReportProgress(uiRequest);

                    // The handler's answer to the query is read as the tag string for the new
                    // entry.
                    string tag = (string)uiRequest.Output;

                    CapSureEntry newEntry = new CapSureEntry();
                    newEntry.CapSureName = systemID;
                    newEntry.Guid = systemGUID;
                    newEntry.Version = systemVer;
                    newEntry.Tag = tag;

                    newEntry.Insert();
                }
            }
            else
            {
                if (guidMatch.CapsureEntryKey != Convert.ToInt32(systemID))
                {
                    uiRequest.Request = UIRequest.SpecialQuery3;
                    ReportProgress(uiRequest);

                    string tag = (string)uiRequest.Output;

                    CapSureEntry newEntry = new CapSureEntry();
                    newEntry.CapSureName = systemID;
                    newEntry.Guid = systemGUID;
                    newEntry.Version = systemVer;
                    newEntry.Tag = tag;

                    newEntry.Insert();
                }
            }
        }

        /// <summary>
        /// Lazy iterator over the job's subjects, read with GetSubject First and then Next until
        /// null, so the reads happen while WriteInfoFile enumerates. Name fields containing a comma
        /// are wrapped in double quotes. The file name is the photo key padded to 12 digits, so key
        /// 42 gives 000000000042.jpg and key 0 gives an empty field.
        /// </summary>
        private IEnumerable<string> infoFileRecordsFromDatabase(Job job)
        {
            // Records will be in same order as database
            Subject subject = PicSureDatabase.GetSubject(job, GetMode.First);
            while (subject != null)
            {
                string subjectLastName = subject.LastName.Contains(',') ? $"\"{subject.LastName}\"" : subject.LastName;
                string subjectFirstName = subject.FirstName.Contains(',') ? $"\"{subject.FirstName}\"" : subject.FirstName;
                string subjectGroupName = subject.GroupName.Contains(',') ? $"\"{subject.GroupName}\"" : subject.GroupName;
                string subjectFileName = (subject.PhotoKey == 0) ? "" : $"{subject.PhotoKey:D12}.jpg";
                yield return $"{subject.SubjectId},{subjectLastName},{subjectFirstName},{subject.Grade},{subjectGroupName},{subjectFileName}";
                subject = PicSureDatabase.GetSubject(job, GetMode.Next);
            }
        }

        private int totalLines(string filePath)
        {
            return 5;
        }

        /// <summary>
        /// Decodes the photo from a temporary file, scales it, and applies
        /// Utility.RotatePhotoImage. Under Mono the rotation happens before scaling; otherwise it
        /// happens after scaling, with the tags copied over.
        /// </summary>
        private Bitmap resizeRotatePhoto(MemoryStream photoFileStream, int photoImageHeight)
        {
            // The photo is read from a file: libgdiplus (Mono) reads a JPEG's tags only from a file, not from a stream.
            string photoFilePath = Path.GetTempFileName();
            File.WriteAllBytes(photoFilePath, photoFileStream.ToArray());
            Bitmap photoImageOrig = new Bitmap(photoFilePath);
            // Despite its name this is the output height, keeping the stored aspect ratio. A
            // stored 4000 x 3000 image with 800 passed in gives 800 * 3000 / 4000 = 600, so the
            // copy is 800 wide and 600 high.
            int photoImageWidth = photoImageHeight * photoImageOrig.Height / photoImageOrig.Width;
            Bitmap photoImageResized;
            // libgdiplus keeps no tags on a bitmap made in memory: under Mono the original is turned upright first,
            // and the copy takes the size the turned copy would have.
            bool turnFirst = Type.GetType("Mono.Runtime") != null;
            if (turnFirst)
            {
                Size storedSize = photoImageOrig.Size;
                Utility.RotatePhotoImage(photoImageOrig);
                // A size change is taken to mean a quarter turn. For the 4000 x 3000 example
                // turned to 3000 x 4000, the copy is made 600 wide and 800 high, the same shape
                // the other path gives after rotating 800 x 600.
                bool turned = photoImageOrig.Size != storedSize;
                photoImageResized = new Bitmap(photoImageOrig, turned ? photoImageWidth : photoImageHeight, turned ? photoImageHeight : photoImageWidth);
            }
            else
            {
                photoImageResized = new Bitmap(photoImageOrig, photoImageHeight, photoImageWidth);

                // Copy properties
                for (int i = 0; i < photoImageOrig.PropertyItems.Length; i++) photoImageResized.SetPropertyItem(photoImageOrig.PropertyItems[i]);
            }
            photoImageOrig.Dispose();
            // The file is deleted only after the bitmap read from it is disposed.
            File.Delete(photoFilePath);

            if (!turnFirst) Utility.RotatePhotoImage(photoImageResized);
            return photoImageResized;
        }

        /// <summary>
        /// Returns the text appended after a count in the report. Before 3 and after 5 give "
        /// (increase of 2)", 5 and 3 give " (decrease of 2)", and equal counts give " (no change)".
        /// </summary>
        private string formatChangeText(int beforeCount, int afterCount)
        {
            int change = afterCount - beforeCount;
            return (change == 0) ? " (no change)" : $" ({((change < 0) ? "de" : "in")}crease of {Math.Abs(change)})";
        }

        /// <summary>
        /// Reads the title, comment and original-time tags of a JPEG entry and splits them into the
        /// out values. A missing or empty tag throws ApplicationException.
        /// </summary>
        public void readPhotoTags(ArchiveItem photoFile, out string jobNumber, out string siteName, out string photoId, out string contactName, out string subjectName, out string subjectId, out long photoTimeTag, out bool photoSelected, out bool photoPrinted)
        {
            string tagValues;
            bool parseSucceeded;

            JpegFile photoFileReader = new JpegFile(photoFile);

            tagValues = photoFileReader.GetTag(ExifTagId.XP_Title);
            if (tagValues == null || tagValues == "") throw new ApplicationException("Invalid photo file!");
            // The title tag supplies the job number, site name and photo id.
            parseSucceeded = parseImageTitleTag(tagValues, photoFile.FileName, out jobNumber, out siteName, out photoId);

            tagValues = photoFileReader.GetTag(ExifTagId.XP_Comment);
            if (tagValues == null || tagValues == "") throw new ApplicationException("Invalid photo file!");
            parseSucceeded = parseImageCommentTag(tagValues, photoFile.FileName, out contactName, out subjectName, out subjectId, out photoSelected, out photoPrinted);

            tagValues = photoFileReader.GetTag(ExifTagId.DateTimeOrig);
            if (tagValues == null || tagValues == "") throw new ApplicationException("Invalid photo file!");
            if (tagValues == "") tagValues = "0";
            else tagValues = tagValues.Substring(0, 4) + tagValues.Substring(5, 2) + tagValues.Substring(8, 2) + tagValues.Substring(11, 2) + tagValues.Substring(14, 2) + tagValues.Substring(17, 2);
            photoTimeTag = Convert.ToInt64(tagValues);

            // Builds a character class from the characters Path.GetInvalidFileNameChars reports
            // and removes every match from the subject id.
            string invalidRegStr = string.Format(@"([{0}]*)", new string(Path.GetInvalidFileNameChars()));
            Regex sanitise = new Regex(invalidRegStr);
            if (subjectId != null) subjectId = sanitise.Replace(subjectId, "");
        }

        /// <summary>
        /// Returns true only when the Job, Site and PicId tags are all present and non-empty. Each
        /// missing one adds its name to errorMessage.
        /// </summary>
        private bool parseImageTitleTag(string titleTagValue, string imageFileName, out string jobNumber, out string siteName, out string photoId)
        {
            string errorMessage = string.Empty;

            jobNumber = getTaggedStringValue("Job: ", titleTagValue);
            if (isMissingStringValue(jobNumber)) errorMessage += ", Job number";

            siteName = getTaggedStringValue("Site: ", titleTagValue);
            if (isMissingStringValue(siteName)) errorMessage += ", Site name";

            photoId = getTaggedStringValue("PicId: ", titleTagValue);
            if (isMissingStringValue(photoId)) errorMessage += ", Photo id";

            if (errorMessage == string.Empty) return true;
            else return false;
        }

        private bool parseImageCommentTag(string commentTagValue, string imageFileName, out string contactName, out string subjectName, out string subjectId, out bool photoSelected, out bool photoPrinted)
        {
            contactName = getTaggedStringValue("Contact: ", commentTagValue);

            subjectName = getTaggedStringValue("Subject: ", commentTagValue);

            subjectId = getTaggedStringValue("Subject id#: ", commentTagValue);
            // Falls back to the capitalised tag spelling when the first spelling is absent or
            // empty.
            if (isMissingStringValue(subjectId)) subjectId = getTaggedStringValue("Subject Id#: ", commentTagValue);

            photoSelected = isPhotoTagged(commentTagValue, "Selected");

            photoPrinted = isPhotoTagged(commentTagValue, "Printed");

            return true;
        }

        /// <summary>
        /// Reports whether tagText appears as a whole item, bounded on each side by the text start
        /// or end, a comma, or a newline. For example, "Selected" is found in "Printed,Selected"
        /// but not in "Unselected"; a rejected hit resumes the search just past it.
        /// </summary>
        private bool isPhotoTagged(string commentTagValue, string tagText)
        {
            int searchIndex = -1;
            bool goodIndex = false;
            bool taggedStatus = false;
            do
            {
                searchIndex = commentTagValue.IndexOf(tagText, searchIndex + 1);
                if (searchIndex >= 0)
                {
                    goodIndex = true;
                    if (searchIndex > 0 && commentTagValue[searchIndex - 1] != ',' && commentTagValue[searchIndex - 1] != '\n') goodIndex = false;
                    searchIndex += tagText.Length;
                    if (searchIndex < commentTagValue.Length && commentTagValue[searchIndex] != ',' && commentTagValue[searchIndex] != '\n') goodIndex = false;
                    if (goodIndex) taggedStatus = true;
                }
            } while (!goodIndex && searchIndex >= 0);
            return taggedStatus;
        }

        /// <summary>
        /// Returns the trimmed text after the first occurrence of tag up to the next newline or the
        /// end, or null when the tag is absent. For example, tag "Job: " in "Job: 1234\nSite: A"
        /// gives "1234".
        /// </summary>
        public static string getTaggedStringValue(string tag, string taggedValues)
        {
            int startIndex, endIndex, length;
            string taggedValue = null;

            startIndex = taggedValues.IndexOf(tag);
            if (startIndex >= 0)
            {
                startIndex += tag.Length;
                endIndex = taggedValues.IndexOf("\n", startIndex);
                if (endIndex < 0) endIndex = taggedValues.Length;
                length = endIndex - startIndex;
                taggedValue = taggedValues.Substring(startIndex, length).Trim();
            }

            return taggedValue;
        }

        /// <summary>
        /// Treats both null and empty as missing.
        /// </summary>
        private bool isMissingStringValue(string value)
        {
            if (value == null) return true;
            else if (value == string.Empty) return true;
            else return false;
        }

        // Work object classes
        private class workSubject : Subject
        {
            /// <summary>
            /// These fields hold the matching result until the transaction copies them into
            /// PhotoStatus, PhotoTime and PhotoKey. A key of 0 means no photo.
            /// </summary>
            internal PhotoMatchStatus NewPhotoStatus = PhotoMatchStatus.Unmatched;
            internal long NewPhotoTime = 0;
            internal int NewPhotoKey = 0;

            internal workSubject(Subject subject)
            {
                // Zeroes the key on the passed subject itself before copying, so an unmatched
                // subject always compares with key 0.
                if (subject.PhotoStatus == PhotoMatchStatus.Unmatched) subject.PhotoKey = 0;
                subject.CopyTo(this);
            }
        }

        private class workPhoto : Photo
        {
            /// <summary>
            /// SessionFileIndex points into the sessionFiles array and FileName is the archive
            /// entry name. The flags record how the photo relates to the database, and
            /// NewSubjectKey is the subject chosen by matching, 0 when none.
            /// </summary>
            internal int SessionFileIndex = 0;
            internal string FileName = null;
            internal bool IsNewPhoto = false;
            internal bool IsMissing = false;
            internal bool WasReshot = false;
            internal int NewSubjectKey = 0;

            internal workPhoto() { }
            /// <summary>
            /// Builds an entry from a database record; its flags start false, so it counts as
            /// neither new nor missing until set.
            /// </summary>
            internal workPhoto(Photo photo) : this() { photo.CopyTo(this); }
        }
    }
}
