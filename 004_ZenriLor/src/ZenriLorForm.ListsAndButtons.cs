/*
 * Event handlers for the main form's list boxes, buttons, help panel and menu items. Five list
 * boxes are owner-drawn, and each is paired with a per-row completion array that picks the row
 * colour. A generic mouse-move handler fills the help box from helpLookup using the row under the
 * cursor of whichever ListBox raised it. Button hover handlers write into the same help box, whose
 * TextChanged handler docks the search button in its lower-right corner and whose visibility
 * follows showHelpCheckBox. Menu and button clicks open folders or web pages, build a retake CSV,
 * start batch auto-cropping on the background task server, and zip and upload a delivery batch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.IO;
using System.IO.Compression;

using System.Windows.Forms;
using System.Diagnostics;

using PicSureDataObjects;
using Ookii.Dialogs.WinForms;
using Microsoft.WindowsAPICodePack.Dialogs;
using ZenriLor.Dialogs;
using System.Data.SQLite;
using System.Data.Linq;

using Microsoft.Azure.CognitiveServices.Vision.Face;
using Microsoft.Azure.CognitiveServices.Vision.Face.Models;

namespace ZenriLor
{
    internal partial class ZenriLorForm : Form
    {
        /// <summary>
        /// The maintenance list also marks its key-down events as handled.
        /// </summary>
        void maintenanceListBox_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Each KeyPress handler below marks the character as handled, so typing in a list box is
        /// swallowed instead of reaching the list's default handling, such as jumping to an item by
        /// its first letter.
        /// </summary>
        void beforeListBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
        void deliveryListBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
        void afterListBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
        void createListBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
        void maintenanceListBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void idNumberStatusLabel_Click(object sender, EventArgs e)
        {

        }

        #region Maintenance Tooltips
        private void toolStripMenuItem4_Click(object sender, EventArgs e)
        {

        }

        private void testMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Moves the form back to the screen's top-left corner on every resize, so resizing or
        /// restoring it never leaves it offset.
        /// </summary>
        private void ZenriLorForm_Resize(object sender, EventArgs e)
        {
            this.Location = new Point(0, 0);
        }

        private void MaintainPackagesMenuItem_MouseHover(object sender, EventArgs e)
        {
        }

        private void progressBarDescriptionLabel_Click(object sender, EventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Unchecking showHelpCheckBox raises its CheckedChanged handler, which hides the help box
        /// and label before Explorer opens the depository folder.
        /// </summary>
        private void depositoryButton_Click(object sender, EventArgs e)
        {
            showHelpCheckBox.Checked = false;
            Process.Start("explorer.exe", Global.DepositoryFolderPath);
        }

        /// <summary>
        /// Same pattern as the depository button, but Explorer opens the delivery folder.
        /// </summary>
        private void deliveryButton_Click(object sender, EventArgs e)
        {
            showHelpCheckBox.Checked = false;
            Process.Start("explorer.exe", Global.DeliveryFolderPath);

        }

        private void capSureButton_Click(object sender, EventArgs e)
        {

        }

        #region Buttons and Listboxes
        /// <summary>
        /// Owner-draws one row of the before list. A selected row uses the selected brushes.
        /// Otherwise the row's entry in beforeListBoxComplete picks reportComplete when true and
        /// reportsBackgroundBrush2 in any other case. The index check skips the fill and text when
        /// Windows asks to draw index -1, as it does for an empty list, but the background and
        /// focus rectangle are still drawn.
        /// </summary>
        private void beforeListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            Boolean itemSelected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);
            int index = e.Index;
            if (index >= 0 && index < beforeListBox.Items.Count)
            {
                string text = beforeListBox.Items[index].ToString();
                Graphics g = e.Graphics;
                // beforeListBoxComplete is read at the same index as the item, so it must hold at
                // least as many entries as the list has items.
                SolidBrush backgroundBrush = itemSelected ? reportsBackgroundBrushSelected : beforeListBoxComplete[index] == false ? reportsBackgroundBrush2 : beforeListBoxComplete[index] == true ? reportComplete : reportsBackgroundBrush2;
                g.FillRectangle(backgroundBrush, e.Bounds);
                SolidBrush itemTextBrush = itemSelected ? reportsForegroundBrushSelected : reportsForegroundBrush;
                g.DrawString(text, e.Font, itemTextBrush, beforeListBox.GetItemRectangle(index).Location);
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Same drawing rule as the before list, with afterListBoxComplete choosing the completed
        /// colour.
        /// </summary>
        private void afterListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            Boolean itemSelected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);
            int index = e.Index;
            if (index >= 0 && index < afterListBox.Items.Count)
            {
                string text = afterListBox.Items[index].ToString();
                Graphics g = e.Graphics;
                SolidBrush backgroundBrush = itemSelected ? reportsBackgroundBrushSelected : afterListBoxComplete[index] == false ? reportsBackgroundBrush2 : afterListBoxComplete[index] == true ? reportComplete : reportsBackgroundBrush2;
                g.FillRectangle(backgroundBrush, e.Bounds);
                SolidBrush itemTextBrush = itemSelected ? reportsForegroundBrushSelected : reportsForegroundBrush;
                g.DrawString(text, e.Font, itemTextBrush, afterListBox.GetItemRectangle(index).Location);
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Same drawing rule as the before list, with deliveryListBoxComplete choosing the
        /// completed colour.
        /// </summary>
        private void deliveryListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            Boolean itemSelected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);
            int index = e.Index;
            if (index >= 0 && index < deliveryListBox.Items.Count)
            {
                string text = deliveryListBox.Items[index].ToString();
                Graphics g = e.Graphics;
                SolidBrush backgroundBrush = itemSelected ? reportsBackgroundBrushSelected : deliveryListBoxComplete[index] == false ? reportsBackgroundBrush2 : deliveryListBoxComplete[index] == true ? reportComplete : reportsBackgroundBrush2;
                g.FillRectangle(backgroundBrush, e.Bounds);
                SolidBrush itemTextBrush = itemSelected ? reportsForegroundBrushSelected : reportsForegroundBrush;
                g.DrawString(text, e.Font, itemTextBrush, deliveryListBox.GetItemRectangle(index).Location);
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Same drawing rule as the before list, with createListBoxComplete choosing the completed
        /// colour.
        /// </summary>
        private void createListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            Boolean itemSelected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);
            int index = e.Index;
            if (index >= 0 && index < createListBox.Items.Count)
            {
                string text = createListBox.Items[index].ToString();
                Graphics g = e.Graphics;
                SolidBrush backgroundBrush = itemSelected ? reportsBackgroundBrushSelected : createListBoxComplete[index] == false ? reportsBackgroundBrush2 : createListBoxComplete[index] == true ? reportComplete : reportsBackgroundBrush2;
                g.FillRectangle(backgroundBrush, e.Bounds);
                SolidBrush itemTextBrush = itemSelected ? reportsForegroundBrushSelected : reportsForegroundBrush;
                g.DrawString(text, e.Font, itemTextBrush, createListBox.GetItemRectangle(index).Location);
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Same drawing rule as the before list, with maintenanceListBoxComplete choosing the
        /// completed colour.
        /// </summary>
        private void maintenanceListBox_DrawItem(object sender, DrawItemEventArgs e)
        {

            e.DrawBackground();
            Boolean itemSelected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);
            int index = e.Index;
            if (index >= 0 && index < maintenanceListBox.Items.Count)
            {
                string text = maintenanceListBox.Items[index].ToString();
                Graphics g = e.Graphics;
                SolidBrush backgroundBrush = itemSelected ? reportsBackgroundBrushSelected : maintenanceListBoxComplete[index] == false ? reportsBackgroundBrush2 : maintenanceListBoxComplete[index] == true ? reportComplete : reportsBackgroundBrush2;
                g.FillRectangle(backgroundBrush, e.Bounds);
                SolidBrush itemTextBrush = itemSelected ? reportsForegroundBrushSelected : reportsForegroundBrush;
                g.DrawString(text, e.Font, itemTextBrush, maintenanceListBox.GetItemRectangle(index).Location);
            }
            e.DrawFocusRectangle();
        }

        private void beforeListBox_MouseHover(object sender, EventArgs e)
        {

        }

        private void beforeListBox_MouseEnter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Refreshes the help box from the row under the cursor only after the pointer has moved
        /// more than 10 pixels vertically from the last recorded Y. For example, with lastY at 40 a
        /// move to Y 45 is ignored and a move to Y 51 triggers an update. lastX and lastY change
        /// only when that threshold is crossed, so slow drifts add up until they pass it.
        /// </summary>
        private void listBox_MouseMove(object sender, MouseEventArgs e)
        {

            if (e.Location.Y < lastY - 10 || e.Location.Y > lastY + 10)
            {

                if (showHelpCheckBox.Checked)
                {
                    ListBox lb = (ListBox)sender;

                    Point p = lb.PointToClient(Cursor.Position);
                    // Rows are taken as 24 pixels high, so a cursor at Y 50 maps to index 2. That
                    // item's text is then the key into helpLookup.
                    int index = p.Y / 24;
                    if (index >= 0 && index < lb.Items.Count)
                        helpTextBox.Text = helpLookup[(string)lb.Items[index]];


                }

                lastX = e.Location.X;
                lastY = e.Location.Y;
            }
        }

        /// <summary>
        /// Each MouseEnter handler below replaces the help text. Assigning Text raises
        /// helpTextBox_TextChanged, which repositions the search button.
        /// </summary>
        void depositoryButton_MouseEnter(object sender, EventArgs e)
        {

            helpTextBox.Text = "Depository - Where all new photo information is stored. It is where VelsaVia Day Office takes and produces the products you will use in schools and church directories. For instance: the data you receive before photo day and the photo session files (zip folders) of images taken on photo day. This data should be preserved or archived and never erased.";

        }

        void deliveryButton_MouseEnter(object sender, EventArgs e)
        {
            helpTextBox.Text = "Deliver - Help text to be determined later...";
        }


        void tutorialsButton_MouseEnter(object sender, EventArgs e)
        {
            helpTextBox.Text = "Tutorials - Help text to be determined later...";

        }
        void capSureButton_MouseEnter(object sender, EventArgs e)
        {

            helpTextBox.Text = "This feature will create a program that allows your camera to talk to a computer, as well as remember the names of the photo subjects.";


        }

        void resourcesButton_MouseEnter(object sender, EventArgs e)
        {
            helpTextBox.Text = "This will bring you to the VelsaVia Day website where access to resources are provided for photographers.";

        }

        void allButtons_MouseLeave(object sender, EventArgs e)
        {
        }



        /// <summary>
        /// Hides the tooltip on the before list and resets lastX and lastY to -1. The next move
        /// inside a list is then measured from -1, so any Y of 10 or more refreshes the help text.
        /// </summary>
        void beforeListBox_MouseLeave(object sender, EventArgs e)
        {
            tt.Hide(this.beforeListBox);
            lastX = -1;
            lastY = -1;
        }

        #endregion

        #region help text feature code

        /// <summary>
        /// Resizes the rich text box to its content height plus 5 pixels, so content 120 pixels
        /// high gives a box 125 pixels high.
        /// </summary>
        private void helpTextBox_ContentsResized(object sender, ContentsResizedEventArgs e)
        {
            // Fit the height to the content.
            ((RichTextBox)sender).Height = e.NewRectangle.Height + 5;
        }




        /// <summary>
        /// The help box and its label share visibility with this checkbox. The folder and resources
        /// button handlers clear it before opening anything.
        /// </summary>
        private void showHelpCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Show/Hide the help text
            if (showHelpCheckBox.Checked)
            {
                helpTextBox.Show();
                helpLabel.Show();
            }
            else
            {
                helpTextBox.Hide();
                helpLabel.Hide();
            }
        }

        /// <summary>
        /// Makes the search button a child of the help box and pins it 1 pixel in from the
        /// bottom-right of the client area, recalculated on every text change. For a 300 by 125
        /// client area and a 75 by 23 button it lands at (224, 101).
        /// </summary>
        void helpTextBox_TextChanged(object sender, EventArgs e)
        {
            searchButton.Show();
            this.helpTextBox.Controls.Add(this.searchButton);
            this.searchButton.Location = new System.Drawing.Point(helpTextBox.ClientSize.Width - this.searchButton.Width - 1, helpTextBox.ClientSize.Height - this.searchButton.Height - 1);


        }

        private void helpTextBox_LinkClicked(Object sender, LinkClickedEventArgs e)
        {
        }

        private void helpTextBox_SelectionChanged(object sender, EventArgs e)
        {
        }
        #region Google search
        private void searchButton_Click(object sender, EventArgs e)
        {

            // Uri.EscapeDataString keeps spaces and characters such as & or # inside the q
            // parameter, and the shell opens the resulting search URL in the default browser.
            Process.Start("https://www.google.com/search?q=" + Uri.EscapeDataString(helpTextBox.Text));
        }



        private void helpTextBox_MouseLeave(object sender, EventArgs e)
        {

        }
        #endregion

        #endregion

        private void assignPrintersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the printer assignment dialog modally, owned by this form.
            VelsaViaPrinterAssignDialog diag = new VelsaViaPrinterAssignDialog();
            DialogResult result = diag.ShowDialog(this);
            if (result == DialogResult.Cancel)
                return;
        }

        private void resourcesButton_Click(object sender, EventArgs e)
        {
            // Clears the help checkbox, then opens the resources page through the shell's default
            // browser.
            showHelpCheckBox.Checked = false;
            Process.Start("https://www.photographer-resources.example");
        }

        #region createRetakeIndex code
        /// <summary>
        /// Builds Retake.csv in the selected job's delivery folder from the subjects returned by
        /// CreateRetakeList. The job is looked up by number to find its client, and both are passed
        /// to Utility.GetDeliveryFolder to locate the folder. Write errors are caught and shown
        /// with the full exception text.
        /// </summary>
        private void createRetakeIndexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Questions.JobSelectorDialog jobSel = new Questions.JobSelectorDialog("Load Photo Sessions File(s)");

            // Show the job selector as a modal dialog and determine if DialogResult = OK.
            if (jobSel.ShowDialog(this) == DialogResult.OK)
            {

                // read the job
                Client clientObj = VelsaViaDatabase.GetClientByKey(VelsaViaDatabase.GetJobByNumber(jobSel.SelectedJob.JobNumber).ClientKey);
                Job jobObj = VelsaViaDatabase.GetJobByNumber(jobSel.SelectedJob.JobNumber);

                string fileName = Path.Combine(Utility.GetDeliveryFolder(jobObj, clientObj, "", false, false).FullName, "Retake.csv");

                // check if Retake.csv exists
                if (System.IO.File.Exists(fileName))
                {
                    // Any earlier Retake.csv is removed first, so the export always starts from a
                    // fresh file.
                    System.IO.File.Delete(fileName);
                }

                // retrieve subjects list to retake
                StringBuilder csvcontent = new StringBuilder();
                CsvExport csv = new CsvExport(",", true, true);

                PicSureDataObjects.Subject[] subjectsToTake = VelsaViaDatabase.CreateRetakeList(jobSel.SelectedJob.JobNumber);

                foreach (PicSureDataObjects.Subject subject in subjectsToTake)
                {


                    // Each subject is also appended as a semicolon-separated line ending in a
                    // period, and the next statement swaps only that final period for a newline.
                    // For Ann, Lee, 42, 3B the line becomes Ann;Lee;42;3B followed by a newline,
                    // while periods inside the values stay.
                    csvcontent.Append(subject.FirstName.ToString() + ";"
                        + subject.LastName.ToString() + ";"
                        + subject.SubjectId.ToString() + ";"
                        + subject.GroupName.ToString() + ".");
                    csvcontent.Replace(".", System.Environment.NewLine, csvcontent.Length - 1, 1);

                    // AddRow starts a new record and the indexer fills its cells by column header,
                    // giving four columns per subject.
                    csv.AddRow();
                    csv["First Name"] = subject.FirstName;
                    csv["Last Name"] = subject.LastName;
                    csv["Student ID"] = subject.SubjectId;
                    csv["Class Name"] = subject.GroupName;

                }

                // Only the file write is guarded here. Exceptions from the database lookups above
                // propagate out of the handler.
                try
                {
                    csv.ExportToFile(fileName);
                    MessageBox.Show(string.Format("Subject retake list successfully created. JobRetake.csv located in " + fileName), "Subject Retake List", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Error while writing content to csv file. \nException details: {0}"
            , ex.ToString()));
                }
            }
        }

        #endregion

        private void tutorialsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the tutorial video playlist through the shell's default browser.
            Process.Start("https://www.youtube.com/watch?v=hYmbgFuvfY4&list=PLs16OFpkPcjPof-vM96_m9wtnXymtoNSm");
        }

        #region Autocrop
        /// <summary>
        /// Picks a folder, collects its image files by extension and confirms options, then hands
        /// the work to the background task server so the cropping runs off the UI thread.
        /// </summary>
        private void autocropPhotoBatchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CommonOpenFileDialog openFolderDialog = new CommonOpenFileDialog();
            openFolderDialog.InitialDirectory = Global.DeliveryFolderPath;
            openFolderDialog.IsFolderPicker = true;
            if (openFolderDialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                // Extensions are listed without a leading dot and passed to
                // FaceUtilities.GetFilesFrom as the filter.
                string[] allowedExtensions = { "jpg", "jpeg", "png", "gif", "tiff", "bmp", "svg" };
                DirectoryInfo batchDirectoryInfo = new DirectoryInfo(openFolderDialog.FileName);
                string batchPath = batchDirectoryInfo.FullName;
                // The Rejects path sits inside the batch folder. It is only combined here, not
                // created.
                string rejectsDirectory = System.IO.Path.Combine(batchPath, "Rejects");
                var sourceFiles = FaceUtilities.GetFilesFrom(batchPath, allowedExtensions, false);
                AutoCropOptionsDialog diag = new AutoCropOptionsDialog(batchDirectoryInfo.FullName);

                DialogResult result = diag.ShowDialog(this);
                if (result != System.Windows.Forms.DialogResult.OK)
                    return;

                // Only the file type is read back from the options dialog.
                string filetype = diag.filetype;

                // outputDir, rejectsDir, targetcrop, sourceFiles, filetype
                object[] arguments = { batchPath, rejectsDirectory, "", sourceFiles, filetype };

                // The array is passed by position, so reordering it changes what autoCropTask
                // reads. The third slot, target crop, is left as an empty string.
                this.backgroundTaskServer.Run(this.autoCropTask, arguments);
            }
        }
        #endregion

        #region Crop with aspect code

        /// <summary>
        /// Opens a folder picker rooted at the SPF folder under the depository. The folder is
        /// created first so the picker can start there even on first use.
        /// </summary>
        private void manuallyCropPhotosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CommonOpenFileDialog openFolderDialog = new CommonOpenFileDialog();
            openFolderDialog.InitialDirectory = Path.Combine(Global.DepositoryFolderPath, "SPF");
            if (!Directory.Exists(openFolderDialog.InitialDirectory))
                Directory.CreateDirectory(openFolderDialog.InitialDirectory);
            openFolderDialog.IsFolderPicker = true;
            if (openFolderDialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                CropWithAspectRatio diag = new CropWithAspectRatio(new DirectoryInfo(openFolderDialog.FileName), true);
                // Uses Show rather than ShowDialog, so the crop window stays open alongside the
                // main form and this handler returns at once.
                diag.Show(this);
            }
        }

        #endregion

        /// <summary>
        /// Builds name and encoded-key pairs for every registered entry and shows them in a modal
        /// dialog.
        /// </summary>
        private void capSureSystemsButton_Click(object sender, EventArgs e)
        {
            List<Tuple<string, string>> dataPairsForTable = new List<Tuple<string, string>>();
            CapSureEntry[] allEntries = VelsaViaDatabase.GetAllCapsureEntry().ToArray();

            // Create a list of all capsure entries to pass to the dialog.
            foreach (var entry in allEntries)
            {
                string name = entry.CapSureName;
                int entry_id = entry.CapsureEntryKey;
                string tag = entry.Tag;
                int computeResolutionVal_ = 0; // Passing in 0 because we need to allow all resolutions for now.
                string encodedString = CapSureKey.EncodeCapSureKey(name, entry_id, tag, computeResolutionVal_);
                dataPairsForTable.Add(new Tuple<string, string>(name, encodedString));
            }

            VelsaViaRegisteredCapSureDialog dialog = new VelsaViaRegisteredCapSureDialog(dataPairsForTable);
            dialog.ShowDialog(this);
            if (dialog.DialogResult == DialogResult.Cancel)
                return;
        }

        private void paymentsButton_Click(object sender, EventArgs e)
        {
            // Shows the payments dashboard modally, without passing this form as owner.
            stripeDashboard.ShowDialog();
        }

        /// <summary>
        /// Lets the user pick a job, then a batch folder under its delivery folder. It zips the
        /// batch if no zip exists beside it, then uploads it. If the job's delivery folder does not
        /// exist, the handler stops before showing the folder browser.
        /// </summary>
        private void uploadBatchButton_Click(object sender, EventArgs e)
        {
            //Prompt user to select the appropriate batch from the ones that are available to upload
            Questions.JobSelectorDialog jobSel = new Questions.JobSelectorDialog("Select Job");

            DialogResult result = jobSel.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                Job selectedJob = jobSel.SelectedJob;
                Client selectedJobClient = VelsaViaDatabase.GetClientByKey(selectedJob.ClientKey);
                VistaFolderBrowserDialog batchFileBrowserDialog = new VistaFolderBrowserDialog();
                batchFileBrowserDialog.SelectedPath = Utility.GetDeliveryFolderPath(selectedJob, selectedJobClient, "");
                if (!Directory.Exists(batchFileBrowserDialog.SelectedPath))
                {
                    MessageBox.Show(string.Format("Specified job directory does not exist"));
                    return;
                }

                if (batchFileBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    DirectoryInfo batchDirectoryInfo = new DirectoryInfo(batchFileBrowserDialog.SelectedPath);

                    //Check if the zip file has already been executed on in the previous code, if that is not the case we need to create the zip file. 
                    if (!File.Exists(batchDirectoryInfo.FullName + ".zip"))
                    {
                        // A false result from CreatePackageIndex ends the handler before any zip
                        // or upload.
                        if (!Utility.CreatePackageIndex(selectedJob, batchDirectoryInfo))
                            return;
                        ZipFile.CreateFromDirectory(batchDirectoryInfo.FullName, batchDirectoryInfo.FullName + ".zip");
                    }

                    //Create a VelsaViaComClient instance, call method upload batch to server and handle errors.
                    //@param: directory info, jobnumber, client name, accid
                    VelsaViaClient.VelsaViaComClient Communication_Client = new VelsaViaClient.VelsaViaComClient();
                    // The upload runs on a thread-pool thread, but Wait blocks the UI thread until
                    // it ends, so the form does not respond during the transfer.
                    Task<string> increaseTask = Task.Run<string>(() => Communication_Client.UploadBatchToServer(batchDirectoryInfo, selectedJob.JobNumber, selectedJobClient.Name, VelsaViaDatabase.GetAccId()));
                    increaseTask.Wait();
                    // Only the exact string Transfer Failed counts as failure. Any other result
                    // string is shown to the user as is.
                    if (increaseTask.Result == "Transfer Failed")
                    {
                        MessageBox.Show(string.Format("Error while uploading batch to server"));
                        return;
                    }
                    else
                    {
                        MessageBox.Show(increaseTask.Result);
                        
                    }
                }
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer-created components only when called through Dispose, not from
            // the finalizer. The base form then releases its handle and child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
