/*
 * Tests the office jobs run after the photo day: loading session files, setting the prepay job,
 * and creating yearbook media and order batches. Each test adds clients, jobs and subjects through
 * the before-photo-day helpers and writes session zips into the depository with SessionFiles. It
 * then scripts an OfficeDriver with the expected dialogs by title and their answers, and
 * double-clicks an entry of one of the main form's lists. Results are read from the shown message
 * texts, PicSureDatabase and the delivery folders.
 */
extern alias office;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using office::PicSureDataObjects;
using office::ZenriLor;
using office::ZenriLor.Schema;
using Xunit;

namespace VelsaVia.Tests
{
    // The "after photo day" and "create" jobs, run from the main form's lists.
    [Collection("Office")]
    public class OfficeAfterPhotoDayTests
    {
        /// <summary>
        /// Capture times are offsets from this single instant, so added minutes or hours decide
        /// which photo of a subject is newer.
        /// </summary>
        private static readonly DateTime photoDay = new DateTime(2026, 11, 20, 9, 0, 0);
        /// <summary>
        /// The messages and the station question of the load job all carry this title.
        /// </summary>
        private const string title = "Load Photo Session File(s)";

        /// <summary>
        /// Taking the fixture makes xUnit create the shared depository for the collection; the
        /// constructor does not keep it.
        /// </summary>
        public OfficeAfterPhotoDayTests(OfficeDepository depository) { }

        internal static Action<Form> Pick(string jobNumber)
        {
            // Answers a job-choice dialog by setting its combo box to the job number and pressing
            // Okay.
            return window => { OfficeDriver.Set(window, "comboBox_JobNumber", jobNumber); OfficeDriver.Press(window, "button_Okay"); };
        }

        // A job with subjects 1, 2 and 3 (ids prefixed by the job's letter).
        private static Job jobWithSubjects(string client, string jobNumber)
        {
            OfficeBeforePhotoDayTests.AddClientAndJob(client, jobNumber);
            // The first letter prefixes subject ids, so F2026 gives subjects F1, F2 and F3.
            string p = jobNumber.Substring(0, 1);
            OfficeBeforePhotoDayTests.LoadSubjectInfo(jobNumber, "Id Number,Last Name,First Name,Grade,Teacher",
                p + "1,Avery,Ann,3,Room 1", p + "2,Brook,Ben,3,Room 1", p + "3,Carter,Cal,4,Room 2");
            return PicSureDatabase.GetJob(jobNumber);
        }

        // Loads the job's session files, answering OK to both questions; a tag is given if a new station is met.
        internal static OfficeDriver LoadSessionFiles(string jobNumber, string stationTag = null)
        {
            // The job choice comes first, then a first message.
            var driver = new OfficeDriver().Answer("Load Photo Session Files", Pick(jobNumber)).Message(title);
            if (stationTag != null)
                driver.Answer(title, window => { OfficeDriver.Set(window, "textBox_Answer", stationTag); OfficeDriver.Press(window, "button_Okay"); });
            // Two more messages follow, and the first entry of the after list starts the load, so
            // Messages holds three texts.
            return driver.Message(title).Message(title).DoubleClick("afterListBox", 0);
        }

        private static string deliveryFolder(Job job, string subfolder)
        {
            // The delivery path depends on the job's client, found through the job's ClientKey.
            return Utility.GetDeliveryFolderPath(job, PicSureDatabase.GetClientByKey(job.ClientKey), subfolder);
        }

