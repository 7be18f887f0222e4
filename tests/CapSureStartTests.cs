/*
 * Checks how the capture program starts and activates. Three tests launch CapSure.exe under mono
 * as a child process. Its XDG_CONFIG_HOME and its Mono event log both point into a per-test temp
 * folder. These tests poll for its windows with xdotool, read back the station file and event log
 * it writes, and kill it in finally if it still runs. The last two tests drive the activation
 * dialog and the key decoder inside this process; the dialog test uses the station of the shared
 * collection fixture.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CapSure;
using Xunit;

namespace VelsaVia.Tests
{
    // Start-up and activation of the capture program. The program runs as its own process on a station folder
    // made by the test; the activation dialog is driven in this process.
    [Collection("CapSure")]
    public class CapSureStartTests : IDisposable
    {
        /// <summary>
        /// Only the in-process activation test uses the fixture, to find the station folder that
        /// the running form reads.
        /// </summary>
        private readonly CapSureStation station;

        public CapSureStartTests(CapSureStation station)
        {
            this.station = station;
        }

        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own empty root,
        /// which Dispose removes again.
        /// </summary>
        private readonly string home = Path.Combine(Path.GetTempPath(), "CapSureStart_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Where the started program keeps CapSureSysID.dat under the root; the exception test
        /// creates this file before starting the program.
        /// </summary>
        private string Station { get { return Path.Combine(home, "VelsaVia Photo Systems"); } }

        public void Dispose()
        {
            if (Directory.Exists(home))
                Directory.Delete(home, true);
        }

        private Process startCapSure()
        {
            // The assembly runs through mono from the test output folder; UseShellExecute must be
            // false for EnvironmentVariables to apply.
            var startInfo = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CapSure.exe")) { UseShellExecute = false };
            // Mono takes the application data folder from XDG_CONFIG_HOME, so the station folder
            // lands under home.
            startInfo.EnvironmentVariables["XDG_CONFIG_HOME"] = home;
            // The local: form makes Mono's EventLog keep sources and entries as files under
            // home/events, which the tests read back.
            startInfo.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(home, "events");
            return Process.Start(startInfo);
        }

        private static bool waitFor(Func<bool> condition)
        {
            // Makes up to 300 checks 100 ms apart, about 30 seconds. The last call after the loop
            // still counts a condition that turns true during the final sleep.
            for (int i = 0; i < 300 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        private static bool windowOpen(string title)
        {
            // xdotool exits with 0 only when some window name matches; ^ and $ anchor the pattern
            // to the exact title.
            var search = Process.Start(new ProcessStartInfo("xdotool", "search --name \"^" + title + "$\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // The output is drained before waiting so a full pipe cannot stall the search; the
            // window ids are not needed.
            search.StandardOutput.ReadToEnd();
            search.WaitForExit();
            return search.ExitCode == 0;
        }

        [Fact]
        public void FreshStationRegistersEventSourceAndOpensActivation()
        {
            Process capSure = startCapSure();
            try
            {
                // The program starts asynchronously, so the dialog is polled for rather than
                // expected at once.
                Assert.True(waitFor(() => windowOpen("Activation")));
                // Registering the event source shows up as a folder named after the source under
                // the Application log.
                Assert.True(Directory.Exists(Path.Combine(home, "events", "Application", "VelsaVia Capture")));
                // A first start writes the station file with its fourth line "0", the same state
                // the in-process test pairs with IsInstallVerified being false.
                Assert.Equal("0", File.ReadAllLines(Path.Combine(Station, "CapSureSysID.dat"))[3]);
                Assert.False(capSure.HasExited);
            }
            finally
            {
                // Runs even when an assertion fails, so no program outlives the test.
                if (!capSure.HasExited) capSure.Kill();
            }
        }

        // The close box of the process's window: the WM_DELETE_WINDOW message that a window manager sends it.
        private static void closeBox(string title, Process process)
        {
            // python-xlib posts a WM_PROTOCOLS client message carrying WM_DELETE_WINDOW to the
            // first window id found for this title and process. It then flushes so the event is
            // sent before the script exits.
            Process.Start(new ProcessStartInfo("/usr/bin/python3", "-c \"import sys; from Xlib import display, protocol, X; d = display.Display(); w = d.create_resource_object('window', int(sys.argv[1])); " +
                "w.send_event(protocol.event.ClientMessage(window=w, client_type=d.intern_atom('WM_PROTOCOLS'), data=(32, [d.intern_atom('WM_DELETE_WINDOW'), X.CurrentTime, 0, 0, 0]))); d.flush()\" " +
                OfficeDepository.Windows(title, process)[0]) { UseShellExecute = false }).WaitForExit();
        }

        [Fact]
        public void ClosingActivationEndsTheProgramOnceUnverified()
        {
            Process capSure = startCapSure();
            try
            {
                // The window is looked up within this process, because closeBox needs its id.
                Assert.True(waitFor(() => OfficeDepository.WindowOpen("Activation", capSure)));
                closeBox("Activation", capSure);
                // Closing the unactivated dialog must end the program within 20 seconds with exit
                // code 0 and leave the station unverified.
                Assert.True(capSure.WaitForExit(20000));
                Assert.Equal(0, capSure.ExitCode);
                Assert.Equal("0", File.ReadAllLines(Path.Combine(Station, "CapSureSysID.dat"))[3]);
            }
            finally
            {
                if (!capSure.HasExited) capSure.Kill();
            }
        }

        [Fact]
        public void ExceptionDuringStartIsLoggedAndShownByAbend()
        {
            Directory.CreateDirectory(Station);
            // A one-line file that is not a station makes start-up throw.
            File.WriteAllText(Path.Combine(Station, "CapSureSysID.dat"), "not a station\n");
            Process capSure = startCapSure();
            try
            {
                string log = Path.Combine(home, "events", "Application");
                // The Application folder may not exist on the first passes; the condition then
                // looks for the failure text in any .log file.
                Assert.True(waitFor(() => Directory.Exists(log) &&
                    Directory.GetFiles(log, "*.log").Any(file => File.ReadAllText(file).Contains("CapSure failed during initialization."))));
                // The failure is shown in a dialog, so the process must still run after logging
                // it.
                Assert.False(capSure.HasExited);
                Assert.True(waitFor(() => windowOpen("OK")));
                // In the xdotool chain %1 is the first window the search found. The pointer moves
                // to 5,5 inside it and clicks button 1 to dismiss the dialog, after which the
                // program must exit with 0.
                Process.Start("xdotool", "search --name ^OK$ mousemove --window %1 5 5 click 1").WaitForExit();
                Assert.True(capSure.WaitForExit(20000));
                Assert.Equal(0, capSure.ExitCode);
            }
            finally
            {
                if (!capSure.HasExited) capSure.Kill();
            }
        }

        [Fact]
        public void ActivationRefusesEmptyAndWrongKeysAndTheCaptureFormStaysClosed()
        {
            var activation = new VelsaViaActivation();
            activation.Show();
            // Private controls are reached by reflection through the fixture's Field helper.
            Button activate = CapSureStation.Field<Button>(activation, "button_DecodeKey");

            // Each pair is key, then name: both empty, only a name, only a well-formed key, and a
            // well-formed key with a name. Every click must leave the id box at N/A.
            foreach (var entry in new[] { new[] { "", "" }, new[] { "", "Lakeside School" }, new[] { "PABCD-EFGHJ-KLMNP-QRSTU", "" }, new[] { "PABCD-EFGHJ-KLMNP-QRSTU", "Lakeside School" } })
            {
                CapSureStation.Field<TextBox>(activation, "textBox_DecodingKey").Text = entry[0];
                CapSureStation.Field<TextBox>(activation, "textBox_DecodingName").Text = entry[1];
                activate.PerformClick();
                Assert.Equal("N/A", CapSureStation.Field<TextBox>(activation, "textBox_DecodingId").Text);
            }
            Assert.False(CapSureConfig.IsInstallVerified);
            // No refused key may change the station file.
            Assert.Equal("0", File.ReadAllLines(Path.Combine(station.Folder, "CapSureSysID.dat"))[3]);
            activation.Hide();

            var captureForm = new CapSureForm();
            captureForm.Show();
            // DoEvents runs pending messages before Visible is read; the unverified install must
            // leave the form hidden.
            Application.DoEvents();
            Assert.False(captureForm.Visible);
        }

        [Theory]
        [InlineData("PABCD-EFGHJ-KLMNP-QRST")]        // 19 characters
        [InlineData("QABCD-EFGHJ-KLMNP-QRSTU")]       // does not start with P
        [InlineData("PABCD-EFGHJ-KLMNP-QRST0")]       // 0 is no key character
        public void MalformedKeysAreRefused(string key)
        {
            bool nameOkay;
            int id;
            string tag;
            int photoId;

            // The out values are required by the signature; only the false result is checked.
            Assert.False(CapSureKey.DecodeCapSureKey(key, "Lakeside School", out nameOkay, out id, out tag, out photoId));
        }
    }
}
