#if NAPPUPDATE
using NAppUpdate.Framework;
using NAppUpdate.Framework.Sources;
#endif
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using ZenriLor.Dialogs;
using System.Runtime.CompilerServices;
using Task = System.Threading.Tasks.Task;

namespace ZenriLor
{   
#if NAPPUPDATE
    public static class VelsaViaAutoUpdate
    {
        public static async Task CheckForUpdates(UpdateManager updManager)
        {
            IUpdateSource feedSource = new SimpleWebSource("file:///c:/test/SampleUpdateFeed.xml");            
            // Set update feed source
            updManager.UpdateSource = feedSource;

            // Any state other than NotStarted means an earlier check or install is still in
            // progress, so a second check is refused.
            if (updManager.State != UpdateManager.UpdateProcessState.NotStarted)
            {
                MessageBox.Show("Update process has already initialized; current state: " + updManager.State);
                return;
            }

            try
            {
                // The check runs asynchronously; its callback, where the count of updates is
                // known, chains into preparing the updates, and preparation ends in
                // OnPrepareUpdatesCompleted.
                UpdateManager.Instance.BeginCheckForUpdates(asyncResult =>
                    {
                        // End of CheckForUpdates callback
                        if (updManager.UpdatesAvailable == 0)
                        {
                            MessageBox.Show("Your software is up to date");
                            return;
                        }
                        UpdateManager.Instance.BeginPrepareUpdates(VelsaViaAutoUpdate.OnPrepareUpdatesCompleted, null);
                    }, null);
            }
            catch (Exception ex)
            {
                // Library exceptions are ignored silently; only other kinds are shown to the user.
                if (!(ex is NAppUpdateException))
                    MessageBox.Show(ex.ToString());
                return;
            }
        }

        public static async void OnPrepareUpdatesCompleted(IAsyncResult asyncResult)
        {
            try
            {
                ((NAppUpdate.Framework.Common.UpdateProcessAsyncResult)asyncResult).EndInvoke();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Updates preperation failed. Check the feed and try again.{0}{1}",
                                              Environment.NewLine,
                                              ex));
                return;
            }

            UpdateManager updManager = UpdateManager.Instance;

            try
            {
                updManager.ApplyUpdates(false, true, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error while trying to install software updates{0}{1}",
                                              Environment.NewLine,
                                              ex));
            }
        }

        public static void RollBack()
        {
            // Rollback is only allowed after a failed apply has left the manager in
            // RollbackRequired.
            if (UpdateManager.Instance.State != UpdateManager.UpdateProcessState.RollbackRequired)
            {
                MessageBox.Show("There is no failed update process to rollback; current state: "
                                + UpdateManager.Instance.State);
                return;
            }

            UpdateManager.Instance.RollbackUpdates();
        }

    }
