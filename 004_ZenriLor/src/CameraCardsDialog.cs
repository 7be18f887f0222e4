/*
 * Collects the options for printing camera cards: a job, a sort order, a page-break field, and
 * whether to print all pages, a page range or chosen groups. The constructor fills the job list
 * from active jobs and applies the stored sort and page-break defaults. Changing the sort rebuilds
 * the page-break choices from that sort's fields. The range options stay disabled until a job is
 * picked, and group mode locks sort and page break and loads the job's groups. Print validates the
 * input, stores the results in the exposed fields, saves the defaults and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PicSureDataObjects;
using ZenriLor.Controls;

namespace ZenriLor {
    internal class CameraCardsDialog : Form {
        /// <summary>
        /// Group names of the selected job, in the order they were added to the checked combo box,
        /// so an item's index is its position here.
        /// </summary>
        private List<string> groupArr = new List<string>();
        /// <summary>
        /// Names of the checked groups, collected by Print in group mode and read by the caller
        /// through GroupSelection.
        /// </summary>
        private List<string> groupSelection = new List<string>();
        internal List<string> GroupSelection {
            get { return groupSelection; }
        }

        /// <summary>
        /// Set only for the page-range option, as {from, to} with 1 &lt;= from &lt;= to.
        /// </summary>
        internal int[] Selection;
        /// <summary>
        /// Looked up again on every change of the job text; null when the lookup finds nothing.
        /// </summary>
        internal Job SelectedJob;
        /// <summary>
        /// The part of the chosen entry before " (", set by Print.
        /// </summary>
        internal string JobNumber;
        private string priorGroupJob;
        private int priorGroupSelection;

        /// <summary>
        /// One of "all", "selectPages" or "byGroup", set by Print from the checked radio button.
        /// </summary>
        private string printOption;
        internal string PrintOption {
            get { return printOption; }
        }

        private System.ComponentModel.IContainer components = null;
        private ComboBox comboBox_Sort;
        private Label label2;
        private ComboBox comboBox_PageBreak;
        private Label label3;
        private Button button_Print;
        private Button button_Cancel;
        private Label label1;
        private RadioButton radioButton_AllPages;
        private RadioButton radioButton_SelectGroups;
        private ComboBox comboBox_JobNumber;
        private CheckedComboBox checkedComboBox1;
        private RadioButton radioButton_SelectPages;
        private Label label4;
        private TextBox textBox_SelectPagesTo;
        private TextBox textBox_SelectPagesFrom;
        internal CameraCardsDialog() : this("Print Camera Cards") { }
        internal CameraCardsDialog(string captionText) {
            InitializeComponent();

            Text = captionText;

            // Each entry is the job number, a space and the client name in parentheses, for
            // example "1234 (Name)"; Print and the text handler split on this format to get the
            // number back.
            List<string> allJobs = new List<string>();
            // A single Client is reused: Get is called with each job's client key before its Name
            // is read.
            Client control = new Client();
            foreach (Job job in PicSureDatabase.GetJobsActive()) {
                control.Get(job.ClientKey);
                allJobs.Add(job.JobNumber + " (" + control.Name + ")");
            }

            // The job combo box's index handler enables these once a job is selected.
            radioButton_AllPages.Enabled = false;
            radioButton_SelectPages.Enabled = false;
            radioButton_SelectGroups.Enabled = false;
            comboBox_JobNumber.Items.AddRange(allJobs.ToArray());

            // "Default" selects the first sort. The sort must be set before the page break,
            // because changing the sort rebuilds the page-break list and resets it to "None" when
            // the old value is not offered.
            if (!PicSureDatabase.GetConfigSettings().CameraCardSortDefault.Equals("Default")) {
                comboBox_Sort.SelectedItem = PicSureDatabase.GetConfigSettings().CameraCardSortDefault;
            } else {
                comboBox_Sort.SelectedIndex = 0;
            }
            if (!PicSureDatabase.GetConfigSettings().CameraCardNewPageDefault.Equals("Default")) {
                comboBox_PageBreak.SelectedItem = PicSureDatabase.GetConfigSettings().CameraCardNewPageDefault;
            }
        }

        /// <summary>
        /// The chosen sort's fields in order, for example "Grade, Group, Student" gives Grade,
        /// Group and Student.
        /// </summary>
        internal string[] SortFieldSelections {
            get {
                return comboBox_SortFields();
            }
        }

        /// <summary>
        /// The chosen page-break field, or "None".
        /// </summary>
        internal string BreakFieldSelection {
            get {
                return (string)comboBox_PageBreak.SelectedItem;
            }
        }

        /// <summary>
        /// Offers "None" first, then the new sort's fields in alphabetical order without "Student",
        /// so a page can only break on a field the cards are sorted by; "Group, Grade, Student"
        /// gives None, Grade, Group. The earlier choice is kept if it is still offered.
        /// </summary>
        private void comboBox_PrintCameraCardsSort_SelectedIndexChanged(object sender, EventArgs e) {
            string previousPageBreak = (string)comboBox_PageBreak.SelectedItem;

            comboBox_PageBreak.Items.Clear();
            comboBox_PageBreak.Items.Add("None");
            foreach (string printCameraCardsSelectedItem in comboBox_SortFields().OrderBy(x => x)) {
                if (printCameraCardsSelectedItem != "Student") {
                    comboBox_PageBreak.Items.Add(printCameraCardsSelectedItem);
                }
            }

            if (previousPageBreak != null && comboBox_PageBreak.Items.Contains(previousPageBreak)) {
                comboBox_PageBreak.SelectedItem = previousPageBreak;
            } else {
                comboBox_PageBreak.SelectedItem = "None";
            }
        }

        /// <summary>
        /// A sort must already be selected, because ToString is called on SelectedItem.
        /// </summary>
        private string[] comboBox_SortFields() {
            string name = comboBox_Sort.SelectedItem.ToString();
            return name.Split(new string[] { ", " }, StringSplitOptions.None);
        }

        private void CameraCardsDialog_Load(object sender, EventArgs e) {
            // StartPosition is Manual, so this location is used. The cast requires the owner to be
            // a ZenriLorForm.
            Location = ((ZenriLorForm)Owner).ClientLocation;
        }

        /// <summary>
        /// Each invalid case shows a message and returns without setting DialogResult, so the
        /// dialog stays open for correction.
        /// </summary>
        private void button_Print_Click(object sender, EventArgs e) {

            if (comboBox_JobNumber.Text == "") {
                MessageBox.Show(this, "Job number not specified.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                comboBox_JobNumber.Focus();
            }
            else {
                // The job box is a drop-down list, so non-empty text is one of the built entries,
                // all of which contain " (".
                int iLgth = comboBox_JobNumber.Text.IndexOf(" (");
                JobNumber = comboBox_JobNumber.Text.Remove(iLgth);

                // The radio buttons are exclusive, so group mode is the case left when neither of
                // the other two is checked.
                printOption = radioButton_AllPages.Checked ? "all" : (radioButton_SelectPages.Checked ? "selectPages" : "byGroup");

                textBox_SelectPagesFrom.Text = textBox_SelectPagesFrom.Text.Trim();
                textBox_SelectPagesTo.Text = textBox_SelectPagesTo.Text.Trim();
                if (radioButton_SelectPages.Checked) {
                    // A blank upper bound means a single page: "5" to "" becomes 5 to 5.
                    if (textBox_SelectPagesTo.Text == "")
                        textBox_SelectPagesTo.Text = textBox_SelectPagesFrom.Text;
                    int from;
                    // Pages start at 1 and a reversed range is rejected: 3 to 2 fails, 3 to 3
                    // passes.
                    if (!int.TryParse(textBox_SelectPagesFrom.Text, out from) || from < 1) {
                        textBox_SelectPagesFrom.Select();
                        MessageBox.Show("Selected page range is invalid.");
                        return;
                    }
                    int to;
                    if (!int.TryParse(textBox_SelectPagesTo.Text, out to) || to < from) {
                        textBox_SelectPagesTo.Select();
                        MessageBox.Show("Selected page range is invalid.");
                        return;
                    }
                    Selection = new int[] { from, to };
                }
                if (radioButton_SelectGroups.Checked) {
                    // The checked items are CCBoxItem objects whose Name is the group name taken
                    // from groupArr.
                    CheckedListBox.CheckedItemCollection checkedItems = checkedComboBox1.CheckedItems;
                    IEnumerable<CCBoxItem> checkedItemsCast = checkedItems.Cast<CCBoxItem>();
                    foreach (var item in checkedItemsCast)
                        groupSelection.Add(item.Name);

                    if (groupSelection.Count == 0) {
                        MessageBox.Show("No group selected.");
                        checkedComboBox1.Focus();
                        return;
                    }
                }

                // Stores the current choices as the defaults that the constructor applies next
                // time.
                PicSureDatabase.UpdateCCDefaults(comboBox_Sort.SelectedItem.ToString(), comboBox_PageBreak.SelectedItem.ToString());

                ZenriLorForm.Self.beforeListBoxComplete[4] = true;
                // Setting DialogResult closes the modal dialog.
                DialogResult = DialogResult.OK;
            }
        }

        private void button_Cancel_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
        }

        private void PicSureCameraCardsDialog_Activated(object sender, EventArgs e) {
        }

        private void radioButton_AllPages_CheckedChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// The range boxes are editable only while the page-range option is checked.
        /// </summary>
        private void radioButton_SelectPages_CheckedChanged(object sender, EventArgs e) {
            textBox_SelectPagesTo.Enabled = radioButton_SelectPages.Checked;
            textBox_SelectPagesFrom.Enabled = radioButton_SelectPages.Checked;
        }

        private void radioButton_SelectGroups_CheckedChanged(object sender, EventArgs e) {

            // Group mode forces sort index 2, "Group, Student". That change rebuilds the
            // page-break list as None, Group, so index 1 is "Group". Both boxes are then locked,
            // but only once a job has been chosen.
            checkedComboBox1.Enabled = radioButton_SelectGroups.Checked;
            if (checkedComboBox1.Enabled) {
                if (!String.IsNullOrEmpty(comboBox_JobNumber.Text)) {
                    comboBox_Sort.SelectedIndex = 2;
                    comboBox_Sort.Enabled = false;
                    comboBox_PageBreak.SelectedIndex = 1;
                    comboBox_PageBreak.Enabled = false;
                    showGroupNames();
                }
            } else {
                // The count j is read first because it shrinks as items are unchecked; each pass
                // unchecks whatever is now first in CheckedIndices, so every check is cleared.
                int i = 0;
                int j = checkedComboBox1.CheckedItems.Count;
                while (i < j) {
                    checkedComboBox1.SetItemCheckState(checkedComboBox1.CheckedIndices[0], CheckState.Unchecked);
                    i++;
                }
                comboBox_Sort.Enabled = true;
                comboBox_PageBreak.Enabled = true;
            }
        }

        private void comboBox_JobNumber_SelectedIndexChanged(object sender, EventArgs e) {
            // An index of -1 means nothing is selected.
            if (comboBox_JobNumber.SelectedIndex != -1) {
                radioButton_AllPages.Enabled = true;
                radioButton_SelectPages.Enabled = true;
                radioButton_SelectGroups.Enabled = true;
            }
        }

        private void comboBox_PageBreak_SelectedIndexChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// Reloads the checked combo box with the groups of SelectedJob, so it relies on the text
        /// handler having found that job; clearing the items drops any earlier checks.
        /// </summary>
        private void showGroupNames() {
            if (priorGroupJob != SelectedJob.JobNumber) priorGroupSelection = 0;
            groupArr = PicSureDatabase.GetJobGroups(PicSureDatabase.GetJob(SelectedJob.JobNumber));

            checkedComboBox1.Items.Clear();
            for (int i = 0; i < groupArr.Count; i++) {
                CCBoxItem item = new CCBoxItem(groupArr[i], i);
                checkedComboBox1.Items.Add(item);
            }

            checkedComboBox1.MaxDropDownItems = 10;
            checkedComboBox1.DisplayMember = "Name";
            checkedComboBox1.ValueSeparator = ", ";
            var all = checkedComboBox1.Items.Cast<CCBoxItem>().ToList();
        }
        private void comboBox_SelectGroups_SelectedIndexChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// Runs on every text change. It looks up the job from the text before the first space, so
        /// "1234 (Name)" gives "1234", and refreshes the groups when group mode is on. Empty text
        /// shows a warning instead.
        /// </summary>
        private void comboBox_JobNumber_TextChanged(object sender, EventArgs e) {
            string jobNumber = comboBox_JobNumber.Text.Trim();
            if (jobNumber == "") {
                comboBox_JobNumber.Select();
                MessageBox.Show(this, "Job number not specified.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            } else {
                int idx = jobNumber.IndexOf(' ');
                // If there is no space, the whole trimmed text is looked up.
                if (idx > 0)
                    jobNumber = comboBox_JobNumber.Text.Substring(0, idx);
                SelectedJob = PicSureDatabase.GetJob(jobNumber);
                if (SelectedJob == null) {
                    MessageBox.Show(string.Format("Job {0} not found.", jobNumber));
                } else if (radioButton_SelectGroups.Checked)
                    showGroupNames();
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and wires the controls. The sort list order matters, because group mode selects
        /// index 2 and a "Default" setting selects index 0.
        /// </summary>
        private void InitializeComponent() {
            this.comboBox_Sort = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox_PageBreak = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.button_Print = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButton_AllPages = new System.Windows.Forms.RadioButton();
            this.radioButton_SelectGroups = new System.Windows.Forms.RadioButton();
            this.comboBox_JobNumber = new System.Windows.Forms.ComboBox();
            this.checkedComboBox1 = new global::ZenriLor.Controls.CheckedComboBox();
            this.radioButton_SelectPages = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox_SelectPagesTo = new System.Windows.Forms.TextBox();
            this.textBox_SelectPagesFrom = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // comboBox_Sort
            this.comboBox_Sort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Sort.Items.AddRange(new object[] {
            "Student",
            "Grade, Student",
            "Group, Student",
            "Grade, Group, Student",
            "Group, Grade, Student"});
            this.comboBox_Sort.Location = new System.Drawing.Point(164, 85);
            this.comboBox_Sort.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.comboBox_Sort.Name = "comboBox_Sort";
            this.comboBox_Sort.Size = new System.Drawing.Size(204, 28);
            this.comboBox_Sort.TabIndex = 3;
            this.comboBox_Sort.SelectedIndexChanged += new System.EventHandler(this.comboBox_PrintCameraCardsSort_SelectedIndexChanged);
            // label2
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(34, 89);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "Sort";
            // comboBox_PageBreak
            this.comboBox_PageBreak.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_PageBreak.FormattingEnabled = true;
            this.comboBox_PageBreak.Items.AddRange(new object[] {
            "None",
            "Group"});
            this.comboBox_PageBreak.Location = new System.Drawing.Point(164, 134);
            this.comboBox_PageBreak.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.comboBox_PageBreak.Name = "comboBox_PageBreak";
            this.comboBox_PageBreak.Size = new System.Drawing.Size(126, 28);
            this.comboBox_PageBreak.TabIndex = 5;
            this.comboBox_PageBreak.SelectedIndexChanged += new System.EventHandler(this.comboBox_PageBreak_SelectedIndexChanged);
            // label3
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(34, 138);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(117, 20);
            this.label3.TabIndex = 4;
            this.label3.Text = "New page on";
            // button_Print
            this.button_Print.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Print.Location = new System.Drawing.Point(114, 355);
            this.button_Print.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.button_Print.Name = "button_Print";
            this.button_Print.Size = new System.Drawing.Size(90, 35);
            this.button_Print.TabIndex = 13;
            this.button_Print.Text = "Print";
            this.button_Print.UseVisualStyleBackColor = true;
            this.button_Print.Click += new System.EventHandler(this.button_Print_Click);
            // button_Cancel
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Cancel.Location = new System.Drawing.Point(249, 355);
            this.button_Cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(90, 35);
            this.button_Cancel.TabIndex = 14;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // label1
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(34, 40);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Job Number";
            // radioButton_AllPages
            this.radioButton_AllPages.AutoSize = true;
            this.radioButton_AllPages.Checked = true;
            this.radioButton_AllPages.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButton_AllPages.Location = new System.Drawing.Point(39, 194);
            this.radioButton_AllPages.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButton_AllPages.Name = "radioButton_AllPages";
            this.radioButton_AllPages.Size = new System.Drawing.Size(112, 24);
            this.radioButton_AllPages.TabIndex = 6;
            this.radioButton_AllPages.TabStop = true;
            this.radioButton_AllPages.Text = "All pages";
            this.radioButton_AllPages.UseVisualStyleBackColor = true;
            // radioButton_SelectGroups
            this.radioButton_SelectGroups.AutoSize = true;
            this.radioButton_SelectGroups.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButton_SelectGroups.Location = new System.Drawing.Point(39, 292);
            this.radioButton_SelectGroups.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButton_SelectGroups.Name = "radioButton_SelectGroups";
            this.radioButton_SelectGroups.Size = new System.Drawing.Size(164, 24);
            this.radioButton_SelectGroups.TabIndex = 11;
            this.radioButton_SelectGroups.Text = "Select group(s)";
            this.radioButton_SelectGroups.UseVisualStyleBackColor = true;
            this.radioButton_SelectGroups.CheckedChanged += new System.EventHandler(this.radioButton_SelectGroups_CheckedChanged);
            // comboBox_JobNumber
            this.comboBox_JobNumber.BackColor = System.Drawing.Color.White;
            this.comboBox_JobNumber.DropDownHeight = 250;
            this.comboBox_JobNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_JobNumber.FormattingEnabled = true;
            this.comboBox_JobNumber.IntegralHeight = false;
            this.comboBox_JobNumber.Location = new System.Drawing.Point(164, 35);
            this.comboBox_JobNumber.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.comboBox_JobNumber.Name = "comboBox_JobNumber";
            this.comboBox_JobNumber.Size = new System.Drawing.Size(276, 28);
            this.comboBox_JobNumber.TabIndex = 1;
            this.comboBox_JobNumber.SelectedIndexChanged += new System.EventHandler(this.comboBox_JobNumber_SelectedIndexChanged);
            this.comboBox_JobNumber.TextChanged += new System.EventHandler(this.comboBox_JobNumber_TextChanged);
            // checkedComboBox1
            this.checkedComboBox1.CheckOnClick = true;
            this.checkedComboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.checkedComboBox1.DropDownHeight = 1;
            this.checkedComboBox1.Enabled = false;
            this.checkedComboBox1.FormattingEnabled = true;
            this.checkedComboBox1.IntegralHeight = false;
            this.checkedComboBox1.Location = new System.Drawing.Point(216, 292);
            this.checkedComboBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkedComboBox1.Name = "checkedComboBox1";
            this.checkedComboBox1.Size = new System.Drawing.Size(224, 27);
            this.checkedComboBox1.TabIndex = 15;
            this.checkedComboBox1.ValueSeparator = ", ";
            // radioButton_SelectPages
            this.radioButton_SelectPages.AutoSize = true;
            this.radioButton_SelectPages.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButton_SelectPages.Location = new System.Drawing.Point(39, 243);
            this.radioButton_SelectPages.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButton_SelectPages.Name = "radioButton_SelectPages";
            this.radioButton_SelectPages.Size = new System.Drawing.Size(157, 24);
            this.radioButton_SelectPages.TabIndex = 7;
            this.radioButton_SelectPages.Text = "Select page(s)";
            this.radioButton_SelectPages.UseVisualStyleBackColor = true;
            this.radioButton_SelectPages.CheckedChanged += new System.EventHandler(this.radioButton_SelectPages_CheckedChanged);
            // label4
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(315, 245);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(25, 20);
            this.label4.TabIndex = 9;
            this.label4.Text = "to";
            // textBox_SelectPagesTo
            this.textBox_SelectPagesTo.Enabled = false;
            this.textBox_SelectPagesTo.Location = new System.Drawing.Point(357, 240);
            this.textBox_SelectPagesTo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textBox_SelectPagesTo.Name = "textBox_SelectPagesTo";
            this.textBox_SelectPagesTo.Size = new System.Drawing.Size(82, 26);
            this.textBox_SelectPagesTo.TabIndex = 10;
            // textBox_SelectPagesFrom
            this.textBox_SelectPagesFrom.Enabled = false;
            this.textBox_SelectPagesFrom.Location = new System.Drawing.Point(216, 240);
            this.textBox_SelectPagesFrom.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textBox_SelectPagesFrom.Name = "textBox_SelectPagesFrom";
            this.textBox_SelectPagesFrom.Size = new System.Drawing.Size(82, 26);
            this.textBox_SelectPagesFrom.TabIndex = 8;
            // CameraCardsDialog
            this.AcceptButton = this.button_Print;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(484, 426);
            this.ControlBox = false;
            this.Controls.Add(this.checkedComboBox1);
            this.Controls.Add(this.comboBox_JobNumber);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBox_SelectPagesTo);
            this.Controls.Add(this.textBox_SelectPagesFrom);
            this.Controls.Add(this.radioButton_SelectGroups);
            this.Controls.Add(this.radioButton_SelectPages);
            this.Controls.Add(this.radioButton_AllPages);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_Print);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBox_PageBreak);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBox_Sort);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Location = new System.Drawing.Point(150, 150);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CameraCardsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Print Camera Cards";
            this.Activated += new System.EventHandler(this.PicSureCameraCardsDialog_Activated);
            this.Load += new System.EventHandler(this.CameraCardsDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
