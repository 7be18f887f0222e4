/*
 * Keeps one SQLite connection for the whole program: the static constructor opens it, runs the
 * schema script when the file is new, and then builds the table objects. Most queries go through
 * select, which binds name/value pairs as parameters and fills one new row object per result row
 * through FillFromReader. Non-queries go through execute in the same way. Lookups by key use the
 * row object's own Get. A transaction and the subject cursor are kept in static fields between
 * calls, so BeginTransaction must come before Commit or Cancel, and GetSubject with First must
 * come before Next.
 */
namespace ZenriLor {
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SQLite;
  using System.IO;
  using System.Linq;
  using PicSureDataObjects;

  /// <summary>
  /// The office database, the SQLite file Global.DatabaseFilePath in the depository folder. When the depository
  /// holds no database, the file is created from the schema ZenriLor.sql shipped beside the program. The one
  /// connection stays open while the program runs, because the table and row commands run on it directly.
  /// </summary>
  internal static class PicSureDatabase {
    /// <summary>
    /// The connection is made through this shared provider factory and then cast to the SQLite
    /// type, so Connection is never null after the static constructor runs.
    /// </summary>
    internal static readonly SQLiteFactory Factory = SQLiteFactory.Instance;
    internal static readonly SQLiteConnection Connection;
    internal static SQLiteDataReader Reader;
    /// <summary>
    /// Null while no transaction is open; IsTransactionOpen, CommitTransaction and
    /// CancelTransaction all test this field.
    /// </summary>
    static SQLiteTransaction transaction;
    /// <summary>
    /// Stays open between calls; it is closed by the next GetMode.First call or when its rows run
    /// out.
    /// </summary>
    static SQLiteDataReader subjectReader;   // Cursor of GetSubject(job, GetMode)

    internal static readonly PicSureDatabaseTable Clients, Contacts, Customers, BillingEntries, ConfigSettings, Jobs,
      Subjects, Photos, Orders, OrderBatches, JobPackages, PackageSets, Packages, CapsureEntries;

    static PicSureDatabase() {
      // This must be checked before Open, because opening a missing SQLite file creates an empty
      // one, and the schema would then never run.
      bool newDatabase = !File.Exists(Global.DatabaseFilePath);
      Connection = (SQLiteConnection)Factory.CreateConnection();
      Connection.ConnectionString = "Data Source=" + Global.DatabaseFilePath;
      Connection.Open();
      if (newDatabase) {
        // The schema is found in the program's base directory, not the working directory, and the
        // whole file text runs as one command.
        string schemaPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZenriLor.sql");
        using (SQLiteCommand command = new SQLiteCommand(File.ReadAllText(schemaPath), Connection)) command.ExecuteNonQuery();
      }
      Clients = new PicSureDatabaseTable("Clients", true);
      Contacts = new PicSureDatabaseTable("Contacts", true);
      Customers = new PicSureDatabaseTable("Customers", true);
      BillingEntries = new PicSureDatabaseTable("BillingEntries", true);
      ConfigSettings = new PicSureDatabaseTable("ConfigSettings", true);
      Jobs = new PicSureDatabaseTable("Jobs", true);
      Subjects = new PicSureDatabaseTable("Subjects", true);
      Photos = new PicSureDatabaseTable("Photos", true);
      Orders = new PicSureDatabaseTable("Orders", true);
      OrderBatches = new PicSureDatabaseTable("OrderBatches", true);
      JobPackages = new PicSureDatabaseTable("JobPackages", true);
      PackageSets = new PicSureDatabaseTable("PackageSets", true);
      Packages = new PicSureDatabaseTable("Packages", true);
      CapsureEntries = new PicSureDatabaseTable("CapsureEntries", true);
    }

    #region Transactions
    internal static bool IsTransactionOpen { get { return transaction != null; } }

    internal static void BeginTransaction() { transaction = Connection.BeginTransaction(); }

