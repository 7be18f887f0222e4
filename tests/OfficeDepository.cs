using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

// The programs' windows share one display, where the tests find and click them by name: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelsaVia.Tests
{
    // The office program's depository, "/PicSure Depository" on the root drive (drives are mount points here). The
    // fixture removes it, then starts the program for the first time as a fresh machine does: the program asks for the
    // depository, and creates it and its database when told OK. The database tests of this process use the same
    // database after that. The delivery folder the jobs write, "/PicSure Delivery", goes with it.
    public class OfficeDepository : IDisposable
    {
        public const string Folder = "/PicSure Depository", Delivery = "/PicSure Delivery";
        public readonly string Home = Path.Combine(Path.GetTempPath(), "Office_" + Guid.NewGuid().ToString("N"));
        public readonly bool DepositoryPromptSeen, SignInSeen;

        public OfficeDepository()
        {
            foreach (string folder in new[] { Folder, Delivery })
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            // The service stand-in keeps its account in this process's local application data too.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Home, "data"));
            Directory.CreateDirectory(ServiceFolder);
            File.WriteAllLines(Path.Combine(ServiceFolder, "account.txt"), new[] { "studio@example.com", "secret1", "4711" });

            Process office = Start();
            DepositoryPromptSeen = WaitFor(() => WindowOpen("PicSure Office", office));
            Click("OK", office);
            SignInSeen = WaitFor(() => WindowOpen("VelsaVia Office Sign In", office));
            office.Kill();
            office.WaitForExit();
        }

        public string ServiceFolder { get { return Path.Combine(Home, "data", "VelsaVia Service"); } }
        public string OfficeDat { get { return Path.Combine(Home, "config", "VelsaVia Photo Systems", "Office.Dat"); } }

        // Starts the program as the README does, the Explorer stand-in on PATH; what it writes goes to the output given.
        public Process Start(DataReceivedEventHandler output = null)
        {
            var startInfo = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VelsaViaOffice.exe")) { UseShellExecute = false, RedirectStandardOutput = output != null };
            startInfo.EnvironmentVariables["PATH"] = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/Explorer")) + ":" + startInfo.EnvironmentVariables["PATH"];
            startInfo.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Home, "config");
            startInfo.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(Home, "data");
            startInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
            startInfo.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(Home, "events");
            Process office = Process.Start(startInfo);
            if (output != null)
            {
                office.OutputDataReceived += output;
                office.BeginOutputReadLine();
            }
            return office;
        }

        // What the program wrote to the event log (an abend's message and trace), for a failing test's message.
        public string Events()
        {
            string events = Path.Combine(Home, "events");
            return Directory.Exists(events) ? string.Join("\n", Directory.GetFiles(events, "*", SearchOption.AllDirectories).Select(File.ReadAllText)) : "";
        }

        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 300 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        // The visible windows of the process (the program's, not this test process's own windows) with the title. Mono's
        // windows carry no _NET_WM_PID, which xdotool's --pid reads: the X server tells the process of each window's client.
        public static string[] Windows(string title, Process process)
        {
            var search = Process.Start(new ProcessStartInfo("xdotool", "search --onlyvisible --name \"^" + title + "$\"") { UseShellExecute = false, RedirectStandardOutput = true });
            string found = search.StandardOutput.ReadToEnd().Replace('\n', ' ');
            search.WaitForExit();
            var owner = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-c \"import sys; from Xlib import display; from Xlib.ext import res; d = display.Display(); " +
                "print(' '.join(w for w in sys.argv[2:] if d.res_query_client_ids([{'client': int(w), 'mask': res.LocalClientPIDMask}]).ids[0].value[0] == int(sys.argv[1])))\" " +
                process.Id + " " + found) { UseShellExecute = false, RedirectStandardOutput = true });
            string windows = owner.StandardOutput.ReadToEnd();
            owner.WaitForExit();
            return windows.Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static bool WindowOpen(string title, Process process)
        {
            return Windows(title, process).Length > 0;
        }

        public static void Click(string button, Process process)
        {
            foreach (string window in Windows(button, process).Take(1))
                Process.Start("xdotool", "mousemove --window " + window + " 5 5 click 1").WaitForExit();
        }

        public void Dispose()
        {
            Directory.Delete(Home, true);
            Directory.Delete(Folder, true);
            if (Directory.Exists(Delivery))
                Directory.Delete(Delivery, true);
        }
    }

    [CollectionDefinition("Office")]
    public class OfficeCollection : ICollectionFixture<OfficeDepository>
    {
    }
}
