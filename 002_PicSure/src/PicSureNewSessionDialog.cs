/*
 * Collects job number, site name, contact name and date for a new photo session on a borderless
 * form, or resumes the session stored in PicSureConfigFile. Start trims and checks the entries,
 * writes all four values to PicSureConfigFile and sets DialogResult to Yes. Restart only goes
 * ahead when all three text boxes are blank and the stored session's date is today. Callers read
 * the chosen values through the four read-only properties once the result is Yes. Focus handlers
 * turn a field and its label blue while it has focus and purple after it loses it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace PicSure
{
	public class PicSureNewSessionDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label	labelSessionDate;
		private System.Windows.Forms.Label	labelSiteName;
		private System.Windows.Forms.TextBox textBoxSiteName;
		private System.Windows.Forms.Button buttonClear;
		private System.Windows.Forms.DateTimePicker selectorSessionDate;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonStart;
		private System.Windows.Forms.TextBox textBoxJobNumber;
		private System.Windows.Forms.TextBox textBoxContactName;
		private System.Windows.Forms.Label labelContactName;
		private System.Windows.Forms.Label labelErrorMessage;
		private System.Windows.Forms.Label labelDialogTitle;
		private System.Windows.Forms.Label labelJobNumber;
		private System.Windows.Forms.Button buttonRestart;
		/// <summary>
		/// Backing values for the public properties; they stay null until Start or Restart fills
		/// them, and a failed check can leave them partly set.
		/// </summary>
		private	string				sessionJobNumber;
		private	string				sessionSiteName;
		private	string				sessionContactName;
		private	string				sessionDateTime;
		/// <summary>
		/// Stays null here, so the Dispose check below skips it.
		/// </summary>
		private System.ComponentModel.Container components		= null;

		public	string	SessionJobNumber	{ get { return sessionJobNumber; } }
		public	string	SessionSiteName		{ get { return sessionSiteName; } }
		public	string	SessionContactName	{ get { return sessionContactName; } }
		public	string	SessionDateTime		{ get { return sessionDateTime; } }

		public PicSureNewSessionDialog( Form ownerForm ) 
		{
			InitializeComponent();

			// The logo is a shared instance, and a WinForms control has only one parent, so adding
			// it here takes it out of any other form's Controls.
			this.Controls.Add(PicSureCommon.PicSureSmallLogo);
			// Centres the logo across the form's width, 16 pixels from the top; with no border,
			// Width matches the client width of 576.
			PicSureCommon.PicSureSmallLogo.Location	= new Point( (Width  - PicSureCommon.PicSureSmallLogo.Width)/2, 16);
			PicSureCommon.PicSureSmallLogo.Visible	= true;
		}

		//==========================================================
		// CLASS METHODS
		//==========================================================

		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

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
			this.SuspendLayout();
			// 
			// labelDialogTitle
			// 
			this.labelDialogTitle.AutoSize = true;
			this.labelDialogTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelDialogTitle.ForeColor = System.Drawing.Color.Purple;
			this.labelDialogTitle.Location = new System.Drawing.Point(88, 88);
			this.labelDialogTitle.Name = "labelDialogTitle";
			this.labelDialogTitle.Size = new System.Drawing.Size(415, 31);
			this.labelDialogTitle.TabIndex = 1;
			this.labelDialogTitle.Text = "New Photo Session Data Entry";
			this.labelDialogTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelSessionDate
			// 
			this.labelSessionDate.AutoSize = true;
			this.labelSessionDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F);
			this.labelSessionDate.ForeColor = System.Drawing.Color.Purple;
			this.labelSessionDate.Location = new System.Drawing.Point(26, 307);
			this.labelSessionDate.Name = "labelSessionDate";
			this.labelSessionDate.Size = new System.Drawing.Size(148, 26);
			this.labelSessionDate.TabIndex = 8;
			this.labelSessionDate.Text = "Session Date:";
			this.labelSessionDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelSiteName
			// 
			this.labelSiteName.AutoSize = true;
			this.labelSiteName.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSiteName.ForeColor = System.Drawing.Color.Purple;
			this.labelSiteName.Location = new System.Drawing.Point(26, 200);
			this.labelSiteName.Name = "labelSiteName";
			this.labelSiteName.Size = new System.Drawing.Size(121, 26);
			this.labelSiteName.TabIndex = 4;
			this.labelSiteName.Text = "Site Name:";
			this.labelSiteName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxSiteName
			// 
			this.textBoxSiteName.AcceptsReturn = true;
			this.textBoxSiteName.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.textBoxSiteName.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxSiteName.Location = new System.Drawing.Point(183, 196);
			this.textBoxSiteName.MaxLength = 60;
			this.textBoxSiteName.Name = "textBoxSiteName";
			this.textBoxSiteName.Size = new System.Drawing.Size(368, 32);
			this.textBoxSiteName.TabIndex = 5;
			this.textBoxSiteName.Leave += new System.EventHandler(this.OnLeave_SiteName);
			this.textBoxSiteName.Enter += new System.EventHandler(this.OnEnter_SiteName);
			// 
			// selectorSessionDate
			// 
			this.selectorSessionDate.CalendarForeColor = System.Drawing.Color.Purple;
			this.selectorSessionDate.CalendarTitleBackColor = System.Drawing.Color.White;
			this.selectorSessionDate.CalendarTitleForeColor = System.Drawing.Color.Purple;
			this.selectorSessionDate.Checked = false;
			this.selectorSessionDate.CustomFormat = "MMMM dd, yyyy  dddd";
			this.selectorSessionDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.selectorSessionDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.selectorSessionDate.Location = new System.Drawing.Point(183, 300);
			this.selectorSessionDate.Name = "selectorSessionDate";
			this.selectorSessionDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.selectorSessionDate.Size = new System.Drawing.Size(377, 32);
			this.selectorSessionDate.TabIndex = 9;
			this.selectorSessionDate.Leave += new System.EventHandler(this.OnLeave_SessionDate);
			this.selectorSessionDate.Enter += new System.EventHandler(this.OnEnter_SessionDate);
			// 
			// buttonStart
			// 
			this.buttonStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonStart.ForeColor = System.Drawing.Color.Purple;
			this.buttonStart.Location = new System.Drawing.Point(104, 408);
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.Size = new System.Drawing.Size(96, 35);
			this.buttonStart.TabIndex = 11;
			this.buttonStart.Text = "Start";
			this.buttonStart.Click += new System.EventHandler(this.OnClick_Start);
			this.buttonStart.Leave += new System.EventHandler(this.OnLeave_Start);
			this.buttonStart.Enter += new System.EventHandler(this.OnEnter_Start);
			// 
			// buttonClear
			// 
			this.buttonClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonClear.ForeColor = System.Drawing.Color.Purple;
			this.buttonClear.Location = new System.Drawing.Point(240, 408);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.Size = new System.Drawing.Size(96, 35);
			this.buttonClear.TabIndex = 12;
			this.buttonClear.Text = "Clear";
			this.buttonClear.Click += new System.EventHandler(this.OnClick_Clear);
			this.buttonClear.Leave += new System.EventHandler(this.OnLeave_Clear);
			this.buttonClear.Enter += new System.EventHandler(this.OnEnter_Clear);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonCancel.ForeColor = System.Drawing.Color.Purple;
			this.buttonCancel.Location = new System.Drawing.Point(376, 408);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(96, 35);
			this.buttonCancel.TabIndex = 13;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.OnClick_Cancel);
			this.buttonCancel.Leave += new System.EventHandler(this.OnLeave_Cancel);
			this.buttonCancel.Enter += new System.EventHandler(this.OnEnter_Cancel);
			// 
			// textBoxJobNumber
			// 
			this.textBoxJobNumber.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.textBoxJobNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxJobNumber.Location = new System.Drawing.Point(183, 144);
			this.textBoxJobNumber.MaxLength = 12;
			this.textBoxJobNumber.Name = "textBoxJobNumber";
			this.textBoxJobNumber.Size = new System.Drawing.Size(180, 32);
			this.textBoxJobNumber.TabIndex = 3;
			this.textBoxJobNumber.Leave += new System.EventHandler(this.OnLeave_JobNumber);
			this.textBoxJobNumber.Enter += new System.EventHandler(this.OnEnter_JobNumber);
			// 
			// labelJobNumber
			// 
			this.labelJobNumber.AutoSize = true;
			this.labelJobNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelJobNumber.ForeColor = System.Drawing.Color.Purple;
			this.labelJobNumber.Location = new System.Drawing.Point(26, 148);
			this.labelJobNumber.Name = "labelJobNumber";
			this.labelJobNumber.Size = new System.Drawing.Size(137, 26);
			this.labelJobNumber.TabIndex = 2;
			this.labelJobNumber.Text = "Job Number:";
			// 
			// textBoxContactName
			// 
			this.textBoxContactName.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxContactName.ForeColor = System.Drawing.Color.Purple;
			this.textBoxContactName.Location = new System.Drawing.Point(183, 248);
			this.textBoxContactName.MaxLength = 45;
			this.textBoxContactName.Name = "textBoxContactName";
			this.textBoxContactName.Size = new System.Drawing.Size(368, 32);
			this.textBoxContactName.TabIndex = 7;
			this.textBoxContactName.Leave += new System.EventHandler(this.OnLeave_ContactName);
			this.textBoxContactName.Enter += new System.EventHandler(this.OnEnter_ContactName);
			// 
			// labelContactName
			// 
			this.labelContactName.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelContactName.ForeColor = System.Drawing.Color.Purple;
			this.labelContactName.Location = new System.Drawing.Point(26, 253);
			this.labelContactName.Name = "labelContactName";
			this.labelContactName.Size = new System.Drawing.Size(155, 23);
			this.labelContactName.TabIndex = 6;
			this.labelContactName.Text = "Contact Name:";
			// 
			// labelErrorMessage
			// 
			this.labelErrorMessage.AutoSize = true;
			this.labelErrorMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelErrorMessage.ForeColor = System.Drawing.Color.Red;
			this.labelErrorMessage.Location = new System.Drawing.Point(206, 352);
			this.labelErrorMessage.Name = "labelErrorMessage";
			this.labelErrorMessage.Size = new System.Drawing.Size(0, 29);
			this.labelErrorMessage.TabIndex = 15;
			// 
			// buttonRestart
			// 
			this.buttonRestart.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonRestart.ForeColor = System.Drawing.Color.Purple;
			this.buttonRestart.Location = new System.Drawing.Point(133, 466);
			this.buttonRestart.Name = "buttonRestart";
			this.buttonRestart.Size = new System.Drawing.Size(310, 35);
			this.buttonRestart.TabIndex = 14;
			this.buttonRestart.Text = "Continue Previous Session";
			this.buttonRestart.UseVisualStyleBackColor = false;
			this.buttonRestart.Click += new System.EventHandler(this.OnClick_Restart);
			this.buttonRestart.Leave += new System.EventHandler(this.OnLeave_Restart);
			this.buttonRestart.Enter += new System.EventHandler(this.OnEnter_Restart);
			// 
			// PicSureNewSessionDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.LightSeaGreen;
			this.ClientSize = new System.Drawing.Size(576, 512);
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

		#endregion

		//==========================================================
		// CLASS METHODS
		//==========================================================

		private	void SessionOpenForm_Load( object sender, System.EventArgs e )
		{
		}

		private void OnEnter_JobNumber(object sender, System.EventArgs e)
		{
			labelJobNumber.ForeColor    = System.Drawing.Color.Blue;
			textBoxJobNumber.ForeColor	= System.Drawing.Color.Blue;
		}

		private void OnLeave_JobNumber(object sender, System.EventArgs e)
		{
			labelJobNumber.ForeColor	= System.Drawing.Color.Purple;
			textBoxJobNumber.ForeColor	= System.Drawing.Color.Purple;
		}

		private void OnEnter_SiteName(object sender, System.EventArgs e)
		{
			labelSiteName.ForeColor		= System.Drawing.Color.Blue;
			textBoxSiteName.ForeColor	= System.Drawing.Color.Blue;
		}

		private void OnLeave_SiteName(object sender, System.EventArgs e)
		{
			labelSiteName.ForeColor		= System.Drawing.Color.Purple;
			textBoxSiteName.ForeColor	= System.Drawing.Color.Purple;
		}

		private void OnEnter_ContactName(object sender, System.EventArgs e)
		{
			labelContactName.ForeColor	  = System.Drawing.Color.Blue;
			textBoxContactName.ForeColor  = System.Drawing.Color.Blue;
		}

		private void OnLeave_ContactName(object sender, System.EventArgs e)
		{
			labelContactName.ForeColor	  = System.Drawing.Color.Purple;
			textBoxContactName.ForeColor  = System.Drawing.Color.Purple;
		}

		private void OnEnter_SessionDate(object sender, System.EventArgs e)
		{
			labelSessionDate.ForeColor        = System.Drawing.Color.Blue;
			selectorSessionDate.CalendarForeColor = System.Drawing.Color.Blue;
		}

		private void OnLeave_SessionDate(object sender, System.EventArgs e)
		{
			labelSessionDate.ForeColor		  = System.Drawing.Color.Purple;
			selectorSessionDate.CalendarForeColor = System.Drawing.Color.Purple;
		}

		private void OnEnter_Start(object sender, System.EventArgs e)
		{
			buttonStart.ForeColor	= System.Drawing.Color.Blue;
		}

		private void OnLeave_Start(object sender, System.EventArgs e)
		{
			buttonStart.ForeColor	= System.Drawing.Color.Purple;
		}

		private void OnClick_Start(object sender, System.EventArgs e)
		{
			sessionJobNumber		= textBoxJobNumber.Text.Trim();
			sessionSiteName			= textBoxSiteName.Text.Trim();
			sessionContactName		= textBoxContactName.Text.Trim();
			// Written in this exact invariant format so that OnClick_Restart can read it back with
			// ParseExact; changing one pattern without the other breaks resuming.
			sessionDateTime			= selectorSessionDate.Value.ToString("MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture);

			// Job number is checked before site name, so only the first missing field is reported;
			// contact name may be empty.
			if	( sessionJobNumber == "" )
			{
				SetErrorMessage( "Job number is a required field" );
				return;
			}
			else if ( sessionSiteName == "" )
			{
				SetErrorMessage( "Site Name is a required field" );
				return;
			}

			// The stored session is overwritten only after both required fields pass, so a failed
			// Start leaves the previous session resumable.
			PicSureConfigFile.SessionJobNumber	   = sessionJobNumber;
			PicSureConfigFile.SessionSiteName      = sessionSiteName;
			PicSureConfigFile.SessionContactName   = sessionContactName;
			PicSureConfigFile.SessionDateTime      = sessionDateTime;
			// Under ShowDialog, setting DialogResult closes the dialog and returns this value to
			// the caller.
			DialogResult						   = DialogResult.Yes;
			return;
		}

		private void OnEnter_Clear(object sender, System.EventArgs e)
		{
			buttonClear.ForeColor	= System.Drawing.Color.Blue;
		}

		private void OnLeave_Clear(object sender, System.EventArgs e)
		{
			buttonClear.ForeColor	= System.Drawing.Color.Purple;
		}

		private void OnClick_Clear(object sender, System.EventArgs e)
		{
			textBoxJobNumber.ResetText();
			textBoxSiteName.ResetText();
			textBoxContactName.ResetText();
			selectorSessionDate.ResetText();
		}

		private void OnEnter_Cancel(object sender, System.EventArgs e)
		{
			buttonCancel.ForeColor	= System.Drawing.Color.Blue;
		}

		private void OnLeave_Cancel(object sender, System.EventArgs e)
		{
			buttonCancel.ForeColor	= System.Drawing.Color.Purple;
		}

		private void OnClick_Cancel(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void OnEnter_Restart(object sender, System.EventArgs e)
		{
			buttonRestart.ForeColor	= System.Drawing.Color.Blue;
		}

		private void OnLeave_Restart(object sender, System.EventArgs e)
		{
			buttonRestart.ForeColor	= System.Drawing.Color.Purple;
		}

		private void OnClick_Restart(object sender, System.EventArgs e)
		{
			// The non-short-circuit | evaluates all three checks; any non-blank text box blocks
			// resuming, and the date picker is not checked.
			if	( (textBoxJobNumber.Text.Trim() != "") |
				  (textBoxSiteName.Text.Trim()    != "") |
				  (textBoxContactName.Text.Trim() != "") )
			{
				SetErrorMessage( "Job entries must be cleared to continue job" );
				return;
			}

			// A missing stored job number, or a stored date that is not today, is folded into null
			// so one error path handles both.
			sessionJobNumber	= PicSureConfigFile.SessionJobNumber;
			sessionDateTime     = PicSureConfigFile.SessionDateTime;
			if	( sessionJobNumber != null )
			{
				// Only the date part is compared, so a session stored at any time of day counts if
				// it is today; the stored text must match the pattern written in OnClick_Start or
				// ParseExact throws.
				DateTime sessionDate	= DateTime.ParseExact( sessionDateTime, "MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture ).Date;
				if	( !sessionDate.Equals( DateTime.Today ) )
				{
					sessionJobNumber	= null;
				}
			}

			if	( sessionJobNumber == null )
			{
				SetErrorMessage( "No previous job to continue" );
				return;
			}

			// Site and contact are copied only after the job passes the today check, and nothing
			// is written back to PicSureConfigFile.
			sessionSiteName		 = PicSureConfigFile.SessionSiteName;
			sessionContactName	 = PicSureConfigFile.SessionContactName;
			DialogResult = DialogResult.Yes;
		}

		//==========================================================
		// win32 specific event overrides
		//==========================================================

		protected override void OnKeyDown( KeyEventArgs e )
		{
			// KeyPreview lets the form see this key first; marking Alt+F4 as handled stops it from
			// closing the dialog, leaving the buttons as the way out.
			if ( e.KeyData == (Keys.F4 | Keys.Alt) )
			{
				e.Handled	= true;
			}

			return;
		}

		private void SetErrorMessage( string errorMessage )
		{
			labelErrorMessage.Text		 = errorMessage;
			// Centres the message using the width the auto-sizing label takes after the new text
			// is set; with a 576-wide form and a 300-wide label, Left becomes 138.
			labelErrorMessage.Left		 = (Width-labelErrorMessage.Width)/2;
		}
	}
}