        [Fact]
        public void LoadSessionFilesMatchesTheNewestPhotoOfEachSubjectAndRegistersTheStation()
        {
            Job job = jobWithSubjects("Fir School", "F2026");
            // The header gives the station's name, GUID and version. F2 has two photos four
            // minutes apart, and X9 belongs to no subject.
            SessionFiles.Write(OfficeDepository.Folder, "F2026.1.zip", new[] { "7", "5f0c8e2a-9d41-4b7e-a1c3-3e2f6d8b9a10", "1.0" },
                SessionFiles.Photo(101, "F1", "F2026", photoDay), SessionFiles.Photo(102, "F2", "F2026", photoDay.AddMinutes(5)),
                SessionFiles.Photo(103, "F2", "F2026", photoDay.AddMinutes(9)), SessionFiles.Photo(104, "X9", "F2026", photoDay.AddMinutes(12)));
            var driver = LoadSessionFiles("F2026", "ST7");

            Assert.StartsWith("4 photos found in 1 session file for job F2026.", driver.Messages[0]);
            // Photo 102 loses to 103, the newer photo of F2; F1 and F2 get matched, while X9 does
            // not.
            Assert.Contains("1 photo will be ignored because of newer photo.", driver.Messages[1]);
            Assert.Contains("2 subjects will be matched to a photo.", driver.Messages[1]);
            Assert.Contains("1 photo does not match a subject", driver.Messages[1]);
            Assert.Equal("Session file load complete.", driver.Messages[2]);
            // F1, F2 and F3 get 101, 103 and nothing. The ignored 102 is not stored, while the
            // unmatched 104 is.
            Assert.Equal(new[] { 101, 103, 0 }, PicSureDatabase.GetSubjects(job).Select(subject => subject.PhotoKey));
            Assert.Equal(new[] { "101 F1", "103 F2", "104 X9" }, PicSureDatabase.GetPhotos(job).Select(photo => photo.PhotoKey + " " + photo.SubjectId));
            Assert.Equal(2, PicSureDatabase.GetJob("F2026").NumSubjMatched);
            string midRes = deliveryFolder(job, "Source Image Files MidRes");
            Assert.Equal(new[] { "F1.jpg", "F2.jpg" }, Directory.GetFiles(Path.Combine(midRes, "Indexed Photos")).Select(Path.GetFileName).OrderBy(name => name));
            // The index's last column names each photo by its key padded to twelve digits, so 101
            // becomes 000000000101.jpg; F3's row ends empty.
            Assert.Equal(new[] { "File Name", "000000000101.jpg", "000000000103.jpg", "" },
                File.ReadAllLines(Path.Combine(midRes, "F2026.PhotoIndex.csv")).Select(line => line.Split(',').Last()));
            Assert.True(File.Exists(Path.Combine(deliveryFolder(job, "Unmatched"), "X9.jpg")));
            CapSureEntry station = PicSureDatabase.GetAllCapsureEntry().Single(entry => entry.Guid == "5f0c8e2a-9d41-4b7e-a1c3-3e2f6d8b9a10");
            // The station is stored with name 7, the tag typed into the question and version 1.0.
            Assert.Equal("7 ST7 1.0", station.CapSureName + " " + station.Tag + " " + station.Version);
        }

        [Fact]
        public void SetPrepayJobNumberMakesTheChosenJobActive()
        {
            jobWithSubjects("Gum School", "G2026");
            OfficeBeforePhotoDayTests.AddClientAndJob("Hazel School", "H3026");
            // Entry 1 of the after list sets the prepay job; H3026 only adds a second choice to
            // the job list.
            new OfficeDriver().Answer("Set Prepay Job Number", Pick("G2026")).DoubleClick("afterListBox", 1);
            Assert.Equal("G2026", OfficeDriver.Field<ToolStripStatusLabel>(OfficeDriver.Form, "prepayJobNumberStatusLabel").Text);
        }

        // A job with subjects whose session file has photos of subjects 1 and 2 and of an id no subject has; photo keys,
        // unique in the office, are taken from the job's letter.
        internal static Job JobWithPhotos(string client, string jobNumber)
        {
            Job job = jobWithSubjects(client, jobNumber);
            string p = jobNumber.Substring(0, 1);
            // The base is the letter's character code times 100: I2026 gives 7300, so photos 7301
            // to 7303, and J2026 gives photos 7401 to 7403.
            int key = jobNumber[0] * 100;
            // The zip is written with a null header and loaded without a station tag.
            SessionFiles.Write(OfficeDepository.Folder, jobNumber + ".1.zip", null, SessionFiles.Photo(key + 1, p + "1", jobNumber, photoDay),
                SessionFiles.Photo(key + 2, p + "2", jobNumber, photoDay.AddMinutes(3)), SessionFiles.Photo(key + 3, "X9", jobNumber, photoDay.AddMinutes(6)));
            LoadSessionFiles(jobNumber);
            return PicSureDatabase.GetJob(jobNumber);
        }

