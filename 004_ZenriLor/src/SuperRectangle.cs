/*
 * Float rectangle built from a SuperPoint location and a SuperSize. It converts to a
 * System.Drawing Rectangle or RectangleF.
 */
using System.Drawing;

namespace ZenriLor
{
	internal struct SuperRectangle
	{
		internal SuperPoint		Location;
		internal SuperSize		Size;

		internal SuperRectangle(float x, float y, float width, float height)
		{
			this.Location = new SuperPoint(x, y);
			this.Size = new SuperSize(width, height);
		}

		internal float X
		{
			get
			{
				return Location.X;
			}
		}

		internal float Y
		{
			get
			{
				return Location.Y;
			}
		}

		internal float Width
		{
			get
			{
				return Size.Width;
			}
		}

		internal float Heigth
		{
			get
			{
				return Size.Height;
			}
		}

		internal Rectangle Rectangle
		{
			get
			{
				// Each component is rounded by adding 0.5 and truncating, so 2.5 gives 3 and 2.4
				// gives 2. For negative values, truncation moves toward zero, so -2.7 gives -2
				// rather than -3.
				return new Rectangle(
					(int)(Location.X + 0.5f), (int)(Location.Y + 0.5f),
					(int)(Size.Width + 0.5f), (int)(Size.Height + 0.5f));
			}
		}

		internal RectangleF RectangleF
		{
			get
			{
				return new RectangleF(Location.X, Location.Y, Size.Width, Size.Height);
			}
		}

		internal static readonly SuperRectangle Empty = new SuperRectangle(0f, 0f, 0f, 0f);
	}
}
