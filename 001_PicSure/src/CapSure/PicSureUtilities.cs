/*
 * Static geometry helpers for placing photos: crop factors from a photo's shape, centring one
 * rectangle inside another, fitting a source size into a target while keeping its aspect ratio,
 * swapping width and height, and shifting a point by page margins. The ResizeRectangle overloads
 * differ in both types and capping. The SuperSize one never grows past the source, the integer one
 * rounds and caps at both source and target, and the two SizeF-returning ones cap only at the
 * target, so they can enlarge.
 */
using System;
using System.Drawing;       // Size, SizeF, PointF

namespace CapSure
{
    static class PicSureUtilities
    {
        /// <summary>
        /// Returns per-axis crop factors so a photo of photoSize fits photoProportion, the short
        /// side over the long side. For example, a 600×1000 photo at proportion 0.8 with factor 1:
        /// the short side 600 is under 1000 × 0.8 = 800, so the factors are 1 and 600 / 800 = 0.75,
        /// returned as Width 1 and Height 0.75.
        /// </summary>
        public static SuperSize SetCropFactors(Size photoSize, float photoProportion, float photoCropFactor) 
        {
            float   shortSide, longSide;    // of image
            float   cropFactor1, cropFactor2;
            SuperSize   cropFactors;

            if (photoSize.Width < photoSize.Height)
            {
                shortSide = photoSize.Width;
                longSide = photoSize.Height;
            }
            else
            {
                shortSide = photoSize.Height;
                longSide = photoSize.Width;
            }

            // When the photo is narrower than the proportion, the first factor keeps
            // photoCropFactor and the second shrinks by the shortfall. Otherwise the second keeps
            // it and the first becomes long × proportion × factor / short; for example, 900×1000
            // at 0.8 gives 1000 × 0.8 / 900 ≈ 0.889.
            if (shortSide < longSide * photoProportion)
            {
                cropFactor1 = photoCropFactor;
                cropFactor2 = (shortSide * photoCropFactor) / (longSide * photoProportion);
            }
            else
            {
                cropFactor2 = photoCropFactor;
                cropFactor1 = (longSide * photoCropFactor) / (shortSide / photoProportion);
            }

            // Maps the factors back onto axes: a portrait photo gets cropFactor1 as Width, while a
            // square or landscape photo gets the two swapped.
            if (photoSize.Width < photoSize.Height)
            {
                cropFactors = new SuperSize(cropFactor1, cropFactor2);
            }
            else 
            {
                cropFactors = new SuperSize(cropFactor2, cropFactor1);
            }

            return cropFactors;
        }

        /// <summary>
        /// Shifts rec1Pos in place by half the size difference on each axis. This centres rec1
        /// inside a rec2 placed at rec1's original position; for example, a 60-wide box inside a
        /// 75-wide one moves right by 7.5. A larger rec1 moves by a negative amount.
        /// </summary>
        public static void CenterRectangles(ref SuperPoint rec1Pos, SuperSize rec1Size, SuperSize rec2Size)
        {
            rec1Pos.X += (rec2Size.Width - rec1Size.Width) / 2;
            rec1Pos.Y += (rec2Size.Height - rec1Size.Height) / 2;
        }

        /// <summary>
        /// Capping at the source means this overload only shrinks. For example, a 10×20 source
        /// fitted into a 100×100 target stays 10×20.
        /// </summary>
        public static SuperSize ResizeRectangle(SuperSize sourceSize, SuperSize targetSize) 
        {
            float   sourceWidth = sourceSize.Width;
            float   sourceHeight = sourceSize.Height;
            float   targetWidth = targetSize.Width;
            float   targetHeight = targetSize.Height;
            float   width, height;

            // Cross-multiplied aspect test that avoids division. It is true when the target is
            // relatively taller than the source, so the target width limits the fit and the height
            // is derived from it.
            if ((targetHeight * sourceWidth > sourceHeight * targetWidth))
            {
                height = Math.Min(sourceHeight, sourceHeight * targetWidth / sourceWidth);
                width = sourceWidth * height / sourceHeight;
            }
            else
            {
                width = Math.Min(sourceWidth, sourceWidth * targetHeight / sourceHeight);
                height = sourceHeight * width / sourceWidth;
            }

            return new SuperSize(width, height);
        }