        [Fact]
        public void CreateYearbookMediaCopiesTheYearbookCropsAndIndexesThemOrAsksWhenCropsAreMissing()
        {
            Job job = JobWithPhotos("Ivy School", "I2026");
            string midRes = deliveryFolder(job, "Source Image Files MidRes");
            // Creates the YearbookCrop folder inside a MidRes subfolder and returns its full path.
            Func<string, string> crops = subfolder => Directory.CreateDirectory(Path.Combine(midRes, subfolder, "YearbookCrop")).FullName;
            // Every indexed photo gets a crop, while the unmatched X9 has none yet.
            foreach (string photo in Directory.GetFiles(Path.Combine(midRes, "Indexed Photos")))
                File.Copy(photo, Path.Combine(crops("Indexed Photos"), Path.GetFileName(photo)));
            const string yearbook = "Create Yearbook File";
            // The first yearbook message is answered with Cancel, which ends the run with a
            // cancelled message.
            var driver = new OfficeDriver().Answer("Create Yearbook Media", Pick("I2026")).Message(yearbook, DialogResult.Cancel).Message(yearbook)
                .DoubleClick("createListBox", 0);
            Assert.StartsWith("ALERT! Only 2 of 3 photos found in session files.\n1 photo missing.", driver.Messages[0]);
            Assert.Equal("Yearbook file creation for job I2026 cancelled.", driver.Messages[1]);

            // With X9's crop in Unindexed Photos/YearbookCrop every photo has a crop, so the
            // second run shows a single message.
            File.Copy(Path.Combine(midRes, "Unindexed Photos", "X9.jpg"), Path.Combine(crops("Unindexed Photos"), "X9.jpg"));
            driver = new OfficeDriver().Answer("Create Yearbook Media", Pick("I2026")).Message(yearbook).DoubleClick("createListBox", 0);
            Assert.Equal("Success creating yearbook file for job I2026.\nSee Delivery folder.", driver.Messages[0]);
            string folder = deliveryFolder(job, Path.Combine("Yearbook", "I2026"));
            // Index lines are tab separated: job, folder, file, grade, last and first name,
            // teacher and subject id, with empty fields between.
            Assert.Equal(new[] { "I2026\tIndexed Photos\tI1.jpg\t3\tAvery\tAnn\t\t\tRoom 1\t\t\tI1", "I2026\tIndexed Photos\tI2.jpg\t3\tBrook\tBen\t\t\tRoom 1\t\t\tI2" },
                File.ReadAllLines(Path.Combine(folder, "Index.txt")));
            // The unmatched X9 is listed last in Master.txt with all its subject fields empty.
            Assert.Equal("I2026\tUnindexed Photos\tX9.jpg\t\t\t\t\t\t\t\t\t", File.ReadAllLines(Path.Combine(folder, "Master.txt")).Last());
            Assert.True(File.Exists(Path.Combine(folder, "Unindexed Photos", "X9.jpg")));
            Assert.Contains("[School Name] = Ivy School", File.ReadAllLines(Path.Combine(folder, "Readme.txt")));
        }

        [Fact]
        public void CreateOrderBatchPutsTheOrdersInNoBatchIntoTheNextBatch()
        {
            Job job = JobWithPhotos("Juniper School", "J2026");
            // Two of the three photos get an order, and neither order is in a batch.
            foreach (Photo photo in PicSureDatabase.GetPhotos(job).Take(2))
                new Order { PhotoKey = photo.PhotoKey, Packages = "2A,B" }.Insert();
            const string batch = "Create Order Batch";
            var driver = new OfficeDriver().Answer(batch, Pick("J2026")).Message(batch).DoubleClick("createListBox", 1);
            Assert.Equal("Batch 1 of job J2026 created with 2 photo orders.", driver.Messages[0]);
            OrderBatch created = PicSureDatabase.GetOrderBatch(job.JobKey, 1);
            Assert.Equal(2, created.NumPhotoOrders);
            // Each of those orders now carries the new batch's key.
            Assert.All(PicSureDatabase.GetPhotos(job).Take(2).SelectMany(PicSureDatabase.GetOrders), order => Assert.Equal(created.OrderBatchKey, order.OrderBatchKey));

            driver = new OfficeDriver().Answer(batch, Pick("J2026")).Message(batch).DoubleClick("createListBox", 1);
            // A second run finds no orders outside a batch.
            Assert.Equal("Job J2026 has no orders that are not in a batch.", driver.Messages[0]);
        }

