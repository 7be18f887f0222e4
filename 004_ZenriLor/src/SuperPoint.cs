using System.Drawing;

namespace ZenriLor
{
	/// <summary>
	/// A float position with arithmetic that works on each axis alone, the partner of SuperSize.
	/// </summary>
	internal struct SuperPoint
	{
		internal SuperPoint(float x, float y)
		{
			X = x;
			Y = y;
		}

		public float X;
		public float Y;

		internal Point Point
		{
			get
			{
				// Rounds half up for positive values, as SuperSize.Size does.
				return new Point((int)(this.X + 0.5f), (int)(this.Y + 0.5f));
			}
		}

		internal PointF PointF
		{
			get
			{
				return new PointF(this.X, this.Y);
			}
		}

		public static SuperPoint operator +(SuperPoint point1, SuperPoint point2)
		{
			return new SuperPoint(point1.X + point2.X, point1.Y + point2.Y);
		}

		public static SuperPoint operator -(SuperPoint point1, SuperPoint point2)
		{
			return new SuperPoint(point1.X - point2.X, point1.Y - point2.Y);
		}

		public static SuperPoint operator +(SuperPoint point, SuperSize size)
		{
			return new SuperPoint(point.X + size.Width, point.Y + size.Height);
		}

		/// <summary>
		/// Multiplies each axis separately, for example a position in millimetres times dots per
		/// millimetre.
		/// </summary>
		public static SuperPoint operator *(SuperPoint point, SuperSize size)
		{
			return new SuperPoint(point.X * size.Width, point.Y * size.Height);
		}

		public static SuperPoint operator /(SuperPoint point, float divisor)
		{
			return new SuperPoint(point.X / divisor, point.Y / divisor);
		}

		/// <summary>
		/// The point as far from the origin as the size is wide and high.
		/// </summary>
		internal static SuperPoint From(SuperSize size)
		{
			return new SuperPoint(size.Width, size.Height);
		}
	}
}
