/*
 * Shows a small form asking which of three CapSure registration kinds to perform, and records the
 * choice as a short code in RegistrationType. Okay maps the checked radio button to that code and
 * sets DialogResult to OK in the same step, while Cancel sets DialogResult to Cancel. Each "?"
 * button only explains one option in a message box and changes nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace ZenriLor
{
    internal class RegistrationQueryDialog : Form
    {
        /// <summary>
        /// Holds "REG", "COREG" or "REREG" once Okay runs with an option checked; otherwise it
        /// stays null, for example after Cancel.
        /// </summary>
        internal string RegistrationType;

        private RadioButton radioButton_Registration;
        private RadioButton radioButton_Coregistration;
        private Label label_RegistrationType;
        private Button button_RegistrationHelp;
        private Button button_CoregistrationHelp;
        private Button button_Cancel;
        private Button button_Okay;
        private RadioButton radioButton_Reregistration;
        private Button button_ReregistrationHelp;
        /// <summary>
        /// Disposed in Dispose when non-null; InitializeComponent never assigns it, so here it
        /// stays null.
        /// </summary>
        private IContainer components = null;

        internal RegistrationQueryDialog()
        {
            InitializeComponent();
            // No radio button is checked at start, so focus goes to Cancel and the user has to
            // pick an option before Okay can set a type.
            button_Cancel.Select();
        }

        /// <summary>
        /// Like the other two help handlers, this only shows text; the selection, RegistrationType
        /// and DialogResult are untouched.
        /// </summary>
        private void button_RegistrationHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Registration is for newly installed CapSure systems that were previously unknown to Office. It enables Office to indentify the individual CapSure system and load photo session files it creates.\n\n" +
                            "When you register, Office asks for the CapSure system name and provides a registration key. The registration key is entered into CapSure to complete the registration."
                            , "CapSure Registration", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void button_CoRegistrationHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Co-registration is for businesses that have installed more than one Office system. After a CapSure system is registered with one Office system, it enables additional Office systems to also identify the individual CapSure system and load the photo session files it creates.\n\n" +
                            "When you co-register, Office asks for the name of the CapSure system and the registration key provided by the initial Office. Co-registration does not involve the CapSure system itself, which is already registered and can only be registered once."
                            , "CapSure Co-registration", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void button_ReregistrationHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Re-registration is for registering a new CapSure installation that is intended to replace a previously registered CapSure system.  This is typically needed when the old CapSure system has broken down and cannot be recovered.  In any case, the old CapSure system MUST NOT BE USED for any future photo sessions.\n\n" +
                            "If you have more than one Office system installed, please check that this is the proper Office system for re-registering this CapSure system.  It is IMPORTANT that the new CapSure system is re-registered with the same Office system that loaded the last photo session file from the old CapSure system.  Be sure that ALL session files from the old CapSure system have been loaded before re-registering the new one."
                            , "CapSure Re-registration", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void button_Okay_Click(object sender, EventArgs e)
        {
            // All three radio buttons sit directly on the form, so they are mutually exclusive and
            // at most one of these branches can match.
            if (radioButton_Registration.Checked)
                RegistrationType = "REG";
            else if (radioButton_Coregistration.Checked)
                RegistrationType = "COREG";
            else if (radioButton_Reregistration.Checked)
                RegistrationType = "REREG";
            else
            {
                // With nothing checked, the method returns before setting DialogResult to OK,
                // leaving RegistrationType unassigned.
                MessageBox.Show("No registration type selected.");
                return;
            }
            
            DialogResult = DialogResult.OK;
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the three options at y 60, 97 and 138, each with a 24x24 "?" button beside it.
        /// The help buttons have TabStop off, so Tab moves from the label and radios straight to
        /// Okay and Cancel. AcceptButton and CancelButton make Enter click Okay and Escape click
        /// Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            radioButton_Registration = new RadioButton();
            radioButton_Coregistration = new RadioButton();
            label_RegistrationType = new Label();
            button_RegistrationHelp = new Button();
            button_CoregistrationHelp = new Button();
            button_Cancel = new Button();
            button_Okay = new Button();
            radioButton_Reregistration = new RadioButton();
            button_ReregistrationHelp = new Button();
            SuspendLayout();
            // 
            // radioButton_Registration
            // 
            radioButton_Registration.AutoSize = true;
            radioButton_Registration.Location = new Point(47, 60);
            radioButton_Registration.Name = "radioButton_Registration";
            radioButton_Registration.Size = new Size(127, 17);
            radioButton_Registration.TabIndex = 1;
            radioButton_Registration.TabStop = true;
            radioButton_Registration.Text = "Add another CapSure";
            radioButton_Registration.UseVisualStyleBackColor = true;
            // 
            // radioButton_Coregistration
            // 
            radioButton_Coregistration.AutoSize = true;
            radioButton_Coregistration.Location = new Point(47, 97);
            radioButton_Coregistration.Name = "radioButton_Coregistration";
            radioButton_Coregistration.Size = new Size(92, 17);
            radioButton_Coregistration.TabIndex = 2;
            radioButton_Coregistration.TabStop = true;
            radioButton_Coregistration.Text = "Co-registration";
            radioButton_Coregistration.UseVisualStyleBackColor = true;
            // 
            // label_RegistrationType
            // 
            label_RegistrationType.AutoSize = true;
            label_RegistrationType.Location = new Point(24, 25);
            label_RegistrationType.Name = "label_RegistrationType";
            label_RegistrationType.Size = new Size(172, 13);
            label_RegistrationType.TabIndex = 0;
            label_RegistrationType.Text = "What type of CapSure registration?";
            // 
            // button_RegistrationHelp
            // 
            button_RegistrationHelp.Location = new Point(172, 56);
            button_RegistrationHelp.Name = "button_RegistrationHelp";
            button_RegistrationHelp.Size = new Size(24, 24);
            button_RegistrationHelp.TabIndex = 6;
            button_RegistrationHelp.TabStop = false;
            button_RegistrationHelp.Text = "?";
            button_RegistrationHelp.UseVisualStyleBackColor = true;
            button_RegistrationHelp.Click += new EventHandler(button_RegistrationHelp_Click);
            // 
            // button_CoregistrationHelp
            // 
            button_CoregistrationHelp.Location = new Point(142, 93);
            button_CoregistrationHelp.Name = "button_CoregistrationHelp";
            button_CoregistrationHelp.Size = new Size(24, 24);
            button_CoregistrationHelp.TabIndex = 7;
            button_CoregistrationHelp.TabStop = false;
            button_CoregistrationHelp.Text = "?";
            button_CoregistrationHelp.UseVisualStyleBackColor = true;
            button_CoregistrationHelp.Click += new EventHandler(button_CoRegistrationHelp_Click);
            // 
            // button_Cancel
            // 
            button_Cancel.DialogResult = DialogResult.Cancel;
            button_Cancel.Location = new Point(122, 179);
            button_Cancel.Name = "button_Cancel";
            button_Cancel.Size = new Size(75, 23);
            button_Cancel.TabIndex = 5;
            button_Cancel.Text = "Cancel";
            button_Cancel.UseVisualStyleBackColor = true;
            button_Cancel.Click += new EventHandler(button_Cancel_Click);
            // 
            // button_Okay
            // 
            button_Okay.DialogResult = DialogResult.Cancel;
            button_Okay.Location = new Point(26, 179);
            button_Okay.Name = "button_Okay";
            button_Okay.Size = new Size(75, 23);
            button_Okay.TabIndex = 4;
            button_Okay.Text = "Okay";
            button_Okay.UseVisualStyleBackColor = true;
            button_Okay.Click += new EventHandler(button_Okay_Click);
            // 
            // radioButton_Reregistration
            // 
            radioButton_Reregistration.AutoSize = true;
            radioButton_Reregistration.Location = new Point(47, 138);
            radioButton_Reregistration.Name = "radioButton_Reregistration";
            radioButton_Reregistration.Size = new Size(93, 17);
            radioButton_Reregistration.TabIndex = 3;
            radioButton_Reregistration.TabStop = true;
            radioButton_Reregistration.Text = "Re-registration";
            radioButton_Reregistration.UseVisualStyleBackColor = true;
            // 
            // button_ReregistrationHelp
            // 
            button_ReregistrationHelp.Location = new Point(142, 134);
            button_ReregistrationHelp.Name = "button_ReregistrationHelp";
            button_ReregistrationHelp.Size = new Size(24, 24);
            button_ReregistrationHelp.TabIndex = 8;
            button_ReregistrationHelp.TabStop = false;
            button_ReregistrationHelp.Text = "?";
            button_ReregistrationHelp.UseVisualStyleBackColor = true;
            button_ReregistrationHelp.Click += new EventHandler(button_ReregistrationHelp_Click);
            // 
            // RegistrationQueryDialog
            // 
            AcceptButton = button_Okay;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = button_Cancel;
            ClientSize = new Size(231, 226);
            Controls.Add(button_Okay);
            Controls.Add(button_Cancel);
            Controls.Add(button_ReregistrationHelp);
            Controls.Add(button_CoregistrationHelp);
            Controls.Add(button_RegistrationHelp);
            Controls.Add(label_RegistrationType);
            Controls.Add(radioButton_Reregistration);
            Controls.Add(radioButton_Coregistration);
            Controls.Add(radioButton_Registration);
            Name = "RegistrationQueryDialog";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Register CapSure";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
