/*
 * Shows a borderless modal message dialog built in code, with extra controls chosen by Type.
 * Continue adds a "Press Enter to continue" prompt, while the other four types add two buttons
 * whose texts and DialogResults follow the type. The static Show overloads create the form, set
 * the message and size the form to its preferred size. They then center the shared logo, the
 * message and the prompt or buttons across that width, resize again and show the form owned by
 * PicSureForm.Ref. The Return key is handled at form level, to pick the focused button or to close
 * a Continue box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace PicSure
{
    public class PicSureMsgBox : Form
    {
        private Label labelMessage;
        private Label labelPrompt;
        private Button button1;
        private Button button2;
        private Type msgBoxType;

        /// <summary>
        /// Sets the buttons and their results: YesNo maps button1/button2 to Yes/No and NoYes swaps
        /// them. PrintCancel gives OK/Cancel, RetryCancel gives Retry/Cancel, and Continue has no
        /// buttons.
        /// </summary>
        public enum Type { Continue, YesNo, NoYes, PrintCancel, RetryCancel };

        private PicSureMsgBox(Type type)
        {
            string buttonText = null;
            msgBoxType = type;
            labelMessage = new Label();
            labelPrompt = new Label();
            button1 = new Button();
            button2 = new Button();
            this.SuspendLayout();

            // 
            // PicSureMsgBox
            // 
            AutoScaleBaseSize = new Size(5, 13);
            AutoSize = true;
            BackColor = Color.LightSeaGreen;
            ClientSize = new Size(552, 560);
            FormBorderStyle = FormBorderStyle.None;
            // KeyPreview lets OnKeyDown see Return and Alt+F4 before the focused button does. With
            // no border there is also no title-bar close box.
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PicSureMsgBox";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Load += new EventHandler(OnLoad_PicSureMsgBox);

            // 
            // PicSureSmallLogo
            // 
            PicSureCommon.PicSureSmallLogo.Location = new Point(0, 0);
            PicSureCommon.PicSureSmallLogo.Visible = true;

            // 
            // labelMessage
            // 
            labelMessage.AutoSize = true;
            labelMessage.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Bold,
                GraphicsUnit.Point, ((byte)(0)));
            labelMessage.ForeColor = Color.Purple;
            labelMessage.BorderStyle = BorderStyle.None;
            // Placed at y 70, below the logo at the top. Show later centers it horizontally once
            // the form width is known.
            labelMessage.Location = new Point(0, 70);
            labelMessage.Name = "LabelMessage";
            labelMessage.TabIndex = 2;
            labelMessage.TextAlign = ContentAlignment.TopCenter;

            // 
            // labelPrompt
            // 
            if (msgBoxType == Type.Continue)
            {
                labelPrompt.AutoSize = true;
                labelPrompt.Font = new Font("Microsoft Sans Serif", 22F, FontStyle.Bold,
                    GraphicsUnit.Point, ((byte)(0)));
                labelPrompt.ForeColor = Color.Purple;
                labelPrompt.Location = new Point(152, 120);
                labelPrompt.BorderStyle = BorderStyle.None;
                labelPrompt.Name = "LabelPrompt";
                labelPrompt.Text = "Press Enter to continue";
                labelPrompt.TabIndex = 2;
                labelPrompt.TextAlign = ContentAlignment.TopLeft;
            }

            // 
            // button1
            // 
            if (msgBoxType == Type.YesNo || msgBoxType == Type.NoYes ||
                msgBoxType == Type.PrintCancel || msgBoxType == Type.RetryCancel)
            {
                button1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold,
                    GraphicsUnit.Point, ((byte)(0)));
                button1.ForeColor = Color.Purple;
                // The buttons start at x 0 and x 120, each 75 wide, leaving 45 pixels between
                // them. Show shifts the pair by the same amount to center it.
                button1.Location = new Point(0, 0);
                button1.Size = new Size(75, 35);
                // With 8 below 9 and labels taking no focus, button1 comes first in the tab order,
                // so in NoYes the No button comes before Yes.
                button1.TabIndex = 8;
                switch (msgBoxType)
                {
                    case Type.YesNo:
                        buttonText = "Yes";
                        break;
                    case Type.NoYes:
                        buttonText = "No";
                        break;
                    case Type.PrintCancel:
                        buttonText = "Print";
                        break;
                    case Type.RetryCancel:
                        buttonText = "Retry";
                        break;
                }
                button1.Text = buttonText;
                // The name follows the text, such as "YesButton" or "CancelButton".
                button1.Name = buttonText + "Button";
                // Enter and Leave switch the text between blue and purple, showing which button
                // has focus.
                button1.Enter += new EventHandler(OnEnter_Button1);
                button1.Leave += new EventHandler(OnLeave_Button1);
                button1.Click += new EventHandler(OnClick_Button1);
            }

            // 
            // button2
            // 
            if (msgBoxType == Type.YesNo || msgBoxType == Type.NoYes ||
                msgBoxType == Type.PrintCancel || msgBoxType == Type.RetryCancel)
            {
                button2.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold,
                    GraphicsUnit.Point, ((byte)(0)));
                button2.ForeColor = Color.Purple;
                button2.Location = new Point(120, 0);
                button2.Size = new Size(75, 35);
                button2.TabIndex = 9;
                switch (msgBoxType)
                {
                    case Type.YesNo:
                        buttonText = "No";
                        break;
                    case Type.NoYes:
                        buttonText = "Yes";
                        break;
                    case Type.PrintCancel:
                    case Type.RetryCancel:
                        buttonText = "Cancel";
                        break;
                }
                button2.Text = buttonText;
                button2.Name = buttonText + "Button";
                button2.Enter += new EventHandler(OnEnter_Button2);
                button2.Leave += new EventHandler(OnLeave_Button2);
                button2.Click += new EventHandler(OnClick_Button2);
            }

            // The logo and message are added for every type; the switch below adds only the
            // controls configured above for this type.
            Controls.AddRange(new Control[] { PicSureCommon.PicSureSmallLogo, labelMessage });

            // add unique controls...
            switch (msgBoxType)
            {
                case Type.Continue:
                    Controls.AddRange(new Control[] { labelPrompt });
                    break;
                case Type.YesNo:
                case Type.NoYes:
                case Type.PrintCancel:
                case Type.RetryCancel:
                    Controls.AddRange(new Control[] { button1, button2 });
                    break;
            }

            ResumeLayout(false);
        }

        private void InitializeComponent()
        {
        }

        private void OnLoad_PicSureMsgBox(object sender, EventArgs e)
        {
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Return chooses the button that has focus, or Yes where there is none (Continue).
            // Setting DialogResult on a modal form ends ShowDialog.
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                if (button1.Focused)
                    OnClick_Button1(this, e);
                else if (button2.Focused)
                    OnClick_Button2(this, e);
                else
                    DialogResult = DialogResult.Yes;
            }
            if (e.KeyData == (Keys.Alt | Keys.F4))
            {
                e.Handled = true;
            }
        }

        private void OnEnter_Button1(object sender, EventArgs e)
        {
            button1.ForeColor = Color.Blue;
        }

        private void OnLeave_Button1(object sender, EventArgs e)
        {
            button1.ForeColor = Color.Purple;
        }

        /// <summary>
        /// Continue creates its buttons but never adds them, so its case does nothing. PrintCancel
        /// reports Print as DialogResult.OK.
        /// </summary>
        private void OnClick_Button1(object sender, EventArgs e)
        {
            switch (msgBoxType)
            {
                case Type.Continue:
                    break;
                case Type.YesNo:
                    DialogResult = DialogResult.Yes;
                    break;
                case Type.NoYes:
                    DialogResult = DialogResult.No;
                    break;
                case Type.PrintCancel:
                    DialogResult = DialogResult.OK;
                    break;
                case Type.RetryCancel:
                    DialogResult = DialogResult.Retry;
                    break;
            }
        }

        private void OnEnter_Button2(object sender, EventArgs e)
        {
            button2.ForeColor = Color.Blue;
        }

        private void OnLeave_Button2(object sender, EventArgs e)
        {
            button2.ForeColor = Color.Purple;
        }

        /// <summary>
        /// Mirrors OnClick_Button1 for the right-hand button: No for YesNo, Yes for NoYes, and
        /// Cancel for the other two types.
        /// </summary>
        private void OnClick_Button2(object sender, EventArgs e)
        {
            switch (msgBoxType)
            {
                case Type.Continue:
                    break;
                case Type.YesNo:
                    DialogResult = DialogResult.No;
                    break;
                case Type.NoYes:
                    DialogResult = DialogResult.Yes;
                    break;
                case Type.PrintCancel:
                case Type.RetryCancel:
                    DialogResult = DialogResult.Cancel;
                    break;
            }
        }

        /// <summary>
        /// The Continue overloads drop the dialog's result, which a Return press sets to Yes.
        /// </summary>
        public static void Show(string messageText)
        {
            Show(messageText, Type.Continue, 0);
        }

        public static void Show(string messageText, int context)
        {
            Show(messageText, Type.Continue, context);
        }

        static public DialogResult Show(string messageText, Type type)
        {
            return Show(messageText, type, 0);
        }

        static public DialogResult Show(string messageText, Type type,
            int context)
        {
            PicSureMsgBox showDialog = new PicSureMsgBox(type);
            showDialog.labelMessage.Text = messageText;
            // Sizing to PreferredSize first gives a width that fits the message, so the centering
            // below works from that width.
            showDialog.Size = showDialog.PreferredSize;

            // center controls...
            PicSureCommon.PicSureSmallLogo.Location = new Point
                ((showDialog.Width - PicSureCommon.PicSureSmallLogo.Width) / 2,
                 PicSureCommon.PicSureSmallLogo.Location.Y);
            showDialog.labelMessage.Location = new Point
                ((showDialog.Width - showDialog.labelMessage.Width) / 2,
                 showDialog.labelMessage.Location.Y);

            // position unique controls...
            switch (type)
            {
                case Type.Continue:
                    showDialog.labelPrompt.Location = new Point
                        ((showDialog.Width - showDialog.labelPrompt.Width) / 2,
                         showDialog.labelMessage.Bottom + 20);
                    break;
                case Type.YesNo:
                case Type.NoYes:
                case Type.PrintCancel:
                case Type.RetryCancel:
                    showDialog.button1.Top = showDialog.button2.Top =
                        showDialog.labelMessage.Bottom + 20;
                    // Centers the pair. With a width of 552 the span is 195 (button2.Right 195
                    // minus button1.Left 0), so gap is (552 - 195) / 2 = 178 by integer division,
                    // and the buttons land at x 178 and 298.
                    int gap = (showDialog.Width -
                        (showDialog.button2.Right - showDialog.button1.Left)) / 2;
                    showDialog.button1.Left += gap;
                    showDialog.button2.Left += gap;
                    break;
            }
            // Sized again because the prompt or buttons now sit 20 pixels below the message, which
            // can change the preferred height.
            showDialog.Size = showDialog.PreferredSize;

            // Blocks until DialogResult is set, then returns it. The main form is the owner, which
            // StartPosition.CenterParent centers on.
            return showDialog.ShowDialog(PicSureForm.Ref);
        }
    }
}
