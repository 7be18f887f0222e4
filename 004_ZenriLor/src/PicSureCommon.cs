using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PicSureDataObjects;

namespace ZenriLor
{
	internal static class PicSureCommon
	{
		public static Image			OrderFormImage;
		public static Image			EnvelopeImage;
		public static bool			PrintEnvelopeBitmap;

		public static string DefaultCopyrightText = "The images on this media are copyright protected and are solely for the use of publishing yearbooks subject to the terms and conditions of license provided by the school photographer to the school (\"License Agreement\").  Unless stated otherwise in the License Agreement or with the school photographer's prior written consent, reproduction is limited to the traditional class portrait pages of the yearbook.  You do not have permission to make copies for sale, or other distribution in any manner that circumvents the sale of these images by the photographer.";
	}
}
