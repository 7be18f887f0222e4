using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security;
using CapSure;

namespace VelsaVia
{
    /// <summary>
    /// Class provides the entry point of the VelsaVia CapSure program.
    /// 
    /// Class also handles global static exception catch and error exits.
    /// </summary>
    static class CapSureApp
    {
        // === Manifest string values ===
        private const string velsaviaWindowsEventSourceName = "VelsaVia Capture";

        /// <summary>
        /// Function sets up and manages the general processing of VelsaVia CapSure program, including preliminary validation
        /// and set up, and general CapSure UI processing.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Register VelsaVia as a log source so we can use the Windows Event Viewer to log progress, problems, and exception throws.
            // See abendWithNoWindowsLog for how we handle a case where the registration fails.
            registerWindowsLogSource();


            // Begin the processing proper
            try
            {
                // Create the only instance of the main form. We note this one instance in a static reference that is then
                // available wherever other class functions or other forms need to reference it.
                CapSureForm.Ref = new CapSureForm();

                // See if the installation has been verified. If not, then bring up the form that handles its activation.
                if (!CapSureConfig.IsInstallVerified)
                {
                    // The activation dialog is modal and runs before the main form's message loop
                    // starts; whatever it returns, Application.Run below still follows.
                    VelsaViaActivation velsaViaActivation = new VelsaViaActivation();
                    velsaViaActivation.ShowDialog();
                }

                // Start the event loop that lets the user interact with the main form until
                // the program closes on its own criteria or is closed by the user. 
                Application.Run(CapSureForm.Ref);
            }
            catch (Exception generalException)
            {
                // Any exception escaping start-up or the main form's loop ends up here, which logs
                // it, tells the operator and closes the program.
                Abend("Unexpected error condition", generalException);
            }
        }