    /// <summary>
    /// Does nothing when no transaction is open, so calling it twice is harmless; clearing the
    /// field lets IsTransactionOpen turn false and a later BeginTransaction start afresh.
    /// </summary>
    internal static void CommitTransaction() {
      if (transaction == null) return;
      transaction.Commit();
      transaction = null;
    }

    internal static void CancelTransaction() {
      if (transaction == null) return;
      transaction.Rollback();
      transaction = null;
    }
    #endregion

    /// <summary>
    /// Reads the rows that a select statement returns, each into a new row made by newRow. Values are parameters
    /// named in the statement, in the order given: ("@JobKey", 5).
    /// </summary>
    static List<T> select<T>(Func<T> newRow, string commandText, params object[] nameValuePairs) where T : PicSureDatabaseRow {
      List<T> rows = new List<T>();
      using (SQLiteCommand command = new SQLiteCommand(commandText, Connection)) {
        // Even positions hold parameter names and odd positions hold values: ("@JobKey", 5,
        // "@BatchNumber", 2) binds two parameters. An odd count fails at i + 1, and a name that is
        // not a string fails at the cast.
        for (int i = 0; i < nameValuePairs.Length; i += 2) command.Parameters.AddWithValue((string)nameValuePairs[i], nameValuePairs[i + 1]);
        using (SQLiteDataReader reader = command.ExecuteReader()) {
          while (reader.Read()) {
            // newRow runs once per result row, so each row is a separate object; no result rows
            // gives an empty list, never null.
            T row = newRow();
            row.FillFromReader(reader);
            rows.Add(row);
          }
        }
      }
      return rows;
    }

    static int execute(string commandText, params object[] nameValuePairs) {
      using (SQLiteCommand command = new SQLiteCommand(commandText, Connection)) {
        for (int i = 0; i < nameValuePairs.Length; i += 2) command.Parameters.AddWithValue((string)nameValuePairs[i], nameValuePairs[i + 1]);
        // Returns the number of rows the statement changed.
        return command.ExecuteNonQuery();
      }
    }

    #region Office settings
    /// <summary>The one row of ConfigSettings, which the schema creates with "Default" values.</summary>
    internal static ConfigSetting GetConfigSettings() {
      // Ordering by key and taking one row gives the lowest-keyed settings row; FirstOrDefault
      // gives null when the table is empty.
      return select(() => new ConfigSetting(), "SELECT * FROM ConfigSettings ORDER BY ConfigSettingKey LIMIT 1").FirstOrDefault();
    }

    internal static string GetOfficeGuid() { return GetConfigSettings()?.OfficeGUID; }

    internal static void UpdateOfficeGuid(string officeGuid) {
      // With no settings row, a new ConfigSetting keeps key 0, and that key 0 is what sends it to
      // Insert rather than Update below.
      ConfigSetting settings = GetConfigSettings() ?? new ConfigSetting();
      settings.OfficeGUID = officeGuid;
      if (settings.ConfigSettingKey == 0) settings.Insert(); else settings.Update();
    }

    /// <summary>The office's VelsaVia account id, or -1 when the office is not registered.</summary>
    internal static int GetAccId() {
      ConfigSetting settings = GetConfigSettings();
      // Both a missing row and an id of 0 give -1; an id of 1234 is returned as 1234.
      return settings == null || settings.Reg_VelsaViaAccId == 0 ? -1 : settings.Reg_VelsaViaAccId;
    }

    internal static void UpdateCCDefaults(string sortDefault, string newPageDefault) {
      // Unlike UpdateOfficeGuid, this needs the ConfigSettings row to exist already, because
      // settings is used without a null check.
      ConfigSetting settings = GetConfigSettings();
      settings.CameraCardSortDefault = sortDefault;
      settings.CameraCardNewPageDefault = newPageDefault;
      settings.Update();
    }
    #endregion

    #region Clients and jobs
    internal static IEnumerable<Client> GetClients() {
      return select(() => new Client(), "SELECT * FROM Clients ORDER BY Name");
    }

    internal static Client GetClientByKey(int clientKey) {
      Client client = new Client();
      // Get reports whether a row with the key was found, and the method turns a miss into null.
      // GetJob, GetPhoto, GetCapSureEntryByKey and GetBillingEntryFromLocalKey work the same way.
      return client.Get(clientKey) ? client : null;
    }

