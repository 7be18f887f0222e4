using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CapSure
{
    /// <summary>
    /// The main form of the capture program. Only one instance exists, noted in Ref. It sets up the shared
    /// state that the dialogs and printing use (PicSureCommon, Printer) and keeps the station's files under
    /// AppDataFolderPath, which CapSureConfig reads on its first use.
    /// </summary>
    class CapSureForm : Form
    {
        public static CapSureForm Ref;

        public string AppDataFolderPath { get; private set; }

        /// <summary>
        /// Runs before Ref is set, so nothing here may touch CapSureConfig.
        /// </summary>
        public CapSureForm()
        {
            AppDataFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VelsaVia Photo Systems");
            createStationFiles();

            PicSureCommon.PicSureLargeLogo = new PictureBox { Image = Properties.Resources.PicSure_LargeLogo, SizeMode = PictureBoxSizeMode.AutoSize };
            PicSureCommon.PicSureSmallLogo = new PictureBox { Image = Properties.Resources.PicSure_SmallLogo, SizeMode = PictureBoxSizeMode.AutoSize };
            PicSureCommon.GreenArrowImage = Properties.Resources.PicSure_GreenArrow;
            PicSureCommon.BackgroundServer = new BackgroundTaskServer();
            Printer.LocatorsEnabled = false;

            Text = "VelsaVia CapSure";
            BackColor = Color.LightSeaGreen;
            WindowState = FormWindowState.Maximized;
            Controls.Add(PicSureCommon.PicSureLargeLogo);
        }

        /// <summary>
        /// A fresh station has neither file: the state file starts empty (no session yet) and the SysID file
        /// gets its five lines (ordinal, guid, version, install verified, id) with the installation not verified,
        /// so that start-up goes on to the activation dialog.
        /// </summary>
        private void createStationFiles()
        {
            Directory.CreateDirectory(AppDataFolderPath);
            string stateFilePath = Path.Combine(AppDataFolderPath, "CapSure.State.dat");
            string sysIDFilePath = Path.Combine(AppDataFolderPath, "CapSureSysID.dat");
            if (!File.Exists(stateFilePath) && !File.Exists(Path.Combine(AppDataFolderPath, "CapSure.Config.dat")))
                File.WriteAllBytes(stateFilePath, new byte[0]);
            if (!File.Exists(sysIDFilePath))
                File.WriteAllLines(sysIDFilePath, new string[] { "0", Guid.NewGuid().ToString(), Application.ProductVersion, "0", "" });
        }

        /// <summary>
        /// Main opens this form whatever the activation dialog returned, so the capture screens stay closed
        /// here while the installation is not verified.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!CapSureConfig.IsInstallVerified)
            {
                BeginInvoke(new MethodInvoker(Close));
                return;
            }
        }

        public void ShowPicSureMessage(string message)
        {
            PicSureMsgBox.Show(message);
        }
    }
}
