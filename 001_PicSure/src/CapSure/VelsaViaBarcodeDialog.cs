/*
 * Borderless modal dialog that takes a subject id from a barcode scanner or keyboard and closes
 * when OnKeyDown sets DialogResult. KeyPreview is on, so the form sees keys before the text box
 * does. Enter gives Yes with BarcodeNumber set, and Escape may give Cancel. The go-back, reprint
 * and exit keys give No, with ReturnStatus naming which of them was pressed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CapSure
{
    public class VelsaViaBarcodeDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private Label labelDescription;
        private Label labelErrorMessage;
        private VelsaViaBarcodeTextBox textBoxBarcodeEntry;
        private string barcodeNumber = "";
        /// <summary>
        /// Null unless a No result was chosen; then "GoBack", "Reprint" or "Exit".
        /// </summary>
        private string returnStatus = null;
        private Label label1;
        bool escapeOkay;

        public string BarcodeNumber
        {
            get { return barcodeNumber; }
        }

        public string ReturnStatus
        {
            get { return returnStatus; }
        }

        private bool goBackOkay;

        /// <summary>
        /// The flags enable the Escape and go-back keys. A control has one parent, so adding the
        /// shared logo moves it off any form that held it; it is then centred horizontally at y 20.
        /// </summary>
        public VelsaViaBarcodeDialog(bool escapeOkay, bool goBackOkay)
            : base()
        {
            InitializeComponent();
            this.escapeOkay = escapeOkay;
            this.goBackOkay = goBackOkay;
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

        private void InitializeComponent()
        {
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelErrorMessage = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxBarcodeEntry = new CapSure.VelsaViaBarcodeDialog.VelsaViaBarcodeTextBox();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDescription.ForeColor = System.Drawing.Color.Purple;
            this.labelDescription.Location = new System.Drawing.Point(87, 99);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(376, 52);
            this.labelDescription.TabIndex = 0;
            this.labelDescription.Text = "Enter subject id number.\nUse barcode scanner or keyboard.";
            this.labelDescription.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelDescription.Click += new System.EventHandler(this.labelDescription_Click);
            // 
            // labelErrorMessage
            // 
            this.labelErrorMessage.AutoSize = true;
            this.labelErrorMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelErrorMessage.ForeColor = System.Drawing.Color.Red;
            this.labelErrorMessage.Location = new System.Drawing.Point(119, 256);
            this.labelErrorMessage.Name = "labelErrorMessage";
            this.labelErrorMessage.Size = new System.Drawing.Size(0, 29);
            this.labelErrorMessage.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 22F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Purple;
            this.label1.Location = new System.Drawing.Point(12, 272);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(527, 72);
            this.label1.TabIndex = 3;
            this.label1.Text = "Press Alt-R to Reprint\nPress Alt-X to End Session and Exit";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // textBoxBarcodeEntry
            // 
            this.textBoxBarcodeEntry.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxBarcodeEntry.Location = new System.Drawing.Point(168, 180);
            this.textBoxBarcodeEntry.MaxLength = 12;
            this.textBoxBarcodeEntry.Name = "textBoxBarcodeEntry";
            this.textBoxBarcodeEntry.Size = new System.Drawing.Size(214, 38);
            this.textBoxBarcodeEntry.TabIndex = 1;
            this.textBoxBarcodeEntry.TextChanged += new System.EventHandler(this.textBoxBarcodeEntry_TextChanged);
            // 
            // VelsaViaBarcodeDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(14, 34);
            this.BackColor = System.Drawing.Color.LightSeaGreen;
            this.ClientSize = new System.Drawing.Size(550, 358);
            this.Controls.Add(this.textBoxBarcodeEntry);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelErrorMessage);
            this.Controls.Add(this.labelDescription);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VelsaViaBarcodeDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.VelsaViaBarcodeDialog_Load);
            this.Leave += new System.EventHandler(this.OnLeave_CapSureForm);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Escape:
                    if (escapeOkay)
                    {
                        e.Handled = true;
                        DialogResult = DialogResult.Cancel;
                    }
                    break;

                // LButton|Back has the value of Keys.Tab, so this case is Shift+Tab, which the
                // nested text box passes through as an input key.
                case Keys.LButton | Keys.Back | Keys.Shift:
                    if (goBackOkay)
                    {
                        e.Handled = true;
                        DialogResult = DialogResult.No;
                        returnStatus = "GoBack";
                    }
                    break;

                // Reprint and exit accept either Ctrl or Alt, and neither constructor flag affects
                // them.
                case Keys.Control | Keys.R:
                case Keys.Alt | Keys.R:
                    e.Handled = true;
                    DialogResult = DialogResult.No;
                    returnStatus = "Reprint";
                    break;

                case Keys.Control | Keys.X:
                case Keys.Alt | Keys.X:
                    e.Handled = true;
                    DialogResult = DialogResult.No;
                    returnStatus = "Exit";
                    break;

                case Keys.Enter:
                    // Trailing ], }, \ and | are stripped; if nothing remains the key stays
                    // unhandled and the dialog stays open.
                    barcodeNumber = textBoxBarcodeEntry.Text.TrimEnd(new char[] { ']', '}', '\\', '|' });
                    if (barcodeNumber != "")
                    {
                        e.Handled = true;
                        DialogResult = DialogResult.Yes;
                    }
                    break;

                case (Keys.Alt | Keys.F4):
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// The label is AutoSize, so its width is known only after the text is set, and centring
        /// must follow it.
        /// </summary>
        private void SetErrorMessage(string errorMessage)
        {
            labelErrorMessage.Text = errorMessage;
            labelErrorMessage.Left = (this.Width - labelErrorMessage.Width) / 2;
        }

        private void VelsaViaBarcodeDialog_Load(object sender, EventArgs e)
        {

        }

        private void labelDescription_Click(object sender, EventArgs e)
        {

        }

        private void textBoxBarcodeEntry_TextChanged(object sender, EventArgs e)
        {

        }

        private void OnLeave_CapSureForm(object sender, EventArgs e)
        {
            MessageBox.Show("VelsaVia lost focus.");
        }

        private class VelsaViaBarcodeTextBox : TextBox
        {
            /// <summary>
            /// Treating Shift+Tab as an input key keeps it from moving focus, so it reaches the
            /// form's OnKeyDown.
            /// </summary>
            protected override bool IsInputKey(Keys keyData)
            {
                if (keyData == (Keys.Back | Keys.LButton | Keys.Shift))
                {
                    return true;
                }
                else
                {
                    return base.IsInputKey(keyData);
                }
            }
        }
    }
}
