/*
 * Handles menu commands and launcher list boxes for the office program. The commands cover setting
 * the prepay job, writing a JPEG tag report, a one-off subject-ID conversion for one fixed job,
 * reprinting order forms and batch worksheets, deleting a job with its dependent rows, and
 * building a CapSure install after one of three registration flows. Database changes that span
 * many rows run between PicSureDatabase.BeginTransaction and either CommitTransaction or
 * CancelTransaction. Five list boxes act as a launcher: a double-click maps the clicked item's
 * index to a menu handler, and a selection in one box clears the selection in the other four.
 */
using Ookii.Dialogs.WinForms;
using ZenriLor;
using ZenriLor.Controls;
using ZenriLor.Dialogs;
using ZenriLor.Forms.CapturesureForms;
using PicSureDataObjects;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ZenriLor
// ReSharper disable InconsistentNaming
{

  /// <summary>
  /// Implements the backend PicSure Office program.
  /// </summary>
  ///
  internal partial class ZenriLorForm : Form
  {
    /// <summary>
    /// Obtains the job number for any following actions involving prepaid photo orders.
    /// </summary>
    private void setPrepayJobNumberMenuItem_Click(object sender, EventArgs e)
    {
      // The job is chosen in a dialog, and any result other than OK leaves the current prepay job
      // unchanged.
      JobSelectorDialog dialog = new JobSelectorDialog("Set Prepay Job Number");
      DialogResult result = dialog.ShowDialog(this);
      if (result != DialogResult.OK)
        return;
      // The selected job is read again from the database by its number. Its packages are cached as
      // a list on the form next to activeJob, and the status label shows which job is now set.
      this.activeJob = PicSureDatabase.GetJob(dialog.SelectedJob.JobNumber);
      this.activeJobPackages = PicSureDatabase.GetJobPackages(this.activeJob.JobKey).ToList();
      prepayJobNumberStatusLabel.Text = this.activeJob.JobNumber;
    }

    /// <summary>
    /// Opens the product website in the Windows default browser.
    /// </summary>
    private void picSureDayMenuItem_Click(object sender, EventArgs e)
    {
      Process.Start("http://www.photoday.example");
    }

    /// <summary>
    /// This is programmers' "run test code."
    /// </summary>
    private void runTestCode1MenuItem_Click(object sender, EventArgs e)
    {
      Customer customer = new Customer();
    }

    private void runTestCode2MenuItem_Click(object sender, EventArgs e)
    {
      MessageBox.Show("Not implemented.");
    }

    /// <summary>
    /// A report is written only for a chosen file whose extension passes the check below. Otherwise
    /// the user just sees a message.
    /// </summary>
    private void jpegTagReportMenuItem_Click(object sender, EventArgs e)
    {
      DialogResult result = this.openFileDialog.ShowDialog(this);
      if (result != DialogResult.OK)
        return;
      // Names ending in ".jpg" or ".jpeg", in any case, are JPEG files.
      if (!new[] { ".jpg", ".jpeg" }.Contains(Path.GetExtension(this.openFileDialog.SafeFileName).ToLower()))
      {
        MessageBox.Show("No report. Input file is not JPEG.");
      }
      else
      {
        // The report name is built from SafeFileName, which has no folder part, so the path is
        // relative to the process's current directory. For example, "IMG_01.JPG" gives
        // "IMG_01.TagsReport.txt".
        string reportFileName = Path.ChangeExtension(this.openFileDialog.SafeFileName, "TagsReport.txt");
        JpegFile jpegFile = new JpegFile(this.openFileDialog.FileName);
        // A null return means the report finished. Any other value is error text, and the report
        // written so far is kept but incomplete.
        string error = jpegFile.ReportJPEGStreamTags(this.openFileDialog.SafeFileName, reportFileName);
        string outcome = (error == null) ? "Report file generated." : ("Error occurred. Report incomplete.\n" + error);
        MessageBox.Show(outcome + "\nSee " + reportFileName);
      }
    }

    private void telrelixFixMenuItem_Click(object sender, EventArgs e)
    {
      // The job number is fixed in code, so this handler always works on that one job.
      const string jobNumber = "T0024";
      Job job;
      IEnumerable<Photo> photos;
      StreamWriter streamWriter = null;
      Subject subject;
      string convertedSubjectId;
      int unconvertedCount = 0;
      int convertedCount = 0;
      int subjectsUpdatedCount = 0;
      int subjectNotFoundCount = 0;
      // This keeps retrying once a second until the report file can be opened, for example while
      // another program holds it, and pumps messages so the window stays responsive. A missing
      // delivery folder or a denied access ends the conversion.
      while (streamWriter == null)
      {
        try
        {
          streamWriter = new StreamWriter(Path.Combine(Global.DeliveryFolderPath, "Telrelix report"), false, Encoding.ASCII);
        }
        catch (Exception exception) when (!(exception is IOException) || !Directory.Exists(Global.DeliveryFolderPath))
        {
          MessageBox.Show("The conversion report cannot be written.\n" + exception.Message);
          return;
        }
        catch
        {
          Thread.Sleep(1000); Application.DoEvents();
        }
      }
      // The using block closes the report before the transaction is committed or cancelled below.
      // The report file therefore exists whatever the user decides afterwards.
      using (StreamWriter writer = streamWriter)
      {
        writer.WriteLine(string.Format("Results for Telrelix Database Conversion, Job {0}", jobNumber));

        job = PicSureDatabase.GetJob(jobNumber);
        photos = PicSureDatabase.GetPhotos(job);
        // From here on, every path must end the transaction. The catch cancels it and returns, and
        // otherwise the block after the report either commits or cancels.
        PicSureDatabase.BeginTransaction();
        try
        {
          writer.WriteLine();
          foreach (Photo photo in photos)
          {
            // Only subject IDs exactly 9 characters long are processed. Any other photo is skipped
            // without a report line and is not counted in either total.
            if (photo.SubjectId.Length == 9)
            {
              // A null result marks an ID that cannot be converted. That photo is logged, counted
              // as unconverted and left unchanged in the database.
              convertedSubjectId = Utility.ConvertToRadix32(photo.SubjectId);
              if (convertedSubjectId == null)
              {
                writer.WriteLine("   {0} INCONVERTIBLE!", photo.SubjectId);
                unconvertedCount++;
                continue;
              }
              // find the subject for this photo
              subject = PicSureDatabase.GetSubject(jobNumber, convertedSubjectId);
              string remark = "";
              // When no subject has the converted ID, the photo still gets the new ID below but
              // keeps its old SubjectKey, and it is counted as not found.
              if (subject == null)
              {
                subjectNotFoundCount++;
                remark = ", NOT FOUND!";
              }
              else
              {
                // update the database entry for the subject that is linked to the converted photo
                photo.SubjectKey = subject.SubjectKey;
                // update the database entry for the photo linked to the subject
                subject.PhotoKey = photo.PhotoKey;
                // The subject is updated before the photo. Both writes sit in the same open
                // transaction, so a later failure backs out both.
                subject.Update();
                subjectsUpdatedCount++;
              }
              // The old ID is kept for the report line before being overwritten. A line then reads
              // like "   <old> converted to <new>" with ", NOT FOUND!" appended when no subject
              // matched.
              string originalSubjectId = photo.SubjectId;
              photo.SubjectId = convertedSubjectId;
              photo.Update();
              convertedCount++;
              writer.WriteLine("   {0} converted to {1}{2}", originalSubjectId, convertedSubjectId, remark);
            }
          }
        }
        catch (Exception ex)
        {
          // Returning here skips the summary lines and the commit. The using block still closes
          // the report.
          MessageBox.Show("Database error occurred.\n" + ex.Message + "\nAll updates backed out.\n");
          PicSureDatabase.CancelTransaction();
          return;
        }
        writer.WriteLine();
        // convertedCount includes photos whose subject was not found, because the count rises for
        // every convertible ID whether or not a subject matched.
        writer.WriteLine("{0} photo entries convertible", convertedCount);
        writer.WriteLine("{0} photo entries NOT convertible", unconvertedCount);
      }
      // The transaction is committed without asking only when every processed ID converted and
      // matched a subject. For example, 10 converted with 1 unmatched and 2 inconvertible leads to
      // the Yes/No question instead.
      if (unconvertedCount + subjectNotFoundCount == 0)
      {
        PicSureDatabase.CommitTransaction();
        MessageBox.Show(string.Format("Conversion completed successfully.\n{0} photo entries converted and assigned to subject.", convertedCount));
      }
      else
      {
        // The total covers only the 9-character IDs processed. In the example above it is 10 + 2 =
        // 12.
        int total = convertedCount + unconvertedCount;
        DialogResult result = MessageBox.Show(
          string.Format(
            "Errors occurred during conversion!\n{0} of {1} photo entr{2} inconvertible.\nNo matching subject for {3} converted photo entries.\n\nApply conversion to other entries?",
            unconvertedCount,
            total,
            Utility.IfPlural(total, "ies", "y"),
            subjectNotFoundCount,
            Utility.IfPlural(subjectNotFoundCount, "ies", "y")),
          "",
            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
        // Yes commits every photo and subject update made in the loop, including converted photos
        // that found no subject. No cancels them all.
        if (result == DialogResult.Yes)
        {
          PicSureDatabase.CommitTransaction();
          MessageBox.Show("Database updates applied.");
        }
        else
        {
          PicSureDatabase.CancelTransaction();
          MessageBox.Show("All database updates backed out.");
        }
      }
    }
    /// <summary>
    /// Reprints order forms for a job and subject or subjects.
    /// </summary>
    private void reprintOrderFormsMenuItem_Click(object sender, EventArgs e)
    {
      // Only a Cancel result stops here, so any other dialog result goes on to start the
      // background task.
      ReprintOrderFormsDialog dialog = new ReprintOrderFormsDialog();
      dialog.ShowDialog(this);
      if (dialog.DialogResult == DialogResult.Cancel)
        return;
      // The dialog's choices go to reprintOrderFormsTask as one object array in this order.
      // Changing the order changes what the task receives at each position.
      this.backgroundTaskServer.Run(this.reprintOrderFormsTask, new object[]
      {
        dialog.JobNumber,
        dialog.SubjectSelectOption,
        dialog.IncludeUnindexedPhotos,
        dialog.PrintOption,
        dialog.ReferencePhotoId,
        dialog.SortFieldSelections,
        dialog.GroupSelection
      });
    }

    private void jobPackagesMenuItem_Click(object sender, EventArgs e)
    {
      // A job must be picked first, and the package maintenance dialog then opens for that job
      // object.
      JobSelectorDialog selectorDialog = new JobSelectorDialog("Maintain Job Packages");
      selectorDialog.ShowDialog(this);
      if (selectorDialog.DialogResult == DialogResult.Cancel)
        return;
      MaintainJobPackagesDialog dialog = new MaintainJobPackagesDialog(selectorDialog.SelectedJob);
      dialog.ShowDialog(this);
    }

    /// <summary>
    /// Deletes an entire job from the database. It deletes all database rows that depend on the job.
    /// </summary>
    private void deleteJobMenuItem_Click(object sender, EventArgs e)
    {
      string dialogTitle = "Delete Job";
      // This first confirmation defaults to No (Button2), so pressing Enter does not start a
      // deletion.
      DialogResult result = MessageBox.Show(
        this,
"Deleting a job will permanently remove the job\n" +
"and all relate subject, photo, order, order batch\n" +
"and customer data from the database.\n" +
"\n" +
"Do you want to completely remove a job?",
        dialogTitle,
        MessageBoxButtons.YesNo,
        MessageBoxIcon.Question,
        MessageBoxDefaultButton.Button2
      );
      if (result != DialogResult.Yes)
        return;
      JobSelectorDialog dialog = new JobSelectorDialog(dialogTitle);
      dialog.ShowDialog(this);
      if (dialog.DialogResult == DialogResult.Cancel)
        return;
      // The job object comes straight from the selector dialog, unlike the prepay handler, which
      // reads it again by number.
      Job job = dialog.SelectedJob;
      dialogTitle += " " + job.JobNumber;
      int subjectCount = 0;
      int photoCount = 0;
      int orderCount = 0;
      int orderBatchCount = 0;
      int customerCount = 0;
      int jobPackageCount = 0;
      // All keys are gathered before anything is deleted. The counts shown in the second
      // confirmation therefore match the number of Delete calls made later.
      List<int> subjectKeyList = new List<int>();
      List<int> photoKeyList = new List<int>();
      List<int> orderKeyList = new List<int>();
      List<int> orderBatchKeyList = new List<int>();
      List<int> customerKeyList = new List<int>();
      List<int> jobPackageKeyList = new List<int>();
      IEnumerable<Subject> subjects = PicSureDatabase.GetSubjects(job);
      foreach (Subject subject in subjects)
      {
        subjectCount++;
        subjectKeyList.Add(subject.SubjectKey);
      }
      IEnumerable<Photo> photos = PicSureDatabase.GetPhotos(job);
      foreach (Photo photo in photos)
      {
        photoKeyList.Add(photo.PhotoKey);
        photoCount++;
        // Orders are found through each photo of the job. Each order's customer is collected too,
        // unless its CustomerKey is 0.
        IEnumerable<Order> orders = PicSureDatabase.GetOrders(photo);
        foreach (Order order in orders)
        {
          orderKeyList.Add(order.OrderKey);
          orderCount++;
          if (order.CustomerKey != 0)
          {
            customerKeyList.Add(order.CustomerKey);
            customerCount++;
          }
        }
      }
      // Order batches and job packages are found by job key, not through photos.
      IEnumerable<OrderBatch> orderBatches = PicSureDatabase.GetOrderBatches(job.JobKey);
      foreach (OrderBatch orderBatch in orderBatches)
      {
        orderBatchKeyList.Add(orderBatch.OrderBatchKey);
        orderBatchCount++;
      }
      IEnumerable<JobPackage> jobPackages = PicSureDatabase.GetJobPackages(job.JobKey);
      foreach (JobPackage package in jobPackages)
      {
        jobPackageKeyList.Add(package.JobPackageKey);
        jobPackageCount++;
      }
      // This second confirmation lists the counts gathered above and also defaults to No.
      result = MessageBox.Show(
        this,
        string.Format(
"Deleting this job will remove the following entries\n" +
"entries from the database:\n" +
"\n" +
"    1 job,\n" +
"    {0} subject{1},\n" +
"    {2} photo{3},\n" +
"    {4} photo order batch{5},\n" +
"    {6} photo order{7},\n" +
"    {8} customer{9}.\n" +
"    {10} package{11}.\n" +
"\n" +
"These entries will be PERMANENTLY ERASED from   \n" +
"the database.\n" +
"\n" +
"Is this what you want to do?",
          subjectCount,
          Utility.IfPlural(subjectCount, "s"),
          photoCount,
          Utility.IfPlural(photoCount, "s"),
          orderBatchCount,
          Utility.IfPlural(orderBatchCount, "es"),
          orderCount,
          Utility.IfPlural(orderCount, "s"),
          customerCount,
          Utility.IfPlural(customerCount, "s"),
          jobPackageCount,
          Utility.IfPlural(jobPackageCount, "s")),
        dialogTitle,
        MessageBoxButtons.YesNo,
        MessageBoxIcon.Exclamation,
        MessageBoxDefaultButton.Button2
      );
      if (result != DialogResult.Yes)
        return;
      this.describeProgressBar("Deleting job...");
      // The bar's maximum is one step for the job plus one per collected key. For example, 3
      // subjects, 5 photos, 2 batches, 4 orders, 1 customer and 0 packages give 16 steps, and each
      // Delete below advances the position by one, so the bar ends full.
      this.openProgressBar(1 + subjectCount + photoCount + orderBatchCount + orderCount + customerCount + jobPackageCount);
      try
      {
        int position = 0;
        // The transaction starts inside the try so that a failure at any row cancels every delete
        // already made, including the job row removed first.
        PicSureDatabase.BeginTransaction();
        job.Delete();
        this.updateProgressBar(++position);
        {
          // One instance of each type is reused, and only its key is set before each Delete call.
          Subject subject = new Subject();
          foreach (int subjectKey in subjectKeyList)
          {
            subject.SubjectKey = subjectKey;
            subject.Delete();
            this.updateProgressBar(++position);
          }
        }
        {
          Photo photo = new Photo();
          foreach (int photoKey in photoKeyList)
          {
            photo.PhotoKey = photoKey;
            photo.Delete();
            this.updateProgressBar(++position);
          }
        }
        {
          Order order = new Order();
          foreach (int orderKey in orderKeyList)
          {
            order.OrderKey = orderKey;
            order.Delete();
            this.updateProgressBar(++position);
          }
        }
        {
          OrderBatch orderBatch = new OrderBatch();
          foreach (int orderBatchKey in orderBatchKeyList)
          {
            orderBatch.OrderBatchKey = orderBatchKey;
            orderBatch.Delete();
            this.updateProgressBar(++position);
          }
        }
        {
          Customer customer = new Customer();
          foreach (int customerKey in customerKeyList)
          {
            customer.CustomerKey = customerKey;
            customer.Delete();
            this.updateProgressBar(++position);
          }
        }
        {
          JobPackage package = new JobPackage();
          foreach (var jobPackageKey in jobPackageKeyList)
          {
            package.JobPackageKey = jobPackageKey;
            package.Delete();
            this.updateProgressBar(++position);
          }
        }
        // The commit comes only after every collected row has been deleted.
        PicSureDatabase.CommitTransaction();
        MessageBox.Show(this, string.Format("Job {0} deleted.", job.JobNumber), dialogTitle);
      }
      catch (Exception ex)
      {
        // The finally block closes the progress bar on both success and failure.
        PicSureDatabase.CancelTransaction();
        MessageBox.Show(this, string.Format("Database error encounterd:{0}{1}{0}All database modifications backed out.", "\n", ex.Message), dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      finally { this.closeProgressBar(); }
    }

    /// <summary>
    /// Reprints a worksheet for a batch of photos for Order Queue staff.
    /// </summary>
    private void reprintBatchWorksheetMenuItem_Click(object sender, EventArgs e)
    {
      Job job;
      Client client = new Client();
      OrderBatch orderBatch;
      DialogResult result;
      string dialogTitle = "Reprint Batch Worksheet";
      // display query dialog
      JobBatchQueryDialog queryDialog = new JobBatchQueryDialog();
      queryDialog.Text = dialogTitle;
      result = queryDialog.ShowDialog(this);
      if (result != DialogResult.OK)
        return;
      // obtain job record
      job = PicSureDatabase.GetJob(queryDialog.JobNumber);
      if (job == null)
      {
        MessageBox.Show(this, string.Format("Job {0} not found in database.", queryDialog.JobNumber), dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      // obtain client record
      if (client.Get(job.ClientKey) == false)
      {
        MessageBox.Show(this, string.Format("Client record for job {0} not found.\nCorrect and retry.", job.JobKey), dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      // obtain batch record
      orderBatch = PicSureDatabase.GetOrderBatch(job.JobKey, queryDialog.BatchNumber);
      if (orderBatch == null)
      {
        MessageBox.Show(this, string.Format("Batch {0} not found for job {1} in database.", queryDialog.BatchNumber, queryDialog.JobNumber), dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      // select orders of the batch
      IEnumerable<Order> orders = PicSureDatabase.GetBatchOrders(orderBatch.OrderBatchKey);
      // print order worksheet
      Printer.Print(Printer.FormId.OrderWorksheet, 1, new object[] { job, client, orderBatch, orderBatch.NumPhotoOrders, orders });
    }

    public void registerToolStripMenuItem_Click(object sender, EventArgs e)
    {

    }

    private void toolStripMenuItem5_Click(object sender, EventArgs e)
    {

    }

    private void activeJobNumberComboBox_Click(object sender, EventArgs e)
    {

    }

    private void toolStripTextBox1_Click(object sender, EventArgs e)
    {

    }

    private void registerToolStripMenuItem_Click_1(object sender, EventArgs e)
    {
      // The form is shown modelessly, so this handler returns while it stays open.
      var reg = new Registration();
      reg.Show();

    }

    private void billingToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // As with registration, the billing form opens modelessly alongside this one.
      var billing = new PicSureBillingForm();
      billing.Show();
    }

    private void userInfoToolStripMenuItem_Click(object sender, EventArgs e)
    {

    }

    private void supportToolStripMenuItem_Click(object sender, EventArgs e)
    {

    }


    public void generateCapSureInstallToolStripMenuItem_Click(object sender, EventArgs e)
    {
      bool generateInstall = false;
      // Every list-box double-click and this handler clear showHelpCheckBox before acting.
      showHelpCheckBox.Checked = false;

      RegistrationQueryDialog dialog = new RegistrationQueryDialog();
      DialogResult result = dialog.ShowDialog();
      if (result == DialogResult.Cancel)
        return;


      // The registration type string picks the flow. An unmatched value leaves generateInstall
      // false, and nothing is copied.
      switch (dialog.RegistrationType)
      {
        case "REG":
          generateInstall = registerCapSureSystem();
          break;

        case "COREG":
          generateInstall = coregisterCapSureSystem();
          break;

        case "REREG":
          generateInstall = reregisterCapSureSystem();
          break;
      }
      if (generateInstall == true)
      {
        string directory = Global.DeliveryFolderPath;
        // The setup program is taken from the PicSure Office folder under the 32-bit Program Files
        // folder and copied into the delivery folder under the same file name.
        string path =  Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),@"PicSure Office\CapSureSource\CapSureSetup.exe");
        // An existing copy is deleted first because File.Copy without the overwrite flag throws
        // when the destination exists. Both branches end with the same message.
        if (System.IO.File.Exists(Path.Combine(directory, Path.GetFileName(path))))
        {
          System.IO.File.Delete(Path.Combine(directory, Path.GetFileName(path)));
          System.IO.File.Copy(path, Path.Combine(directory, Path.GetFileName(path)));
          MessageBox.Show(@"Generated CapSure Install located in " + directory + " \n" +
            " \nTo use Capsure, move CapSureSetup.exe to a designated system and run the CapSure setup.");
        }
        else
        {
          System.IO.File.Copy(path, Path.Combine(directory, Path.GetFileName(path)));
          MessageBox.Show(@"Generated CapSure Install located in " + directory + " \n" +
            " \nTo use Capsure, move CapSureSetup.exe to a designated system and run the CapSure setup.");
        }
      }



    }

    private bool registerCapSureSystem()
    {
      int CapSureCount;
      List<Tuple<string, string>> installKeys = new List<Tuple<string, string>>();

      // Two steps are needed: the count chosen here sets how many entry controls the registration
      // dialog builds.
      PicSureCapsureRegistrationQuantityDialog quantityDialog = new PicSureCapsureRegistrationQuantityDialog();
      DialogResult quantityResult = quantityDialog.ShowDialog();
      if (quantityResult == DialogResult.Cancel)
        return false;
      CapSureCount = quantityDialog.CapSureRegQuantity;

      CapSureRegistrationDialog registrationDialog = new CapSureRegistrationDialog(CapSureCount);

      quantityResult = registrationDialog.ShowDialog();
      if (quantityResult == DialogResult.Cancel)
        return false;

      for (int i = 0; i < CapSureCount; i++)
      {
        // The i-th Content control in panel1 is read for its name and tag text boxes. This needs
        // at least CapSureCount Content controls, each holding controls with these exact names.
        string capSureName = registrationDialog.panel1.Controls.OfType<Content>().ElementAt(i).Controls["textBox_CapSureName"].Text;
        string capSureTag = registrationDialog.panel1.Controls.OfType<Content>().ElementAt(i).Controls["textBox_CapSureTag"].Text;

        CapSureEntry newEntry = new CapSureEntry()
        {
          CapSureName = capSureName,
          Guid = "",
          Tag = capSureTag,
          Version = "",
        };
        // Insert must run before the key is encoded, because the key embeds the record id it
        // returns.
        int recordId = newEntry.Insert();
        // A newly registered system starts with a last used photo id of 0.
        int lastUsedPhotoId = 0;
        string key = CapSureKey.EncodeCapSureKey(capSureName, recordId, capSureTag, lastUsedPhotoId);
        installKeys.Add(new Tuple<string, string>(capSureName, key));

      }
      PicSureCapsureRegistrationInstructionDialog instructionDialog = new PicSureCapsureRegistrationInstructionDialog(installKeys);
      // The instruction dialog only shows the name-and-key pairs. Its result is not checked, and
      // the method reports success once every entry is inserted.
      quantityResult = instructionDialog.ShowDialog();
      return true;
    }

    private bool coregisterCapSureSystem()
    {
      CapSureCoregistrationDialog registrationDialog = new CapSureCoregistrationDialog();
      DialogResult dialogResult = registrationDialog.ShowDialog();
      if (dialogResult == DialogResult.Cancel)
        return false;
      // Unlike plain registration, the entry key is taken from the dialog's system id instead of
      // coming from Insert. No install key is produced here.
      CapSureEntry newEntry = new CapSureEntry()
      {
        CapsureEntryKey = registrationDialog.CapSureSystemId,
        CapSureName = registrationDialog.CapSureName,
        Guid = "",
        Tag = registrationDialog.CapSureTag,
        Version = "",
      };
      int recordId = newEntry.Insert();
      MessageBox.Show(string.Format("CapSure system \"{0}\" is now registered and its photo session files will be recognized by this Office system.", registrationDialog.CapSureName), "CapSure Co-registration",
          MessageBoxButtons.OK,
          MessageBoxIcon.Exclamation);
      return true;
    }

    private bool reregisterCapSureSystem()
    {
      string dialogTitle = "CapSure Registration";
      // {0} is filled with the encoded key and {1} with the system name in the MessageBox call
      // below.
      string instructions =
"CapSure registration key:  {0}\n" +
"\n" +
"CapSure system \"{1}\" is now re-registered and its photo session files will be recognized by this \t\t\tOffice system.  The CapSure installation program is located in folder\n" +
"\n" +
"          \"C:\\CapSure Setup.\"\n" +
"\n" +
"Please save the above installation key.  You will need it and the CapSure system name when you install to the new CapSure computer.  The installation key is good only for this specific CapSure system.";

      CapSureReregistrationDialog registrationDialog = new CapSureReregistrationDialog();
      DialogResult result = registrationDialog.ShowDialog();
      if (result == DialogResult.Cancel)
        return false;
      //fetch last used photo id so that photos don't get a new id
      int lastUsedPhotoId = PicSureDatabase.GetLastUsedPhotoId(registrationDialog.CapSure.CapsureEntryKey);
      // Only the last six decimal digits are carried into the key. For example, 2345678 % 1000000
      // gives 345678.
      int photoId = lastUsedPhotoId % 1000000;
      // The key is rebuilt from the existing entry's name, key and tag, so the re-registered
      // system keeps its record identity.
      string key = CapSureKey.EncodeCapSureKey(registrationDialog.CapSure.CapSureName, registrationDialog.CapSure.CapsureEntryKey, registrationDialog.CapSure.Tag, photoId);
      MessageBox.Show(
        string.Format(instructions, key, registrationDialog.CapSureName),
        dialogTitle,
        MessageBoxButtons.OK,
        MessageBoxIcon.Exclamation);
      return true;
    }

    private void checkedbeforeListBox_SelectedIndexChanged(object sender, EventArgs e)
    {


    }

    private void statusStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {

    }

    private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {

    }

    private void label2_Click(object sender, EventArgs e)
    {

    }

    private void beforeListBox_MouseDoubleClick(object sender, EventArgs e)
    {

    }

    private void beforeListBox_MouseDoubleClick_1(object sender, MouseEventArgs e)
    {
      // IndexFromPoint returns NoMatches when the click lands below the last item. Valid indices
      // map to the handlers in item order, so reordering the list's items changes which command
      // runs.
      int index = this.beforeListBox.IndexFromPoint(e.Location);
      showHelpCheckBox.Checked = false;

      if (index != System.Windows.Forms.ListBox.NoMatches)
      {
        switch (index)
        {
          case 0:
            addClientMenuItem_Click(sender, e);
            break;
          case 1:
            addJobMenuItem_Click(sender, e);
            break;
          case 2:
            loadSubjectInfoMenuItem_Click(sender, e);
            break;
          case 3:
            jobPackagesMenuItem_Click(sender, e);
            break;
          case 4:
            printCameraCardsMenuItem_Click(sender, e);
            break;
        }
      }
    }

    private void afterListBox_MouseDoubleClick_(object sender, MouseEventArgs e)
    {
      // Same mapping scheme as the before list. Indices 0 and 1 are the only mapped items.
      int index = this.afterListBox.IndexFromPoint(e.Location);
      showHelpCheckBox.Checked = false;

      if (index != System.Windows.Forms.ListBox.NoMatches)
      {
        switch (index)
        {
          case 0:
            loadSessionFilesMenuItem_Click(sender, e);
            break;
          case 1:
            setPrepayJobNumberMenuItem_Click(sender, e);
            break;
        }
      }
    }

    private void deliveryListBox_MouseDoubleClick_1(object sender, MouseEventArgs e)
    {
      // Same mapping scheme. Item 2 is handled inline instead of through a menu handler.
      int index = this.deliveryListBox.IndexFromPoint(e.Location);
      showHelpCheckBox.Checked = false;

      if (index != System.Windows.Forms.ListBox.NoMatches)
      {
        switch (index)
        {
          case 0:
            createOrderUploadInfoFile_Click(sender, e);
            break;
          case 1:
            createJobOrdersInfoFile_Click(sender, e);
            break;
          case 2:
            PrintPhotoIdStickerDialog dialog = new PrintPhotoIdStickerDialog();
            // The sticker count is forced to 1 and its box and label are hidden, so the user
            // cannot change it.
            dialog.textBox_StickerCount.Text = "1";
            dialog.textBox_StickerCount.Hide();
            dialog.label_StickerCount.Hide();

            dialog.ShowDialog(this);
            if (dialog.DialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
              break;
            }
            // The completion flag is set once the dialog returns OK, before the background print
            // task has run.
            Self.deliveryListBoxComplete[2] = true;
            // The job number, sticker count and selection go to printIdStickersTask as an array in
            // this order.
            backgroundTaskServer.Run(this.printIdStickersTask, new object[] { dialog.SelectedJob.JobNumber, dialog.StickerCount, dialog.Selection });
            break;
          case 3:
            printPhotoIdStickers(sender, e);
            break;
        }
      }
    }

    private void createListBox_MouseDoubleClick_1(object sender, MouseEventArgs e)
    {
      // Same mapping scheme with two items.
      int index = this.createListBox.IndexFromPoint(e.Location);
      showHelpCheckBox.Checked = false;

      if (index != System.Windows.Forms.ListBox.NoMatches)
      {
        switch (index)
        {
          case 0:
            createYearbookMediaMenuItem_Click(sender, e);
            break;
          case 1:
            createOrderBatchToolStripMenuItem_Click(sender, e);
            break;
        }
      }
    }

    private void maintenanceListBox_MouseDoubleClick_1(object sender, MouseEventArgs e)
    {
      // Same mapping scheme. Items 0 to 10 each map to one maintenance command.
      int index = this.maintenanceListBox.IndexFromPoint(e.Location);
      showHelpCheckBox.Checked = false;

      if (index != System.Windows.Forms.ListBox.NoMatches)
      {
        switch (index)
        {
          case 0:
            deleteJobMenuItem_Click(sender, e);
            break;
          case 1:
            jobStatusMenuItem_Click(sender, e);
            break;
          case 2:
            changeSubjectInfoMenuItem_Click(sender, e);
            break;
          case 3:
            maintainPackagesMenuItem_Click(sender, e);
            break;
          case 4:
            reprintOrderFormsMenuItem_Click(sender, e);
            break;
          case 5:
            reprintBatchWorksheetMenuItem_Click(sender, e);
            break;
          case 6:
            assignPrintersToolStripMenuItem_Click(sender, e);
            break;
          case 7:
            createRetakeIndexToolStripMenuItem_Click(sender, e);
            break;
          case 8:
            autocropPhotoBatchToolStripMenuItem_Click(sender, e);
            break;
          case 9:
            manuallyCropPhotosToolStripMenuItem_Click(sender, e);
            break;
          case 10:
            tutorialsToolStripMenuItem_Click(sender, e);
            break;
        }
      }
    }

    private void beforeListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Each other list box's handler is detached while its selection is cleared. Otherwise
      // ClearSelected would raise that box's SelectedIndexChanged, which would clear this box and
      // undo the user's choice. Removing a fresh delegate works because delegates compare equal by
      // target and method. At most one box keeps a selection.
      deliveryListBox.SelectedIndexChanged -= new EventHandler(this.deliveryListBox_SelectedIndexChanged);
      deliveryListBox.ClearSelected();
      deliveryListBox.SelectedIndexChanged += new EventHandler(this.deliveryListBox_SelectedIndexChanged);

      afterListBox.SelectedIndexChanged -= new EventHandler(this.afterListBox_SelectedIndexChanged);
      afterListBox.ClearSelected();
      afterListBox.SelectedIndexChanged += new EventHandler(this.afterListBox_SelectedIndexChanged);

      createListBox.SelectedIndexChanged -= new EventHandler(this.createListBox_SelectedIndexChanged);
      createListBox.ClearSelected();
      createListBox.SelectedIndexChanged += new EventHandler(this.createListBox_SelectedIndexChanged);

      maintenanceListBox.SelectedIndexChanged -= new EventHandler(this.maintenanceListBox_SelectedIndexChanged);
      maintenanceListBox.ClearSelected();
      maintenanceListBox.SelectedIndexChanged += new EventHandler(this.maintenanceListBox_SelectedIndexChanged);

    }

    private void deliveryListBox_SelectedIndexChanged(object sender, EventArgs e)
    {

      // Same pattern as the before list: the four other boxes are cleared with their handlers
      // detached during the clear.
      beforeListBox.SelectedIndexChanged -= new EventHandler(this.beforeListBox_SelectedIndexChanged);
      beforeListBox.ClearSelected();
      beforeListBox.SelectedIndexChanged += new EventHandler(this.beforeListBox_SelectedIndexChanged);

      afterListBox.SelectedIndexChanged -= new EventHandler(this.afterListBox_SelectedIndexChanged);
      afterListBox.ClearSelected();
      afterListBox.SelectedIndexChanged += new EventHandler(this.afterListBox_SelectedIndexChanged);

      createListBox.SelectedIndexChanged -= new EventHandler(this.createListBox_SelectedIndexChanged);
      createListBox.ClearSelected();
      createListBox.SelectedIndexChanged += new EventHandler(this.createListBox_SelectedIndexChanged);

      maintenanceListBox.SelectedIndexChanged -= new EventHandler(this.maintenanceListBox_SelectedIndexChanged);
      maintenanceListBox.ClearSelected();
      maintenanceListBox.SelectedIndexChanged += new EventHandler(this.maintenanceListBox_SelectedIndexChanged);

    }

    private void afterListBox_SelectedIndexChanged(object sender, EventArgs e)
    {

      // Same detach, clear and reattach pattern for the four other boxes.
      beforeListBox.SelectedIndexChanged -= new EventHandler(this.beforeListBox_SelectedIndexChanged);
      beforeListBox.ClearSelected();
      beforeListBox.SelectedIndexChanged += new EventHandler(this.beforeListBox_SelectedIndexChanged);

      deliveryListBox.SelectedIndexChanged -= new EventHandler(this.deliveryListBox_SelectedIndexChanged);
      deliveryListBox.ClearSelected();
      deliveryListBox.SelectedIndexChanged += new EventHandler(this.deliveryListBox_SelectedIndexChanged);

      createListBox.SelectedIndexChanged -= new EventHandler(this.createListBox_SelectedIndexChanged);
      createListBox.ClearSelected();
      createListBox.SelectedIndexChanged += new EventHandler(this.createListBox_SelectedIndexChanged);

      maintenanceListBox.SelectedIndexChanged -= new EventHandler(this.maintenanceListBox_SelectedIndexChanged);
      maintenanceListBox.ClearSelected();
      maintenanceListBox.SelectedIndexChanged += new EventHandler(this.maintenanceListBox_SelectedIndexChanged);

    }

    private void createListBox_SelectedIndexChanged(object sender, EventArgs e)
    {

      // Same detach, clear and reattach pattern for the four other boxes.
      beforeListBox.SelectedIndexChanged -= new EventHandler(this.beforeListBox_SelectedIndexChanged);
      beforeListBox.ClearSelected();
      beforeListBox.SelectedIndexChanged += new EventHandler(this.beforeListBox_SelectedIndexChanged);

      deliveryListBox.SelectedIndexChanged -= new EventHandler(this.deliveryListBox_SelectedIndexChanged);
      deliveryListBox.ClearSelected();
      deliveryListBox.SelectedIndexChanged += new EventHandler(this.deliveryListBox_SelectedIndexChanged);

      afterListBox.SelectedIndexChanged -= new EventHandler(this.afterListBox_SelectedIndexChanged);
      afterListBox.ClearSelected();
      afterListBox.SelectedIndexChanged += new EventHandler(this.afterListBox_SelectedIndexChanged);

      maintenanceListBox.SelectedIndexChanged -= new EventHandler(this.maintenanceListBox_SelectedIndexChanged);
      maintenanceListBox.ClearSelected();
      maintenanceListBox.SelectedIndexChanged += new EventHandler(this.maintenanceListBox_SelectedIndexChanged);

    }

    private void maintenanceListBox_SelectedIndexChanged(object sender, EventArgs e)
    {

      // Same detach, clear and reattach pattern, leaving only the maintenance list selected.
      beforeListBox.SelectedIndexChanged -= new EventHandler(this.beforeListBox_SelectedIndexChanged);
      beforeListBox.ClearSelected();
      beforeListBox.SelectedIndexChanged += new EventHandler(this.beforeListBox_SelectedIndexChanged);

      deliveryListBox.SelectedIndexChanged -= new EventHandler(this.deliveryListBox_SelectedIndexChanged);
      deliveryListBox.ClearSelected();
      deliveryListBox.SelectedIndexChanged += new EventHandler(this.deliveryListBox_SelectedIndexChanged);

      afterListBox.SelectedIndexChanged -= new EventHandler(this.afterListBox_SelectedIndexChanged);
      afterListBox.ClearSelected();
      afterListBox.SelectedIndexChanged += new EventHandler(this.afterListBox_SelectedIndexChanged);

      createListBox.SelectedIndexChanged -= new EventHandler(this.createListBox_SelectedIndexChanged);
      createListBox.ClearSelected();
      createListBox.SelectedIndexChanged += new EventHandler(this.createListBox_SelectedIndexChanged);
    }

    private void beforeListBox_KeyDown(object sender, KeyEventArgs e)
    {
      // Every key press on this list is marked handled. The three handlers below do the same for
      // their lists.
      e.Handled = true;
    }

    private void deliveryListBox_KeyDown(object sender, KeyEventArgs e)
    {
      e.Handled = true;
    }

    private void afterListBox_KeyDown(object sender, KeyEventArgs e)
    {
      e.Handled = true;
    }

    private void createListBox_KeyDown(object sender, KeyEventArgs e)
    {
      e.Handled = true;
    }
  }
}