    internal static Job GetJob(int jobKey) {
      Job job = new Job();
      return job.Get(jobKey) ? job : null;
    }

    /// <summary>The job with the job number, or null.</summary>
    internal static Job GetJob(string jobNumber) {
      // If several jobs share a number, only the first one read is returned.
      return select(() => new Job(), "SELECT * FROM Jobs WHERE JobNumber = @JobNumber", "@JobNumber", jobNumber).FirstOrDefault();
    }

    internal static Job GetJobByNumber(string jobNumber) { return GetJob(jobNumber); }

    internal static IEnumerable<Job> GetJobsActive() {
      return select(() => new Job(), "SELECT * FROM Jobs ORDER BY JobNumber");
    }

    /// <summary>The group names of the job's subjects, each once, in name order.</summary>
    internal static List<string> GetJobGroups(Job job) {
      // A null group name counts as "", so subjects with no group and subjects with an empty group
      // share one entry, which sorts first.
      return GetSubjects(job).Select(subject => subject.GroupName ?? "").Distinct().OrderBy(name => name).ToList();
    }
    #endregion

    #region Subjects and photos
    internal static IEnumerable<Subject> GetSubjects(Job job) {
      return select(() => new Subject(), "SELECT * FROM Subjects WHERE JobNumber = @JobNumber ORDER BY SubjectKey", "@JobNumber", job.JobNumber);
    }

    /// <summary>
    /// Reads the job's subjects one at a time in database order: GetMode.First starts again at the first subject,
    /// GetMode.Next gives the one after the last read. Null after the last.
    /// </summary>
    internal static Subject GetSubject(Job job, GetMode mode) {
      // Any earlier cursor is closed before a new one opens, so First restarts the reading even
      // when the last pass stopped partway.
      if (mode == GetMode.First) {
        if (subjectReader != null) subjectReader.Close();
        SQLiteCommand command = new SQLiteCommand("SELECT * FROM Subjects WHERE JobNumber = @JobNumber ORDER BY SubjectKey", Connection);
        command.Parameters.AddWithValue("@JobNumber", job.JobNumber);
        subjectReader = command.ExecuteReader();
      }
      // A Next call before any First, or after the last subject, returns null. The cursor is
      // closed at the end, so further Next calls keep returning null until First is called again.
      if (subjectReader == null || subjectReader.IsClosed || !subjectReader.Read()) {
        subjectReader?.Close();
        return null;
      }
      Subject subject = new Subject();
      subject.FillFromReader(subjectReader);
      return subject;
    }

    /// <summary>The subject of the job with the subject id, or null.</summary>
    internal static Subject GetSubject(string jobNumber, string subjectId) {
      return select(() => new Subject(), "SELECT * FROM Subjects WHERE JobNumber = @JobNumber AND SubjectId = @SubjectId",
        "@JobNumber", jobNumber, "@SubjectId", subjectId).FirstOrDefault();
    }

    /// <summary>The job's subjects that have no photo matched to them.</summary>
    internal static Subject[] CreateRetakeList(string jobNumber) {
      // IFNULL makes a null PhotoKey and a PhotoKey of 0 both count as having no photo.
      return select(() => new Subject(), "SELECT * FROM Subjects WHERE JobNumber = @JobNumber AND IFNULL(PhotoKey, 0) = 0 ORDER BY SubjectKey",
        "@JobNumber", jobNumber).ToArray();
    }

    internal static Photo GetPhoto(int photoKey) {
      Photo photo = new Photo();
      return photo.Get(photoKey) ? photo : null;
    }

    /// <summary>The job's photo taken of the subject id, or null.</summary>
    internal static Photo GetPhoto(Job job, string subjectId) {
      // Descending key order means that, when the subject has several photos, the one with the
      // highest key is returned.
      return select(() => new Photo(), "SELECT * FROM Photos WHERE JobKey = @JobKey AND SubjectId = @SubjectId ORDER BY PhotoKey DESC",
        "@JobKey", job.JobKey, "@SubjectId", subjectId).FirstOrDefault();
    }