        /// <summary>
        /// Examine Windows Event Log system for presence of the VelsaVia Capture source and register it if missing.
        /// Without being a registered source, the app will not be able to log events to the Windows Event Viewer.
        /// If the log cannot be accessed because the program is not running as Administrator, the user is notified and the program exits.
        /// </summary>
        private static void registerWindowsLogSource()
        {
            bool bVelsaViaExists = false;
            bool bIsSecurityAccessException = false;
            Exception exception = null;

            try
            {
                bVelsaViaExists = EventLog.SourceExists(velsaviaWindowsEventSourceName);
            }
            catch (SecurityException secEx)
            {
                // If the exception is a complaint that the logs aren't accessible, advise the user to run as Administrator;
                // any other security exception is treated as a failure.
                bIsSecurityAccessException = true;
                string secExMess = secEx.Message;
                // A security exception counts as the expected not-administrator case only when its
                // message mentions inaccessible logs and does not name the Application log; any
                // other security exception is kept and ends the program as a failure below.
                if ((!secExMess.Contains("Inaccessible logs")) || (secExMess.Contains("Application")))
                    exception = secEx;
            }
            catch (System.Exception thrownEx)
            {
                exception = thrownEx;
            }

            // Exception thrown for whatever reason - we just can't continue, so we have to exit.
            if (exception != null)
            {
                // This check must come before the administrator check, because a security
                // exception that also set the exception goes here and closes the program without
                // the run-as-administrator advice.
                abendWithNoWindowsLog("Failed to access Windows Event Log to register this program.", exception);
            }

            // See if we're sitting here because we're not administrator, in which case instruct the user on how to fix it
            // and terminate the program.
            if (bIsSecurityAccessException)
            {
                System.Windows.Forms.MessageBox.Show("You are probably running VelsaVia CapSure for the first time\n" +
                    "after installing on this computer.  VelsaVia CapSure must be\ninitially run with Administrator privilege so it has the access\nrequired to complete its installation process.\n\n" +
                    "Please try again by right-clicking the icon and selecting\n\"Run as administrator\", then click \"Yes\" in the User Account\n" +
                    "Control inquiry if it appears. You must be logged into Windows\nunder a user account with Administrator privilege when you\n" +
                    "do this.\n\nThis is needed only for the first run. VelsaVia CapSure will\nnow terminate.", "VelsaVia CapSure", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Exit code 0 is used here even though the program stops, since the operator has
                // been told how to proceed; the source-registration step below is never reached on
                // this path.
                Environment.Exit(0); 
            }

            // If CapSure is not yet registered as an event source, register it now.
            if (!bVelsaViaExists)
            {
                try
                {
                    // Registering a source requires the access that the administrator check above
                    // covers; the source is created in the Application log, which is where
                    // WriteWindowsAppLog expects to find it.
                    EventLog.CreateEventSource(velsaviaWindowsEventSourceName, "Application");
                }
                catch (Exception thrownEx)
                {
                    abendWithNoWindowsLog("Failed to register this program to Windows Event Log.", thrownEx);
                }

            }  // if (! bVelsaViaExists)
  
        } // registerWindowsLogSource()



        /// <summary>
        /// Reports an abend to the user, writes the exception chain to the Windows Event Log, and closes the program.
        /// </summary>
        /// <param name="abendMessage">Text messages describing the context of the abend.</param>
        /// <param name="exception">The exception thrown - so we dont have to pass too many rollup message to this function when something goes wrong.</param>
        internal static void Abend(string abendMessage, Exception exception)
        {
            string message = "VelsaVia CapSure abended.\n";

            // A null, empty or whitespace-only context message is skipped, leaving only the fixed
            // heading line.
            if ((abendMessage != null) && (abendMessage.Trim() != string.Empty))
                message += abendMessage;

            // Log the exceptions that were thrown, including the chain of inner exceptions.
            if (exception != null)
            {
                // The log text starts from the same context line shown to the user, but the
                // pointer to the Application log is added only to the on-screen message, not to
                // the logged text.
                string ExceptionsMsg = message;
                message += "\nSee Windows Application log for details and trace info.";
                do
                {
                    ExceptionsMsg += string.Format("\n\nException: {0}\nStack:\n{1}", exception.Message, exception.StackTrace);
                    // Walks the inner-exception chain so each nested exception adds its own
                    // message and stack; the loop ends when InnerException is null.
                    exception = exception.InnerException; // Next in logs the stack of InnerExceptions
                } while (exception != null);

                // If writing to the log fails, WriteWindowsAppLog reports through
                // abendWithNoWindowsLog, which closes the program, so the message box below is not
                // reached in that case.
                WriteWindowsAppLog(ExceptionsMsg, EventLogEntryType.Error);
            }
            MessageBox.Show(message + "\n\nClick OK to close this program.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            closeCapSure();
        }


        /// <summary>
        /// Writes a message to the Windows logging facility. 
        /// </summary>
        /// <param name="eventMessage">The Windows log message used as the first line in the Windows Event Log text.</param>
        /// <param name="eventType">Event type as defined by Microsoft for use in Windows Event Log entries.</param>
        /// <remarks>
        /// The capture application uses the "VelsaVia Capture" event source in the log named "Application".
        /// (See registerWindowsLogSource() for how the source is registered.)
        /// </remarks>
        internal static void WriteWindowsAppLog(string eventMessage, EventLogEntryType eventType)
        {
            // Writing requires the source to be registered already, which registerWindowsLogSource
            // does at start-up before anything can call this.
            EventLog appLog = new EventLog();
            appLog.Source = velsaviaWindowsEventSourceName;
            try
            {
                appLog.WriteEntry(eventMessage, eventType);
            }
            catch (Exception exLog)
            {
                // Calling Abend here would loop back into this function, so report without the Windows log instead.
                abendWithNoWindowsLog("Error logging following event to Windows log.", exLog);
            }
        }


        /// <summary>
        /// Reports a serious error to the user when the Windows Event Log is not configured or not functioning, then closes the program.
        /// </summary>
        /// <param name="errorMessage">Message text describing the context of the abend.</param>
        /// <param name="exception">The exception thrown that the detail is being reported for.</param>
        static void abendWithNoWindowsLog(string errorMessage, Exception exception)
        {
            string message = "";

            // Collect the exceptions that were thrown, including the chain of inner exceptions.
            for (; exception != null; exception = exception.InnerException)
            {
                message += string.Format("\n\nException: {0}\nStack:\n{1}", exception.Message, exception.StackTrace);
            }
            // The verbatim literal may carry CRLF line endings from the source file; they are
            // normalised to "\n" to match the other message text.
            MessageBox.Show(
@"A serious error has occurred and normal error logging is either not yet
configured or not functioning! Click OK to close this program. You might
want to take note of the following information first.".Replace("\r\n", "\n") + "\n\n" + errorMessage + message, "VelsaVia CapSure", MessageBoxButtons.OK, MessageBoxIcon.Error);

            closeCapSure();
        }


        /// <summary>
        /// Attempt to close the program normally, then quit
        /// </summary>
        static void closeCapSure()
        {
            // Starting with Cancel set to true makes the loop run at least once; Application.Exit
            // clears it when no open form refuses to close.
            CancelEventArgs cancelArgs = new CancelEventArgs(true);
            DialogResult result;

            while (cancelArgs.Cancel)
            {
                // Mono's Application.Exit sets Cancel only from the forms it closes, so it is cleared
                // first: with no open form the exit then goes ahead, as it does on Windows.
                cancelArgs.Cancel = false;
                Application.Exit(cancelArgs);
                if (cancelArgs.Cancel)
                {
                    // An open form refused to close, so the operator chooses between forcing the
                    // exit and letting the loop retry after a pause.
                    result = MessageBox.Show(
                        "There is an unexpected and unknown problem closing this program.\n\n" +
                        "Force CapSure to close?", 
                        "VelsaVia CapSure", 
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (result == DialogResult.Yes)
                        break;
                    // Gives whatever blocked the close two seconds before Application.Exit is
                    // tried again.
                    System.Threading.Thread.Sleep(2000);
                }
            }
            // Reached both after a graceful close and after the operator forces it, so the process
            // always ends here.
            Environment.Exit(0); // Forces close regardless, so really only relevant for graceful exits.
        }

    }
}
