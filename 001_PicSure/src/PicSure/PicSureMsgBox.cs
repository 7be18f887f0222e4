/*
 * Builds and shows a borderless, modal blue message box whose controls depend on the chosen Type,
 * then returns the user's choice. All the static Show overloads funnel into the four-argument one.
 * That overload builds the form, sets the message text and sizes the form to its preferred size.
 * It then centers the logo, the message and either the Enter prompt or the button pair, resizes
 * the form again and shows it modally. Button clicks and the Enter key both turn the pressed
 * button, read through msgBoxType, into a DialogResult, and setting that result closes the dialog.
 * The logo is a shared control from PicSureCommon that each new box positions and adds to its own
 * controls.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace PicSure
{
	public class PicSureMsgBox : Form
	{
		/// <summary>
		/// Each value picks the controls and the button texts: Continue shows a text prompt and no
		/// buttons, and every other value shows exactly two buttons.
		/// </summary>
		public enum Type
		{
			Continue,		// Ok
			YesNo,			//[Yes] [No] - Yes will be highlighted as the default
			NoYes,			//[No] [Yes] - No will be highlighted as the default
			PrintCancel,	//[Print] [Cancel]
			RetryCancel		//[Retry] [Cancel]
		};
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.Label labelPrompt;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		/// <summary>
		/// The constructor reads this to build the controls, and both click handlers read it to
		/// choose the DialogResult, so the button texts and the results must stay in step.
		/// </summary>
		private PicSureMsgBox.Type msgBoxType;

		private PicSureMsgBox(PicSureMsgBox.Type type)
		{
			msgBoxType = type;
			
			this.labelMessage = new System.Windows.Forms.Label();
			this.labelPrompt = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			
			// Reused for both buttons: each switch sets it, and it then gives the button text and
			// its Name, e.g. RetryCancel gives "Retry" and "RetryButton" for the left button.
			string buttonName = null;

			//////////////////////////
			//  PicSureMsgBox form  //
			//////////////////////////
			this.SuspendLayout();
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			// AutoSize lets the form grow around its content; Show reads PreferredSize after the
			// text is set, so the 552x560 client size is only a starting size.
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.Blue;
			this.ClientSize = new System.Drawing.Size(552, 560);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			// KeyPreview sends key presses to the OnKeyDown override even while a button has
			// focus.
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PicSureMsgBox";
			this.ShowInTaskbar = false;
			// CenterParent places the box over the owner that Show passes to ShowDialog.
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load +=new EventHandler(this.OnLoad_PicSureMsgBox);

			//// PicSure logo /////
			PicSureCommon.PicSureSmallLogo.Location = new System.Drawing.Point(0, 0);
			PicSureCommon.PicSureSmallLogo.Visible = true;

			//////////////////////
			//// Main Message ////
			//////////////////////
			this.labelMessage.AutoSize = true;
			this.labelMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMessage.ForeColor = System.Drawing.Color.Cyan;
			this.labelMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
			// x 0 is temporary; Show centers the label after the message text is set, and only y
			// 70 is kept.
			this.labelMessage.Location = new System.Drawing.Point(0, 70);
			this.labelMessage.Name = "LabelMessage";
			this.labelMessage.TabIndex = 2;
			this.labelMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			
			///////////////////////////////
			//// Continue Prompt label ////
			///////////////////////////////
			if (msgBoxType == PicSureMsgBox.Type.Continue)
			{
				this.labelPrompt.AutoSize = true;
				this.labelPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 22F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.labelPrompt.ForeColor = System.Drawing.Color.Cyan;
				// Show overwrites this location, centering the prompt horizontally 20 pixels below
				// the bottom of the message.
				this.labelPrompt.Location = new System.Drawing.Point(152, 120);
				this.labelPrompt.BorderStyle = System.Windows.Forms.BorderStyle.None;
				this.labelPrompt.Name = "LabelPrompt";
				this.labelPrompt.Text = "Press Enter to continue";
				this.labelPrompt.TabIndex = 2;
				this.labelPrompt.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			}

			////////////////////////
			//// [Button1] label ///
			////////////////////////
			if (msgBoxType == PicSureMsgBox.Type.YesNo || 
				msgBoxType == PicSureMsgBox.Type.NoYes || 
				msgBoxType == PicSureMsgBox.Type.PrintCancel || 
				msgBoxType == PicSureMsgBox.Type.RetryCancel)
			{
				this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.button1.ForeColor = System.Drawing.Color.Cyan;
				// Both buttons start on one row at x 0 and x 120. Show shifts both by the same
				// offset, so the 45-pixel gap between them (120 minus the width 75) is kept.
				this.button1.Location = new System.Drawing.Point(0, 0);
				this.button1.Size = new System.Drawing.Size(75, 35);
				this.button1.TabIndex = 8;
				switch (msgBoxType)
				{
					case PicSureMsgBox.Type.YesNo:
					{
						buttonName = "Yes";
						break;
					}
					case PicSureMsgBox.Type.NoYes:
					{
						buttonName = "No";
						break;
					}
					case PicSureMsgBox.Type.PrintCancel:
					{
						buttonName = "Print";
						break;
					}
					case PicSureMsgBox.Type.RetryCancel:
					{
						buttonName = "Retry";
						break;
					}
				}
				this.button1.Text = buttonName;
				this.button1.Name = buttonName +"Button";
				// Enter and Leave only swap the text color to show focus; Click sets the result.
				this.button1.Enter += new System.EventHandler(this.OnEnter_Button1);
				this.button1.Leave += new System.EventHandler(this.OnLeave_Button1);
				this.button1.Click += new System.EventHandler(this.OnClick_Button1);

				////////////////////////
				//// [Button2] label ///
				////////////////////////
				this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.button2.ForeColor = System.Drawing.Color.Cyan;
				this.button2.Location = new System.Drawing.Point(120, 0);
				this.button2.Size = new System.Drawing.Size(75, 35);
				this.button2.TabIndex = 9;
				switch (msgBoxType)
				{
					case PicSureMsgBox.Type.YesNo:
					{
						buttonName = "No";
						break;
					}
					case PicSureMsgBox.Type.NoYes:
					{
						buttonName = "Yes";
						break;
					}
					case PicSureMsgBox.Type.PrintCancel:
					case PicSureMsgBox.Type.RetryCancel:
					{
						buttonName = "Cancel";
						break;
					}
				}
				this.button2.Text = buttonName;
				this.button2.Name = buttonName + "Button";
				this.button2.Enter += new System.EventHandler(this.OnEnter_Button2);
				this.button2.Leave += new System.EventHandler(this.OnLeave_Button2);
				this.button2.Click += new System.EventHandler(this.OnClick_Button2);
			}

			//// Add controls to the form ////
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  PicSureCommon.PicSureSmallLogo,
																		  this.labelMessage});
			switch (msgBoxType)
			{
				case PicSureMsgBox.Type.Continue:
				{
					this.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.labelPrompt});
					break;
				}
				case PicSureMsgBox.Type.YesNo:
				case PicSureMsgBox.Type.NoYes:
				case PicSureMsgBox.Type.PrintCancel:
				case PicSureMsgBox.Type.RetryCancel:
				{
					this.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.button1,
																				  this.button2});
					break;
				}
			}

			// ResumeLayout(false) skips an immediate layout pass; Show sets the size and positions
			// explicitly afterwards.
			this.ResumeLayout(false);			      
		}
		private void InitializeComponent()
		{
		}
		////////////////////////////////////
		//  Handle Form.Load event  -----   //
		////////////////////////////////////
		private void OnLoad_PicSureMsgBox(object sender, System.EventArgs e)
		{
		}
		//////////////////////////////////
		//// Handle a keypress event  ////
		//////////////////////////////////
		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			// Enter chooses the button that has focus, or Yes where there is none (Continue)
			if (e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				// Enter reuses the click handlers, so the result matches a click on the focused
				// button. A Continue box has no buttons on the form, so the fallback Yes is what
				// closes it.
				if (this.button1.Focused)
					OnClick_Button1(this, e);
				else if (this.button2.Focused)
					OnClick_Button2(this, e);
				else
					this.DialogResult = DialogResult.Yes;
			}

			// SCR #741 -- if user presses Alt-F4, eat it
			if (e.KeyData == (Keys.F4 | Keys.Alt))
				e.Handled = true;
		}

		//// Handle new focus and default colors on buttons. ////
		private void OnEnter_Button1(object sender, System.EventArgs e)
		{
			// DarkOrange marks the focused button; the Leave handler restores Cyan.
			button1.ForeColor = System.Drawing.Color.DarkOrange;
		}
		private void OnLeave_Button1(object sender, System.EventArgs e)
		{
			button1.ForeColor = System.Drawing.Color.Cyan;
		}
		private void OnClick_Button1(object sender, System.EventArgs e)
		{
			// Button1 is the left button and its meaning varies: YesNo gives Yes, NoYes gives No,
			// PrintCancel gives OK and RetryCancel gives Retry. Setting DialogResult closes the
			// modal form and becomes the return value of Show. Continue has no case because that
			// box has no buttons.
			switch (msgBoxType)
			{
				case PicSureMsgBox.Type.YesNo:
				{
					this.DialogResult = DialogResult.Yes;
					break;
				}
				case PicSureMsgBox.Type.NoYes:
				{
					this.DialogResult = DialogResult.No;
					break;
				}
				case PicSureMsgBox.Type.PrintCancel:
				{
					this.DialogResult = DialogResult.OK;
					break;
				}
				case PicSureMsgBox.Type.RetryCancel:
				{
					this.DialogResult = DialogResult.Retry;
					break;
				}
			}
		}

		//// Handle new focus and default colors for button 2. ////
		private void OnEnter_Button2(object sender, System.EventArgs e)
		{
			button2.ForeColor = System.Drawing.Color.DarkOrange;
		}
		private void OnLeave_Button2(object sender, System.EventArgs e)
		{
			button2.ForeColor = System.Drawing.Color.Cyan;
		}
		private void OnClick_Button2(object sender, System.EventArgs e)
		{
			// Right-hand button: YesNo gives No, NoYes gives Yes, and both PrintCancel and
			// RetryCancel give Cancel.
			switch (msgBoxType)
			{
				case PicSureMsgBox.Type.YesNo:
				{
					this.DialogResult = DialogResult.No;
					break;
				}
				case PicSureMsgBox.Type.NoYes:
				{
					this.DialogResult = DialogResult.Yes;
					break;
				}
				case PicSureMsgBox.Type.PrintCancel:
				case PicSureMsgBox.Type.RetryCancel:
				{
					this.DialogResult = DialogResult.Cancel;
					break;
				}
			}
		}
		//// Method that shows a message box with Continue as the type ////
		public static void Show(string messageText)
		{
			// The Continue overloads discard the DialogResult and pass 0 as the context.
			Show(messageText, PicSureMsgBox.Type.Continue, 0);
		}

		//// Method that shows a message box with Continue as the type and a specified context ////
		public static void Show(string messageText, int context)
		{
			Show(messageText, PicSureMsgBox.Type.Continue, context);
		}

		//// Method that shows a message box with a specified type and a default context ////
		public static System.Windows.Forms.DialogResult Show(string messageText, PicSureMsgBox.Type type)
		{
			return Show(messageText, type, 0);
		}

		//// Method that shows a message box with a specified type and a context ////
		public static System.Windows.Forms.DialogResult Show(string messageText, PicSureMsgBox.Type type, int context)
		{
			// Each call builds a new form. The message text must be set before PreferredSize is
			// read so that the width fits it.
			PicSureMsgBox msgBox = new PicSureMsgBox(type);

			//// Position the controls in the message box ////
			msgBox.labelMessage.Text = messageText;
			msgBox.Size = msgBox.PreferredSize;
			// Centering uses (form width - control width) / 2; e.g. a 552-wide form and a 200-wide
			// logo put the logo at x 176.
			PicSureCommon.PicSureSmallLogo.Location = new System.Drawing.Point((msgBox.Width - PicSureCommon.PicSureSmallLogo.Width) / 2, PicSureCommon.PicSureSmallLogo.Location.Y);
			msgBox.labelMessage.Location = new System.Drawing.Point((msgBox.Width - msgBox.labelMessage.Width) / 2, msgBox.labelMessage.Location.Y);


			switch (type)
			{
				case PicSureMsgBox.Type.Continue:
				{
					msgBox.labelPrompt.Location = new System.Drawing.Point((msgBox.Width - msgBox.labelPrompt.Width) / 2, msgBox.labelMessage.Bottom + 20);
					break;
				}
				case PicSureMsgBox.Type.YesNo:
				case PicSureMsgBox.Type.NoYes:
				case PicSureMsgBox.Type.PrintCancel:
				case PicSureMsgBox.Type.RetryCancel:
				{
					// Both buttons share one row 20 pixels below the message.
					msgBox.button1.Top = msgBox.button2.Top = msgBox.labelMessage.Bottom + 20;
					// The offset centers the pair as a block. For a 552-wide form, button1 spans 0
					// to 75 and button2 spans 120 to 195, giving (552 - 195 + 0) / 2 = 178, so the
					// pair moves to 178 through 373.
					int offset = (msgBox.Width - msgBox.button2.Right + msgBox.button1.Left) / 2;
					msgBox.button1.Left += offset;
					msgBox.button2.Left += offset;
					break;
				}
			}

			//// Show the Message Box ////
			msgBox.Size = msgBox.PreferredSize;
			// ShowDialog blocks until a handler sets DialogResult, then returns that value.
			// PicSureForm.Ref is the owner the box centers over.
			return msgBox.ShowDialog(PicSureForm.Ref);
		}
	}
}
