/*
 * Stores horizontal and vertical dots per inch and reads them back either per inch or per
 * millimetre. The per-millimetre values divide by 25.4, so 300 dpi gives about 11.81 dots per
 * millimetre.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ZenriLor
{
	internal struct Resolution
	{
		private float			DpiX;
		private float			DpiY;

		internal Resolution(float dpiX, float dpiY)
		{
			this.DpiX = dpiX;
			this.DpiY = dpiY;
		}

		internal SuperSize DPInchXY
		{
			get
			{
				return new SuperSize(DpiX, DpiY);
			}
		}

		internal SuperSize DPMilliXY
		{
			get
			{
				return new SuperSize(DpiX / 25.4f, DpiY / 25.4f);
			}
		}

		internal float DPInchX
		{
			get
			{
				return DpiX;
			}
		}

		internal float DPInchY
		{
			get
			{
				return DpiY;
			}
		}

		internal float DPMilliX
		{
			get
			{
				return DpiX / 25.4f;
			}
		}

		internal float DPMilliY
		{
			get
			{
				return DpiY / 25.4f;
			}
		}
	}
}
