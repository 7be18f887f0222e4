/*
 * Shows a job's packages (code, price in cents, description) as rows of text boxes in a
 * three-column table and lets the user add, edit, delete, or replace them with packages copied
 * from another job or a named package set. The table is what the user sees; currentPackages
 * mirrors it row for row by index, and originalJobPackages is the snapshot loaded from the
 * database, used both to detect unsaved changes and to work out which rows Save All inserts or
 * deletes. Every mode change goes through the currentMode property into changeDialogMode, which
 * enables or disables the buttons. It also asserts that a non-neutral mode is entered only from
 * Neutral. Row edits rebuild or reshape the table and then call adjustDialogLayout, which keeps
 * the nested panels, description widths and text-box heights consistent with the scrolling panel.
 */
using PicSureDataObjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ZenriLor
{

    /// <summary>
    /// Modal form; its DialogResult becomes OK after a successful Save All or Cancel after
    /// discarding, and stays open otherwise.
    /// </summary>
    public class MaintainJobPackagesDialog : Form
    {
        #region Constructors / destructor

        /// <summary>
        /// Order matters: layout measurements must be taken before any rows are rebuilt, and
        /// currentPackages is read back from the table only after displayPackages has filled it.
        /// </summary>
        internal MaintainJobPackagesDialog(Job job)
        {
            // Only the key is kept; it is used for loading packages and for stamping inserted
            // JobPackage rows.
            jobKey = job.JobKey;

            InitializeComponent();

            // Appends to the design-time title text, giving e.g. "Packages for Job " followed by
            // the job number.
            label_PanelTitle.Text += job.JobNumber;
            label_PanelTitle.Refresh();
            
            // Disable horizontal scroll bar.
            // (Apparently, auto-scroll selects both horizontal and vertical scroll bars.)
            panel_Middle.HorizontalScroll.Enabled = false;
           
            // Starts focus on Cancel All so no package cell is focused or editable when the dialog
            // opens.
            ActiveControl = button_CancelAll;


            // Compute dimensions and save them.
            // Dimensions must be static for proper behavior.
            lastTableHeight = tableLayoutPanel_Packages.Height;
            // Seeds the cached width so the first adjustDialogLayout call sees no width change.
            lastOutsideWidth = panel_Middle.Width;
            // Records the panel size; SizeChanged updates it again.
            outsidePanelSizeSave = panel_Middle.Size;

            // Each text box is 6 pixels narrower than its column, leaving room for the 3-pixel
            // margins on each side; with the design columns of 40 and 48 this gives 34 and 42,
            // matching the text boxes built by InitializeComponent.
            columnWidths = tableLayoutPanel_Packages.GetColumnWidths().Select(width => width - 6).ToArray();


            // Get job packages, display them, and extract them into a package-info list.
            getOriginalJobPackages(jobKey);
            // Replaces the rows built by InitializeComponent with the job's real packages.
            displayPackages(originalPackageInfoList);
            // currentPackages is filled from the table rather than from originalPackageInfoList,
            // so both hold the same row order.
            updateCurrentPackages();

            // Runs changeDialogMode for Neutral, which sets the initial button states.
            currentMode = dialogMode.Neutral;
        }

        #endregion


        #region Event handlers

        /// <summary>
        /// A blank row is appended at the bottom, selected, made editable and scrolled into view;
        /// nothing is added to currentPackages until Save validates it.
        /// </summary>
        private void button_AddPackage_Click(object sender, EventArgs e)
        {
            // The blank package also becomes currentPackage, the value Cancel would restore in
            // edit mode.
            currentPackage = new PackageInfo("", Utility.DollarsTextToCents(""), "");

            // addPackageRow returns the new row's index, which equals the row count before adding.
            int rowIndex = addPackageRow(currentPackage);
            
            // Selecting before making it editable matters: changeSelectedPackageRow turns any
            // previously active row read-only and highlights the new one.
            changeSelectedPackageRow(rowIndex);
            changeRowEditableStatus(rowIndex, true);  // Allow package data entry.

            // Editable boxes get extra height in adjustTextBoxHeight, so all heights are
            // recomputed before scrolling.
            adjustAllTextBoxHeights();
            scrollPackageRowIntoView(rowIndex);

            currentMode = dialogMode.AddingPackage;
        }

        /// <summary>
        /// Ignored when nothing is selected or the selected row is already being edited.
        /// </summary>
        private void button_EditPackage_Click(object sender, EventArgs e)
        {
            if (selectedPackageRowIndex == -1 || selectedPackageRowIndex == activePackageRowIndex)
                return;

            // Snapshot of the row's current values, used by Cancel to put the original text back.
            currentPackage = new PackageInfo(tableLayoutPanel_Packages, selectedPackageRowIndex);
            changeRowEditableStatus(selectedPackageRowIndex, true);
            currentMode = dialogMode.EditingPackage;
        }

        /// <summary>
        /// The confirmation is asked before the selection checks, so an empty selection still shows
        /// the prompt and then does nothing.
        /// </summary>
        private void button_DeletePackage_Click(object sender, EventArgs e)
        {
            DialogResult yesno = MessageBox.Show("The selected package will be deleted permanently.\nIs that what you want?",
                                                 "",
                                                 MessageBoxButtons.YesNo,
                                                 MessageBoxIcon.Question);

            if (yesno != DialogResult.Yes)
                return;

            // A row that is being edited cannot be deleted.
            if (selectedPackageRowIndex == -1 || selectedPackageRowIndex == activePackageRowIndex)
                return;

            // Save package to editable fields before delete to support CancelPackage button.
            currentPackage = new PackageInfo(tableLayoutPanel_Packages, selectedPackageRowIndex);

            // Table row and list entry are removed at the same index, keeping currentPackages
            // aligned with the table rows.
            removePackageRow(selectedPackageRowIndex);
            currentPackages.RemoveAt(selectedPackageRowIndex);

            // The deleted row no longer exists, so no row is selected; changeDialogMode then
            // disables Edit and Delete.
            selectedPackageRowIndex = -1;

            adjustDialogLayout();
            
            currentMode = dialogMode.Neutral;
        }

        /// <summary>
        /// Finishes either a copy (accepting the displayed copied rows) or a single-row add/edit;
        /// on any validation failure it returns with the mode unchanged so the user can correct the
        /// field.
        /// </summary>
        private void button_SavePackage_Click(object sender, EventArgs e)
        {
            // Saving copied packages happens in background task, so this section checks
            // which edit mode called it.
            if (currentMode == dialogMode.CopyingPackages)
            {
                // Save package codes from table layout to the current packages list.
                updateCurrentPackages();

                // Only the mode changes; the copied rows are already on screen.
                currentMode = dialogMode.Neutral;
                return;
            }

            TextBox textBox;

            // Validate and reformat package code.
            string errorPackageCodeMessage = null;
            // Column 0 of the active row holds the code being entered.
            textBox = (TextBox)tableLayoutPanel_Packages.GetControlFromPosition(0, activePackageRowIndex);
            textBox.Text = textBox.Text.Trim();
            // Validation order matters: missing, duplicate, non-letter, then ambiguous, so the
            // ambiguity check only ever sees a non-empty, all-letter code.
            string packageCode = textBox.Text = textBox.Text;
            if (string.IsNullOrWhiteSpace(packageCode))
                errorPackageCodeMessage = "Invalid package code.\nRequired value is missing.";
            else if (isDuplicatePackageCode(packageCode))
                errorPackageCodeMessage = "Invalid package code.\nAn existing package in this set has the same code.";
            else if (! isAllAlphabetic(packageCode))
                errorPackageCodeMessage = "Invalid package code.\nPackage codes must consist of only letters.";
            else if (isAmbiguousPackageCode(packageCode))
                errorPackageCodeMessage = "Invalid package code.\nCode value will cause ambiguity when package codes are entered at order-entry time.";
            // Selecting and focusing the bad field lets the user retype it straight away.
            if (errorPackageCodeMessage != null)
            {
                MessageBox.Show(errorPackageCodeMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBox.SelectAll();
                textBox.Focus();
                return;
            }


            // Validate and reformat package price.
            textBox = (TextBox)tableLayoutPanel_Packages.GetControlFromPosition(1, activePackageRowIndex);
            // An empty price is taken as zero.
            textBox.Text = textBox.Text.Trim();
            if (string.IsNullOrEmpty(textBox.Text))
                textBox.Text = "0.00";
            // The price is parsed as a float and rewritten with two decimals, e.g. "5" becomes
            // "5.00" and "3.456" becomes "3.46"; PackageInfo then reads this text from the table.
            float packagePrice;
            if (float.TryParse(textBox.Text, out packagePrice))
            {
                textBox.Text = packagePrice.ToString("0.00");
            }
            else
            {
                MessageBox.Show("Value for Price is invalid.", "Add Package", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBox.SelectAll();
                textBox.Focus();
                return;
            }

            // Built from the table row, after code and price text have been reformatted above.
            PackageInfo package = new PackageInfo(tableLayoutPanel_Packages, activePackageRowIndex);
            // A new row is the last one, so Add appends it; an edited row replaces the entry at
            // its own index.
            if (currentMode == dialogMode.AddingPackage)
                currentPackages.Add(package);
            else
                currentPackages[activePackageRowIndex] = package;

            // Fixup package display and switch back to neutral mode.
            activePackageRowIndex = -1;
            // Rebuilding every row from currentPackages returns the edited row to read-only
            // styling.
            displayPackages(currentPackages);
            // The rebuilt rows all start unhighlighted, so the still-selected row is highlighted
            // again.
            highlightPackageRow(selectedPackageRowIndex);
            currentMode = dialogMode.Neutral;
        }

        /// <summary>
        /// Clearing activePackageRowIndex first lets the selection change below skip its attempt to
        /// make the row read-only.
        /// </summary>
        private void button_CancelPackage_Click(object sender, EventArgs e)
        {
            activePackageRowIndex = -1;
            switch (currentMode)
            {
                // The row being added is the selected one, so removing the selected row discards
                // it.
                case dialogMode.AddingPackage:
                    removePackageRow(selectedPackageRowIndex);
                    changeSelectedPackageRow(-1);
                    break;

                // currentPackage holds the values captured when Edit was clicked.
                case dialogMode.EditingPackage:
                    // Replace all data fields from package initially saved.
                    currentPackage.Display(tableLayoutPanel_Packages, selectedPackageRowIndex);
                    changeRowEditableStatus(selectedPackageRowIndex, false);
                    break;

                // The table shows copied packages that were never written to currentPackages, so
                // redisplaying currentPackages brings back the pre-copy rows.
                case dialogMode.CopyingPackages:
                    restoreCurrentPackages();
                    break;
            }

            currentMode = dialogMode.Neutral;
        }

        /// <summary>
        /// The button's design-time DialogResult is Cancel, which would close the form; it is reset
        /// to None so the form stays open unless the user agrees to discard.
        /// </summary>
        private void button_CancelAll_Click(object sender, EventArgs e)
        {
            // Don't close the form unless no changes were made or changes should be discarded.
            DialogResult = DialogResult.None;
            if (discardAnyChanges())
            {
                // Prevents FormClosing from asking the same question a second time.
                checkChangesOnClose = false;
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Writes the differences to the database and closes with OK only if that succeeded.
        /// </summary>
        private void button_SaveAll_Click(object sender, EventArgs e)
        {
            // A failed save keeps the dialog open, as the user was told.
            if (!saveJobPackages())
                return;
            // The table was just saved, so the closing check would be redundant.
            checkChangesOnClose = false;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Selection is frozen while a row is being edited.
        /// </summary>
        private void packageCell_Click(object sender, EventArgs e)
        {
            if (activePackageRowIndex != -1)
                return;

            // Any of the three cells in a row selects the whole row.
            int rowIndex = tableLayoutPanel_Packages.GetRow((Control) sender);
            changeSelectedPackageRow(rowIndex);

            // Copied rows shown while copying are not the job's packages: Edit and Delete stay off
            button_EditPackage.Enabled = button_DeletePackage.Enabled = currentMode == dialogMode.Neutral;
            return;
        }

        /// <summary>
        /// Maps a click on the table background to the row whose description box spans that
        /// vertical position.
        /// </summary>
        private void tableLayoutPanel_Packages_Click(object sender, EventArgs e)
        {
            // No matter where they click, act like they clicked on the package description.
            // This avoids selection problem (e.g., blank cells in the right lower corner).
            int y = ((MouseEventArgs)e).Y;
            for (int row = 0; row < tableLayoutPanel_Packages.RowCount; row++)
            {
                TextBox textBox = (TextBox)tableLayoutPanel_Packages.GetControlFromPosition(2, row);
                int top = textBox.Location.Y;
                // The band is widened by the 3-pixel margins around each box, so clicks in the
                // gaps between rows still land on a row; with no rows the loop does nothing.
                if (y >= top - 3 && y <= top + textBox.Height + 2)
                {
                    packageCell_Click(textBox, e);
                    return;
                }
            }
        }

        /// <summary>
        /// Wired to panel_Middle's Click event.
        /// </summary>
        private void panel_Outside_Click(object sender, EventArgs e)
        {
            // Clicks are ignored while a row is being edited, as on the rows.
            if (activePackageRowIndex != -1)
                return;

            // If user clicks on empty area, deselect the current package row.
            changeSelectedPackageRow(-1);
        }

        /// <summary>
        /// Wired to panel_Middle's SizeChanged event; adjustDialogLayout compares the new width
        /// with lastOutsideWidth.
        /// </summary>
        private void panel_Outside_SizeChanged(object sender, EventArgs e)
        {
            adjustDialogLayout();
            outsidePanelSizeSave = panel_Middle.Size;
        }

        /// <summary>
        /// Only description boxes raise this; a relayout is needed only when wrapping changed the
        /// box height.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            if (adjustTextBoxHeight((TextBox)sender))
                adjustDialogLayout();
        }

        /// <summary>
        /// Runs for any close, including the title-bar close; the two buttons clear
        /// checkChangesOnClose themselves.
        /// </summary>
        private void PicSureMaintainPackagesDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If a FormClosing event is invoked due to something besides one of the cancel buttons,
            // and we weren't told to skip the check, then check if the user made any changes.
            if (checkChangesOnClose && ! discardAnyChanges())
                e.Cancel = true;
        }

        #endregion


        #region Private methods
        private void getOriginalJobPackages(int jobKey)
        {
            // Kept as a mutable list because saveJobPackages removes matched entries from it.
            originalJobPackages = PicSureDatabase.GetJobPackages(jobKey).ToList();
            // A second copy in PackageInfo form, redisplayed if a save fails.
            originalPackageInfoList = new PackageInfoList(originalJobPackages.Select(package => new PackageInfo((IPackage)package)));
        }

        /// <summary>
        /// Accepts any IPackage sequence, so the same method shows the job's own packages, another
        /// job's packages, or a package set.
        /// </summary>
        private void displayPackages(IEnumerable<IPackage> packages)
        {
            // Clears controls, row styles and row count together, so row indexes restart at zero.
            clearAllPackages();

            foreach (IPackage package in packages)
                addPackageRow(package);

            adjustDialogLayout();
            adjustAllTextBoxHeights();
        }

        /// <summary>
        /// Rebuilds currentPackages from the visible rows in table order, so list index i matches
        /// table row i.
        /// </summary>
        private void updateCurrentPackages()
        {
            currentPackages.Clear();

            // How many package rows are there in table?
            int rowCount = tableLayoutPanel_Packages.RowStyles.Count;

            // Create a package-info object for each one of them.
            for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                // Each PackageInfo reads code, price and description from the three cells of one
                // row.
                currentPackages.Add(new PackageInfo(tableLayoutPanel_Packages, rowIndex));
            }
        }

        /// <summary>
        /// Used to undo a copy that was not saved with Save.
        /// </summary>
        private void restoreCurrentPackages()
        {
            displayPackages(currentPackages);
        }

        /// <summary>
        /// Save the packages from the tablelayoutpanel to the database.
        /// Packages to be saved are specified in the original packageinfolist.
        /// Any others must be deleted from the database.
        /// </summary>
        /// <returns>false when the database update failed and nothing was saved</returns>
        private bool saveJobPackages()
        {
            // Save original job packages in case of trouble (so they can be displayed again).
            List<JobPackage> savedOriginalJobPackages = new List<JobPackage>(originalJobPackages);
            // The first failing database call jumps to the catch block; any rows written earlier
            // in the same transaction are rolled back there.
            bool saved = true;

            try
            {
                foreach (PackageInfo package in currentPackages.Values)
                {
                    // A current package matches an original only when code, price and description
                    // are all equal; an edited row therefore fails to match, gets inserted as new,
                    // and its old version is left to be deleted.
                    JobPackage originalMatch = originalJobPackages.FirstOrDefault(pack => pack.Code == package.Code
                                                                                          && pack.Price == package.Price
                                                                                          && pack.Description == package.Description);
                   
                    // Removing the match means duplicates are paired one to one, and whatever
                    // remains afterwards was not kept.
                    if (originalMatch != null)
                        originalJobPackages.Remove(originalMatch);
                    else
                    {
                        originalMatch = new JobPackage
                        {
                            JobKey = jobKey,
                            Code = package.Code,
                            Price = package.Price,
                            Description = package.Description
                        };

                        // The transaction is opened only before the first write, so a save with no
                        // differences touches nothing.
                        beginDatabaseTransaction();
                        originalMatch.Insert();
                    }
                }

                // Delete all original packages that weren't saved to the table layout panel.
                foreach (JobPackage jobPackage in originalJobPackages)
                {
                    beginDatabaseTransaction();
                    jobPackage.Delete();
                }
            }
            catch (Exception ex)
            {
                // Rolls back all inserts and deletes made so far.
                cancelDatabaseTransaction();
                // Wrapped in a transaction, so the message can say that nothing was saved.
                MessageBox.Show($"Database update failed! No changes saved.\nError message: { ex.Message }");

                // Restore the original packages that were saved at the beginning of the routine.
                originalJobPackages = savedOriginalJobPackages;

                // Re-display the original packages from which the current ones were derived.
                displayPackages(originalPackageInfoList);
                // The caller keeps the dialog open when this is false.
                saved = false;
            }
            finally
            {
                commitDatabaseTransaction();
            }

            currentMode = dialogMode.Neutral;
            return saved;
        }

        /// <summary>
        /// Opening only when none is open lets every write call this freely while all writes share
        /// one transaction.
        /// </summary>
        private void beginDatabaseTransaction()
        {
            if (! PicSureDatabase.IsTransactionOpen)
                PicSureDatabase.BeginTransaction();
        }

        /// <summary>
        /// Does nothing when no transaction was opened.
        /// </summary>
        private void commitDatabaseTransaction()
        {
            if (PicSureDatabase.IsTransactionOpen)
                PicSureDatabase.CommitTransaction();
        }

        /// <summary>
        /// Same guard as the commit helper, so calling it with no transaction open is harmless.
        /// </summary>
        private void cancelDatabaseTransaction()
        {
            if (PicSureDatabase.IsTransactionOpen)
                PicSureDatabase.CancelTransaction();
        }

        /// <summary>
        /// Creates three text boxes for one package and appends them as a new auto-sized row; the
        /// returned index is the old row count, e.g. 3 when three rows already exist.
        /// </summary>
        private int addPackageRow(IPackage package)
        {
            // One RowStyle per row; updateCurrentPackages and discardAnyChanges count RowStyles to
            // find the row count.
            tableLayoutPanel_Packages.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            int rowIndex = tableLayoutPanel_Packages.RowCount++;
            int columnIndex = 0;


            // Code cell: read-only and borderless so it looks like a label, and upper-casing what
            // the user types.
            TextBox textBox = new TextBox
            {
                Text = package.Code,
                Width = columnWidths[0],
                ReadOnly = true,
                BorderStyle = BorderStyle.None,
                BackColor = SystemColors.Control,
                CharacterCasing = CharacterCasing.Upper
            };
            // Every cell routes clicks to row selection.
            textBox.Click += packageCell_Click;
            tableLayoutPanel_Packages.Controls.Add(textBox, columnIndex++, rowIndex);

            // Prices are stored as cents and shown as dollar text.
            string priceAsDollarsText = Utility.CentsToDollarsText(package.Price);
            textBox = new TextBox
            {
                Text = priceAsDollarsText,
                Width = columnWidths[1],

                ReadOnly = true,
                TextAlign = HorizontalAlignment.Right,
                BorderStyle = BorderStyle.None,
                BackColor = SystemColors.Control
            };
            textBox.Click += packageCell_Click;
            tableLayoutPanel_Packages.Controls.Add(textBox, columnIndex++, rowIndex);
            
            // Description cell: multiline so long text wraps, with its height fitted to the
            // wrapped text below.
            textBox = new TextBox
            {
                Text = package.Description,
                Width = columnWidths[2],
                
                ReadOnly = true,
                Multiline = true,
                BorderStyle = BorderStyle.None,
                BackColor = SystemColors.Control
            };
            adjustTextBoxHeight(textBox);
            textBox.Click += packageCell_Click;
            // Only description boxes react to text changes, since only they can change height.
            textBox.TextChanged += textBox_TextChanged;
            tableLayoutPanel_Packages.Controls.Add(textBox, columnIndex++, rowIndex);

            return rowIndex;
        }

        /// <summary>
        /// Shifts the rows below the selected row up by one and then drops the last row; the
        /// position to remove comes from selectedPackageRowIndex.
        /// </summary>
        private void removePackageRow(int rowIndex)
        {
            // Delete all controls in rows below selected row.
            for (int row = selectedPackageRowIndex; row < tableLayoutPanel_Packages.RowCount; row++)
            {
                for (int column = 0; column < tableLayoutPanel_Packages.ColumnCount; column++)
                {
                    Control control = tableLayoutPanel_Packages.GetControlFromPosition(column, row);

                    if (row == selectedPackageRowIndex)
                        tableLayoutPanel_Packages.Controls.Remove(control);
                    else
                        tableLayoutPanel_Packages.Controls.Add(control, column, row - 1);
                }
            }

            tableLayoutPanel_Packages.RowStyles.RemoveAt(selectedPackageRowIndex);
            tableLayoutPanel_Packages.RowCount--;
        }

        /// <summary>
        /// Sets which buttons and copy controls are usable for each mode and then stores the mode.
        /// </summary>
        private void changeDialogMode(dialogMode newMode)
        {
            // Modes other than Neutral may only be entered from Neutral.
            if (newMode != dialogMode.Neutral)
                Debug.Assert(currentMode == dialogMode.Neutral, "Program logic error.");

            switch (newMode)
            {
                case dialogMode.Neutral:
                    button_CancelPackage.Enabled = button_SavePackage.Enabled = false;
                    button_AddPackage.Enabled = button_CopyPackages.Enabled = button_SaveAll.Enabled = true;
                    // Edit and Delete need a selected row.
                    button_EditPackage.Enabled = button_DeletePackage.Enabled = (selectedPackageRowIndex != -1);
                    comboBox_CopyPackageSet.Enabled = radioButton_CopyFromSet.Enabled = radioButton_CopyFromJob.Enabled = false;
                    // Clears focus so no cell keeps a caret after editing ends.
                    ActiveControl = null;
                    break;

                case dialogMode.CopyingPackages:
                    button_AddPackage.Enabled = button_EditPackage.Enabled = button_DeletePackage.Enabled = button_SavePackage.Enabled = button_CopyPackages.Enabled = false;
                    comboBox_CopyPackageSet.Enabled = radioButton_CopyFromJob.Enabled = radioButton_CopyFromSet.Enabled = button_CancelPackage.Enabled = true;
                    // The combo box stays disabled until one of the copy radio buttons is checked
                    // and its handler enables it.
                    comboBox_CopyPackageSet.Enabled = false;
                    break;

                // While a row is being added or edited, only Save and Cancel for that row remain
                // active.
                case dialogMode.AddingPackage:
                case dialogMode.EditingPackage:
                    button_AddPackage.Enabled = button_EditPackage.Enabled = button_DeletePackage.Enabled = button_CopyPackages.Enabled = button_SaveAll.Enabled = false;
                    button_SavePackage.Enabled = button_CancelPackage.Enabled = true;
                    comboBox_CopyPackageSet.Enabled = false;
                    break;
            }

            // Writes the backing field directly; assigning currentMode here would call this method
            // again.
            _currentMode = newMode;
        }

        private void clearAllPackages()
        {
            // Also removes the rows built by InitializeComponent the first time it runs.
            tableLayoutPanel_Packages.Controls.Clear();
            tableLayoutPanel_Packages.RowStyles.Clear();
            tableLayoutPanel_Packages.RowCount = 0;
        }

        /// <summary>
        /// Takes -1 to clear the selection.
        /// </summary>
        private void changeSelectedPackageRow(int newSelectedPackageRow)
        {
            // Do nothing if package row is already selected.
            if (newSelectedPackageRow == selectedPackageRowIndex)
                return;

            // If there is an active package row, switch it back to non-editable mode.
            if (activePackageRowIndex != -1)
                changeRowEditableStatus(activePackageRowIndex, false);

            // Must run before selectedPackageRowIndex is updated, because highlightPackageRow uses
            // the old value to unhighlight the previous row.
            highlightPackageRow(newSelectedPackageRow);

            selectedPackageRowIndex = newSelectedPackageRow;
        }

        /// <summary>
        /// Restores the normal color on the row in selectedPackageRowIndex and highlights rowIndex;
        /// passing -1 only unhighlights.
        /// </summary>
        private void highlightPackageRow(int rowIndex)
        {
            // Turn off highlighting in all package rows.
            foreach (Control control in tableLayoutPanel_Packages.Controls)
            {
                int currentRow = tableLayoutPanel_Packages.GetRow(control);
                if (currentRow == selectedPackageRowIndex)
                    control.BackColor = SystemColors.Control;
                if (currentRow == rowIndex)
                    control.BackColor = SystemColors.ControlLightLight;
            }
        }

        /// <summary>
        /// Brings the nested panels into step with the table: inner width with the scrolling
        /// panel's width, inner height with the table's height, and both widths with the vertical
        /// scroll bar appearing or disappearing.
        /// </summary>
        private void adjustDialogLayout()
        {
            // Resizing panels and boxes here can fire SizeChanged and TextChanged handlers that
            // call back into this method; the flag stops that nesting.
            if (layoutInProgress)
            {
                logEvent("Layout skipped. Previous layout still active.");
                return;
            }

            layoutInProgress = true;

            // Suspend normal layout to prevent re-entrancy by changes that ordinarily invoke layout.
            SuspendLayout();

            // This DEBUG assertion occasionally fails, but the repair code below keeps the dialog from crashing.
            Debug.Assert(panel_Middle.Width == lastOutsideWidth);

            // Fixup inside panel width if outside panel width changed.
            if (panel_Middle.Width != lastOutsideWidth)
            {
                lastOutsideWidth = panel_Middle.Width;
                // The inner panel width is set first, since the description width is derived from
                // it.
                adjustInsidePanelWidth();
                adjustDescriptionWidths();
            }

            // Fixup inside panel height if table layout height changed.
            if (tableLayoutPanel_Packages.Height != lastTableHeight)
            {
                lastTableHeight = tableLayoutPanel_Packages.Height;
                // The inner panel's height sets how far panel_Middle can scroll.
                panel_Inside.Height = tableLayoutPanel_Packages.Height;
            }

            // Fixup the inside panel width and description cell width if the vertical scroll bar pops into or out of existence.
            if (panel_Middle.VerticalScroll.Visible != scrollBarVisible)
            {
                scrollBarVisible = panel_Middle.VerticalScroll.Visible;
                adjustInsidePanelWidth();
                adjustDescriptionWidths();
            }

            panel_Middle.Refresh();

            // Resume normal layout.
            ResumeLayout();
            
            // Applies any layout suspended above in one pass.
            PerformLayout();

            layoutInProgress = false;
        }

        /// <summary>
        /// Inner width is the scrolling panel's width less 2, and less 17 more when the vertical
        /// scroll bar shows, e.g. 346 gives 344, or 327 with the bar.
        /// </summary>
        private void adjustInsidePanelWidth()
        {
            int newWidth = panel_Middle.Width - 2;
            if (scrollBarVisible)
                newWidth -= 17;

            // Prevent negative panel width in the odd cases when it can go negative.
            if (newWidth < 0)
                newWidth = 0;

            panel_Inside.Width = newWidth;

            // Record it if the inside panel did not take the new width.
            if (panel_Inside.Width != newWidth)
                eventLog.Add($"Inside panel width failed ({panel_Inside.Width})!");
        }

        /// <summary>
        /// Stretches every description box to the inner panel's right edge and refits its height.
        /// </summary>
        private void adjustDescriptionWidths()
        {
            // With no rows there is no description box to measure.
            if (tableLayoutPanel_Packages.RowCount == 0)
                return;

            int descriptionWidth = 0;
            int controlCount = tableLayoutPanel_Packages.Controls.Count;
            for (int i = 0; i < controlCount; i++)
            {
                // The table holds only text boxes, so every control can be cast.
                TextBox textBox = (TextBox)tableLayoutPanel_Packages.Controls[i];
                if (tableLayoutPanel_Packages.GetColumn(textBox) == 2)
                {
                    if (descriptionWidth == 0)
                    {
                        // Width runs from the box's left edge to 3 pixels short of the inner
                        // panel's right edge, e.g. 344 - 91 - 3 = 250.
                        descriptionWidth = panel_Inside.Width - textBox.Location.X - 3;
                        // Saved so rows added later by addPackageRow start with the current width.
                        columnWidths[2] = descriptionWidth;
                    }

                    // Fixup description column's width.
                    textBox.MaximumSize = new Size(descriptionWidth, textBox.MaximumSize.Height);
                    textBox.Width = descriptionWidth;
                    adjustTextBoxHeight(textBox);
                }
            }
        }

        /// <summary>
        /// Refits only description boxes (column 2), the only multiline cells.
        /// </summary>
        private void adjustAllTextBoxHeights()
        {
            if (tableLayoutPanel_Packages.RowCount == 0)
                return;

            int controlCount = tableLayoutPanel_Packages.Controls.Count;
            for (int i = 0; i < controlCount; i++)
            {
                TextBox textBox = (TextBox) tableLayoutPanel_Packages.Controls[i];
                if (tableLayoutPanel_Packages.GetColumn(textBox) == 2)
                    adjustTextBoxHeight(textBox);
            }
        }

        /// <summary>
        /// Fits a box's height to its text and returns whether the height changed, so callers
        /// relayout only when needed.
        /// </summary>
        private bool adjustTextBoxHeight(TextBox textBox)
        {
            // Find the start position of the last character in the text --- this determines
            // the number of lines used in the wrapped text because multiline means there's a cr/lf
            // after every visible line of text.
            int lastCharOffset = string.IsNullOrEmpty(textBox.Text) ? 2
                                                                    : textBox.GetPositionFromCharIndex(textBox.Text.Length - 1).Y;

            // Add the last character's offset plus the font height to get position of last line of wrapped text.
            int expectedHeight = lastCharOffset + textBox.Font.Height;

            // Editable boxes get 7 more pixels, and multiline ones a spare line, e.g. 26 + 7 + 13
            // = 46.
            if (! textBox.ReadOnly)
            {
                // Make space for scroll bar probably very long description.
                expectedHeight += 7;

                if (textBox.Multiline)
                    expectedHeight += textBox.Font.Height;
            }

            // Setting Height only when it differs avoids needless layout work.
            bool heightChanged = textBox.Height != expectedHeight;
            if (heightChanged)
                textBox.Height = expectedHeight;

            return heightChanged;
        }

        /// <summary>
        /// Switches every cell of a row between read-only label style and bordered editing style,
        /// then records the active row, relayouts and scrolls it into view.
        /// </summary>
        private void changeRowEditableStatus(int rowIndex, bool isEditable)
        {
            // -1 means no row is selected.
            if (rowIndex == -1)  // Don't waste time if no row is selected.
                return;

            foreach (Control control in tableLayoutPanel_Packages.Controls)
            {
                TableLayoutPanelCellPosition controlPosition = tableLayoutPanel_Packages.GetCellPosition(control);
                if (controlPosition.Row == rowIndex)
                {
                    if (control is TextBox)
                    {
                        TextBox textBox = (TextBox) control;
                        // A box already in the requested state makes the method return at once, so
                        // the active row, layout and scroll position stay as they were.
                        if (textBox.ReadOnly != isEditable)
                            return;

                        textBox.ReadOnly = ! isEditable;
                        // Borders appear only while editing.
                        textBox.BorderStyle = isEditable ? BorderStyle.FixedSingle : BorderStyle.None;

                        // Update the vertical text-box size (because adjust can't do it sooner when it makes sense).
                        adjustTextBoxHeight(textBox);

                        // Set the input focus for the user if this is the edit field (i.e., the first column).
                        if (isEditable && controlPosition.Column == 0)
                            textBox.Focus();
                    }
                }
            }

            // -1 marks that no row is being edited, which re-enables clicks on rows and on empty
            // space.
            activePackageRowIndex = isEditable ? rowIndex : -1;

            adjustDialogLayout();
            
            scrollPackageRowIntoView(rowIndex);
        }

        /// <summary>
        /// Scrolls panel_Middle so the row's description box is visible.
        /// </summary>
        private void scrollPackageRowIntoView(int rowIndex)
        {
            // Make the package row visible if its edit mode has enabled.
            if (rowIndex == -1)
                return;

            // The description box is used because it is the tallest cell in the row.
            Control bottomControl = tableLayoutPanel_Packages.GetControlFromPosition(2, rowIndex);
            // Converts the box's top into panel_Middle's client coordinates through the table and
            // the inner panel, whose position moves as panel_Middle scrolls.
            int bottomOfRow = bottomControl.Top + tableLayoutPanel_Packages.Top + panel_Inside.Top;

            // ScrollControlIntoView needs a direct child of panel_Middle, so a temporary control
            // of the row's size is placed there and disposed right after.
            using (Control dummy = new Control())
            {
                dummy.Parent = panel_Middle;
                dummy.Top = bottomOfRow;
                dummy.Height = bottomControl.Height;
                panel_Middle.ScrollControlIntoView(dummy);
            }
        }

        /// <summary>
        /// Comparison ignores case, e.g. "ab" matches an existing "AB"; the row being edited is
        /// skipped so a row never counts as its own duplicate.
        /// </summary>
        private bool isDuplicatePackageCode(string code)
        {
            code = code.ToLower();

            for (int row = 0; row < tableLayoutPanel_Packages.RowCount; row++)
            {
                if (row == activePackageRowIndex)
                    continue;

                TextBox textBox = (TextBox)tableLayoutPanel_Packages.GetControlFromPosition(0, row);
                if (textBox.Text.ToLower().Equals(code))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// True when every character is a letter.
        /// </summary>
        private bool isAllAlphabetic(string code)
        {
            return ! code.ToCharArray().Any(_char => ! char.IsLetter(_char));
        }

        /// <summary>
        /// Reports whether the code could be confused with a run of other codes typed one after
        /// another; recursive calls test the leftover part of a code.
        /// </summary>
        private bool isAmbiguousPackageCode(string code)
        {
            // Package codes are case insensitive.
            code = code.ToUpper();

            // Codes of all rows except the selected one, which is the row being saved.
            List<string> otherCodes = new List<string>();
            // Set when any row, the selected one included, holds this exact code; at the top level
            // that is the row being saved.
            bool codeIsUsed = false;
            for (int row = 0; row < tableLayoutPanel_Packages.RowCount; row++)
            {
                TextBox textBox = (TextBox)tableLayoutPanel_Packages.GetControlFromPosition(0, row);
                string testCode = textBox.Text.ToUpper();
                if (testCode == code)
                    codeIsUsed = true;

                if (row != selectedPackageRowIndex)
                    otherCodes.Add(testCode);
            }

            // Look for ambiguous code sequences.
            // For example, given [ab, ba, a, b], the code 'a' is ambiguous because
            // the sequence 'ab' could match both 'a' and 'ab'.
            // (Codes, like 'ba' and 'b' are not ambiguous with each other because
            // all complete sequences are digits, namely, the sequence ends after the
            // match for 'ba'. A 'b' followed by another 'b' will match 'b', followed by
            // some random character, like 'q', that can't be matched to another code and
            // therefore is not ambiguous.)
            foreach (string otherCode in otherCodes)
            {
                // Look for code (typically the last code created) to determine whether it is ambiguous
                // with another existing code.
                if (code.StartsWith(otherCode))
                {
                    // Found code that matched the first part of the complete code.
                    string remainingPortion = code.Substring(otherCode.Length);

                    // This could be ambiguous only if there are more characters in the current code to examine.
                    if (remainingPortion.Length == 0 || isAmbiguousPackageCode(remainingPortion))
                        return true;
                }
            }

            // If no ambiguity was detected, then no need to check for use of otherCodes in a new code.
            if (! codeIsUsed)
                return false;

            // Look for otherCodes (typically the last one) to determine whether it is ambiguous with current code.
            foreach (string otherCode in otherCodes)
            {
                // Look for existing code, typically the last one created, in the new code.
                if (otherCode.Contains(code))
                {
                    // If the existing code can be spelled out of the other codes, the new one among
                    // them, report the ambiguity.
                    // Might have been ambiguous before the creation of the new package.
                    if (otherCodes.Append(code).Any(part => part != otherCode && otherCode.StartsWith(part)
                        && (otherCode.Substring(part.Length) == code || isAmbiguousPackageCode(otherCode.Substring(part.Length)))))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when the table matches the database snapshot or the user agrees to discard
        /// the differences; it prompts only when a difference was found.
        /// </summary>
        private bool discardAnyChanges()
        {
            // Matched originals are removed from this copy, so each original pairs with one row at
            // most.
            List<JobPackage> unvisitedJobPackages = new List<JobPackage>(originalJobPackages);

            // How many package rows are there in table?
            int rowCount = tableLayoutPanel_Packages.RowStyles.Count;

            // Assume the package table is the same as the original job packages.
            bool noChangesFound = true;

            // Stops at the first difference; the order of rows does not matter because rows are
            // matched by code.
            for (int row = 0; noChangesFound && row < rowCount; row++)
            {
                TextBox textBox = (TextBox)tableLayoutPanel_Packages.GetControlFromPosition(0, row);
                string code = textBox.Text;

                textBox = (TextBox)tableLayoutPanel_Packages.GetControlFromPosition(1, row);
                // Converted to cents so it compares with the stored price.
                int price = Utility.DollarsTextToCents(textBox.Text);

                textBox = (TextBox)tableLayoutPanel_Packages.GetControlFromPosition(2, row);
                string description = textBox.Text;

               // Code comparison here is case-sensitive.
               JobPackage match = unvisitedJobPackages.FirstOrDefault(package => package.Code == code);
                if (match == null)
                    noChangesFound = false;
                else
                {
                    noChangesFound = match.Price == price && match.Description.Equals(description);
                    unvisitedJobPackages.Remove(match);
                }
            }

            // Any original package left without a matching row means packages were removed.
            if (unvisitedJobPackages.Count > 0)
                noChangesFound = false;           

            if (noChangesFound)
                return true;

            DialogResult yesno = MessageBox.Show("This will discard all changes made since opening this dialog.\nIs that what you want?",
                                                 "",
                                                 MessageBoxButtons.YesNo,
                                                 MessageBoxIcon.Question);
            // Yes means discard; No keeps the dialog as it is.
            return yesno == DialogResult.Yes;
        }

        /// <summary>
        /// CheckedChanged also fires on the button being unchecked, so only the checked one fills
        /// the list.
        /// </summary>
        private void radioButton_CopyFromJob_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_CopyFromJob.Checked)
            {
                // After clearing, SelectedIndex is -1, so the prompt is added as the first item.
                comboBox_CopyPackageSet.Items.Clear();
                addUserPromptToComboBox(comboBox_CopyPackageSet, promptSelectJobText);
                comboBox_CopyPackageSet.Items.AddRange(Utility.GetActiveJobList().ToArray());
                // Shows the prompt item rather than a real job.
                comboBox_CopyPackageSet.SelectedIndex = 0;
                comboBox_CopyPackageSet.Enabled = true;
                // Copy is already in progress, so the button that starts a copy stays off.
                button_CopyPackages.Enabled = false;
            }
        }

        /// <summary>
        /// Same steps as the job radio button, listing package set names instead.
        /// </summary>
        private void radioButton_CopyFromSet_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_CopyFromSet.Checked)
            {
                comboBox_CopyPackageSet.Items.Clear();
                addUserPromptToComboBox(comboBox_CopyPackageSet, promptSelectSetText);
                comboBox_CopyPackageSet.Items.AddRange(PicSureDatabase.GetPackageSets().Select(set => set.Name).ToArray());
                comboBox_CopyPackageSet.SelectedIndex = 0;
                comboBox_CopyPackageSet.Enabled = true;
                button_CopyPackages.Enabled = false;
            }
        }

        /// <summary>
        /// Takes the prompt out of the list so it cannot be picked as a source.
        /// </summary>
        private void comboBox_PackageSets_DropDown(object sender, EventArgs e)
        {
            removeUserPromptFromComboBox((ComboBox)sender);
        }

        /// <summary>
        /// Puts the prompt back when nothing was picked, then loads and shows the chosen source's
        /// packages.
        /// </summary>
        private void comboBox_PackageSets_DropDownClosed(object sender, EventArgs e)
        {
            // The prompt text comes from the Tag set when it was first added, so the right prompt
            // returns for either source.
            addUserPromptToComboBox((ComboBox)sender, (string) comboBox_CopyPackageSet.Tag);

            // Compared with comboPromptDropDownIndex: if the prompt was re-added, it is selected
            // and nothing is copied.
            if (packagesSourceSelected())
            {
                IEnumerable<JobPackage> selectedJobPackages;

                if (radioButton_CopyFromJob.Checked)
                {
                    // job number is always the first token in the job info string.
                    string jobNumber;
                    // The first token before a space is the job number, e.g. "X42 spring" gives
                    // "X42"; text with no space is used whole.
                    int spaceOffset = comboBox_CopyPackageSet.Text.IndexOf(' ');
                    if (spaceOffset < 0)
                        jobNumber = comboBox_CopyPackageSet.Text;
                    else
                        jobNumber = comboBox_CopyPackageSet.Text.Substring(0, spaceOffset);

                    Job copyFromJob = PicSureDatabase.GetJob(jobNumber);
                    // An unknown job leaves the table unchanged.
                    if (copyFromJob == null)
                    {
                        MessageBox.Show($"Job {jobNumber} not found.");
                        return;
                    }

                    selectedJobPackages = PicSureDatabase.GetJobPackages(copyFromJob.JobKey);
                    // Only the display changes; currentPackages keeps the pre-copy rows until Save
                    // accepts the copy.
                    displayPackages(selectedJobPackages);
                }

                if (radioButton_CopyFromSet.Checked)
                {
                    PackageSet selectedSet = PicSureDatabase.GetPackageSetByName((comboBox_CopyPackageSet.Text));
                    // Set packages are looked up through the set's key.
                    IEnumerable<SetPackage> selectedSetPackages = PicSureDatabase.GetPackages(selectedSet.PackageSetKey);

                    displayPackages(selectedSetPackages);
                }

                // Lets the user accept the copied rows with Save, which in copy mode reads them
                // into currentPackages.
                button_SavePackage.Enabled = true;
            }
        }

        /// <summary>
        /// Adds the prompt only when nothing is selected, so a real choice is never replaced; the
        /// prompt goes to the end of the list and its index is recorded.
        /// </summary>
        private void addUserPromptToComboBox(ComboBox comboBox, string promptText)
        {
            if (comboBox.SelectedIndex == -1)
            {
                comboPromptDropDownIndex = comboBox.Items.Add(promptText);
                comboBox.SelectedIndex = comboPromptDropDownIndex;

                // Remembered so the drop-down-closed handler can restore the same prompt.
                comboBox_CopyPackageSet.Tag = promptText;
            }
        }

        /// <summary>
        /// Sets the index to -1 so the prompt is removed only once.
        /// </summary>
        private void removeUserPromptFromComboBox(ComboBox comboBox)
        {
            if (comboPromptDropDownIndex != -1)
            {
                comboBox.Items.RemoveAt(comboPromptDropDownIndex);
                comboPromptDropDownIndex = -1;
            }
        }

        /// <summary>
        /// Any selection other than the prompt counts as a chosen source.
        /// </summary>
        private bool packagesSourceSelected()
        {
            return comboBox_CopyPackageSet.SelectedIndex != comboPromptDropDownIndex;
        }

        /// <summary>
        /// Changing the mode enables the two radio buttons and Cancel; the source is chosen from
        /// there.
        /// </summary>
        private void button_CopyPackages_Click(object sender, EventArgs e)
        {
            currentMode = dialogMode.CopyingPackages;
        }

        private void logEvent(string eventDescription)
        {

        }
        #endregion


        /// <summary>
        /// Key of the job whose packages are shown and saved.
        /// </summary>
        private int jobKey;
        /// <summary>
        /// Widths for new text boxes per column; index 2 is updated by adjustDescriptionWidths.
        /// </summary>
        private int[] columnWidths = new int[3];
        /// <summary>
        /// Highlighted row, or -1 when none.
        /// </summary>
        private int selectedPackageRowIndex = -1;
        /// <summary>
        /// Row currently open for editing, or -1; while set, clicks on rows and empty space are
        /// ignored.
        /// </summary>
        private int activePackageRowIndex = -1;
        /// <summary>
        /// Last known state of panel_Middle's vertical scroll bar, used to spot when it appears or
        /// disappears.
        /// </summary>
        private bool scrollBarVisible = false;
        private Size outsidePanelSizeSave;
        /// <summary>
        /// Cached sizes that let adjustDialogLayout act only on real changes.
        /// </summary>
        private int lastTableHeight;
        private int lastOutsideWidth;
        /// <summary>
        /// Guards adjustDialogLayout against nested calls.
        /// </summary>
        private bool layoutInProgress = false;
        /// <summary>
        /// Collects messages when the inner panel refuses a width.
        /// </summary>
        private List<string> eventLog = new List<string>();
        /// <summary>
        /// Position of the prompt item in the combo box, or -1 while it is removed.
        /// </summary>
        private int comboPromptDropDownIndex = -1;

        /// <summary>
        /// The packages that were part of the job with which the dialog was initialized.
        /// </summary>
        private List<JobPackage> originalJobPackages;

        /// <summary>
        /// The original job packages saved in a package-description format. This cached value is used
        /// when the displayed value of the the current packages is needed but no dialog changes have
        /// been made. At present, this occurs only with logic that determines whether the dialog has changed.
        /// </summary>
        private PackageInfoList originalPackageInfoList;

        /// <summary>
        /// Contains the current packages resulting from user edits. If no edits are made, the current
        /// packages are the same as the originalPackageInfoList package descriptions.
        /// </summary>
        private PackageInfoList currentPackages = new PackageInfoList();

        /// <summary>
        /// The package that's currently being edited.
        /// </summary>
        private PackageInfo currentPackage;

        /// <summary>
        /// Are we adding a package, editing a package, or not doing either one?
        /// </summary>
        private enum dialogMode
        {
            Neutral = 0,
            /// <summary>
            /// The table shows copied packages not yet written to currentPackages.
            /// </summary>
            CopyingPackages,
            AddingPackage,
            EditingPackage
        }

        /// <summary>
        /// Backing field written only by changeDialogMode.
        /// </summary>
        private dialogMode _currentMode = dialogMode.Neutral;
        /// <summary>
        /// Assigning this property runs changeDialogMode, so button states always follow the mode.
        /// </summary>
        private dialogMode currentMode
        {
            get { return _currentMode; }
            set { changeDialogMode(value); }
        }

        // The prompt used to get the user to make a package-source selection.
        private string promptSelectJobText = "-- Select a job --";
        /// <summary>
        /// Prompt shown when copying from a named package set.
        /// </summary>
        private string promptSelectSetText = "-- Select a package set --";
        /// <summary>
        /// Cleared by Save All and Cancel All so FormClosing skips its change check.
        /// </summary>
        private bool checkChangesOnClose = true;

        #region Destructor

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container only on an explicit dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion


        /*
         * Rationale:
         * 
         * I decided to implement the (online) package maintenance function as a separate
         * window, so that the user won't lose his packages if he happens to make a mistake
         * while editing package data. I tried having the edit controls be part of the jobForm,
         * but the form seems designed for DataGridViews, and I am not aware of any way to force
         * a control or data to stay with a particular row/column in a DataGridView. So I reverted
         * to the ostensibly simpler TableLayoutPanel, which does allow a lot of control over the
         * layout.
         * 
         */

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBox_CopyPackageSet = new System.Windows.Forms.ComboBox();
            this.button_SavePackage = new System.Windows.Forms.Button();
            this.radioButton_CopyFromSet = new System.Windows.Forms.RadioButton();
            this.button_CopyPackages = new System.Windows.Forms.Button();
            this.radioButton_CopyFromJob = new System.Windows.Forms.RadioButton();
            this.panel_Outside = new System.Windows.Forms.Panel();
            this.panel_Middle = new System.Windows.Forms.Panel();
            this.panel_Inside = new System.Windows.Forms.Panel();
            this.tableLayoutPanel_Packages = new System.Windows.Forms.TableLayoutPanel();
            this.button_CancelPackage = new System.Windows.Forms.Button();
            this.button_DeletePackage = new System.Windows.Forms.Button();
            this.button_EditPackage = new System.Windows.Forms.Button();
            this.button_AddPackage = new System.Windows.Forms.Button();
            this.label_PanelTitle = new System.Windows.Forms.Label();
            this.button_SaveAll = new System.Windows.Forms.Button();
            this.button_CancelAll = new System.Windows.Forms.Button();
            System.Windows.Forms.Panel panel_PackageSet = new System.Windows.Forms.Panel();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.TextBox textBox00 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox01 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox02 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox10 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox11 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox12 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox20 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox21 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox22 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox30 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox31 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox32 = new System.Windows.Forms.TextBox();
            panel_PackageSet.SuspendLayout();
            this.panel_Outside.SuspendLayout();
            this.panel_Middle.SuspendLayout();
            this.panel_Inside.SuspendLayout();
            this.tableLayoutPanel_Packages.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_PackageSet
            // 
            panel_PackageSet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            panel_PackageSet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel_PackageSet.Controls.Add(label1);
            panel_PackageSet.Controls.Add(this.comboBox_CopyPackageSet);
            panel_PackageSet.Controls.Add(this.button_SavePackage);
            panel_PackageSet.Controls.Add(this.radioButton_CopyFromSet);
            panel_PackageSet.Controls.Add(this.button_CopyPackages);
            panel_PackageSet.Controls.Add(this.radioButton_CopyFromJob);
            panel_PackageSet.Controls.Add(this.panel_Outside);
            panel_PackageSet.Controls.Add(this.button_CancelPackage);
            panel_PackageSet.Controls.Add(this.button_DeletePackage);
            panel_PackageSet.Controls.Add(this.button_EditPackage);
            panel_PackageSet.Controls.Add(this.button_AddPackage);
            panel_PackageSet.Location = new System.Drawing.Point(21, 20);
            panel_PackageSet.Name = "panel_PackageSet";
            panel_PackageSet.Size = new System.Drawing.Size(382, 320);
            panel_PackageSet.TabIndex = 13;
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(28, 53);
            label1.Name = "label_CopyFrom";
            label1.Size = new System.Drawing.Size(67, 13);
            label1.TabIndex = 14;
            label1.Text = "Copy from:";
            // 
            // comboBox_CopyPackageSet
            // 
            this.comboBox_CopyPackageSet.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.comboBox_CopyPackageSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_CopyPackageSet.FormattingEnabled = true;
            this.comboBox_CopyPackageSet.Location = new System.Drawing.Point(46, 73);
            this.comboBox_CopyPackageSet.Name = "comboBox_CopyPackageSet";
            this.comboBox_CopyPackageSet.Size = new System.Drawing.Size(288, 21);
            this.comboBox_CopyPackageSet.TabIndex = 17;
            this.comboBox_CopyPackageSet.TabStop = false;
            this.comboBox_CopyPackageSet.DropDown += new System.EventHandler(this.comboBox_PackageSets_DropDown);
            this.comboBox_CopyPackageSet.DropDownClosed += new System.EventHandler(this.comboBox_PackageSets_DropDownClosed);
            // 
            // button_SavePackage
            // 
            this.button_SavePackage.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.button_SavePackage.Enabled = false;
            this.button_SavePackage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_SavePackage.Location = new System.Drawing.Point(114, 108);
            this.button_SavePackage.Name = "button_SavePackage";
            this.button_SavePackage.Size = new System.Drawing.Size(56, 23);
            this.button_SavePackage.TabIndex = 14;
            this.button_SavePackage.TabStop = false;
            this.button_SavePackage.Text = "Save";
            this.button_SavePackage.UseVisualStyleBackColor = true;
            this.button_SavePackage.Click += new System.EventHandler(this.button_SavePackage_Click);
            // 
            // radioButton_CopyFromSet
            // 
            this.radioButton_CopyFromSet.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.radioButton_CopyFromSet.AutoSize = true;
            this.radioButton_CopyFromSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButton_CopyFromSet.Location = new System.Drawing.Point(218, 51);
            this.radioButton_CopyFromSet.Name = "radioButton_CopyFromSet";
            this.radioButton_CopyFromSet.Size = new System.Drawing.Size(138, 17);
            this.radioButton_CopyFromSet.TabIndex = 15;
            this.radioButton_CopyFromSet.Text = "Named package set";
            this.radioButton_CopyFromSet.UseVisualStyleBackColor = true;
            this.radioButton_CopyFromSet.CheckedChanged += new System.EventHandler(this.radioButton_CopyFromSet_CheckedChanged);
            // 
            // button_CopyPackages
            // 
            this.button_CopyPackages.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_CopyPackages.Location = new System.Drawing.Point(270, 19);
            this.button_CopyPackages.Name = "button_CopyPackages";
            this.button_CopyPackages.Size = new System.Drawing.Size(56, 23);
            this.button_CopyPackages.TabIndex = 18;
            this.button_CopyPackages.TabStop = false;
            this.button_CopyPackages.Text = "Copy";
            this.button_CopyPackages.UseVisualStyleBackColor = true;
            this.button_CopyPackages.Click += new System.EventHandler(this.button_CopyPackages_Click);
            // 
            // radioButton_CopyFromJob
            // 
            this.radioButton_CopyFromJob.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.radioButton_CopyFromJob.AutoSize = true;
            this.radioButton_CopyFromJob.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButton_CopyFromJob.Location = new System.Drawing.Point(109, 51);
            this.radioButton_CopyFromJob.Name = "radioButton_CopyFromJob";
            this.radioButton_CopyFromJob.Size = new System.Drawing.Size(90, 17);
            this.radioButton_CopyFromJob.TabIndex = 16;
            this.radioButton_CopyFromJob.Text = "Another job";
            this.radioButton_CopyFromJob.UseVisualStyleBackColor = true;
            this.radioButton_CopyFromJob.CheckedChanged += new System.EventHandler(this.radioButton_CopyFromJob_CheckedChanged);
            // 
            // panel_Outside
            // 
            this.panel_Outside.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_Outside.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_Outside.Controls.Add(label7);
            this.panel_Outside.Controls.Add(label6);
            this.panel_Outside.Controls.Add(label5);
            this.panel_Outside.Controls.Add(this.panel_Middle);
            this.panel_Outside.Location = new System.Drawing.Point(16, 148);
            this.panel_Outside.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Outside.Name = "panel_Outside";
            this.panel_Outside.Size = new System.Drawing.Size(348, 154);
            this.panel_Outside.TabIndex = 13;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label7.Location = new System.Drawing.Point(89, 4);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(71, 13);
            label7.TabIndex = 13;
            label7.Text = "Description";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label6.Location = new System.Drawing.Point(42, 4);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(36, 13);
            label6.TabIndex = 12;
            label6.Text = "Price";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label5.Location = new System.Drawing.Point(0, 4);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(36, 13);
            label5.TabIndex = 11;
            label5.Text = "Code";
            // 
            // panel_Middle
            // 
            this.panel_Middle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_Middle.AutoScroll = true;
            this.panel_Middle.Controls.Add(this.panel_Inside);
            this.panel_Middle.Location = new System.Drawing.Point(1, 21);
            this.panel_Middle.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Middle.Name = "panel_Middle";
            this.panel_Middle.Size = new System.Drawing.Size(346, 128);
            this.panel_Middle.TabIndex = 0;
            this.panel_Middle.Tag = "Outside panel";
            this.panel_Middle.SizeChanged += new System.EventHandler(this.panel_Outside_SizeChanged);
            this.panel_Middle.Click += new System.EventHandler(this.panel_Outside_Click);
            // 
            // panel_Inside
            // 
            this.panel_Inside.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel_Inside.Controls.Add(this.tableLayoutPanel_Packages);
            this.panel_Inside.Location = new System.Drawing.Point(0, 0);
            this.panel_Inside.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Inside.Name = "panel_Inside";
            this.panel_Inside.Size = new System.Drawing.Size(344, 124);
            this.panel_Inside.TabIndex = 0;
            this.panel_Inside.Tag = "Inside panel";
            // 
            // tableLayoutPanel_Packages
            // 
            this.tableLayoutPanel_Packages.AutoSize = true;
            this.tableLayoutPanel_Packages.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel_Packages.ColumnCount = 3;
            this.tableLayoutPanel_Packages.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel_Packages.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tableLayoutPanel_Packages.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel_Packages.Controls.Add(textBox00, 0, 0);
            this.tableLayoutPanel_Packages.Controls.Add(textBox01, 1, 0);
            this.tableLayoutPanel_Packages.Controls.Add(textBox02, 2, 0);
            this.tableLayoutPanel_Packages.Controls.Add(textBox10, 0, 1);
            this.tableLayoutPanel_Packages.Controls.Add(textBox11, 1, 1);
            this.tableLayoutPanel_Packages.Controls.Add(textBox12, 2, 1);
            this.tableLayoutPanel_Packages.Controls.Add(textBox20, 0, 2);
            this.tableLayoutPanel_Packages.Controls.Add(textBox21, 1, 2);
            this.tableLayoutPanel_Packages.Controls.Add(textBox22, 2, 2);
            this.tableLayoutPanel_Packages.Controls.Add(textBox30, 0, 3);
            this.tableLayoutPanel_Packages.Controls.Add(textBox31, 1, 3);
            this.tableLayoutPanel_Packages.Controls.Add(textBox32, 2, 3);
            this.tableLayoutPanel_Packages.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_Packages.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel_Packages.Name = "tableLayoutPanel_Packages";
            this.tableLayoutPanel_Packages.RowCount = 4;
            this.tableLayoutPanel_Packages.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel_Packages.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel_Packages.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel_Packages.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel_Packages.Size = new System.Drawing.Size(345, 102);
            this.tableLayoutPanel_Packages.TabIndex = 0;
            this.tableLayoutPanel_Packages.Tag = "Table panel";
            this.tableLayoutPanel_Packages.Click += new System.EventHandler(this.tableLayoutPanel_Packages_Click);
            // 
            // textBox00
            // 
            textBox00.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox00.Location = new System.Drawing.Point(3, 3);
            textBox00.Name = "textBox00";
            textBox00.ReadOnly = true;
            textBox00.Size = new System.Drawing.Size(34, 13);
            textBox00.TabIndex = 1;
            textBox00.TabStop = false;
            textBox00.Text = "A";
            textBox00.Click += new System.EventHandler(this.packageCell_Click);
            // 
            // textBox01
            // 
            textBox01.BackColor = System.Drawing.SystemColors.Control;
            textBox01.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox01.Location = new System.Drawing.Point(43, 3);
            textBox01.Name = "textBox01";
            textBox01.ReadOnly = true;
            textBox01.Size = new System.Drawing.Size(42, 13);
            textBox01.TabIndex = 6;
            textBox01.TabStop = false;
            textBox01.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBox02
            // 
            textBox02.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox02.Location = new System.Drawing.Point(91, 3);
            textBox02.MaximumSize = new System.Drawing.Size(251, 999);
            textBox02.Multiline = true;
            textBox02.Name = "textBox02";
            textBox02.ReadOnly = true;
            textBox02.Size = new System.Drawing.Size(251, 26);
            textBox02.TabIndex = 11;
            textBox02.TabStop = false;
            textBox02.Tag = "TextBox";
            textBox02.Text = "label label label label label label label label label label label label label lab" +
    "el label";
            textBox02.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // textBox10
            // 
            textBox10.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox10.Location = new System.Drawing.Point(3, 35);
            textBox10.Name = "textBox10";
            textBox10.ReadOnly = true;
            textBox10.Size = new System.Drawing.Size(34, 13);
            textBox10.TabIndex = 2;
            textBox10.TabStop = false;
            textBox10.Text = "B";
            textBox10.Click += new System.EventHandler(this.packageCell_Click);
            // 
            // textBox11
            // 
            textBox11.BackColor = System.Drawing.SystemColors.Control;
            textBox11.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox11.Location = new System.Drawing.Point(43, 35);
            textBox11.Name = "textBox11";
            textBox11.ReadOnly = true;
            textBox11.Size = new System.Drawing.Size(42, 13);
            textBox11.TabIndex = 7;
            textBox11.TabStop = false;
            textBox11.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBox12
            // 
            textBox12.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox12.ForeColor = System.Drawing.SystemColors.WindowText;
            textBox12.Location = new System.Drawing.Point(91, 35);
            textBox12.MaximumSize = new System.Drawing.Size(251, 999);
            textBox12.Multiline = true;
            textBox12.Name = "textBox12";
            textBox12.ReadOnly = true;
            textBox12.Size = new System.Drawing.Size(251, 26);
            textBox12.TabIndex = 12;
            textBox12.TabStop = false;
            textBox12.Tag = "2nd TextBox";
            textBox12.Text = "la dee dah dee dah dee dah.  lala deedee dahh dahh deedee dahdah deedee dahdah. ";
            textBox12.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // textBox20
            // 
            textBox20.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox20.Location = new System.Drawing.Point(3, 67);
            textBox20.Name = "textBox20";
            textBox20.ReadOnly = true;
            textBox20.Size = new System.Drawing.Size(34, 13);
            textBox20.TabIndex = 3;
            textBox20.TabStop = false;
            textBox20.Text = "C";
            textBox20.Click += new System.EventHandler(this.packageCell_Click);
            // 
            // textBox21
            // 
            textBox21.BackColor = System.Drawing.SystemColors.Control;
            textBox21.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox21.Location = new System.Drawing.Point(43, 67);
            textBox21.Name = "textBox21";
            textBox21.ReadOnly = true;
            textBox21.Size = new System.Drawing.Size(42, 13);
            textBox21.TabIndex = 8;
            textBox21.TabStop = false;
            textBox21.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBox22
            // 
            textBox22.BackColor = System.Drawing.SystemColors.Control;
            textBox22.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox22.Location = new System.Drawing.Point(91, 67);
            textBox22.MaximumSize = new System.Drawing.Size(251, 999);
            textBox22.Multiline = true;
            textBox22.Name = "textBox22";
            textBox22.ReadOnly = true;
            textBox22.Size = new System.Drawing.Size(251, 13);
            textBox22.TabIndex = 13;
            textBox22.TabStop = false;
            textBox22.Text = "Just a little bit of text. And a little bit more. And......";
            textBox22.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // textBox30
            // 
            textBox30.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox30.Location = new System.Drawing.Point(3, 86);
            textBox30.Name = "textBox30";
            textBox30.ReadOnly = true;
            textBox30.Size = new System.Drawing.Size(34, 13);
            textBox30.TabIndex = 4;
            textBox30.TabStop = false;
            textBox30.Text = "D";
            textBox30.Click += new System.EventHandler(this.packageCell_Click);
            // 
            // textBox31
            // 
            textBox31.BackColor = System.Drawing.SystemColors.Control;
            textBox31.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox31.Location = new System.Drawing.Point(43, 86);
            textBox31.Name = "textBox31";
            textBox31.ReadOnly = true;
            textBox31.Size = new System.Drawing.Size(42, 13);
            textBox31.TabIndex = 9;
            textBox31.TabStop = false;
            textBox31.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBox32
            // 
            textBox32.BackColor = System.Drawing.SystemColors.Control;
            textBox32.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox32.Location = new System.Drawing.Point(91, 86);
            textBox32.MaximumSize = new System.Drawing.Size(251, 999);
            textBox32.Multiline = true;
            textBox32.Name = "textBox32";
            textBox32.ReadOnly = true;
            textBox32.Size = new System.Drawing.Size(251, 13);
            textBox32.TabIndex = 14;
            textBox32.TabStop = false;
            textBox32.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // button_CancelPackage
            // 
            this.button_CancelPackage.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.button_CancelPackage.Enabled = false;
            this.button_CancelPackage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_CancelPackage.Location = new System.Drawing.Point(211, 108);
            this.button_CancelPackage.Name = "button_CancelPackage";
            this.button_CancelPackage.Size = new System.Drawing.Size(56, 23);
            this.button_CancelPackage.TabIndex = 12;
            this.button_CancelPackage.TabStop = false;
            this.button_CancelPackage.Text = "Cancel";
            this.button_CancelPackage.UseVisualStyleBackColor = true;
            this.button_CancelPackage.Click += new System.EventHandler(this.button_CancelPackage_Click);
            // 
            // button_DeletePackage
            // 
            this.button_DeletePackage.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.button_DeletePackage.Enabled = false;
            this.button_DeletePackage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_DeletePackage.Location = new System.Drawing.Point(198, 19);
            this.button_DeletePackage.Name = "button_DeletePackage";
            this.button_DeletePackage.Size = new System.Drawing.Size(56, 23);
            this.button_DeletePackage.TabIndex = 11;
            this.button_DeletePackage.TabStop = false;
            this.button_DeletePackage.Text = "Delete";
            this.button_DeletePackage.UseVisualStyleBackColor = true;
            this.button_DeletePackage.Click += new System.EventHandler(this.button_DeletePackage_Click);
            // 
            // button_EditPackage
            // 
            this.button_EditPackage.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.button_EditPackage.Enabled = false;
            this.button_EditPackage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_EditPackage.Location = new System.Drawing.Point(126, 19);
            this.button_EditPackage.Name = "button_EditPackage";
            this.button_EditPackage.Size = new System.Drawing.Size(56, 23);
            this.button_EditPackage.TabIndex = 10;
            this.button_EditPackage.TabStop = false;
            this.button_EditPackage.Text = "Edit";
            this.button_EditPackage.UseVisualStyleBackColor = true;
            this.button_EditPackage.Click += new System.EventHandler(this.button_EditPackage_Click);
            // 
            // button_AddPackage
            // 
            this.button_AddPackage.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.button_AddPackage.Enabled = false;
            this.button_AddPackage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_AddPackage.Location = new System.Drawing.Point(54, 19);
            this.button_AddPackage.Name = "button_AddPackage";
            this.button_AddPackage.Size = new System.Drawing.Size(56, 23);
            this.button_AddPackage.TabIndex = 9;
            this.button_AddPackage.TabStop = false;
            this.button_AddPackage.Text = "Add";
            this.button_AddPackage.UseVisualStyleBackColor = true;
            this.button_AddPackage.Click += new System.EventHandler(this.button_AddPackage_Click);
            // 
            // label_PanelTitle
            // 
            this.label_PanelTitle.AutoSize = true;
            this.label_PanelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PanelTitle.Location = new System.Drawing.Point(31, 14);
            this.label_PanelTitle.Name = "label_PanelTitle";
            this.label_PanelTitle.Size = new System.Drawing.Size(110, 13);
            this.label_PanelTitle.TabIndex = 9;
            this.label_PanelTitle.Text = "Packages for Job ";
            // 
            // button_SaveAll
            // 
            this.button_SaveAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.button_SaveAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_SaveAll.Location = new System.Drawing.Point(102, 359);
            this.button_SaveAll.Name = "button_SaveAll";
            this.button_SaveAll.Size = new System.Drawing.Size(79, 23);
            this.button_SaveAll.TabIndex = 10;
            this.button_SaveAll.Text = "Save All";
            this.button_SaveAll.UseVisualStyleBackColor = true;
            this.button_SaveAll.Click += new System.EventHandler(this.button_SaveAll_Click);
            // 
            // button_CancelAll
            // 
            this.button_CancelAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.button_CancelAll.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_CancelAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_CancelAll.Location = new System.Drawing.Point(244, 359);
            this.button_CancelAll.Name = "button_CancelAll";
            this.button_CancelAll.Size = new System.Drawing.Size(79, 23);
            this.button_CancelAll.TabIndex = 10;
            this.button_CancelAll.Text = "Cancel All";
            this.button_CancelAll.UseVisualStyleBackColor = true;
            this.button_CancelAll.Click += new System.EventHandler(this.button_CancelAll_Click);
            // 
            // MaintainJobPackagesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CancelButton = this.button_CancelAll;
            this.ClientSize = new System.Drawing.Size(425, 399);
            this.Controls.Add(this.label_PanelTitle);
            this.Controls.Add(panel_PackageSet);
            this.Controls.Add(this.button_CancelAll);
            this.Controls.Add(this.button_SaveAll);
            this.MaximumSize = new System.Drawing.Size(441, 9999);
            this.MinimumSize = new System.Drawing.Size(441, 380);
            this.Name = "MaintainJobPackagesDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PicSure Maintain Packages";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PicSureMaintainPackagesDialog_FormClosing);
            panel_PackageSet.ResumeLayout(false);
            panel_PackageSet.PerformLayout();
            this.panel_Outside.ResumeLayout(false);
            this.panel_Outside.PerformLayout();
            this.panel_Middle.ResumeLayout(false);
            this.panel_Inside.ResumeLayout(false);
            this.panel_Inside.PerformLayout();
            this.tableLayoutPanel_Packages.ResumeLayout(false);
            this.tableLayoutPanel_Packages.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Controls created in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.Button button_SaveAll;
        private System.Windows.Forms.Button button_CancelPackage;
        private System.Windows.Forms.Button button_DeletePackage;
        private System.Windows.Forms.Button button_EditPackage;
        private System.Windows.Forms.Button button_AddPackage;
        /// <summary>
        /// Nesting: panel_Outside holds the column headers and panel_Middle; panel_Middle is the
        /// auto-scrolling viewport holding panel_Inside, which holds the table.
        /// </summary>
        private System.Windows.Forms.Panel panel_Outside;
        private System.Windows.Forms.Panel panel_Middle;
        private System.Windows.Forms.Panel panel_Inside;
        /// <summary>
        /// Three columns (code, price, description); rows are rebuilt at run time by
        /// displayPackages.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Packages;
        private System.Windows.Forms.Button button_CancelAll;
        private System.Windows.Forms.Button button_SavePackage;
        private System.Windows.Forms.RadioButton radioButton_CopyFromJob;
        private System.Windows.Forms.RadioButton radioButton_CopyFromSet;
        /// <summary>
        /// Lists jobs or package sets, headed by a prompt item, depending on the checked radio
        /// button.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBox_CopyPackageSet;
        private System.Windows.Forms.Button button_CopyPackages;
        private System.Windows.Forms.Label label_PanelTitle;
    }
}
