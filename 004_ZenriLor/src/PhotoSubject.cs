/*
 * Pairs a Photo with its Subject. PhotoId formats the photo key as twelve zero-padded digits, so
 * 42 becomes "000000000042".
 */
using PicSureDataObjects;

namespace ZenriLor
{
	internal class PhotoSubject : IPhotoId
	{
		public string PhotoId
		{
			get
			{
				return this.Photo.PhotoKey.ToString("D12");
			}
		}

		internal Photo				Photo = new Photo();
		internal Subject			Subject = new Subject();
	}
}
