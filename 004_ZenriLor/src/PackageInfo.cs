using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZenriLor;

namespace PicSureDataObjects
{
    /// <summary>
    /// A package as the package dialogs hold it: code, price in cents and description, apart from any database row.
    /// </summary>
    internal class PackageInfo : IPackage
    {
        public string Code { get; set; }
        public int Price { get; set; }
        public string Description { get; set; }

        internal PackageInfo(string code, int price, string description)
        {
            Code = code;
            Price = price;
            Description = description;
        }

        internal PackageInfo(IPackage package) : this(package.Code, package.Price, package.Description) { }

        /// <summary>
        /// The package in a row of the packages table: code, price in dollars and description, one to a column.
        /// </summary>
        internal PackageInfo(TableLayoutPanel table, int rowIndex)
            : this(table.GetControlFromPosition(0, rowIndex).Text,
                   Utility.DollarsTextToCents(table.GetControlFromPosition(1, rowIndex).Text),
                   table.GetControlFromPosition(2, rowIndex).Text) { }

        /// <summary>
        /// Shows the package in a row of the packages table.
        /// </summary>
        internal void Display(TableLayoutPanel table, int rowIndex)
        {
            table.GetControlFromPosition(0, rowIndex).Text = Code;
            table.GetControlFromPosition(1, rowIndex).Text = Utility.CentsToDollarsText(Price);
            table.GetControlFromPosition(2, rowIndex).Text = Description;
        }
    }

    /// <summary>
    /// The packages of a job, a package set or an order, in order.
    /// </summary>
    internal class PackageInfoList : List<PackageInfo>
    {
        /// <summary>
        /// The job whose packages give an order's package codes their price and description.
        /// </summary>
        internal static class Context
        {
            internal static List<JobPackage> JobPackages = new List<JobPackage>();

            internal static void SetJob(string jobNumber)
            {
                JobPackages = PicSureDatabase.GetJobPackages(PicSureDatabase.GetJob(jobNumber).JobKey).ToList();
            }
        }

        internal PackageInfoList() { }

        internal PackageInfoList(IEnumerable<PackageInfo> packages) : base(packages) { }

        /// <summary>
        /// An order's packages from its package codes ("2A,B": two of package A and one of B), one entry for each package ordered.
        /// </summary>
        internal PackageInfoList(string orderPackages)
        {
            foreach (string item in (orderPackages ?? "").Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string code = item.Trim().TrimStart("0123456789".ToCharArray());
                int count = code.Length == item.Trim().Length ? 1 : int.Parse(item.Trim().Substring(0, item.Trim().Length - code.Length));
                JobPackage jobPackage = Context.JobPackages.FirstOrDefault(package => package.Code == code);
                PackageInfo package = jobPackage != null ? new PackageInfo(jobPackage) : new PackageInfo(code, 0, "");
                for (int i = 0; i < count; i++) Add(package);
            }
        }

        internal IEnumerable<PackageInfo> Values { get { return this; } }

        /// <summary>
        /// The package codes, one for each package ordered.
        /// </summary>
        internal List<string> AsExpandedList { get { return this.Select(package => package.Code).ToList(); } }
    }
}