        [Fact]
        public void LoadSessionFilesStopsWhenTheJobHasNoSessionFile()
        {
            jobWithSubjects("Larch School", "L3026");
            // Without a session zip only one message comes, and the load stops.
            var driver = new OfficeDriver().Answer("Load Photo Session Files", Pick("L3026")).Message(title).DoubleClick("afterListBox", 0);
            Assert.Equal(new[] { "No photo session file found in depository for job L3026." }, driver.Messages);
        }

        [Fact]
        public void ReloadTakesANewerPhotoOfASubjectAndIgnoresARepeatedPhotoKey()
        {
            Job job = jobWithSubjects("Maple School", "M3026");
            SessionFiles.Write(OfficeDepository.Folder, "M3026.1.zip", null, SessionFiles.Photo(301, "M1", "M3026", photoDay), SessionFiles.Photo(302, "M2", "M3026", photoDay));
            LoadSessionFiles("M3026");
            // Two hours later M1 gets 303, M2 repeats key 302 and M3 gets 304, making five photos
            // over the two files.
            SessionFiles.Write(OfficeDepository.Folder, "M3026.2.zip", null, SessionFiles.Photo(303, "M1", "M3026", photoDay.AddHours(2)),
                SessionFiles.Photo(302, "M2", "M3026", photoDay.AddHours(2)), SessionFiles.Photo(304, "M3", "M3026", photoDay.AddHours(2)));
            var driver = LoadSessionFiles("M3026");
            Assert.Contains("This is a reload of the photos for this job.  The job has 3 subjects and the 2 session files have 5 photos.", driver.Messages[1]);
            Assert.Contains("1 photo will be ignored because of newer photo.", driver.Messages[1]);
            Assert.Contains("1 photo will be ignored because of duplicate photo.", driver.Messages[1]);
            // M3 is new, so matches rise from 2 to 3. Photo 301 loses to 303, and the second 302
            // counts as a duplicate.
            Assert.Contains("3 subjects will be matched to a photo (increase of 1).", driver.Messages[1]);
            Assert.Equal(new[] { 303, 302, 304 }, PicSureDatabase.GetSubjects(job).Select(subject => subject.PhotoKey));
            // The superseded 301 stays among the job's photos.
            Assert.Equal(new[] { 301, 302, 303, 304 }, PicSureDatabase.GetPhotos(job).Select(photo => photo.PhotoKey));
        }

        [Fact]
        public void ReloadWithoutTheOlderPhotoKeepsTheNewerOneAndLeavesOutAPhotoNeitherSelectedNorPrinted()
        {
            Job job = jobWithSubjects("Poplar School", "P5026");
            string first = SessionFiles.Write(OfficeDepository.Folder, "P5026.1.zip", null, SessionFiles.Photo(601, "P1", "P5026", photoDay));
            LoadSessionFiles("P5026");
            // With the first zip deleted, the reload sees only the second file.
            File.Delete(first);
            SessionFiles.Shot unmarked = SessionFiles.Photo(603, "P2", "P5026", photoDay.AddHours(2));
            // Clearing the marks makes 603 neither selected nor printed, so the load leaves it out
            // and counts one photo in the file.
            unmarked.Marks = "";
            SessionFiles.Write(OfficeDepository.Folder, "P5026.2.zip", null, SessionFiles.Photo(602, "P1", "P5026", photoDay.AddHours(1)), unmarked);
            var driver = LoadSessionFiles("P5026");
            Assert.Contains("the session file has 1 photo.", driver.Messages[1]);
            // P1 keeps the newer 602, P2 stays unmatched and P3 never had a photo.
            Assert.Equal(new[] { 602, 0, 0 }, PicSureDatabase.GetSubjects(job).Select(subject => subject.PhotoKey));
        }