    internal static IEnumerable<Photo> GetPhotos(Job job) {
      return select(() => new Photo(), "SELECT * FROM Photos WHERE JobKey = @JobKey ORDER BY PhotoKey", "@JobKey", job.JobKey);
    }

    /// <summary>The job's photos, each with the subject it is matched to (a subject with no fields when it is matched to none).</summary>
    internal static IEnumerable<PhotoSubject> GetPhotosDeliverable(Job job) {
      List<PhotoSubject> photoSubjects = new List<PhotoSubject>();
      // The join needs the photo and the subject to point at each other; a photo whose subject
      // points at another photo gets null subject columns.
      using (SQLiteCommand command = new SQLiteCommand("SELECT Photos.*, Subjects.* FROM Photos LEFT JOIN Subjects ON Subjects.SubjectKey = Photos.SubjectKey " +
        "AND Subjects.PhotoKey = Photos.PhotoKey WHERE Photos.JobKey = @JobKey ORDER BY Photos.PhotoKey", Connection)) {
        command.Parameters.AddWithValue("@JobKey", job.JobKey);
        using (SQLiteDataReader reader = command.ExecuteReader()) {
          while (reader.Read()) {
            PhotoSubject photoSubject = new PhotoSubject();
            // fieldNum is shared: Photo fills from column 0 and advances it, and Subject goes on
            // from where Photo stopped. This relies on Photos.* coming before Subjects.* in the
            // select list.
            int fieldNum = 0;
            photoSubject.Photo.FillFromReader(reader, ref fieldNum);
            photoSubject.Subject.FillFromReader(reader, ref fieldNum);
            photoSubjects.Add(photoSubject);
          }
        }
      }
      return photoSubjects;
    }
    #endregion

    #region Orders
    internal static IEnumerable<Order> GetOrders(Photo photo) {
      return select(() => new Order(), "SELECT * FROM Orders WHERE PhotoKey = @PhotoKey ORDER BY OrderKey", "@PhotoKey", photo.PhotoKey);
    }

    internal static IEnumerable<OrderBatch> GetOrderBatches(int jobKey) {
      return select(() => new OrderBatch(), "SELECT * FROM OrderBatches WHERE JobKey = @JobKey ORDER BY BatchNumber", "@JobKey", jobKey);
    }

    internal static OrderBatch GetOrderBatch(int jobKey, int batchNumber) {
      return select(() => new OrderBatch(), "SELECT * FROM OrderBatches WHERE JobKey = @JobKey AND BatchNumber = @BatchNumber",
        "@JobKey", jobKey, "@BatchNumber", batchNumber).FirstOrDefault();
    }

    internal static IEnumerable<Order> GetBatchOrders(int orderBatchKey) {
      return select(() => new Order(), "SELECT * FROM Orders WHERE OrderBatchKey = @OrderBatchKey ORDER BY OrderKey", "@OrderBatchKey", orderBatchKey);
    }
    #endregion

    #region Packages
    internal static IEnumerable<JobPackage> GetJobPackages(int jobKey) {
      return select(() => new JobPackage(), "SELECT * FROM JobPackages WHERE JobKey = @JobKey ORDER BY JobPackageKey", "@JobKey", jobKey);
    }

    internal static IEnumerable<PackageSet> GetPackageSets() {
      return select(() => new PackageSet(), "SELECT * FROM PackageSets ORDER BY Name");
    }

    internal static PackageSet GetPackageSetByName(string name) {
      return select(() => new PackageSet(), "SELECT * FROM PackageSets WHERE Name = @Name", "@Name", name).FirstOrDefault();
    }

    internal static IEnumerable<SetPackage> GetPackages(int packageSetKey) {
      return select(() => new SetPackage(), "SELECT * FROM Packages WHERE PackageSetKey = @PackageSetKey ORDER BY PackageKey", "@PackageSetKey", packageSetKey);
    }

