/*
 * Shows an empty fixed-size dialog titled "Change Assigned Image"; the constructor only builds the
 * form, with no controls or handlers added.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZenriLor {
    internal class ChangeAssignedImageDialog : Form {
        private System.ComponentModel.IContainer components = null;
        public ChangeAssignedImageDialog() {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            // ChangeAssignedImageDialog
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(677, 316);
            this.Name = "ChangeAssignedImageDialog";
            this.Text = "Change Assigned Image";
            this.ResumeLayout(false);
        }
    }
}
