// Stand-in for the client of the VelsaVia service (sign-in, billing and upload), which can't be had. It keeps what
// the service would keep in a folder on this machine, named by the setting VelsaViaServiceFolder (by default
// "VelsaVia Service" in the user's local application data):
//   account.txt   the one account it keeps: its e-mail, password and account id, one to a line;
//   signins.txt   "office GUID account id", one line for each office that signed in.
using System;
using System.Configuration;
using System.IO;
using System.Linq;

namespace VelsaViaClient
{
    public class VelsaViaComClient
    {
        readonly string serviceFolder;

        public VelsaViaComClient()
        {
            serviceFolder = ConfigurationManager.AppSettings["VelsaViaServiceFolder"];
            if (string.IsNullOrEmpty(serviceFolder))
                serviceFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VelsaVia Service");
            Directory.CreateDirectory(serviceFolder);
        }

        string signInsPath { get { return Path.Combine(serviceFolder, "signins.txt"); } }

        /// <summary>
        /// Signs the office in with the account; the account id, or -1 when the e-mail and password are not the
        /// account's.
        /// </summary>
        public int SignIn(string email, string password, Guid officeGuid)
        {
            string accountPath = Path.Combine(serviceFolder, "account.txt");
            if (!File.Exists(accountPath)) return -1;
            string[] account = File.ReadAllLines(accountPath);
            if (account.Length < 3 || !string.Equals(account[0], email, StringComparison.OrdinalIgnoreCase) || account[1] != password) return -1;
            int accId = int.Parse(account[2]);
            File.AppendAllText(signInsPath, officeGuid + " " + accId + Environment.NewLine);
            return accId;
        }

        /// <summary>
        /// "autolog" when the office (its GUID and account id) has signed in, else "login".
        /// </summary>
        public string Handshake(Tuple<Guid, int> office)
        {
            string signIn = office.Item1 + " " + office.Item2;
            bool signedIn = File.Exists(signInsPath) && File.ReadAllLines(signInsPath).Contains(signIn);
            return signedIn ? "autolog" : "login";
        }
    }
}
