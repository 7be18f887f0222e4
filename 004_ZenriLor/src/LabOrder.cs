/*
 * Data holder for one lab order: school, job and student details, an image number and a list of
 * package names. Packages is an empty list when a new order is created.
 */
using System.Collections.Generic;

namespace ZenriLor
{
	internal class LabOrder
	{
		internal string					SchoolName;
		internal string					JobNumber;
		internal string					LastName;
		internal string					FirstName;
		internal string					Teacher;
		internal string					StudentID;
		internal int					Image;
		internal List<string>			Packages = new List<string>();
	}
}
