using PicSureDataObjects;

namespace ZenriLor
{
	/// <summary>
	/// This is a primitive class to be used as parameter to generate an order form for a subject.
	/// </summary>
	internal class OrderItem
	{
		internal string				SubjectId;
		internal string				LastName;
		internal string				FirstName;
		internal string				Grade;
		internal string				GroupName;
		internal string				FileName;
		internal string				EntryDate;
		internal string				OrderType;
		internal PackageInfoList	Packages;
	}
}