        [Fact]
        public void AStationKnownByItsIdTakesItsNewGuidAndAKnownGuidUnderAnotherIdIsAskedForAsANewStation()
        {
            jobWithSubjects("Nutmeg School", "N3026");
            // Loads one photo from a station with the given id and GUID at version 0.9. When asked
            // is true, the new-station question gets N plus the id's length, so id 50 gives N2.
            Func<string, string, bool, string> load = (id, guid, asked) =>
            {
                SessionFiles.Write(OfficeDepository.Folder, "N3026.1.zip", new[] { id, guid, "0.9" }, SessionFiles.Photo(401, "N1", "N3026", photoDay));
                var driver = new OfficeDriver().Answer("Load Photo Session Files", Pick("N3026")).Message(title).Message(title);
                if (asked)
                    driver.Answer(title, window => { OfficeDriver.Set(window, "textBox_Answer", "N" + id.Length); OfficeDriver.Press(window, "button_Okay"); });
                // The messages are joined with | so that one Contains call can search them all.
                return string.Join("|", driver.Message(title).Message(title).DoubleClick("afterListBox", 0).Messages);
            };
            // Both the id and the GUID are unknown, so the station is asked for; version 0.9 also
            // brings the newer-version notice.
            Assert.Contains("A newer version of CapSure is available", load("50", "0d9e6c1f-1111-4a0b-9c55-7f00a1b2c301", true));
            CapSureEntry first = PicSureDatabase.GetCapSureEntryByGuid("0d9e6c1f-1111-4a0b-9c55-7f00a1b2c301");
            Assert.Equal("N2", first.Tag);

            // The id is the entry's own key and the GUID is new: no question comes, the entry
            // takes the new GUID and the old GUID is no longer found.
            load(first.CapsureEntryKey.ToString(), "0d9e6c1f-2222-4a0b-9c55-7f00a1b2c302", false);
            Assert.Equal("0d9e6c1f-2222-4a0b-9c55-7f00a1b2c302", PicSureDatabase.GetCapSureEntryByKey(first.CapsureEntryKey).Guid);
            Assert.Null(PicSureDatabase.GetCapSureEntryByGuid("0d9e6c1f-1111-4a0b-9c55-7f00a1b2c301"));

            int entries = PicSureDatabase.GetAllCapsureEntry().Count();
            // The now known GUID under the unknown id 9999 is asked for again and stored as one
            // more entry with tag N4.
            load("9999", "0d9e6c1f-2222-4a0b-9c55-7f00a1b2c302", true);
            Assert.Equal(entries + 1, PicSureDatabase.GetAllCapsureEntry().Count());
            Assert.Contains(PicSureDatabase.GetAllCapsureEntry(), entry => entry.CapSureName == "9999" && entry.Tag == "N4");
        }

        [Fact]
        public void APhotoIsTurnedUprightAsItsOrientationTagSays()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            // EXIF orientations 5 and 6 both need a quarter turn, so width and height swap and
            // each image ends 500 by 400.
            foreach (int orientation in new[] { 5, 6 })
            {
                var shot = SessionFiles.Photo(1, "1", "X", photoDay);
                shot.Orientation = orientation;
                File.WriteAllBytes(path, SessionFiles.Jpeg(shot));
                // Image.FromFile keeps the file open while the image lives, so the image is
                // disposed before the next pass overwrites the path.
                using (System.Drawing.Image photo = System.Drawing.Image.FromFile(path))
                {
                    Assert.True(Utility.RotatePhotoImage(photo));
                    Assert.Equal(new System.Drawing.Size(500, 400), photo.Size);
                }
            }
            // One temp path serves both passes and is removed at the end.
            File.Delete(path);
        }
    }
}
