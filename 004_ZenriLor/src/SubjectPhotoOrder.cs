/*
 * Groups a Subject, its Photo and an Order, each created empty with the object.
 */
using PicSureDataObjects;

namespace ZenriLor
{
	internal class SubjectPhotoOrder
	{
		internal Subject			Subject = new Subject();
		internal Photo				Photo = new Photo();
		internal Order				Order = new Order();
	}
}
