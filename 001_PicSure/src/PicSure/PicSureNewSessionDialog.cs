/*
 * Collects a job number, site name, optional contact name and date for a new photo session, or
 * resumes the last saved session if it started today. Start trims the fields, formats the date
 * and, once job number and site name are present, copies all four values into the shared
 * CapSureConfig settings and sets DialogResult to Yes. Continue Previous Session reads those same
 * CapSureConfig values back, so it can only resume what Start saved. Focus handlers turn a field
 * orange while it has focus and cyan after, and problems show in a centred red label.
 */
namespace CapSure
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class PicSureNewSessionDialog : Form
    {
        /// <summary>
        /// Start fills these before it validates, so they hold trimmed text even when it then
        /// reports an error; Restart overwrites them from CapSureConfig. Callers should read them
        /// only after DialogResult is Yes.
        /// </summary>
        private string                           sessionJobNumber;
        private string                           sessionSiteName;
        private string                           sessionContactName;
        private string                           sessionDateTime;

        /// <summary>
        /// Read-only views of the session fields. They stay null until Start or Restart assigns
        /// them.
        /// </summary>
        public string                            SessionJobNumber { get { return sessionJobNumber; } }
        public string                            SessionSiteName { get { return sessionSiteName; } }
        public string                            SessionContactName { get { return sessionContactName; } }
        public string                            SessionDateTime { get { return sessionDateTime; } }

        private Label                            labelSessionDate;

        private Label                            labelSiteName;
        private TextBox                          textBoxSiteName;

        private Button                           buttonClear;
        private DateTimePicker                   selectorSessionDate;
        private Button                           buttonCancel;
        private Button                           buttonStart;
        private TextBox                          textBoxJobNumber;
        private TextBox                          textBoxContactName;
        private Label                            labelContactName;
        private Label                            labelErrorMessage;

        /// <summary>
        /// Stays null here, so Dispose has no container to release.
        /// </summary>
        private Container                        components = null;
        private Label                           labelDialogTitle;
        private Label                           labelJobNumber;
        private Button                          buttonRestart;
        private Label                           CapsureIDlabel;

        /// <summary>
        /// Places the shared logo control on this form, centred horizontally and 16 pixels from the
        /// top. With no border, Width equals the 576-pixel client width, so a 200-pixel logo lands
        /// at x = (576 - 200) / 2 = 188. A control has one parent at a time, so adding the shared
        /// logo here takes it off any form that held it before.
        /// </summary>
        public PicSureNewSessionDialog(Form ownerForm)
        {
            InitializeComponent();
            Controls.Add(PicSureCommon.PicSureSmallLogo);
            PicSureCommon.PicSureSmallLogo.Location = new Point((Width - PicSureCommon.PicSureSmallLogo.Width) / 2,16);
            PicSureCommon.PicSureSmallLogo.Visible = true;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the layout. Job numbers are forced to upper case and capped at 12 characters,
        /// site names at 60 and contact names at 45. The header strips leading zeros from
        /// CapSureConfig.CapSureId, so "0042" shows as "CapSure System: 42". KeyPreview lets the
        /// form's OnKeyDown see keys before the focused control.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelDialogTitle = new System.Windows.Forms.Label();
            this.labelSessionDate = new System.Windows.Forms.Label();
            this.labelSiteName = new System.Windows.Forms.Label();
            this.textBoxSiteName = new System.Windows.Forms.TextBox();
            this.selectorSessionDate = new System.Windows.Forms.DateTimePicker();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxJobNumber = new System.Windows.Forms.TextBox();
            this.labelJobNumber = new System.Windows.Forms.Label();
            this.textBoxContactName = new System.Windows.Forms.TextBox();
            this.labelContactName = new System.Windows.Forms.Label();
            this.labelErrorMessage = new System.Windows.Forms.Label();
            this.buttonRestart = new System.Windows.Forms.Button();
            this.CapsureIDlabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelDialogTitle
            // 
            this.labelDialogTitle.AutoSize = true;
            this.labelDialogTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDialogTitle.ForeColor = System.Drawing.Color.Cyan;
            this.labelDialogTitle.Location = new System.Drawing.Point(82, 64);
            this.labelDialogTitle.Name = "labelDialogTitle";
            this.labelDialogTitle.Size = new System.Drawing.Size(415, 31);
            this.labelDialogTitle.TabIndex = 1;
            this.labelDialogTitle.Text = "New Photo Session Data Entry";
            this.labelDialogTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelDialogTitle.Click += new System.EventHandler(this.labelDialogTitle_Click);
            // 
            // labelSessionDate
            // 
            this.labelSessionDate.AutoSize = true;
            this.labelSessionDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F);
            this.labelSessionDate.ForeColor = System.Drawing.Color.Cyan;
            this.labelSessionDate.Location = new System.Drawing.Point(26, 307);
            this.labelSessionDate.Name = "labelSessionDate";
            this.labelSessionDate.Size = new System.Drawing.Size(148, 26);
            this.labelSessionDate.TabIndex = 8;
            this.labelSessionDate.Text = "Session Date:";
            this.labelSessionDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelSessionDate.Click += new System.EventHandler(this.labelSessionDate_Click);
            // 
            // labelSiteName
            // 
            this.labelSiteName.AutoSize = true;
            this.labelSiteName.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSiteName.ForeColor = System.Drawing.Color.Cyan;
            this.labelSiteName.Location = new System.Drawing.Point(26, 200);
            this.labelSiteName.Name = "labelSiteName";
            this.labelSiteName.Size = new System.Drawing.Size(121, 26);
            this.labelSiteName.TabIndex = 4;
            this.labelSiteName.Text = "Site Name:";
            this.labelSiteName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelSiteName.Click += new System.EventHandler(this.labelSiteName_Click);
            // 
            // textBoxSiteName
            // 
            this.textBoxSiteName.AcceptsReturn = true;
            this.textBoxSiteName.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.textBoxSiteName.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxSiteName.Location = new System.Drawing.Point(183, 196);
            this.textBoxSiteName.MaxLength = 60;
            this.textBoxSiteName.Name = "textBoxSiteName";
            this.textBoxSiteName.Size = new System.Drawing.Size(368, 32);
            this.textBoxSiteName.TabIndex = 5;
            this.textBoxSiteName.Enter += new System.EventHandler(this.OnEnter_SiteName);
            this.textBoxSiteName.Leave += new System.EventHandler(this.OnLeave_SiteName);
            // 
            // selectorSessionDate
            // 
            this.selectorSessionDate.CalendarForeColor = System.Drawing.Color.Purple;
            this.selectorSessionDate.CalendarTitleBackColor = System.Drawing.Color.White;
            this.selectorSessionDate.CalendarTitleForeColor = System.Drawing.Color.Purple;
            this.selectorSessionDate.Checked = false;
            this.selectorSessionDate.CustomFormat = "MMMM dd, yyyy  dddd";
            this.selectorSessionDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selectorSessionDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.selectorSessionDate.Location = new System.Drawing.Point(183, 300);
            this.selectorSessionDate.Name = "selectorSessionDate";
            this.selectorSessionDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.selectorSessionDate.Size = new System.Drawing.Size(377, 32);
            this.selectorSessionDate.TabIndex = 9;
            this.selectorSessionDate.Enter += new System.EventHandler(this.OnEnter_SessionDate);
            this.selectorSessionDate.Leave += new System.EventHandler(this.OnLeave_SessionDate);
            // 
            // buttonStart
            // 
            this.buttonStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonStart.ForeColor = System.Drawing.Color.Cyan;
            this.buttonStart.Location = new System.Drawing.Point(104, 408);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(96, 35);
            this.buttonStart.TabIndex = 11;
            this.buttonStart.Text = "Start";
            this.buttonStart.Click += new System.EventHandler(this.OnClick_Start);
            this.buttonStart.Enter += new System.EventHandler(this.OnEnter_Start);
            this.buttonStart.Leave += new System.EventHandler(this.OnLeave_Start);
            // 
            // buttonClear
            // 
            this.buttonClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonClear.ForeColor = System.Drawing.Color.Cyan;
            this.buttonClear.Location = new System.Drawing.Point(240, 408);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(96, 35);
            this.buttonClear.TabIndex = 12;
            this.buttonClear.Text = "Clear";
            this.buttonClear.Click += new System.EventHandler(this.OnClick_Clear);
            this.buttonClear.Enter += new System.EventHandler(this.OnEnter_Clear);
            this.buttonClear.Leave += new System.EventHandler(this.OnLeave_Clear);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.ForeColor = System.Drawing.Color.Cyan;
            this.buttonCancel.Location = new System.Drawing.Point(376, 408);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(96, 35);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.OnClick_Cancel);
            this.buttonCancel.Enter += new System.EventHandler(this.OnEnter_Cancel);
            this.buttonCancel.Leave += new System.EventHandler(this.OnLeave_Cancel);
            // 
            // textBoxJobNumber
            // 
            this.textBoxJobNumber.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBoxJobNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxJobNumber.Location = new System.Drawing.Point(183, 144);
            this.textBoxJobNumber.MaxLength = 12;
            this.textBoxJobNumber.Name = "textBoxJobNumber";
            this.textBoxJobNumber.Size = new System.Drawing.Size(180, 32);
            this.textBoxJobNumber.TabIndex = 3;
            this.textBoxJobNumber.TextChanged += new System.EventHandler(this.textBoxJobNumber_TextChanged);
            this.textBoxJobNumber.Enter += new System.EventHandler(this.OnEnter_JobNumber);
            this.textBoxJobNumber.Leave += new System.EventHandler(this.OnLeave_JobNumber);
            // 
            // labelJobNumber
            // 
            this.labelJobNumber.AutoSize = true;
            this.labelJobNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelJobNumber.ForeColor = System.Drawing.Color.Cyan;
            this.labelJobNumber.Location = new System.Drawing.Point(26, 148);
            this.labelJobNumber.Name = "labelJobNumber";
            this.labelJobNumber.Size = new System.Drawing.Size(137, 26);
            this.labelJobNumber.TabIndex = 2;
            this.labelJobNumber.Text = "Job Number:";
            this.labelJobNumber.Click += new System.EventHandler(this.labelJobNumber_Click);
            // 
            // textBoxContactName
            // 
            this.textBoxContactName.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxContactName.ForeColor = System.Drawing.Color.Purple;
            this.textBoxContactName.Location = new System.Drawing.Point(183, 248);
            this.textBoxContactName.MaxLength = 45;
            this.textBoxContactName.Name = "textBoxContactName";
            this.textBoxContactName.Size = new System.Drawing.Size(368, 32);
            this.textBoxContactName.TabIndex = 7;
            this.textBoxContactName.Enter += new System.EventHandler(this.OnEnter_ContactName);
            this.textBoxContactName.Leave += new System.EventHandler(this.OnLeave_ContactName);
            // 
            // labelContactName
            // 
            this.labelContactName.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelContactName.ForeColor = System.Drawing.Color.Cyan;
            this.labelContactName.Location = new System.Drawing.Point(26, 253);
            this.labelContactName.Name = "labelContactName";
            this.labelContactName.Size = new System.Drawing.Size(155, 23);
            this.labelContactName.TabIndex = 6;
            this.labelContactName.Text = "Contact Name:";
            this.labelContactName.Click += new System.EventHandler(this.labelContactName_Click);
            // 
            // labelErrorMessage
            // 
            this.labelErrorMessage.AutoSize = true;
            this.labelErrorMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelErrorMessage.ForeColor = System.Drawing.Color.Red;
            this.labelErrorMessage.Location = new System.Drawing.Point(206, 352);
            this.labelErrorMessage.Name = "labelErrorMessage";
            this.labelErrorMessage.Size = new System.Drawing.Size(0, 29);
            this.labelErrorMessage.TabIndex = 15;
            // 
            // buttonRestart
            // 
            this.buttonRestart.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonRestart.ForeColor = System.Drawing.Color.Cyan;
            this.buttonRestart.Location = new System.Drawing.Point(133, 466);
            this.buttonRestart.Name = "buttonRestart";
            this.buttonRestart.Size = new System.Drawing.Size(310, 35);
            this.buttonRestart.TabIndex = 14;
            this.buttonRestart.Text = "Continue Previous Session";
            this.buttonRestart.UseVisualStyleBackColor = false;
            this.buttonRestart.Click += new System.EventHandler(this.OnClick_Restart);
            this.buttonRestart.Enter += new System.EventHandler(this.OnEnter_Restart);
            this.buttonRestart.Leave += new System.EventHandler(this.OnLeave_Restart);
            // 
            // CapsureIDlabel
            // 
            this.CapsureIDlabel.AutoSize = true;
            this.CapsureIDlabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CapsureIDlabel.ForeColor = System.Drawing.Color.Cyan;
            this.CapsureIDlabel.Location = new System.Drawing.Point(105, 104);
            this.CapsureIDlabel.Name = "Capsure ID";
            this.CapsureIDlabel.Size = new System.Drawing.Size(291, 37);
            this.CapsureIDlabel.TabIndex = 16;
            this.CapsureIDlabel.Text = string.Format("CapSure System: {0}",CapSureConfig.CapSureId.TrimStart(new Char[]{'0'}));
            this.CapsureIDlabel.Click += new System.EventHandler(this.CapsureIDlabel_Click);
            // 
            // PicSureNewSessionDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Blue;
            this.ClientSize = new System.Drawing.Size(576, 512);
            this.Controls.Add(this.CapsureIDlabel);
            this.Controls.Add(this.buttonRestart);
            this.Controls.Add(this.labelErrorMessage);
            this.Controls.Add(this.labelContactName);
            this.Controls.Add(this.textBoxContactName);
            this.Controls.Add(this.labelJobNumber);
            this.Controls.Add(this.selectorSessionDate);
            this.Controls.Add(this.labelSiteName);
            this.Controls.Add(this.labelSessionDate);
            this.Controls.Add(this.labelDialogTitle);
            this.Controls.Add(this.textBoxJobNumber);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.textBoxSiteName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "PicSureNewSessionDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.SessionOpenForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void SessionOpenForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each Enter/Leave pair below uses the same colours: DarkOrange while the control has
        /// focus, Cyan once focus moves on.
        /// </summary>
        private void OnEnter_JobNumber(object sender, EventArgs e)
        {
            labelJobNumber.ForeColor    = Color.DarkOrange;
            textBoxJobNumber.ForeColor  = Color.DarkOrange;
        }

        private void OnLeave_JobNumber(object sender, EventArgs e)
        {
            labelJobNumber.ForeColor    = Color.Cyan;
            textBoxJobNumber.ForeColor  = Color.Cyan;
        }

        private void OnEnter_SiteName(object sender, EventArgs e)
        {
            labelSiteName.ForeColor     = Color.DarkOrange;
            textBoxSiteName.ForeColor   = Color.DarkOrange;
        }

        private void OnLeave_SiteName(object sender, EventArgs e)
        {
            labelSiteName.ForeColor     = Color.Cyan;
            textBoxSiteName.ForeColor   = Color.Cyan;
        }

        private void OnEnter_ContactName(object sender, EventArgs e)
        {
            labelContactName.ForeColor      = Color.DarkOrange;
            textBoxContactName.ForeColor    = Color.DarkOrange;
        }

        private void OnLeave_ContactName(object sender, EventArgs e)
        {
            labelContactName.ForeColor      = Color.Cyan;
            textBoxContactName.ForeColor    = Color.Cyan;
        }

        /// <summary>
        /// For the date picker, only the drop-down calendar's text colour changes, together with
        /// its label.
        /// </summary>
        private void OnEnter_SessionDate(object sender, EventArgs e)
        {
            labelSessionDate.ForeColor                  = Color.DarkOrange;
            selectorSessionDate.CalendarForeColor       = Color.DarkOrange;
        }

        private void OnLeave_SessionDate(object sender, EventArgs e)
        {
            labelSessionDate.ForeColor                  = Color.Cyan;
            selectorSessionDate.CalendarForeColor       = Color.Cyan;
        }

        private void OnEnter_Start(object sender, EventArgs e)
        {
            buttonStart.ForeColor   = Color.DarkOrange;
        }

        private void OnLeave_Start(object sender, EventArgs e)
        {
            buttonStart.ForeColor   = Color.Cyan;
        }

        /// <summary>
        /// Stores trimmed values and the formatted date in the fields first, then validates. Only a
        /// successful pass writes them to CapSureConfig.
        /// </summary>
        private void OnClick_Start(object sender, EventArgs e)
        {
            sessionJobNumber        = textBoxJobNumber.Text.Trim();
            sessionSiteName         = textBoxSiteName.Text.Trim();
            sessionContactName      = textBoxContactName.Text.Trim();
            // The date is stored with minutes, whatever the culture; the resume path depends on
            // this exact format to parse it back.
            sessionDateTime         = selectorSessionDate.Value.ToString("MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture);
            // Checks run in order, so only the first missing field is reported. The contact name
            // may stay blank.
            if (sessionJobNumber == "")         SetErrorMessage("Job number is a required field");
            else if (sessionSiteName == "")     SetErrorMessage("Site Name is a required field");
            else
            {
                // Saving here is what lets a later Continue Previous Session restore this session.
                CapSureConfig.SessionJobNumber          = sessionJobNumber;
                CapSureConfig.SessionSiteName           = sessionSiteName;
                CapSureConfig.SessionContactName        = sessionContactName;
                CapSureConfig.SessionDateTime           = sessionDateTime;
                DialogResult = DialogResult.Yes;
            }
        }

        private void OnEnter_Clear(object sender, EventArgs e)
        {
            buttonClear.ForeColor   = Color.DarkOrange;
        }

        private void OnLeave_Clear(object sender, EventArgs e)
        {
            buttonClear.ForeColor   = Color.Cyan;
        }

        /// <summary>
        /// Empties the entry controls but leaves any error text on screen until the next message
        /// replaces it.
        /// </summary>
        private void OnClick_Clear(object sender, EventArgs e)
        {
            textBoxJobNumber.ResetText();
            textBoxSiteName.ResetText();
            textBoxContactName.ResetText();
            selectorSessionDate.ResetText();
        }

        private void OnEnter_Cancel(object sender, EventArgs e)
        {
            buttonCancel.ForeColor  = Color.DarkOrange;
        }

        private void OnLeave_Cancel(object sender, EventArgs e)
        {
            buttonCancel.ForeColor  = Color.Cyan;
        }

        /// <summary>
        /// Leaves CapSureConfig and the session fields as they were.
        /// </summary>
        private void OnClick_Cancel(object sender, EventArgs e)
        {
            DialogResult    = DialogResult.Cancel;
        }

        private void OnEnter_Restart(object sender, EventArgs e)
        {
            buttonRestart.ForeColor   = Color.DarkOrange;
        }

        private void OnLeave_Restart(object sender, EventArgs e)
        {
            buttonRestart.ForeColor   = Color.Cyan;
        }

        /// <summary>
        /// Resumes only from a blank form. This stops typed entries from being silently replaced by
        /// the saved session.
        /// </summary>
        private void OnClick_Restart(object sender, EventArgs e)
        {
            if (textBoxJobNumber.Text.Trim()    != "" |
                textBoxSiteName.Text.Trim()     != "" |
                textBoxContactName.Text.Trim()  != "")  SetErrorMessage("Job entries must be cleared to continue job");
            else
            {
                // A null saved job number means no session has been stored yet.
                sessionJobNumber                        = CapSureConfig.SessionJobNumber;
                sessionDateTime                         = CapSureConfig.SessionDateTime;
                if (sessionJobNumber != null)
                {
                    // The saved value was written by Start as "MM/dd/yyyy HH:mm" and is parsed
                    // in that format, whatever the culture.
                    DateTime started                    = DateTime.ParseExact(sessionDateTime, "MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture).Date;
                    // Compares calendar days only. A session started yesterday at 23:50 counts as
                    // no previous job today.
                    if (!started.Equals(DateTime.Today))
                        sessionJobNumber                = null;
                }
                if (sessionJobNumber == null)           SetErrorMessage("No previous job to continue");
                else
                {
                    // Site and contact names are copied only after the date check passes, so a
                    // stale session fills in nothing but the job number and date.
                    sessionSiteName                     = CapSureConfig.SessionSiteName;
                    sessionContactName                  = CapSureConfig.SessionContactName;
                    DialogResult                        = DialogResult.Yes;
                }
            }
        }

        /// <summary>
        /// Marks Alt+F4 as handled. Every other key is left unhandled.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if(e.KeyData == (Keys.F4 | Keys.Alt))
                e.Handled = true;
        }

        /// <summary>
        /// The error label auto-sizes, so its Width already matches the new text when it is
        /// centred. A 300-pixel message on the 576-pixel form gets Left = (576 - 300) / 2 = 138.
        /// </summary>
        private void SetErrorMessage(string errorMessage)
        {
            labelErrorMessage.Text = errorMessage;
            labelErrorMessage.Left = (Width - labelErrorMessage.Width) / 2;
        }

        private void textBoxJobNumber_TextChanged(object sender, EventArgs e)
        {
           
        }

        private void labelJobNumber_Click(object sender, EventArgs e)
        {

        }

        private void labelDialogTitle_Click(object sender, EventArgs e)
        {

        }

        private void labelSiteName_Click(object sender, EventArgs e)
        {

        }

        private void labelContactName_Click(object sender, EventArgs e)
        {

        }

        private void labelSessionDate_Click(object sender, EventArgs e)
        {

        }

        private void CapsureIDlabel_Click(object sender, EventArgs e)
        {

        }
    }
}