        public static Size ResizeRectangle(Size sourceSize, Size targetSize) 
        {
            int sourceWidth = sourceSize.Width;
            int sourceHeight = sourceSize.Height;
            int targetWidth = targetSize.Width;
            int targetHeight = targetSize.Height;
            int width, height;

            if ((targetHeight * sourceWidth > sourceHeight * targetWidth))
            {
                // (2ab + c) / (2c) rounds a×b/c to the nearest integer for positive values. For
                // example, a 300×200 source fitted into 100×100 takes this branch: height = (40000
                // + 300) / 600 = 67, then width = (40200 + 200) / 400 = 101, which is capped to
                // 100.
                height = Math.Min(sourceHeight, (2 * sourceHeight * targetWidth + sourceWidth) / (2 * sourceWidth));
                width = Math.Min(targetWidth, (2 * sourceWidth * height + sourceHeight) / (2 * sourceHeight));
            }
            else
            {
                width = Math.Min(sourceWidth, (2 * sourceWidth * targetHeight + sourceHeight) / (2 * sourceHeight));
                height = Math.Min(targetHeight, (2 * sourceHeight * width + sourceWidth) / (2 * sourceWidth));
            }

            return new Size(width, height);
        }

        public static SizeF ResizeRectangle(Size sourceSize, SuperSize targetSize)
        {
            float   sourceWidth = sourceSize.Width;
            float   sourceHeight = sourceSize.Height;
            float   targetWidth = targetSize.Width;
            float   targetHeight = targetSize.Height;
            float   width, height;

            if ((targetHeight * sourceWidth > sourceHeight * targetWidth))
            {
                // Unlike the SuperSize overload, this caps at the target, so a small source is
                // enlarged. For example, 10×20 fitted into 100×100 takes the else branch and gives
                // 50×100.
                height = Math.Min(targetHeight, sourceHeight * targetWidth / sourceWidth);
                width = sourceWidth * height / sourceHeight;
            }
            else
            {
                width = Math.Min(targetWidth, sourceWidth * targetHeight / sourceHeight);
                height = sourceHeight * width / sourceWidth;
            }

            return new SizeF(width, height);
        }

        public static SizeF ResizeRectangle(SizeF sourceSize, SizeF targetSize)
        {
            float sourceWidth = sourceSize.Width;
            float sourceHeight = sourceSize.Height;
            float targetWidth = targetSize.Width;
            float targetHeight = targetSize.Height;
            float width, height;

            if ((targetHeight * sourceWidth > sourceHeight * targetWidth))
            {
                // Same fit and target cap as the Size-to-SuperSize overload, with SizeF on both
                // sides.
                height = Math.Min(targetHeight, sourceHeight * targetWidth / sourceWidth);
                width = sourceWidth * height / sourceHeight;
            }
            else
            {
                width = Math.Min(targetWidth, sourceWidth * targetHeight / sourceHeight);
                height = sourceHeight * width / sourceWidth;
            }

            return new SizeF(width, height);
        }
 
        public static Size TransposeSize(Size size) 
        {
            return new Size(size.Height, size.Width);
        }

        public static SizeF TransposeSize(SizeF size) 
        {
            return new SizeF(size.Height, size.Width);
        }

        /// <summary>
        /// Moves the position up and left by the left and top page margins. PointF is a value type,
        /// so the caller's argument is not changed.
        /// </summary>
        public static PointF AdjustPosition(PointF photoPosition, MarginsF pageMargins) 
        {
            photoPosition.X -= pageMargins.Left;
            photoPosition.Y -= pageMargins.Top;

            return photoPosition;
        }
    }
}
