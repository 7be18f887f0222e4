/*
 * Runs as a Windows service that listens on a named pipe and, when a client sends the line
 * "Update", updates an installed application from a NuGet package. The constructor creates one
 * pipe instance that every handler shares. OnStart arms the first asynchronous wait, each handled
 * connection arms the next, and OnStop closes the pipe to end the cycle. An update reads the
 * remote package's version and compares it with the installed executable's file version. When the
 * remote one is newer, it downloads and extracts the package, and RestartApplication stops the
 * running program, replaces the installation folder's contents and starts it again.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Diagnostics;
using System.IO.Pipes;
using System.IO;
using System.Net;
using NuGet;
using NuGet.Frameworks;
using NuGet.Packaging;
using NuGet.Common;
using NuGet.Versioning;
using System.IO.Compression;
using Microsoft.Win32;

namespace OblaRia
{
    public partial class OblaRia : ServiceBase
    {
        /// <summary>
        /// Clients must connect to this pipe name and send one line of text.
        /// </summary>
        private const string NamedPipeName = "OblaRiaPipe";
        private const string ApplicationName = "VelsaVia Office";
        private const string PackageName = "VelsaViaOffice";
        /// <summary>
        /// Both settings come from the service's configuration file and fall back to the shown
        /// default when the key is absent; the package URL is built by plain string appending, so
        /// the source needs a trailing slash.
        /// </summary>
        private static readonly string PackageSourceUrl = ConfigurationManager.AppSettings["PackageSourceUrl"] ?? "http://service.updates.example/";

        private static readonly string InstallationPath = ConfigurationManager.AppSettings["InstallationPath"] ?? "C:\\Program Files (x86)\\VelsaVia Office";
        private static readonly string ExePath = Path.Combine(InstallationPath, "VelsaViaOffice.exe");
        /// <summary>
        /// The single pipe instance used for every client: it is disconnected and re-armed after
        /// each connection and closed in OnStop.
        /// </summary>
        private NamedPipeServerStream _pipeServer;

        public OblaRia()
        {
            // Grants authenticated users read and write access, so client processes running under
            // other accounts than the service can open the pipe.
            PipeSecurity pipeSecurity = new PipeSecurity();
            var securityIdentifier = new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null);
            pipeSecurity.AddAccessRule(new PipeAccessRule(securityIdentifier, PipeAccessRights.ReadWrite, AccessControlType.Allow));

            try
            {
                _pipeServer = new NamedPipeServerStream(NamedPipeName, PipeDirection.InOut, -1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 4096, 4096, pipeSecurity);
            }
            catch (PlatformNotSupportedException)
            {
                // If the platform rejects the overload that takes a security descriptor, the pipe
                // is created with the same settings but default security.
                _pipeServer = new NamedPipeServerStream(NamedPipeName, PipeDirection.InOut, -1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 4096, 4096);
            }

            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            // Only starts the wait; HandleConnection runs as a callback once a client connects.
            _pipeServer.BeginWaitForConnection(HandleConnection, null);
        }

        protected override void OnStop()
        {
            // Closing completes the pending wait, so HandleConnection gets ObjectDisposedException
            // and returns without re-arming.
            _pipeServer.Close();
        }

        private void HandleConnection(IAsyncResult result)
        {
            try
            {
                _pipeServer.EndWaitForConnection(result);
            }
            catch (ObjectDisposedException)
            {
                // The service stopped: the close completed the wait
                return;
            }

            try
            {
                var streamReader = new StreamReader(_pipeServer);
                // Reads a single line; any other text, or a client that disconnects without
                // sending anything (null), falls through with no action.
                var receivedMessage = streamReader.ReadLine();

                if (receivedMessage == "Update")
                {
                    UpdateApplication();
                }

            }
            catch (Exception ex)
            {
                // Failures anywhere in the update path, such as download, extraction or file
                // replacement, end up here as an event-log entry, and the client gets no reply.
                EventLog.WriteEntry("Update failed: " + ex.Message, EventLogEntryType.Error);
            }
            finally
            {
                // Disconnect has to come before BeginWaitForConnection, because a server instance
                // can wait for a new client only after the previous one is disconnected; running
                // in finally keeps the service listening after failures too.
                _pipeServer.Disconnect();
                _pipeServer.BeginWaitForConnection(HandleConnection, null);
            }
        }
        private void RestartApplication(string officeFolderPath, string tempOfficeContentsPath)
        {
            // The extracted package must contain a top-level folder named after ApplicationName;
            // for example, a package entry "VelsaVia Office/VelsaViaOffice.exe" ends up at
            // tempOfficeContentsPath\VelsaVia Office\VelsaViaOffice.exe.
            string updatedContentsPath = Path.Combine(tempOfficeContentsPath, ApplicationName);
            DirectoryInfo officeFolder = new DirectoryInfo(officeFolderPath);
            DirectoryInfo tempOfficeFolder = new DirectoryInfo(updatedContentsPath);
            if (!tempOfficeFolder.Exists)
            {
                throw new DirectoryNotFoundException($"The package holds no {ApplicationName} folder");
            }

            // Kill all processes matching the PackageName, and under Mono those running the program, where a program runs
            // as a mono process among whose modules is the program's file
            Process[] matchingProcesses = Process.GetProcesses().Where(process => process.ProcessName == PackageName || RunsFile(process, Path.GetFileName(ExePath))).ToArray();
            // Processes are killed and awaited before anything is deleted, so that none of them
            // still holds the installed files open.
            foreach (Process process in matchingProcesses)
            {
                process.Kill();
                process.WaitForExit();
            }

            // Delete files from the officeFolder directory
            foreach (FileInfo file in officeFolder.GetFiles())
            {
                file.Delete();
            }

            // Delete subdirectories from the officeFolder
            foreach (DirectoryInfo directory in officeFolder.GetDirectories())
            {
                directory.Delete(true);
            }

            // Replace files from the tempOfficeFolder to the officeFolder
            foreach (FileInfo file in tempOfficeFolder.GetFiles())
            {
                string destinationFilePath = Path.Combine(officeFolderPath, file.Name);
                if (File.Exists(destinationFilePath))
                {
                    File.Delete(destinationFilePath);
                }
                file.CopyTo(destinationFilePath);
            }

            // Replace subdirectories from the tempOfficeFolder to the officeFolder
            foreach (DirectoryInfo directory in tempOfficeFolder.GetDirectories())
            {
                string destinationDirPath = Path.Combine(officeFolderPath, directory.Name);
                if (Directory.Exists(destinationDirPath))
                {
                    Directory.Delete(destinationDirPath, true);
                }
                // Subdirectories are moved, so they leave the temporary folder, while top-level
                // files above are copied.
                directory.MoveTo(destinationDirPath);
            }

            try
            {
                // Relaunches the replaced executable with "--afterupdate" and the installation
                // folder; a failure is only written to the console and does not propagate, so
                // UpdateApplication still deletes the downloaded package.
                ProcessExtensions.StartProcessAsCurrentUser(ExePath, "--afterupdate", InstallationPath, true);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error starting VelsaViaOffice: {ex.Message}");
            }
        }
        private static bool RunsFile(Process process, string fileName)
        {
            try
            {
                // Reading another process's modules can throw for processes the service cannot
                // inspect; those are treated as not running the file.
                return process.Modules.Cast<ProcessModule>().Any(module => module.ModuleName == fileName);
            }
            catch (Exception)
            {
                return false;
            }
        }
        private void SendResponseMessage(NamedPipeServerStream pipeServer, string message)
        {
            // The writer is not disposed, since disposing it would also close the shared pipe;
            // Flush pushes the line through to the client.
            var streamWriter = new StreamWriter(pipeServer);
            streamWriter.WriteLine(message);
            streamWriter.Flush();
        }
        private Version GetRemotePackageVersion(string packageUrl)
        {
            // Opens the package only to read its nuspec version; UpdateApplication downloads it
            // again separately when an update is needed.
            using (WebClient client = new WebClient())
            using (Stream stream = client.OpenRead(packageUrl))
            {
                // Load the package using PackageArchiveReader
                using (var packageReader = new PackageArchiveReader(stream))
                {
                    // Get the version from the nuspec metadata
                    var nuspecReader = packageReader.NuspecReader;
                    // Gives the numeric part of the package version without any prerelease label,
                    // as a System.Version that can be compared with the local file version.
                    return nuspecReader.GetVersion().Version;
                }
            }
        }
        private void UpdateApplication()
        {
            // For example, a source "S/" gives "S/updates/VelsaViaOffice.nupkg".
            string remotePackageUrl = PackageSourceUrl + "updates/" + PackageName + ".nupkg";

            Version remoteVersion = GetRemotePackageVersion(remotePackageUrl);

            string tempFolderPath = Path.GetTempPath();
            Version exeVersion = new Version(FileVersionInfo.GetVersionInfo(ExePath).FileVersion);
            // Check if the remote version is greater than the local version
            if (exeVersion < remoteVersion)
            {
                // Define local package path 
                string localPackagePath = Path.Combine(tempFolderPath, $"VelsaViaOffice_{DateTime.Now:yyyyMMddHHmmssfff}.nupkg");

                // Download the new package to the temporary folder
                using (var client = new WebClient())
                {
                    client.DownloadFile(remotePackageUrl, localPackagePath);
                }

                // The millisecond timestamp keeps this run's download and extraction folder apart
                // from those of earlier runs.
                string tempOfficeContentsPath = Path.Combine(tempFolderPath, $"VelsaViaOffice_{DateTime.Now:yyyyMMddHHmmssfff}");

                using (PackageArchiveReader reader = new PackageArchiveReader(localPackagePath, frameworkProvider: null, compatibilityProvider: null))
                {
                    foreach (string file in reader.GetFiles())
                    {
                        // Each entry is resolved to a full path and must stay under the extraction
                        // folder; for example, an entry "../x.dll" resolves to the temp folder
                        // itself and is rejected.
                        string destinationFilePath = Path.GetFullPath(Path.Combine(tempOfficeContentsPath, file));
                        if (!destinationFilePath.StartsWith(Path.GetFullPath(tempOfficeContentsPath) + Path.DirectorySeparatorChar))
                        {
                            throw new InvalidDataException($"Package entry {file} lies outside the package folder");
                        }
                        // Entries can be nested, so their parent folders are created before
                        // extraction.
                        Directory.CreateDirectory(Path.GetDirectoryName(destinationFilePath));
                        reader.ExtractFile(file, destinationFilePath, logger: null);
                    }
                }

                // Kill app
                RestartApplication(InstallationPath, tempOfficeContentsPath);
                // Remove local package from temporary folder
                File.Delete(localPackagePath);
            }
            else
            {
                // When the installed version is not older, the client is told so on the
                // still-connected pipe; the path that performs an update sends no reply.
                SendResponseMessage(_pipeServer, "Update Complete");
            }
        }

        private void RollbackPackage(IPackage packageMetadata, IPackagePathResolver pathResolver)
        {
            string packagePath = pathResolver.GetInstallPath(packageMetadata);
            string tempOfficeContentsPath = Path.Combine(Path.GetTempPath(), packageMetadata.Id, packageMetadata.Version.ToString());

            // Copy files from temp folder to the installation folder
            foreach (string file in Directory.GetFiles(tempOfficeContentsPath, "*", SearchOption.AllDirectories))
            {
                string relativePath = file.Substring(tempOfficeContentsPath.Length + 1);
                string destinationFilePath = Path.Combine(InstallationPath, relativePath);
                Directory.CreateDirectory(Path.GetDirectoryName(destinationFilePath));
                if (Path.GetFileName(destinationFilePath) == "Office.exe")
                {
                    Process[] matchingProcesses = Process.GetProcessesByName("Office");
                    foreach (Process process in matchingProcesses)
                    {
                        process.Kill();
                    }
                }
                File.Copy(file, destinationFilePath, true);
            }
        }
    }
}
