using System.Drawing.Imaging;
using System.Windows.Forms;
using PicSureDataObjects;

namespace ZenriLor
{
	/// <summary>
	/// Holds the text fields for a yearbook data set; every value, the date included, is kept as a
	/// string.
	/// </summary>
	internal class YearbookData
	{
		internal string						YearbookName;
		internal string						PspaVersion;
		internal string						SchoolName;
		internal string						PhotoJobId;
		internal string						DateCreated;
		internal string						ImageSize;
		internal string						Icc;
		internal string						CreatorName;
		internal string						CreatorLocation;
		internal string						CreatorContactName;
		internal string						CreatorContactEmail;
		internal string						CreatorContactPhone;
		internal string						CreatorUrl;
		internal string						CopyrightNotice;
		internal string						Comments;
	}
}
