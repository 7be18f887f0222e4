/*
 * Float margins that also keep the horizontal and vertical sums and two corner points, all
 * computed once in the constructor.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ZenriLor
{
	internal struct MarginsF
	{
		internal float			Left;
		internal float			Right;
		internal float			LeftRight;
		internal float			Top;
		internal float			Bottom;
		internal float			TopBottom;
		internal SuperPoint		LeftTopCorner;
		internal SuperPoint		RightBottomCorner;

		/// <summary>
		/// The derived fields are plain copies, so later writes to Left, Right, Top or Bottom leave
		/// them stale. Margins (1, 2, 3, 4) give LeftRight 3 and TopBottom 7.
		/// </summary>
		internal MarginsF(float left, float right, float top, float bottom)
		{
			this.Left = left;
			this.Right = right;
			this.LeftRight = left + right;
			this.Top = top;
			this.Bottom = bottom;
			this.TopBottom = top + bottom;
			this.LeftTopCorner = new SuperPoint(left, top);
			this.RightBottomCorner = new SuperPoint(right, bottom);
		}
	}
}
