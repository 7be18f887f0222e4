using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenriLor.Dialogs
{
    /// <summary>
    /// Start screen, shown while the program starts and the handshake with the VelsaVia service runs; it closes
    /// itself after a moment.
    /// </summary>
    internal class VelsaViaStartupForm : Form
    {
        private Label label_Title;
        private Label label_Starting;
        private Timer timer_Close;
        private IContainer components = null;

        internal VelsaViaStartupForm()
        {
            InitializeComponent();
        }

        private void timer_Close_Tick(object sender, EventArgs e)
        {
            timer_Close.Stop();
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
            components = new Container();
            label_Title = new Label();
            label_Starting = new Label();
            timer_Close = new Timer(components);
            SuspendLayout();
            // 
            // label_Title
            // 
            label_Title.Font = new Font("Microsoft Sans Serif", 20F, FontStyle.Bold);
            label_Title.Location = new Point(20, 30);
            label_Title.Name = "label_Title";
            label_Title.Size = new Size(360, 40);
            label_Title.Text = "VelsaVia Office";
            label_Title.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label_Starting
            // 
            label_Starting.Location = new Point(20, 90);
            label_Starting.Name = "label_Starting";
            label_Starting.Size = new Size(360, 20);
            label_Starting.Text = "Starting...";
            label_Starting.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // timer_Close
            // 
            timer_Close.Interval = 1500;
            timer_Close.Enabled = true;
            timer_Close.Tick += new EventHandler(timer_Close_Tick);
            // 
            // VelsaViaStartupForm
            // 
            ClientSize = new Size(400, 150);
            Controls.Add(label_Title);
            Controls.Add(label_Starting);
            FormBorderStyle = FormBorderStyle.None;
            Name = "VelsaViaStartupForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "VelsaVia Office";
            ResumeLayout(false);
        }
    }
}
