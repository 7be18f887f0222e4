// Stand-in for the client of the VelsaVia service (sign-in, billing and upload), which can't be had. It keeps what
// the service would keep in a folder on this machine, named by the setting VelsaViaServiceFolder (by default
// "VelsaVia Service" in the user's local application data):
//   account.txt   the one account it keeps: its e-mail, password and account id, one to a line;
//   signins.txt   "office GUID account id", one line for each office that signed in;
//   cards.txt     "card id|account id|last four digits|expiry", one line for each card stored (no card numbers);
//   charges.txt   "account id|date|amount|result", one line for each charge;
//   uploads/      the uploaded batch zips, in a folder for each account and job.
// A billing service can't be had: a charge is declined unless a test's own call sets ApproveCharges.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VelsaVia.DataObjects;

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
        /// Stores a payment card for the account; the card's id at the service.
        /// </summary>
        public int AddCard(int accId, string cardNumber, string expiry, string securityCode)
        {
            string cardsPath = Path.Combine(serviceFolder, "cards.txt");
            int cardId = File.Exists(cardsPath) ? File.ReadAllLines(cardsPath).Length + 1 : 1;
            File.AppendAllText(cardsPath, string.Join("|", cardId, accId, cardNumber.Substring(cardNumber.Length - 4), expiry) + Environment.NewLine);
            return cardId;
        }

        /// <summary>
        /// Whether charges are approved; only a test's own call sets it.
        /// </summary>
        public static bool ApproveCharges;

        /// <summary>
        /// Charges the card (its id at the service) with the amount and keeps the charge for its account: 1 when it is
        /// paid, 0 when declined.
        /// </summary>
        public Task<int> ChargeCardAsync(ChargeInfo charge)
        {
            string cardsPath = Path.Combine(serviceFolder, "cards.txt");
            string[] card = File.Exists(cardsPath) ? File.ReadAllLines(cardsPath).Select(line => line.Split('|')).FirstOrDefault(fields => fields[0] == charge.cardIndex.ToString()) : null;
            int result = ApproveCharges && card != null ? 1 : 0;
            File.AppendAllText(Path.Combine(serviceFolder, "charges.txt"), string.Join("|", card == null ? "-1" : card[1], DateTime.Now.ToString("yyyy-MM-dd"),
                charge.amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), result == 1 ? "paid" : "declined") + Environment.NewLine);
            return Task.FromResult(result);
        }

        /// <summary>
        /// The account's charges: date, amount and result of each.
        /// </summary>
        public string[][] GetPayments(int accId)
        {
            string chargesPath = Path.Combine(serviceFolder, "charges.txt");
            if (!File.Exists(chargesPath)) return new string[0][];
            return File.ReadAllLines(chargesPath).Select(line => line.Split('|')).Where(charge => charge[0] == accId.ToString()).Select(charge => charge.Skip(1).ToArray()).ToArray();
        }

        /// <summary>
        /// Uploads the batch folder's zip (the folder's path with ".zip") for the account's job: "Transfer Complete", or
        /// "Transfer Failed" when there is no zip or the office has no account.
        /// </summary>
        public string UploadBatchToServer(DirectoryInfo batchFolder, string jobNumber, string clientName, int accId)
        {
            string zipPath = batchFolder.FullName.TrimEnd(Path.DirectorySeparatorChar) + ".zip";
            if (accId == -1 || !File.Exists(zipPath)) return "Transfer Failed";
            string uploadFolder = Path.Combine(serviceFolder, "uploads", accId.ToString(), jobNumber);
            Directory.CreateDirectory(uploadFolder);
            File.Copy(zipPath, Path.Combine(uploadFolder, Path.GetFileName(zipPath)), true);
            return string.Format("Transfer Complete: batch {0} of job {1} ({2}) uploaded.", batchFolder.Name, jobNumber, clientName);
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