#endif
    static class ZenriLor
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Allow only single instance of VelsaVia Office.

                if (ProcessControl.WeAreAlone())
                {
                    // Start VelsaVia Office back end process
                    ZenriLorForm form = new ZenriLorForm();
                    form.Initialize();
                    VelsaViaLoginDialog loginDialog = new VelsaViaLoginDialog();

                    string fullPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\VelsaVia Photo Systems\";
                    if (!File.Exists(fullPath + "Office.Dat"))
                    {
                        Directory.CreateDirectory(fullPath);
                        // File.Create returns an open stream; disposing it at once releases the
                        // file so later reads and writes are not blocked.
                        File.Create(fullPath + "Office.Dat").Dispose();
                    }

                    // A null, "Default" or empty office ID is replaced with a fresh GUID, so each
                    // office gets its own ID on first start.
                    if (VelsaViaDatabase.GetOfficeGuid() == null || VelsaViaDatabase.GetOfficeGuid().Equals("Default") || VelsaViaDatabase.GetOfficeGuid().Equals(""))
                    {
                        VelsaViaDatabase.UpdateOfficeGuid(Guid.NewGuid().ToString());
                    }

                    string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    string path = Path.Combine(appData, @"VelsaVia Photo Systems\Office.Dat");
                    List<string> contents = File.ReadAllLines(path).ToList();
                    // An empty Office.Dat gets a new GUID, which is written both to the file and
                    // to the database so the two match.
                    if(contents.Count == 0)
                    {
                        Guid guid = Guid.NewGuid();
                        File.WriteAllText(path, guid.ToString());
                        VelsaViaDatabase.UpdateOfficeGuid(guid.ToString());
                    }
                    // If office is registered, call Handshake() while the startup form runs; otherwise run startup form then login
                    if (VelsaViaDatabase.GetAccId() != -1)
                    {
                        VelsaViaClient.VelsaViaComClient communicationClient = new VelsaViaClient.VelsaViaComClient();
                        // Guid.Parse throws if the stored office ID is not a valid GUID, and that
                        // exception is caught by the outer handler in Main, which ends the
                        // program.
                        Task<string> handshake = Task.Run(() => communicationClient.Handshake(new Tuple<Guid, int>(Guid.Parse(VelsaViaDatabase.GetOfficeGuid()), VelsaViaDatabase.GetAccId())));

                        using (VelsaViaStartupForm startupForm = new VelsaViaStartupForm())
                        {
                            Application.Run(startupForm);
                        }
                        // The handshake started before the startup form ran, so the network call
                        // overlaps the splash screen; Wait blocks here until it finishes, and a
                        // failed handshake surfaces as an AggregateException caught by the outer
                        // handler.
                        handshake.Wait();
                        // Only the exact reply "autolog" skips the login dialog; any other reply
                        // falls through to a manual login.
                        if (handshake.Result == "autolog")
                        {
                            Application.Run(form);
                        }
                        else
                        {
                            // Each Application.Run blocks until its form closes, so the main form
                            // only opens after the dialog closes with loginSuccess set.
                            Application.Run(loginDialog);
                            if (loginDialog.loginSuccess)
                                Application.Run(form);
                        }
                        
                    }
                    else
                    {
                        using (VelsaViaStartupForm startupForm = new VelsaViaStartupForm())
                        {
                            Application.Run(startupForm);
                        }

                        Application.Run(loginDialog);
                        if (loginDialog.loginSuccess)
                            Application.Run(form);
                    }
                }
                else
                {
                    DialogResult result = MessageBox.Show("VelsaVia Office is already running!\nBring it to the front?", "VelsaVia Office",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                    if (result == DialogResult.Yes)
                    {
                        Process thisProcess = Process.GetCurrentProcess();
                        Process[] processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(thisProcess.ProcessName));
                        // The current process is excluded by Id so the one to activate is the copy
                        // that was already running.
                        Process otherProcess = processes.Where(process => process.Id != thisProcess.Id).FirstOrDefault();

                        if (otherProcess != null)
                        {
                            // The short pause gives the other process time to report a main window
                            // handle before it is read; a zero handle means no window was found.
                            Thread.Sleep(500);
                            IntPtr mainWindow = otherProcess.MainWindowHandle;

                            if (ProcessControl.ActivateWindow(mainWindow))
                                Thread.Sleep(500);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Abend("Unexpected error condition in Main.", ex);
            }
        }

#if NAPPUPDATE
        internal static async void Update()
        {
            UpdateManager updManager = UpdateManager.Instance;
            updManager.Config.TempFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "VelsaVia Photo Systems\\Updates");
            // Restores the update state kept from before a restart, so an interrupted update can
            // carry on.
            updManager.ReinstateIfRestarted();
            // The check prepares and applies the updates it finds
            await VelsaViaAutoUpdate.CheckForUpdates(updManager);
        }
#endif

        internal static void Abend(string abendMessage )
        {
            Abend(abendMessage, null);
        }
        /// <summary>
        /// Shows the error to the user and ends the process with exit code 1; it never returns.
        /// </summary>
        internal static void Abend(string abendMessage, Exception exception)
        {
            string frontText = "VelsaVia Office abended.";
            if (abendMessage != null && abendMessage.Trim() != string.Empty)
                frontText += String.Format("\n{0}", abendMessage);

            if (exception != null) {
                string backText = frontText;
                frontText += "\nSee Windows Application log for details and trace info.";
                // Walks the whole inner-exception chain so each cause's message and stack go to
                // the event log, while the dialog only gets the short text.
                while (exception != null) {
                    backText += string.Format("\n\nException: {0}\nStack: {1}", exception.Message, exception.StackTrace);
                    exception = exception.InnerException;
                }
                // Without the rights to create the log's source the entry is lost, and the
                // message is still shown.
                try
                {
                    WriteWindowsAppLog(backText, EventLogEntryType.Error);
                }
                catch (Exception)
                {
                }
            }
            MessageBox.Show(frontText + "\n\nClick OK to close program.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            Environment.Exit(1);
        }

        internal static void WriteWindowsAppLog(string eventMessage, EventLogEntryType eventType)
        {
            EventLog eventLog = new EventLog();
            eventLog.Source = "VelsaVia Office";
            // Creating an event source needs administrator rights, so the first write from a
            // normal user can throw.
            if (!EventLog.SourceExists(eventLog.Source))
                EventLog.CreateEventSource(eventLog.Source, "Application");
            eventLog.WriteEntry(eventMessage, eventType);
        }
    }
}
