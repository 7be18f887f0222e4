/*
 * Plain value record for one EXIF directory entry: its nesting level, tag id, data type, value
 * count and decoded value.
 */
using System;

namespace ZenriLor
{
	internal struct ExifTag
	{
		internal int						Level;
		internal int						Id;
		internal int						Type;
		internal int						Length;
		internal object						Value;

		internal ExifTag							Null
		{
			get
			{
				ExifTag exifTag;
				exifTag.Level = 0;
				exifTag.Id = 0;
				exifTag.Type = 0;
				exifTag.Length = 0;
				exifTag.Value = null;
				return exifTag;
			}
		}
	}
}
