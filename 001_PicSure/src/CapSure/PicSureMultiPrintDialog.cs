/*
 * Asks for a number of copies from 0 to 50 in a borderless modal dialog, driven entirely from the
 * keyboard. OnKeyDown steps the value with Up and Down and validates it on Enter. Escape returns
 * with zero copies. Both Enter and Escape close with DialogResult.Yes, so callers read NumCopies
 * afterward to learn what was chosen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;


namespace CapSure
{
	/// <summary>
	/// Summary description for PicSureMultiPrintDialog.
	/// </summary>
	public class PicSureMultiPrintDialog : Form
	{
		/// <summary>
		/// Upper bound for copies; the text box allows two characters, so values up to 99 can be
		/// typed and are rejected on Enter.
		/// </summary>
		private const Int16 numCopiesMax = 50;
		private short numCopies;

		public short NumCopies
		{
			get
			{
				return numCopies;
			}
		}

		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.TextBox textBoxNumberCopies;
		private System.Windows.Forms.Label labelErrorMessage;

		private System.ComponentModel.IContainer components;

		public PicSureMultiPrintDialog()
		{
			InitializeComponent();
			this.Controls.Add(PicSureCommon.PicSureSmallLogo);
			// Runs after InitializeComponent so Width already reflects the 550-wide client area;
			// the shared logo is taken from any other parent.
			PicSureCommon.PicSureSmallLogo.Location = new Point((this.Width - PicSureCommon.PicSureSmallLogo.Width) / 2, 20);
			PicSureCommon.PicSureSmallLogo.Visible = true;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.textBoxNumberCopies = new System.Windows.Forms.TextBox();
			this.labelDescription = new System.Windows.Forms.Label();
			this.labelErrorMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// textBoxNumberCopies
			// 
			this.textBoxNumberCopies.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxNumberCopies.Location = new System.Drawing.Point(251, 180);
			this.textBoxNumberCopies.MaxLength = 2;
			this.textBoxNumberCopies.Name = "textBoxNumberCopies";
			this.textBoxNumberCopies.Size = new System.Drawing.Size(48, 38);
			this.textBoxNumberCopies.TabIndex = 0;
			this.textBoxNumberCopies.Text = "0";
			this.textBoxNumberCopies.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// labelDescription
			// 
			this.labelDescription.AutoSize = true;
			this.labelDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelDescription.ForeColor = System.Drawing.Color.Purple;
			this.labelDescription.Location = new System.Drawing.Point(119, 125);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(313, 25);
			this.labelDescription.TabIndex = 1;
			this.labelDescription.Text = "Enter number of copies to print:";
			// 
			// labelErrorMessage
			// 
			this.labelErrorMessage.AutoSize = true;
			this.labelErrorMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelErrorMessage.ForeColor = System.Drawing.Color.Red;
			this.labelErrorMessage.Location = new System.Drawing.Point(119, 256);
			this.labelErrorMessage.Name = "labelErrorMessage";
			this.labelErrorMessage.Size = new System.Drawing.Size(0, 25);
			this.labelErrorMessage.TabIndex = 3;
			// 
			// PicSureMultiPrintDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.LightSeaGreen;
			this.ClientSize = new System.Drawing.Size(550, 320);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelErrorMessage,
				this.labelDescription,
				this.textBoxNumberCopies});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PicSureMultiPrintDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.PicSureMultiPrintDialog_Load);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyData)
			{
				case Keys.Up:
				case Keys.Down:
					try
					{
						// Convert.ToInt16 throws on empty or non-numeric text; the catch then
						// leaves numCopies at its previous value and the key unhandled.
						numCopies = Convert.ToInt16(textBoxNumberCopies.Text);
						labelErrorMessage.Text = "";
						if (e.KeyData == Keys.Up)
							numCopies++;
						else
							numCopies--;
						// Clamps to 0..50: Up at 50 stays 50, Down at 0 stays 0.
						if(numCopies > numCopiesMax)
							numCopies = numCopiesMax;
						if(numCopies < 0)
							numCopies = 0;
						textBoxNumberCopies.Text = numCopies.ToString();
						e.Handled = true;
					}
					catch
					{
						SetErrorMessage("Non-numeric entry rejected");
					}
					textBoxNumberCopies.Select();
					// A start past the end of the text puts the caret after the last digit.
					textBoxNumberCopies.Select(99, 0);
					break;
				case Keys.Return:
					if(textBoxNumberCopies.Text.Trim() == "")
					{
						numCopies = 0;
					}
					else
					{
						try
						{
							numCopies = Convert.ToInt16(textBoxNumberCopies.Text);
							if(numCopies < 0)
							{
								SetErrorMessage("Copies cannot be less than 0");
							}
							else if(numCopies <= numCopiesMax)
							{
								DialogResult = DialogResult.Yes;
							}
							else
							{
								SetErrorMessage("Copies cannot exceed " + numCopiesMax.ToString());
								// For example "75" shows the error, resets the text to 50 and
								// leaves the dialog open for another Enter.
								textBoxNumberCopies.Text = numCopiesMax.ToString();
							}
						}
						catch
						{
							SetErrorMessage("Non-numeric entry rejected");
						}
					}
					textBoxNumberCopies.Select(99, 0);
					break;
				case Keys.Escape:
					// Escape is reported as Yes with zero copies, not as a cancel result.
					numCopies = 0;
					DialogResult = DialogResult.Yes;
					break;
				case (Keys.F4|Keys.Alt):
					e.Handled = true;
					break;
			}
		}

		private void SetErrorMessage(string errorMessage)
		{
			labelErrorMessage.Text = errorMessage;
			// Recenters horizontally after the text change, relying on the label's AutoSize width.
			labelErrorMessage.Left = (this.Width - labelErrorMessage.Width) / 2;
		}

		private void PicSureMultiPrintDialog_Load(object sender, System.EventArgs e)
		{
		
		}
	}
}
