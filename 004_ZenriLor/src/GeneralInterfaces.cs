/*
 * Declares a coded, priced, described package contract and a read-only photo identifier.
 */
using System.Drawing.Printing;

namespace ZenriLor
{
	internal interface IPackage
	{
		string Code { get; set; }

		int Price { get; set; }

		string Description { get; set; }
	}

	internal interface IPhotoId
	{
		string PhotoId { get; }
	}
}
