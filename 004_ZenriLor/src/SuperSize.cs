/*
 * Float width and height with constructors from int, float, Size and SizeF, conversions back to
 * Size and SizeF, and arithmetic operators. Every operator works component by component. The mixed
 * forms accept a Size, SizeF or SuperPoint on one side.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ZenriLor
{
	internal struct SuperSize
	{
		internal SuperSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		internal SuperSize(float width, float height)
		{
			Width = width;
			Height = height;
		}

		internal SuperSize(Size size)
		{
			Width = size.Width;
			Height = size.Height;
		}

		internal SuperSize(SizeF sizeF)
		{
			Width = sizeF.Width;
			Height = sizeF.Height;
		}

		public float Width;
		public float Height;

		internal static readonly SuperSize Empty = new SuperSize(0f, 0f);

		internal Size Size
		{
			get
			{
				// Rounds by adding 0.5 and truncating, so 10.5 by 3.49 becomes 11 by 3. Negative
				// values truncate toward zero.
				return new Size((int)(this.Width + 0.5f), (int)(this.Height + 0.5f));
			}
		}

		internal SizeF SizeF
		{
			get
			{
				return new SizeF(this.Width, this.Height);
			}
		}

		public static SuperSize operator +(SuperSize size1, SuperSize size2)
		{
			return new SuperSize(size1.Width + size2.Width, size1.Height + size2.Height);
		}

		public static SuperSize operator -(SuperSize size1, SuperSize size2)
		{
			return new SuperSize(size1.Width - size2.Width, size1.Height - size2.Height);
		}

		public static SuperSize operator -(Size size1, SuperSize size2)
		{
			return new SuperSize(size1.Width - size2.Width, size1.Height - size2.Height);
		}

		/// <summary>
		/// Subtracts the point's X from the width and its Y from the height, so a 100 by 50 size
		/// minus point (10, 5) gives 90 by 45.
		/// </summary>
		public static SuperSize operator -(SuperSize size, SuperPoint point)
		{
			return new SuperSize(size.Width - point.X, size.Height - point.Y);
		}

		/// <summary>
		/// Multiplication is per component, not a dot product, so (2, 3) times (4, 5) gives (8,
		/// 15).
		/// </summary>
		public static SuperSize operator *(SuperSize size1, SuperSize size2)
		{
			return new SuperSize(size1.Width * size2.Width, size1.Height * size2.Height);
		}

		public static SuperSize operator *(SuperSize size1, SizeF size2)
		{
			return new SuperSize(size1.Width * size2.Width, size1.Height * size2.Height);
		}

		public static SuperSize operator *(Size size1, SuperSize size2)
		{
			return new SuperSize(size1.Width * size2.Width, size1.Height * size2.Height);
		}

		public static SuperSize operator *(SuperSize size, float multiplier)
		{
			return new SuperSize(size.Width * multiplier, size.Height * multiplier);
		}

		/// <summary>
		/// Dividing by zero follows float rules and yields infinity or NaN instead of throwing.
		/// </summary>
		public static SuperSize operator /(SuperSize size, float divisor)
		{
			return new SuperSize(size.Width / divisor, size.Height / divisor);
		}

		internal static SuperSize From(Size size)
		{
			return new SuperSize(size);
		}
	}
}
