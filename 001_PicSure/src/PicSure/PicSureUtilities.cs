using System;
using System.Drawing;

namespace PicSure
{
	static class PicSureUtilities
	{
		/// <summary>
		/// Despite the names, longPixels gets the smaller side. Example: 3000 x 4000, proportion
		/// 0.8, factor 0.9. Since 3000 &lt; 3200, the result is X = 0.9, Y = 3000 * 0.9 / 3200 =
		/// 0.84375.
		/// </summary>
		public static SuperSize SetCropFactors(Size photoSize, float photoProportion, float photoCropFactor)
		{	// See proposal dated July 14, 2008
			float longPixels, shortPixels;
			// A square photo takes the else branch and is handled as landscape.
			if(photoSize.Width < photoSize.Height)
			{
				longPixels = photoSize.Width;
				shortPixels = photoSize.Height;
			}
			else
			{
				longPixels = photoSize.Height;
				shortPixels = photoSize.Width;
			}
			float cropX, cropY;
			if(longPixels < shortPixels * photoProportion)	// == if intended to remove more horizontally
			{
				cropX = photoCropFactor;
				cropY = longPixels * photoCropFactor/(shortPixels * photoProportion);
			}
			else
			{
				cropY = photoCropFactor;
				cropX = shortPixels * photoCropFactor/(longPixels/photoProportion);
			}
			SuperSize cropFactor;
			// The factors are swapped back so that Width always refers to the photo's horizontal
			// axis.
			if(photoSize.Width < photoSize.Height)
				cropFactor = new SuperSize(cropX, cropY);
			else
				cropFactor = new SuperSize(cropY, cropX);
			return cropFactor;
		}

		/// <summary>
		/// Shifts rec1 so it is centred within rec2 drawn from the same origin. For a 61 mm box in
		/// a 75 mm area the shift is 7 mm on each axis. The shift is negative if rec1 is larger.
		/// </summary>
		public static void CenterRectangles(ref SuperPoint rec1Pos, SuperSize rec1Size, SuperSize rec2Size)
		{
			rec1Pos.X += (rec2Size.Width - rec1Size.Width)/2;	// X is dx from edge of page?
			rec1Pos.Y += (rec2Size.Height - rec1Size.Height)/2;	// Y is dy from top of page. assumes rec2Size > rec1Size!
		}

		// Two 4x6 photos (portrait or landscape) can be put side-by-side and top-and-bottom on a 8.5x11 sheet
		public static SuperSize ResizeRectangle(SuperSize sourceSize, SuperSize targetSize)	// This returns the source size resized,
		{																						// which is constrained by its aspect ratio
			float sourceWidth = sourceSize.Width, sourceHeight = sourceSize.Height;
			float targetWidth = targetSize.Width, targetHeight = targetSize.Height;
			float resultHeight, resultWidth;
			if(targetHeight * sourceWidth > sourceHeight * targetWidth)
			{
				resultHeight = Math.Min(sourceHeight, sourceHeight * targetWidth/sourceWidth);
				resultWidth = sourceWidth * resultHeight/sourceHeight;
			}
			else
			{
				resultWidth = Math.Min(sourceWidth, sourceWidth * targetHeight/sourceHeight);
				resultHeight = sourceHeight * resultWidth/sourceWidth;
			}
			return new SuperSize(resultWidth, resultHeight);
		}

		/// <summary>
		/// Integer version. The form (2ab + c) / (2c) rounds a*b/c half up, so 3 x 2 into 2 x 2
		/// gives 2 x 1. The int products can overflow once sides get into the tens of thousands.
		/// </summary>
		public static Size ResizeRectangle(Size sourceSize, Size targetSize)	// This returns the source size resized,
		{																		// which is constrained by its aspect ratio
			int sourceWidth = sourceSize.Width, sourceHeight = sourceSize.Height;
			int targetWidth = targetSize.Width, targetHeight = targetSize.Height;
			int resultHeight, resultWidth;
			if(targetHeight * sourceWidth > sourceHeight * targetWidth)
			{
				resultHeight = Math.Min(sourceHeight, (2 * sourceHeight * targetWidth + sourceWidth)/(2 * sourceWidth));
				resultWidth = (2 * sourceWidth * resultHeight + sourceHeight)/(2 * sourceHeight);
			}
			else
			{
				resultWidth = Math.Min(sourceWidth, (2 * sourceWidth * targetHeight + sourceHeight)/(2 * sourceHeight));
				resultHeight = (2 * sourceHeight * resultWidth + sourceWidth)/(2 * sourceWidth);
			}
			return new Size(resultWidth, resultHeight);
		}

		/// <summary>
		/// Unlike the SuperSize overload, this one is capped by the target and not the source, so
		/// it can enlarge.
		/// </summary>
		public static SizeF ResizeRectangle(Size sourceSize, SuperSize targetSize)	// This returns the source size resized,
		{																		// which is constrained by its aspect ratio
			float sourceWidth = sourceSize.Width, sourceHeight = sourceSize.Height;
			float targetWidth = targetSize.Width, targetHeight = targetSize.Height;
			float resultHeight, resultWidth;
			if(targetHeight * sourceWidth > sourceHeight * targetWidth)
			{
				resultHeight = Math.Min(targetHeight, sourceHeight * targetWidth/sourceWidth);
				resultWidth = sourceWidth * resultHeight/sourceHeight;
			}
			else
			{
				resultWidth = Math.Min(targetWidth, sourceWidth * targetHeight/sourceHeight);
				resultHeight = sourceHeight * resultWidth/sourceWidth;
			}
			return new SizeF(resultWidth, resultHeight);
		}

		public static SizeF ResizeRectangle(SizeF sourceSize, SizeF targetSize)	// This returns the source size resized,
		{																		// which is constrained by its aspect ratio
			float sourceWidth = sourceSize.Width, sourceHeight = sourceSize.Height;
			float targetWidth = targetSize.Width, targetHeight = targetSize.Height;
			float resultHeight, resultWidth;
			if(targetHeight * sourceWidth > sourceHeight * targetWidth)
			{
				resultHeight = Math.Min(targetHeight, sourceHeight * targetWidth/sourceWidth);
				resultWidth = sourceWidth * resultHeight/sourceHeight;
			}
			else
			{
				resultWidth = Math.Min(targetWidth, sourceWidth * targetHeight/sourceHeight);
				resultHeight = sourceHeight * resultWidth/sourceWidth;
			}
			return new SizeF(resultWidth, resultHeight);
		}

		public static Size TransposeSize(Size size) { return new Size(size.Height, size.Width); }
		public static SizeF TransposeSize(SizeF size) { return new SizeF(size.Height, size.Width); }

		// Printable area for both printers that we may use is starting 3.5mm from top and 2.7mm from left edge of sheet.
		// This function makes it easier to locate the graphics object in printable area, just call Graphic object's DrawImage() with returned PointF
		public static PointF AdjustPosition(PointF photoPosition, MarginsF pageMargins)
		{
			// Turns a sheet position into a printable-area position by subtracting the left and
			// top margins.
			photoPosition.X -= pageMargins.Left;	// position of the page if relative to printable area.
			photoPosition.Y -= pageMargins.Top;	// (3.3mm is a good choice for Margins as defined in PicSurePrinter class).
			return photoPosition;
		}
	}
}
