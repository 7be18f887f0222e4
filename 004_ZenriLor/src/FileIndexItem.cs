/*
 * Value record linking an image file name and its index subfolder name to the Subject it belongs
 * to. The constructor sets all three together.
 */
using PicSureDataObjects;

namespace ZenriLor
{
    internal struct FileIndexItem
	{
		internal string		IndexSubfolderName;
		internal string		ImageFileName;
		internal Subject	Subject;

		internal FileIndexItem(string indexSubfolderName, string imageFileName, Subject subject)
		{
			IndexSubfolderName = indexSubfolderName;
			ImageFileName = imageFileName;
			this.Subject = subject;
		}
    }
}
