using System;
using System.Drawing;
using System.IO;
using System.Linq;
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
        /// The camera delivers each photo here as an image file named by its 12-digit photo number.
        /// </summary>
        public string CameraFolderPath { get { return Path.Combine(AppDataFolderPath, "Camera"); } }

        // per job: subject id to number of copies, and subject id to photo number
        private PersistantLookup copiesLookup;
        private PersistantLookup photoLookup;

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
            PicSureCommon.GetPhotoFileImage = new BackgroundTask("GetPhotoFileImage", getPhotoFileImage);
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
            Directory.CreateDirectory(CameraFolderPath);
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
            BeginInvoke(new MethodInvoker(runCapture));
        }

        /// <summary>
        /// Sessions follow each other until the session dialog is cancelled or the scan dialog asks to exit.
        /// </summary>
        private void runCapture()
        {
            Printer.SelectPrinter();
            while (startSession() && scanSubjects())
            {
            }
            Close();
        }

        /// <summary>
        /// The dialog has already put a new session into CapSureConfig; a continued one is the saved session.
        /// </summary>
        private bool startSession()
        {
            var sessionDialog = new PicSureNewSessionDialog(this);
            if (sessionDialog.ShowDialog(this) != DialogResult.Yes)
                return false;

            CapSureConfig.SaveStateFile();
            copiesLookup = new PersistantLookup("CapSure.Copies.dat", CapSureConfig.SessionJobNumber);
            photoLookup = new PersistantLookup("CapSure.Photos.dat", CapSureConfig.SessionJobNumber);
            return true;
        }

        /// <summary>
        /// Returns true to go back to the session dialog, false to exit. Escape stands for a subject
        /// without a card: the photo is printed on an info sheet instead of order forms.
        /// </summary>
        private bool scanSubjects()
        {
            while (true)
            {
                var barcodeDialog = new VelsaViaBarcodeDialog(true, true);
                DialogResult result = barcodeDialog.ShowDialog(this);

                if (result == DialogResult.Yes)
                    captureSubject(barcodeDialog.BarcodeNumber);
                else if (result == DialogResult.Cancel)
                    captureSubject(null);
                else if (barcodeDialog.ReturnStatus == "Reprint")
                    reprint();
                else if (barcodeDialog.ReturnStatus == "GoBack")
                    return true;
                else
                {
                    CapSureConfig.SaveStateFile();
                    return false;
                }
            }
        }

        /// <summary>
        /// The subject's photo is the camera's next frame. A subject seen before in this job keeps its number of copies.
        /// </summary>
        private void captureSubject(string subjectId)
        {
            string photoNumber = CapSureConfig.NextPhotoFrameNumber.ToString("D12");
            CapSureConfig.SaveStateFile();
            if (subjectId == null)
            {
                print(Printer.FormId.InfoSheet, photoNumber, 1);
                return;
            }

            string copies = copiesLookup.GetEntry(subjectId);
            if (copies == null)
            {
                var multiPrintDialog = new PicSureMultiPrintDialog();
                multiPrintDialog.ShowDialog(this);
                copies = multiPrintDialog.NumCopies.ToString();
                copiesLookup.SetEntry(subjectId, copies);
            }
            photoLookup.SetEntry(subjectId, photoNumber);
            print(Printer.FormId.OrderForm, photoNumber, Convert.ToInt16(copies));
        }

        /// <summary>
        /// Reprints the order forms of one subject (or one photo number) of the session's job, or of all its subjects.
        /// </summary>
        private void reprint()
        {
            var reprintDialog = new PicSureReprintDialog { JobNumber = CapSureConfig.SessionJobNumber };
            reprintDialog.ShowDialog(PicSureReprintDialog.Fields.IdNumber, "");
            if (reprintDialog.JobNumber == "")
                return;
            if (reprintDialog.JobNumber != CapSureConfig.SessionJobNumber)
            {
                ShowPicSureMessage("No photos of job " + reprintDialog.JobNumber + " in this session");
                return;
            }

            foreach (string id in reprintDialog.IdNumber == "" ? photoLookup.Keys.ToArray() : new[] { reprintDialog.IdNumber })
                print(Printer.FormId.OrderForm, photoLookup.GetEntry(id) ?? id, Convert.ToInt16(copiesLookup.GetEntry(id) ?? "1"));
        }

        private void print(Printer.FormId formId, string photoNumber, short copies)
        {
            if (copies == 0)
                return;
            Image photo;
            try
            {
                photo = (Image)PicSureCommon.BackgroundServer.Run(PicSureCommon.GetPhotoFileImage, InvokeType.Sync, photoNumber);
            }
            catch (FileNotFoundException)
            {
                ShowPicSureMessage("No photo " + photoNumber + " from the camera");
                return;
            }
            Printer.PreSetup(formId, Printer.LayoutId.LordedorDemo, CapSureConfig.SessionJobNumber, CapSureConfig.SessionSiteName,
                CapSureConfig.CapSureGuid, photoNumber, photo);
            Printer.Print(formId, copies, photo);
        }

        /// <summary>
        /// Background worker: parameter 0 is the photo number; returns the camera's image of it as a Bitmap,
        /// with the file left free.
        /// </summary>
        private object getPhotoFileImage(params object[] parameters)
        {
            string photoFilePath = Path.Combine(CameraFolderPath, (string)parameters[0] + ".jpg");
            using (Image cameraImage = Image.FromFile(photoFilePath))
                return new Bitmap(cameraImage);
        }

        public void ShowPicSureMessage(string message)
        {
            PicSureMsgBox.Show(message);
        }
    }
}
