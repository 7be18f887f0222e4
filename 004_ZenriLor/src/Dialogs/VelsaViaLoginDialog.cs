using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenriLor.Dialogs
{
    /// <summary>
    /// Signs the office in to the VelsaVia service. The caller reads loginSuccess after the dialog closes.
    /// </summary>
    internal class VelsaViaLoginDialog : Form
    {
        /// <summary>
        /// Set only when the service accepted the e-mail and password.
        /// </summary>
        internal bool loginSuccess;

        private Label label_Email;
        private Label label_Password;
        private TextBox textBox_Email;
        private TextBox textBox_Password;
        private Button button_Login;
        private Button button_Cancel;
        private IContainer components = null;

        internal VelsaViaLoginDialog()
        {
            InitializeComponent();
        }

        private void button_Login_Click(object sender, EventArgs e)
        {
            if (textBox_Email.Text.Trim() == string.Empty || textBox_Password.Text == string.Empty)
            {
                MessageBox.Show("Please enter your e-mail and password.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            VelsaViaClient.VelsaViaComClient client = new VelsaViaClient.VelsaViaComClient();
            if (client.SignIn(textBox_Email.Text.Trim(), textBox_Password.Text, Guid.Parse(VelsaViaDatabase.GetOfficeGuid())) == -1)
            {
                MessageBox.Show("The e-mail or password is not correct.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                textBox_Password.Clear();
                return;
            }
            loginSuccess = true;
            Close();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            label_Email = new Label();
            label_Password = new Label();
            textBox_Email = new TextBox();
            textBox_Password = new TextBox();
            button_Login = new Button();
            button_Cancel = new Button();
            SuspendLayout();
            // 
            // label_Email
            // 
            label_Email.AutoSize = true;
            label_Email.Location = new Point(24, 28);
            label_Email.Name = "label_Email";
            label_Email.Text = "E-mail";
            // 
            // textBox_Email
            // 
            textBox_Email.Location = new Point(100, 25);
            textBox_Email.Name = "textBox_Email";
            textBox_Email.Size = new Size(200, 20);
            textBox_Email.TabIndex = 0;
            // 
            // label_Password
            // 
            label_Password.AutoSize = true;
            label_Password.Location = new Point(24, 62);
            label_Password.Name = "label_Password";
            label_Password.Text = "Password";
            // 
            // textBox_Password
            // 
            textBox_Password.Location = new Point(100, 59);
            textBox_Password.Name = "textBox_Password";
            textBox_Password.Size = new Size(200, 20);
            textBox_Password.TabIndex = 1;
            textBox_Password.UseSystemPasswordChar = true;
            // 
            // button_Login
            // 
            button_Login.Location = new Point(100, 100);
            button_Login.Name = "button_Login";
            button_Login.Size = new Size(75, 23);
            button_Login.TabIndex = 2;
            button_Login.Text = "Sign in";
            button_Login.UseVisualStyleBackColor = true;
            button_Login.Click += new EventHandler(button_Login_Click);
            // 
            // button_Cancel
            // 
            button_Cancel.Location = new Point(225, 100);
            button_Cancel.Name = "button_Cancel";
            button_Cancel.Size = new Size(75, 23);
            button_Cancel.TabIndex = 3;
            button_Cancel.Text = "Cancel";
            button_Cancel.UseVisualStyleBackColor = true;
            button_Cancel.Click += new EventHandler(button_Cancel_Click);
            // 
            // VelsaViaLoginDialog
            // 
            AcceptButton = button_Login;
            CancelButton = button_Cancel;
            ClientSize = new Size(330, 145);
            Controls.Add(label_Email);
            Controls.Add(textBox_Email);
            Controls.Add(label_Password);
            Controls.Add(textBox_Password);
            Controls.Add(button_Login);
            Controls.Add(button_Cancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "VelsaViaLoginDialog";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "VelsaVia Office Sign In";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
