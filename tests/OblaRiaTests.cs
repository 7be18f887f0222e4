using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using Microsoft.CSharp;
using Xunit;

namespace VelsaVia.Tests
{
    // Starts OblaRia.exe under mono-service with its settings pointed at a temp folder, and talks to it through its pipe.
    public class OblaRiaTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets a fresh root and service.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "OblaRiaTests_" + Guid.NewGuid().ToString("N"));
        private readonly string install;
        private readonly Process service;
        /// <summary>
        /// These setpriv options set the real and effective uid and gid to 65534 and drop
        /// supplementary groups.
        /// </summary>
        private const string asNobody = "--reuid=65534 --regid=65534 --clear-groups ";

        public OblaRiaTests()
        {
            install = Directory.CreateDirectory(Path.Combine(root, "install")).FullName;
            string svc = Directory.CreateDirectory(Path.Combine(root, "svc")).FullName;
            Directory.CreateDirectory(Path.Combine(root, "srv", "updates"));
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                if (file.EndsWith(".dll") || file.EndsWith("OblaRia.exe"))
                    File.Copy(file, Path.Combine(svc, Path.GetFileName(file)));
            // The service reads these appSettings from the exe.config beside it. AbsoluteUri turns
            // the local path into a file URI, and the trailing slash lets relative names resolve
            // inside srv.
            File.WriteAllText(Path.Combine(svc, "OblaRia.exe.config"),
                "<configuration><appSettings><add key=\"PackageSourceUrl\" value=\"" + new Uri(Path.Combine(root, "srv")).AbsoluteUri + "/\" />" +
                "<add key=\"InstallationPath\" value=\"" + install + "\" /></appSettings></configuration>");
            CompileOffice("1.0.0.0", Path.Combine(install, "VelsaViaOffice.exe"));
            // old.txt disappears only if the install folder is replaced as a whole.
            File.WriteAllText(Path.Combine(install, "old.txt"), "old");
            // The service and the program run as nobody: under Mono the service closes the processes among whose modules
            // is the program's file, and this test process (root's, whose modules it cannot read) has the office loaded.
            Process.Start("chown", "-R 65534:65534 " + root).WaitForExit();
            // --no-daemon keeps mono-service in the foreground, so the started process is the
            // service itself; -l names its lock file and -d its working folder.
            var start = new ProcessStartInfo("setpriv", asNobody + "mono-service --no-daemon -l:" + Path.Combine(root, "lock") + " -d:" + svc + " OblaRia.exe") { UseShellExecute = false };
            start.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(root, "events");
            service = Process.Start(start);
        }

        public void Dispose()
        {
            if (!service.HasExited)
            {
                // Skipped when a test has already stopped the service.
                Process.Start("kill", "-TERM " + service.Id).WaitForExit();
                service.WaitForExit(10000);
            }
            Directory.Delete(root, true);
        }

        private static void CompileOffice(string version, string output)
        {
            // With no arguments the stub sleeps a minute, staying up for the service to close it.
            // With arguments it writes them to started.txt in its working folder and exits.
            // AssemblyFileVersion sets the version that FileVersionInfo reads.
            string source = "using System.IO; [assembly: System.Reflection.AssemblyFileVersion(\"" + version + "\")]" +
                " class Office { static void Main(string[] args) { if (args.Length == 0) System.Threading.Thread.Sleep(60000); File.WriteAllText(\"started.txt\", string.Join(\" \", args)); } }";
            var results = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { GenerateExecutable = true, OutputAssembly = output }, source);
            Assert.False(results.Errors.HasErrors);
        }

        private void MakePackage(string version, string folder = "VelsaVia Office/")
        {
            string exe = Path.Combine(root, "new.exe");
            CompileOffice(version + ".0", exe);
            // Create mode does not overwrite an existing archive, so tests that build a second
            // package delete the first one.
            using (var zip = ZipFile.Open(Path.Combine(root, "srv", "updates", "VelsaViaOffice.nupkg"), ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(zip.CreateEntry("VelsaViaOffice.nuspec").Open()))
                    writer.Write("<?xml version=\"1.0\"?><package xmlns=\"http://schemas.microsoft.com/packaging/2013/05/nuspec.xsd\"><metadata>" +
                        "<id>VelsaViaOffice</id><version>" + version + "</version><authors>VelsaVia</authors><description>Office</description></metadata></package>");
                // Every entry but the nuspec sits under the folder prefix, so a different or ../
                // prefix yields a package without the expected folder.
                zip.CreateEntryFromFile(exe, folder + "VelsaViaOffice.exe");
                using (var writer = new StreamWriter(zip.CreateEntry(folder + "Forms/layout.txt").Open()))
                    writer.Write("new");
            }
        }

        private string Send(string line)
        {
            using (var pipe = new NamedPipeClientStream(".", "OblaRiaPipe", PipeDirection.InOut))
            {
                // Waits up to 20 seconds for the service to listen, which also covers its
                // start-up.
                pipe.Connect(20000);
                var writer = new StreamWriter(pipe);
                writer.WriteLine(line);
                writer.Flush();
                // ReadLine returns null when the service closes the pipe without writing a line;
                // the tests assert this for every answer but Update Complete.
                return new StreamReader(pipe).ReadLine();
            }
        }

        private static bool WaitFor(Func<bool> condition)
        {
            // Makes 100 checks 100 ms apart, about 10 seconds, then one last check.
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void UpdateWithNewerPackageClosesTheRunningProgramReplacesInstallFolderAndStartsProgram()
        {
            MakePackage("2.0.0");
            // The program started from the install folder: a mono process (not one named VelsaViaOffice).
            Process office = Process.Start(new ProcessStartInfo("setpriv", asNobody + "mono VelsaViaOffice.exe") { UseShellExecute = false, WorkingDirectory = install });
            // The stub runs under mono, so it is found by its loaded module rather than its
            // process name; Refresh makes Modules be read again on each pass.
            Assert.True(WaitFor(() => { office.Refresh(); return office.Modules.Cast<ProcessModule>().Any(module => module.ModuleName == "VelsaViaOffice.exe"); }));

            Assert.Null(Send("Update"));

            Assert.True(office.WaitForExit(10000));

            // started.txt holds the new start's arguments; finding it in install shows the new
            // program ran there with --afterupdate.
            Assert.True(WaitFor(() => File.Exists(Path.Combine(install, "started.txt"))));
            Assert.Equal("--afterupdate", File.ReadAllText(Path.Combine(install, "started.txt")));
            // The old file is gone, so the folder was replaced rather than overlaid.
            Assert.False(File.Exists(Path.Combine(install, "old.txt")));
            Assert.Equal("new", File.ReadAllText(Path.Combine(install, "Forms", "layout.txt")));
            Assert.Equal("2.0.0.0", FileVersionInfo.GetVersionInfo(Path.Combine(install, "VelsaViaOffice.exe")).FileVersion);
        }

        [Fact]
        public void UpdateWhenInstalledIsNotOlderAnswersUpdateComplete()
        {
            MakePackage("1.0.0");

            Assert.Equal("Update Complete", Send("Update"));
            Assert.True(File.Exists(Path.Combine(install, "old.txt")));
        }

        [Fact]
        public void FailedUpdateIsLoggedAndKeepsInstallFolderAndWritesNothingOutsideItsTempFolder()
        {
            string outside = "escaped_" + Guid.NewGuid().ToString("N");
            // The entries climb out of the extraction folder with ../. The update must fail, and
            // no such folder may appear in the temp folder.
            MakePackage("2.0.0", "../" + outside + "/");
            Assert.Null(Send("Update"));
            Assert.False(Directory.Exists(Path.Combine(Path.GetTempPath(), outside)));

            File.Delete(Path.Combine(root, "srv", "updates", "VelsaViaOffice.nupkg"));
            // Office/ is not the folder the service looks for, so this update fails too.
            MakePackage("2.0.0", "Office/");
            Assert.Null(Send("Update"));

            Assert.True(File.Exists(Path.Combine(install, "old.txt")));
            Assert.Equal("1.0.0.0", FileVersionInfo.GetVersionInfo(Path.Combine(install, "VelsaViaOffice.exe")).FileVersion);
            // All files under events are read together, because the file layout there is left to
            // Mono.
            string log = string.Join("\n", Directory.GetFiles(Path.Combine(root, "events"), "*", SearchOption.AllDirectories).Select(File.ReadAllText));
            Assert.Contains("Update failed: Package entry ../" + outside, log);
            Assert.Contains("Update failed: The package holds no VelsaVia Office folder", log);
        }

        [Fact]
        public void OtherLineDoesNothingAndServiceWaitsForNextConnection()
        {
            MakePackage("2.0.0");

            // A line other than Update gets no reply and changes nothing.
            Assert.Null(Send("Hello"));
            Assert.True(File.Exists(Path.Combine(install, "old.txt")));

            File.Delete(Path.Combine(root, "srv", "updates", "VelsaViaOffice.nupkg"));
            MakePackage("1.0.0");
            // A later connection is still served, so the service went back to waiting.
            Assert.Equal("Update Complete", Send("Update"));
        }

        [Fact]
        public void ServiceStopsCleanly()
        {
            // Connecting first makes sure the service is up and listening before it is told to
            // stop.
            Send("Hello");
            Process.Start("kill", "-TERM " + service.Id).WaitForExit();

            Assert.True(service.WaitForExit(10000));
            // Exit code 0 shows that mono-service ended normally on SIGTERM.
            Assert.Equal(0, service.ExitCode);
        }
    }
}
