/*
 * Borderless modal dialog that asks for a job number and an optional photo or camera card id to
 * reprint. Callers use ShowDialog(Fields, string), which puts the caret in the chosen box, shows
 * any error text and opens the dialog over the main form; afterwards they read JobNumber and
 * IdNumber. Enter trims both boxes and closes the dialog with DialogResult.Yes only when the job
 * number is non-empty and the id is at most 20 characters. Escape also closes with Yes but clears
 * the job number, so an empty JobNumber signals a cancel.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CapSure
{
    public class PicSureReprintDialog : Form
    {
        /// <summary>
        /// Names the text box that ShowDialog puts the caret in.
        /// </summary>
        public enum Fields  { JobNumber, IdNumber };

        public string JobNumber
        {
            get { return jobNumber; }
            set 
            { 
                // Also fills the text box, so callers can prefill the dialog before showing it.
                jobNumber = value; 
                textBoxJobNumber.Text = value;
            }
        }

        public string IdNumber
        {
            get { return idNumber; }
            set 
            { 
                idNumber = value; 
                textBoxIdNumber.Text = value;
            }
        }

        /// <summary>
        /// Both start empty, so JobNumber reads as the cancel value until Enter or a setter fills
        /// it.
        /// </summary>
        private string jobNumber = String.Empty;
        private string idNumber = String.Empty;
 
        private Fields focusField;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelJobNumber;
        private System.Windows.Forms.TextBox textBoxJobNumber;
        private System.Windows.Forms.Label labelIdNumber;
        private System.Windows.Forms.TextBox textBoxIdNumber;
        private System.Windows.Forms.Label labelErrorMessage;



        public PicSureReprintDialog()
        {
            InitializeComponent();
            // The shared small logo becomes a child of this form and is centred horizontally near
            // the top. A WinForms control has one parent, so adding it here removes it from any
            // previous parent.
            Controls.Add(PicSureCommon.PicSureSmallLogo);
            PicSureCommon.PicSureSmallLogo.Location = new Point((Width - PicSureCommon.PicSureSmallLogo.Width) / 2, 20);
            PicSureCommon.PicSureSmallLogo.Visible = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelJobNumber = new System.Windows.Forms.Label();
            this.textBoxJobNumber = new System.Windows.Forms.TextBox();
            this.labelIdNumber = new System.Windows.Forms.Label();
            this.textBoxIdNumber = new System.Windows.Forms.TextBox();
            this.labelErrorMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelJobNumber
            // 
            this.labelJobNumber.AutoSize = true;
            this.labelJobNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelJobNumber.ForeColor = System.Drawing.Color.Purple;
            this.labelJobNumber.Location = new System.Drawing.Point(155, 125);
            this.labelJobNumber.Name = "labelJobNumber";
            this.labelJobNumber.Size = new System.Drawing.Size(276, 26);
            this.labelJobNumber.TabIndex = 0;
            this.labelJobNumber.Text = "Enter job number to reprint:";
            // 
            // textBoxJobNumber
            // 
            this.textBoxJobNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxJobNumber.Location = new System.Drawing.Point(200, 170);
            this.textBoxJobNumber.MaxLength = 12;
            this.textBoxJobNumber.Name = "textBoxJobNumber";
            this.textBoxJobNumber.Size = new System.Drawing.Size(180, 32);
            this.textBoxJobNumber.TabIndex = 1;
            // 
            // labelIdNumber
            // 
            this.labelIdNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelIdNumber.ForeColor = System.Drawing.Color.Purple;
            this.labelIdNumber.Location = new System.Drawing.Point(102, 242);
            this.labelIdNumber.Name = "labelIdNumber";
            this.labelIdNumber.Size = new System.Drawing.Size(392, 50);
            this.labelIdNumber.TabIndex = 2;
            this.labelIdNumber.Text = "Enter photo id or camera card number \r\nto reprint, or leave blank to reprint all:" +
                "";
            // 
            // textBoxIdNumber
            // 
            this.textBoxIdNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxIdNumber.Location = new System.Drawing.Point(200, 312);
            this.textBoxIdNumber.MaxLength = 12;
            this.textBoxIdNumber.Name = "textBoxIdNumber";
            this.textBoxIdNumber.Size = new System.Drawing.Size(180, 32);
            this.textBoxIdNumber.TabIndex = 3;
            // 
            // labelErrorMessage
            // 
            this.labelErrorMessage.AutoSize = true;
            this.labelErrorMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelErrorMessage.ForeColor = System.Drawing.Color.Red;
            this.labelErrorMessage.Location = new System.Drawing.Point(119, 398);
            this.labelErrorMessage.Name = "labelErrorMessage";
            this.labelErrorMessage.Size = new System.Drawing.Size(0, 29);
            this.labelErrorMessage.TabIndex = 4;
            // 
            // PicSureReprintDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.LightSeaGreen;
            this.ClientSize = new System.Drawing.Size(588, 462);
            this.Controls.Add(this.labelJobNumber);
            this.Controls.Add(this.textBoxJobNumber);
            this.Controls.Add(this.labelIdNumber);
            this.Controls.Add(this.textBoxIdNumber);
            this.Controls.Add(this.labelErrorMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PicSureReprintDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.PicSureReprintDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        protected override void OnKeyDown(KeyEventArgs e)
        {
            bool error = false;

            switch (e.KeyData)
            {
                // ENTER = finish edit
                case Keys.Enter:
                    // The fields are copied from the boxes only here, so the properties reflect
                    // the last Enter and not live typing.
                    jobNumber = textBoxJobNumber.Text.Trim();
                    idNumber = textBoxIdNumber.Text.Trim();

                    // validate input - don't submit dialog if invalid
                    if (jobNumber == "")
                    {
                        error = true;
                        SetErrorMessage("Enter job number or press Escape to cancel");
                    }
                    else if (idNumber.Length > 20) 
                    {
                        error = true;
                        SetErrorMessage("Id cannot exceed 20 characters");
                    }
                    // Assigning DialogResult is what closes the modal form; on an error the dialog
                    // stays open and shows the message instead.
                    if (!error)
                    {
                        DialogResult = DialogResult.Yes;
                    }
                    // A start index past any 12-character entry places the caret at the end of the
                    // job number text.
                    textBoxJobNumber.Select(99, 0);
                    break;

                // ESC = cancel editor
                case Keys.Escape:
                    jobNumber = String.Empty;
                    // Escape reports Yes as well. The caller tells a cancel from a submit by the
                    // empty job number, and idNumber keeps its previous value.
                    DialogResult = DialogResult.Yes;
                    break;

                // cancel F4 from alt-key
                case Keys.F4 | Keys.Alt:
                    // Alt+F4 is marked handled here; all other keys leave e.Handled unchanged.
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Overloads Form.ShowDialog. It blocks in ShowDialog(owner) until a key handler assigns
        /// DialogResult. A null or empty errorMessage leaves the error label blank.
        /// </summary>
        public void ShowDialog(Fields focusField, string errorMessage) 
        {
            this.focusField = focusField;
            SetFocusField(focusField);
            SetErrorMessage(errorMessage);

            ShowDialog(CapSureForm.Ref);
        }

        private void SetFocusField(Fields focusField) 
        {
            // The job number box is selected first in every case; the switch then selects the
            // requested box and moves its caret to the end.
            textBoxJobNumber.Select();
            switch (focusField) 
            {
                case Fields.JobNumber:
                    textBoxJobNumber.Select();
                    textBoxJobNumber.Select(99, 0);
                    break;

                case Fields.IdNumber:
                    textBoxIdNumber.Select();
                    textBoxIdNumber.Select(99, 0);
                   break;
            }
        }

        private void SetErrorMessage(string errorMessage) 
        {
            labelErrorMessage.Text = errorMessage;
            // Recentres the label after the text changes; because the label auto-sizes, its width
            // already matches the new text.
            labelErrorMessage.Left = (Width - labelErrorMessage.Width) / 2;
        }

        private void PicSureReprintDialog_Load(object sender, EventArgs e)
        {
        }
    }
}