    /// <summary>Deletes the package set and the packages in it.</summary>
    internal static void DeletePackageSet(int packageSetKey) {
      // The packages are deleted before their set so that no package is left naming a removed set.
      // Both deletes run inside a transaction only when the caller has opened one.
      execute("DELETE FROM Packages WHERE PackageSetKey = @PackageSetKey", "@PackageSetKey", packageSetKey);
      execute("DELETE FROM PackageSets WHERE PackageSetKey = @PackageSetKey", "@PackageSetKey", packageSetKey);
    }
    #endregion

    #region CapSure systems
    internal static IEnumerable<CapSureEntry> GetAllCapsureEntry() {
      return select(() => new CapSureEntry(), "SELECT * FROM CapsureEntries ORDER BY CapsureEntryKey");
    }

    internal static CapSureEntry GetCapSureEntryByKey(int capsureEntryKey) {
      CapSureEntry entry = new CapSureEntry();
      return entry.Get(capsureEntryKey) ? entry : null;
    }

    internal static CapSureEntry GetCapSureEntryByGuid(string guid) {
      return select(() => new CapSureEntry(), "SELECT * FROM CapsureEntries WHERE Guid = @Guid", "@Guid", guid).FirstOrDefault();
    }

    /// <summary>
    /// The highest photo id loaded from the CapSure system: its photo ids are the system id times 1000000 plus the
    /// system's photo sequence number. 0 when none is loaded.
    /// </summary>
    internal static int GetLastUsedPhotoId(int capsureEntryKey) {
      // Integer division picks out the system: PhotoKey 3000042 / 1000000 = 3, so for key 3 the
      // result is 3000042. IFNULL turns "no photos" into 0.
      using (SQLiteCommand command = new SQLiteCommand("SELECT IFNULL(MAX(PhotoKey), 0) FROM Photos WHERE PhotoKey / 1000000 = @CapsureEntryKey", Connection)) {
        command.Parameters.AddWithValue("@CapsureEntryKey", capsureEntryKey);
        // Convert.ToInt32 turns the 64-bit integer that SQLite returns into an int.
        return Convert.ToInt32(command.ExecuteScalar());
      }
    }
    #endregion

    #region Billing
    internal static List<BillingEntry> GetBillingEntries() {
      return select(() => new BillingEntry(), "SELECT * FROM BillingEntries ORDER BY BillingEntryKey");
    }

    internal static BillingEntry GetBillingEntryFromLocalKey(int billingEntryKey) {
      BillingEntry entry = new BillingEntry();
      return entry.Get(billingEntryKey) ? entry : null;
    }

    internal static IEnumerable<BillingEntry> GetDefaultCard() {
      // DefaultCard is stored as the text of bool.TrueString or bool.FalseString, not as a number,
      // so the match is on that text.
      return select(() => new BillingEntry(), "SELECT * FROM BillingEntries WHERE DefaultCard = @DefaultCard", "@DefaultCard", bool.TrueString);
    }

    /// <summary>Makes the entry the one default card.</summary>
    internal static void SetDefaultCard(int billingEntryKey) {
      // One statement rewrites every row: only the given key becomes true, and all other rows
      // become false. A key that matches no row leaves no default card at all.
      execute("UPDATE BillingEntries SET DefaultCard = CASE WHEN BillingEntryKey = @BillingEntryKey THEN @True ELSE @False END",
        "@BillingEntryKey", billingEntryKey, "@True", bool.TrueString, "@False", bool.FalseString);
    }

    internal static void deleteBillingEntry(BillingEntry billingEntry) { billingEntry.Delete(); }

    /// <summary>The server's ids of the office's cards, the default card first.</summary>
    internal static IEnumerable<int> getCCEntriesServerEntryId() {
      // OrderBy is stable, so the default card comes first, followed by the rest in key order; if
      // several rows are marked default, they all come first.
      return GetBillingEntries().OrderBy(entry => entry.DefaultCard == bool.TrueString ? 0 : 1).Select(entry => entry.CardPicServerId);
    }
    #endregion
  }
}
