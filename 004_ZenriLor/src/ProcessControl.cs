using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace ZenriLor
{
    /// <summary>
    /// Keeps one running copy of the program: the running copy's process id is kept in a file in the temp folder.
    /// </summary>
    internal static class ProcessControl
    {
        static readonly string processIdFilePath = Path.Combine(Path.GetTempPath(), "VelsaViaOffice.pid");

        /// <summary>
        /// True when no other copy runs; this copy's process id is then kept for the next start to find.
        /// </summary>
        internal static bool WeAreAlone()
        {
            int thisId = Process.GetCurrentProcess().Id;
            int runningId;
            if (File.Exists(processIdFilePath) && int.TryParse(File.ReadAllText(processIdFilePath), out runningId) && runningId != thisId)
            {
                try
                {
                    // The kept id counts while its process runs; a process started after the id was kept has only
                    // been given the same id again. (Start times are known to the second only.)
                    Process running = Process.GetProcessById(runningId);
                    if (!running.HasExited && running.StartTime <= File.GetLastWriteTime(processIdFilePath).AddSeconds(1))
                        return false;
                }
                catch (ArgumentException) { } // No process with that id
            }
            File.WriteAllText(processIdFilePath, thisId.ToString());
            return true;
        }

        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Restores the window and brings it to the front; false when there is no window or the system can't.
        /// </summary>
        internal static bool ActivateWindow(IntPtr mainWindow)
        {
            if (mainWindow == IntPtr.Zero) return false;
            try
            {
                ShowWindow(mainWindow, 9); // SW_RESTORE
                return SetForegroundWindow(mainWindow);
            }
            catch (DllNotFoundException) { return false; }
            catch (EntryPointNotFoundException) { return false; }
        }
    }
}
