/*
 * Shows a borderless modal form asking for a job number and an optional photo or card id to
 * reprint. A caller may preset JobNumber and IdNumber, then calls ShowDialog with the field to
 * focus and any error text. The key handler closes it on valid Enter or on Escape, and the trimmed
 * values are read back from the properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PicSure
{
	public class PicSureReprintDialog : Form
	{
		public enum Fields { JobNumber, IdNumber }
		private Fields focusField;
		#region designer generated

		private Label labelJobNumber;
		private TextBox textBoxJobNumber;
		private Label labelIdNumber;
		private TextBox textBoxIdNumber;
		private Label labelErrorMessage;
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			labelJobNumber = new Label();
			textBoxJobNumber = new TextBox();
			labelIdNumber = new Label();
			textBoxIdNumber = new TextBox();
			labelErrorMessage = new Label();
			SuspendLayout();
			// labelJobNumber
			labelJobNumber.AutoSize = true;
			labelJobNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			labelJobNumber.ForeColor = Color.FromArgb(0, 192, 192);
			labelJobNumber.Location = new Point(155, 125);
			labelJobNumber.Name = "labelJobNumber";
			labelJobNumber.Size = new Size(276, 26);
			labelJobNumber.TabIndex = 0;
			labelJobNumber.Text = "Enter job number to reprint:";
			// textBoxJobNumber
			textBoxJobNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			textBoxJobNumber.Location = new Point(200, 170);
			textBoxJobNumber.MaxLength = 12;
			textBoxJobNumber.Name = "textBoxJobNumber";
			textBoxJobNumber.Size = new Size(180, 32);
			textBoxJobNumber.TabIndex = 1;
			// labelIdNumber
			labelIdNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			labelIdNumber.ForeColor = Color.FromArgb(0, 192, 192);
			labelIdNumber.Location = new Point(102, 242);
			labelIdNumber.Name = "labelIdNumber";
			labelIdNumber.Size = new Size(392, 50);
			labelIdNumber.TabIndex = 2;
			labelIdNumber.Text = "Enter photo id or camera card number \r\nto reprint, or leave blank to reprint all:";
			// textBoxIdNumber
			textBoxIdNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			textBoxIdNumber.Location = new Point(200, 312);
			textBoxIdNumber.MaxLength = 12;
			textBoxIdNumber.Name = "textBoxIdNumber";
			textBoxIdNumber.Size = new Size(180, 32);
			textBoxIdNumber.TabIndex = 3;
			// labelErrorMessage
			labelErrorMessage.AutoSize = true;
			labelErrorMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			labelErrorMessage.ForeColor = Color.Red;
			labelErrorMessage.Location = new Point(119, 398);
			labelErrorMessage.Name = "labelErrorMessage";
			labelErrorMessage.Size = new Size(0, 29);
			labelErrorMessage.TabIndex = 4;
			// PicSureReprintDialog
			AutoScaleBaseSize = new Size(5, 13);
			BackColor = Color.Blue;
			ClientSize = new Size(588, 462);
			Controls.Add(labelJobNumber);
			Controls.Add(textBoxJobNumber);
			Controls.Add(labelIdNumber);
			Controls.Add(textBoxIdNumber);
			Controls.Add(labelErrorMessage);
			FormBorderStyle = FormBorderStyle.None;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "PicSureReprintDialog";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Load += PicSureReprintDialog_Load;
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion designer generated

		private string jobNumber = string.Empty;
		private string idNumber = string.Empty;
		public string JobNumber
		{
			get { return jobNumber; }
			// The setters also write into the text boxes, so they work only after the constructor
			// has run InitializeComponent.
			set { jobNumber = value; textBoxJobNumber.Text = value; }
		}

		public string IdNumber
		{
			get { return idNumber; }
			set { idNumber = value; textBoxIdNumber.Text = value; }
		}

		#region override events

		public PicSureReprintDialog()
		{
			InitializeComponent();
			// The logo is one shared PictureBox, so adding it here reparents it from whichever
			// form held it before.
			Controls.Add(PicSureCommon.PicSureSmallLogo);
			// Centred horizontally: with the 588-wide client and no border, a 188-wide logo lands
			// at (588 - 188) / 2 = 200.
			PicSureCommon.PicSureSmallLogo.Location = new Point((Width - PicSureCommon.PicSureSmallLogo.Width)/2, 20);
			PicSureCommon.PicSureSmallLogo.Visible = true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			bool errorFound = false;
			switch(e.KeyData)
			{
				// KeyPreview lets the form see Enter before the text boxes. On an error
				// DialogResult stays unset, so the dialog stays open with the message shown.
				case Keys.Enter :	jobNumber = textBoxJobNumber.Text.Trim();	// canonical copy
									idNumber = textBoxIdNumber.Text.Trim();	// canonical copy
									if(jobNumber == "")
									{	errorFound = true;
										SetErrorMessage("Enter job number or press Escape to cancel");
									}
									else if(idNumber.Length > 20)
									{	errorFound = true;
										SetErrorMessage("Id cannot exceed 20 characters");
									}
									if(!errorFound)	// happy ending
										DialogResult = DialogResult.Yes;
									textBoxJobNumber.Select(99, 0);	// select eol on jobnumber field- in case llooking things over
									break;
				// Escape also returns Yes, so callers must treat an empty JobNumber as cancel
				// rather than test the result.
				case Keys.Escape :	jobNumber = string.Empty;	// an empty job number means cancel
									DialogResult = DialogResult.Yes;
									break;
				case (Keys.F4 | Keys.Alt) :			e.Handled = true; break;	// PicSure might have more than one form running but...
			}
		}
		#endregion override events

		#region Message Box

		public void ShowDialog(Fields focusField, string errorMessage)
		{
			this.focusField = focusField;
			SetFocusField(focusField);
			SetErrorMessage(errorMessage);
			ShowDialog(PicSureForm.Ref);
		}

		private void SetFocusField(Fields focusField)
		{
			textBoxJobNumber.Select();
			switch(focusField)
			{
				case Fields.JobNumber :	textBoxJobNumber.Select();
										textBoxJobNumber.Select(99, 0);
										break;
				case Fields.IdNumber :	textBoxIdNumber.Select();
										textBoxIdNumber.Select(99, 0);
										break;
			}
		}

		private void SetErrorMessage(string errorMessage)
		{
			labelErrorMessage.Text = errorMessage;
			labelErrorMessage.Left = (Width - labelErrorMessage.Width)/2;
		}

		#endregion Message Box

		#region Design Help
		private void PicSureReprintDialog_Load(object sender, EventArgs e)
		{
		}
		#endregion Design Help
	}
}
