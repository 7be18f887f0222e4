/*
 * Shows four PhotoLinkControl rows and an Okay button, and makes the rows' assign radio buttons
 * act as one group. Each button sits in its own control, so the form tracks the checked one
 * itself. The constructor hooks every button's Click to one handler, which keeps at most one of
 * them checked.
 */
using System.Windows.Forms;

namespace ZenriLor {
    public class ChangeLinkedPhotosDialog : Form {
        private PhotoLinkControl photoLinkControl1;
        private PhotoLinkControl photoLinkControl2;
        private PhotoLinkControl photoLinkControl3;
        private PhotoLinkControl photoLinkControl4;
        private Button button1;

        /// <summary>
        /// The last assign button clicked; null until the first click.
        /// </summary>
        private RadioButton currentCheckedButton = null;

        private System.ComponentModel.IContainer components = null;

        public ChangeLinkedPhotosDialog() {
            InitializeComponent();

            photoLinkControl1.assignRadioButton.Click += photoLinkControl_Click;
            photoLinkControl2.assignRadioButton.Click += photoLinkControl_Click;
            photoLinkControl3.assignRadioButton.Click += photoLinkControl_Click;
            photoLinkControl4.assignRadioButton.Click += photoLinkControl_Click;
        }

        /// <summary>
        /// Checks the clicked button, unchecks the one recorded before if it is another, and records
        /// the clicked one for the next click.
        /// </summary>
        private void photoLinkControl_Click(object sender, System.EventArgs e) {
            // The cast holds because only the four assign radio buttons are subscribed to this
            // handler.
            RadioButton senderButton = (RadioButton)sender;
            senderButton.Checked = true;
            if (currentCheckedButton != null && currentCheckedButton != senderButton)
                currentCheckedButton.Checked = false;
            currentCheckedButton = senderButton;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.photoLinkControl1 = new global::ZenriLor.PhotoLinkControl();
            this.photoLinkControl2 = new global::ZenriLor.PhotoLinkControl();
            this.photoLinkControl3 = new global::ZenriLor.PhotoLinkControl();
            this.photoLinkControl4 = new global::ZenriLor.PhotoLinkControl();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // photoLinkControl1
            this.photoLinkControl1.Location = new System.Drawing.Point(15, 32);
            this.photoLinkControl1.Name = "photoLinkControl1";
            this.photoLinkControl1.Size = new System.Drawing.Size(403, 20);
            this.photoLinkControl1.TabIndex = 0;
            // photoLinkControl2
            this.photoLinkControl2.Location = new System.Drawing.Point(15, 67);
            this.photoLinkControl2.Name = "photoLinkControl2";
            this.photoLinkControl2.Size = new System.Drawing.Size(403, 20);
            this.photoLinkControl2.TabIndex = 1;
            // photoLinkControl3
            this.photoLinkControl3.Location = new System.Drawing.Point(15, 102);
            this.photoLinkControl3.Name = "photoLinkControl3";
            this.photoLinkControl3.Size = new System.Drawing.Size(403, 20);
            this.photoLinkControl3.TabIndex = 2;
            // photoLinkControl4
            this.photoLinkControl4.Location = new System.Drawing.Point(15, 137);
            this.photoLinkControl4.Name = "photoLinkControl4";
            this.photoLinkControl4.Size = new System.Drawing.Size(403, 20);
            this.photoLinkControl4.TabIndex = 3;
            // button1
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new System.Drawing.Point(179, 179);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 4;
            this.button1.Text = "Okay";
            this.button1.UseVisualStyleBackColor = true;
            // ChangeLinkedPhotosDialog
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(433, 227);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.photoLinkControl4);
            this.Controls.Add(this.photoLinkControl3);
            this.Controls.Add(this.photoLinkControl2);
            this.Controls.Add(this.photoLinkControl1);
            this.Name = "ChangeLinkedPhotosDialog";
            this.Text = "PicSureChangeLinkedPhotosDialog";
            this.ResumeLayout(false);
        }
    }
}
