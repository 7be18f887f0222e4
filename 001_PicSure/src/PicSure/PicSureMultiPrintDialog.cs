/*
 * Asks for a number of copies to print in a borderless modal dialog that is driven from the
 * keyboard. Up and Down parse the text box, step the count and clamp it to 0..numCopiesMax. Return
 * checks the typed value and closes with DialogResult Yes when it is in range. Escape closes with
 * Yes and a count of 0. Errors appear in a red label centered on the form, and the caller reads
 * NumCopies after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace PicSure
{
	public class PicSureMultiPrintDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Upper bound for both the Up/Down clamp and the Return check; the text box MaxLength of 2
		/// already limits typed entries to two characters.
		/// </summary>
		const short numCopiesMax = 50;
		private System.Windows.Forms.TextBox textBoxNumberCopies;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.Label labelErrorMessage;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Holds the last parsed or stepped count, which NumCopies exposes to the caller; Escape
		/// sets it to 0.
		/// </summary>
		private short numCopies = 0;

		public short NumCopies
		{
			get { return numCopies; }
		}

		public PicSureMultiPrintDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The logo is the shared control from PicSureCommon; adding it here moves it onto this
			// dialog, centered by the form width at y 20.
			this.Controls.Add(PicSureCommon.PicSureSmallLogo);
			PicSureCommon.PicSureSmallLogo.Location = new System.Drawing.Point((this.Width - PicSureCommon.PicSureSmallLogo.Width) / 2, 20);
			PicSureCommon.PicSureSmallLogo.Visible = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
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
			this.labelDescription.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(192)), ((System.Byte)(192)));
			this.labelDescription.Location = new System.Drawing.Point(119, 125);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(315, 26);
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
			this.labelErrorMessage.Size = new System.Drawing.Size(0, 29);
			this.labelErrorMessage.TabIndex = 3;
			// 
			// PicSureMultiPrintDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Blue;
			this.ClientSize = new System.Drawing.Size(550, 320);
			this.Controls.Add(this.labelErrorMessage);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.textBoxNumberCopies);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PicSureMultiPrintDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.PicSureMultiPrintDialog_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		//// Handle a keypress event  ////
		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyData)
			{
				case Keys.Up:
				case Keys.Down:
				{
					//// Increment or decrement numCopies and display the new value ////
					try
					{
						// The text is reparsed on each press, so typed edits count. For example,
						// "50" with Up becomes 51 and is clamped back to 50, and "0" with Down
						// becomes -1 and is clamped to 0. Text that is not a valid short throws
						// and goes to the catch.
						numCopies = System.Convert.ToInt16(textBoxNumberCopies.Text);
						this.labelErrorMessage.Text = "";
						if (e.KeyData == Keys.Up)
							numCopies++;
						else
							numCopies--;
						if (numCopies > numCopiesMax)
							numCopies = numCopiesMax;
						if (numCopies < 0)
							numCopies = 0;
						textBoxNumberCopies.Text = numCopies.ToString();
						e.Handled = true;
					}
					catch
					{
						// Show an error message and do nothing
						SetErrorMessage("Non-numeric entry rejected");
					}
					// Select() returns focus to the box, and Select(99, 0) puts the caret at the
					// end of the short text.
					this.textBoxNumberCopies.Select();
					this.textBoxNumberCopies.Select(99 , 0);
					break;
				}

				case Keys.Return:
				{
					//// Check the numCopies value, close the window and tell the caller if its okay; otherwise show an error ////
					if (textBoxNumberCopies.Text.Trim() == "")
						numCopies = 0;
					else
					{
						try
						{
							// A negative value or a value over 50 leaves the dialog open with an
							// error. Over 50 also writes 50 back into the box, so a second Return
							// accepts it.
							numCopies = System.Convert.ToInt16(textBoxNumberCopies.Text);
							if (numCopies < 0)
								SetErrorMessage("Copies cannot be less than 0");
							else if (numCopies <= numCopiesMax)
								this.DialogResult = DialogResult.Yes;
							else
							{
								SetErrorMessage("Copies cannot exceed " + numCopiesMax.ToString());
								textBoxNumberCopies.Text = numCopiesMax.ToString();
							}
						}
						catch
						{
							// Show an error message and do nothing
							SetErrorMessage("Non-numeric entry rejected");
						}
					}
					this.textBoxNumberCopies.Select(99 , 0);
					break;
				}

				case Keys.Escape:
				{
					//// User wants to exit ////
					numCopies = 0;
					// Escape also reports Yes, so callers tell cancel from accept only by a
					// NumCopies of 0.
					this.DialogResult = DialogResult.Yes;
					break;
				}

				// SCR #741 -- if user presses Alt-F4, eat it
				case (Keys.F4 | Keys.Alt):
				{
					e.Handled = true;
					break;
				}
			}		
		}

		//// Show the error message item if applicable and center it on the form ////
		private void SetErrorMessage(string errorMessage)
		{
			this.labelErrorMessage.Text = errorMessage;
			// Centering uses the label's AutoSize width after the new text is set.
			this.labelErrorMessage.Left = (this.Width - this.labelErrorMessage.Width) / 2;
		}

		private void PicSureMultiPrintDialog_Load(object sender, System.EventArgs e)
		{
		
		}
	}
}
