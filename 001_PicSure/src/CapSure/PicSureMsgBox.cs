/*
 * Shows a borderless modal message dialog with either a "Press Enter to continue" prompt or a pair
 * of buttons whose captions and results depend on the chosen Type. The static Show overloads all
 * funnel into the four-argument Show. It builds the form, sets the message text, sizes the form to
 * fit, then centers the shared logo, message, prompt or buttons horizontally. It resizes again and
 * blocks in ShowDialog until a key or click sets DialogResult. The constructor must run before any
 * layout because it decides which controls are added to the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CapSure
{
	/// <summary>
	/// Summary description for PicSureMsgBox.
	/// </summary>
	public class PicSureMsgBox : Form
	{
		/// <summary>
		/// labelMessage carries the caller's text; the prompt label and both buttons are created
		/// for every Type, but only the ones matching the Type are added to Controls.
		/// </summary>
		System.Windows.Forms.Label labelMessage;
		System.Windows.Forms.Label labelPrompt;
		System.Windows.Forms.Button button1;
		System.Windows.Forms.Button button2;

		public enum Type
		{
			Continue = 0,
			YesNo,
			NoYes,
			PrintCancel,
			RetryCancel
		}

		/// <summary>
		/// Fixed at construction; it selects the controls that are added and the DialogResult that
		/// each button and the Enter key produce.
		/// </summary>
		private Type msgBoxType;

		private PicSureMsgBox(Type type)
		{
			string buttonCaption;

			msgBoxType = type;
			this.labelMessage = new System.Windows.Forms.Label();
			this.labelPrompt = new System.Windows.Forms.Label();

			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();

			this.SuspendLayout();

			// PicSureMsgBox
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.LightSeaGreen;
			this.ClientSize = new System.Drawing.Size(552, 560);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			// With KeyPreview on, the form's OnKeyDown sees Enter before a focused button does, so
			// Enter is handled in one place.
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PicSureMsgBox";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.OnLoad_PicSureMsgBox);
			
			// PicSureSmallLogo
			//
			PicSureCommon.PicSureSmallLogo.Location = new System.Drawing.Point(0, 0); 
			// The logo is a single control shared through PicSureCommon; adding it to this form's
			// Controls takes it from any other parent, and Show recenters it later.
			PicSureCommon.PicSureSmallLogo.Visible = true;

			this.labelMessage.AutoSize = true;
			this.labelMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMessage.ForeColor = System.Drawing.Color.Purple;
			this.labelMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
			// Only the vertical position is final here; Show replaces X once the label has sized
			// itself to the message.
			this.labelMessage.Location = new System.Drawing.Point(0, 70);
			this.labelMessage.Name = "LabelMessage";
			this.labelMessage.TabIndex = 2;
			this.labelMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			
			if (msgBoxType == Type.Continue)
			{
				this.labelPrompt.AutoSize = true;
				this.labelPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 22F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.labelPrompt.ForeColor = System.Drawing.Color.Purple;
				this.labelPrompt.Location = new System.Drawing.Point(152, 120);
				this.labelPrompt.BorderStyle = System.Windows.Forms.BorderStyle.None;
				this.labelPrompt.Name = "LabelPrompt";
				this.labelPrompt.Text = "Press Enter to continue";
				this.labelPrompt.TabIndex = 2;
				this.labelPrompt.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			}

			if (msgBoxType == Type.YesNo || msgBoxType == Type.NoYes || msgBoxType == Type.PrintCancel || msgBoxType == Type.RetryCancel)
			{
				button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				button1.ForeColor = System.Drawing.Color.Purple;
				// The buttons start at x 0 and 120 with width 75, so the pair spans 195 pixels;
				// Show shifts both by the same amount to center that span.
				button1.Location = new System.Drawing.Point(0, 0);
				button1.Size = new System.Drawing.Size(75, 35);
				button1.TabIndex = 8;

				switch (msgBoxType)
				{
					case Type.YesNo:
						buttonCaption = "Yes";
						break;
					case Type.NoYes:
						buttonCaption = "No";
						break;
					case Type.PrintCancel:
						buttonCaption = "Print";
						break;
					case Type.RetryCancel:
						buttonCaption = "Retry";
						break;
					default:
						buttonCaption = "";
						break;
				}

				button1.Text = buttonCaption;
				// The Name follows the caption, for example "YesButton" or "CancelButton".
				button1.Name = buttonCaption + "Button";
				button1.Enter += new System.EventHandler(this.OnEnter_Button1);
				button1.Leave += new System.EventHandler(this.OnLeave_Button1);
				button1.Click += new System.EventHandler(this.OnClick_Button1);

				button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				button2.ForeColor = System.Drawing.Color.Purple;
				button2.Location = new System.Drawing.Point(120, 0);
				button2.Size = new System.Drawing.Size(75, 35);
				button2.TabIndex = 9;
						
				// The second button holds the other answer; for NoYes the order is reversed, so
				// Yes sits on the right.
				switch (msgBoxType)
				{
					case Type.YesNo:
						buttonCaption = "No";
						break;
					case Type.NoYes:
						buttonCaption = "Yes";
						break;
					case Type.PrintCancel:
					case Type.RetryCancel:
						buttonCaption = "Cancel";
						break;
					default:
						buttonCaption = "";
						break;
				}

				button2.Text = buttonCaption;
				button2.Name = buttonCaption + "Button";
				button2.Enter += new System.EventHandler(this.OnEnter_Button2);
				button2.Leave += new System.EventHandler(this.OnLeave_Button2);
				button2.Click += new System.EventHandler(this.OnClick_Button2);
			}

			// PicSureMsgBox
			//
			this.Controls.AddRange(new Control[] {PicSureCommon.PicSureSmallLogo, labelMessage});
			// For Continue the buttons are never added, so they cannot take focus and OnKeyDown
			// falls through to its Yes branch.
			switch (msgBoxType)
			{
				case Type.Continue:
					this.Controls.AddRange(new Control[] {labelPrompt});
					break;
				case Type.YesNo:
				case Type.NoYes:
				case Type.PrintCancel:
				case Type.RetryCancel:
					this.Controls.AddRange(new Control[] {button1, button2});
					break;
			}
			
			this.ResumeLayout(false);
		}

		private void InitializeComponent()
		{

		}

		private void OnLoad_PicSureMsgBox(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Enter chooses the button that has focus, or Yes where there is none (Continue),
		/// and this closes the modal dialog.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				// Calling the click handlers directly keeps Enter and a mouse click on the same
				// button mapped to the same DialogResult.
				if (button1.Focused)
					OnClick_Button1(this, e);
				else if (button2.Focused)
					OnClick_Button2(this, e);
				else
					this.DialogResult = DialogResult.Yes;
			}

			if (e.KeyData == (Keys.F4 | Keys.Alt))
				e.Handled = true;
		}

		private void OnEnter_Button1(object sender, System.EventArgs e)
		{
			// Blue marks the focused button, the one Enter will choose; the Leave handler restores
			// purple.
			button1.ForeColor = System.Drawing.Color.Blue;
		}

		private void OnLeave_Button1(object sender, System.EventArgs e)
		{
			button1.ForeColor = System.Drawing.Color.Purple;
		}

		private void OnClick_Button1(object sender, System.EventArgs e)
		{
			// Assigning DialogResult closes the modal form; PrintCancel maps Print to OK, not Yes.
			switch (msgBoxType)
			{
				case (Type.YesNo):
					DialogResult = DialogResult.Yes;
					break;
				case (Type.NoYes):
					DialogResult = DialogResult.No;
					break;
				case (Type.PrintCancel):
					DialogResult = DialogResult.OK;
					break;
				case (Type.RetryCancel):
					DialogResult = DialogResult.Retry;
					break;
			}
		}		

		private void OnEnter_Button2(object sender, System.EventArgs e)
		{
			button2.ForeColor = System.Drawing.Color.Blue;
		}

		private void OnLeave_Button2(object sender, System.EventArgs e)
		{
			button2.ForeColor = System.Drawing.Color.Purple;
		}

		private void OnClick_Button2(object sender, System.EventArgs e)
		{
			// PrintCancel and RetryCancel both return Cancel from the right-hand button.
			switch (msgBoxType)
			{
				case (Type.YesNo):
					DialogResult = DialogResult.No;
					break;
				case (Type.NoYes):
					DialogResult = DialogResult.Yes;
					break;
				case (Type.PrintCancel):
				case (Type.RetryCancel):
					DialogResult = DialogResult.Cancel;
					break;
			}
		}

		/// <summary>
		/// The Continue overloads discard the result, which is always Yes from the Enter key.
		/// </summary>
		public static void Show(string messageText)
		{
			Show(messageText, Type.Continue, 0);
		}

		public static void Show(string messageText, int context)
		{
			Show(messageText, Type.Continue, context);
		}		

		public static DialogResult Show(string messageText, Type type)
		{
			return (Show(messageText, type, 0));
		}

		public static DialogResult Show(string messageText, Type type, int context)
		{
			PicSureMsgBox form = new PicSureMsgBox(type);
			form.labelMessage.Text = messageText;
			// The first sizing fits the form to the message label so its width can be used for
			// centering below.
			form.Size = form.PreferredSize;

			// Set PicSureSmallLogo left margin
			PicSureCommon.PicSureSmallLogo.Location 
				= new Point(
					(form.Width - PicSureCommon.PicSureSmallLogo.Width) / 2, 
					PicSureCommon.PicSureSmallLogo.Location.Y);

			// Set message box left margin
			form.labelMessage.Location = new System.Drawing.Point((form.Width - form.labelMessage.Width) / 2, form.labelMessage.Location.Y);			

			switch (type)
			{
				case Type.Continue:
					// The prompt goes 20 pixels under the message's bottom edge, centered on the
					// current form width.
					form.labelPrompt.Location 
						= new Point(
							(form.Width - form.labelPrompt.Width) / 2, 
							form.labelMessage.Bottom + 20);
					break;
				case Type.YesNo:
				case Type.NoYes:
				case Type.PrintCancel:
				case Type.RetryCancel:
					form.button1.Top = form.button2.Top = form.labelMessage.Bottom + 20;
					// Centers the pair as a block: with a form 400 wide, (400 - 195 + 0) / 2 =
					// 102, so the buttons land at x 102 and 222.
					int adjustFromContext = (form.Width - form.button2.Right + form.button1.Left) / 2;
					form.button1.Left += adjustFromContext;
					form.button2.Left += adjustFromContext;
					break;
			}
			
			// Resize form to fit new size
			form.Size = form.PreferredSize;

			// Blocks until DialogResult is set, with CapSureForm.Ref as the owner the dialog
			// centers on.
			return (form.ShowDialog(CapSureForm.Ref));
		}
	}
}
