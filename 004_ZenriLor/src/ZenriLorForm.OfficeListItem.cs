/*
 * Declares two small types nested in the form: a column-kind enumeration and a list item that
 * returns its name from ToString and carries help text.
 */
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.SQLite;

using System.Xml.Serialization;






namespace ZenriLor
{
    internal partial class ZenriLorForm : Form
    {
		private enum InfoColumnType
		{
			Id,
			Last,
			First,
			Grade,
			Group,
			File
		}

		internal class OfficeListItem
		{
			string	itemName;
			/// <summary>
			/// Callers can read this field directly or call returnHelpText; both give the same
			/// string.
			/// </summary>
			internal string	helpText;

			internal OfficeListItem(string itemName, string helpText)
			{
				this.itemName = itemName;
				this.helpText = helpText;
			}

			public override string ToString()
			{
				return this.itemName;
			}

			public string returnHelpText()
			{
				return this.helpText;
			}
		}
	}
}
