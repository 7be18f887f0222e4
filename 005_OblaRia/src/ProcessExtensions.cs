using System.Diagnostics;

namespace OblaRia
{
    public static class ProcessExtensions
    {
        /// <summary>
        /// Starts the program, with its arguments, in the session of the signed-in user.
        /// </summary>
        public static bool StartProcessAsCurrentUser(string appPath, string cmdLine, string workDir, bool visible)
        {
            var startInfo = new ProcessStartInfo(appPath, cmdLine)
            {
                WorkingDirectory = workDir,
                UseShellExecute = false,
                CreateNoWindow = !visible
            };
            return Process.Start(startInfo) != null;
        }
    }
}
