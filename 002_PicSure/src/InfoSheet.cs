using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace CapSure
{
    // Responsible for printing the info sheet: one large photo above a framed block.
    static class InfoSheet
    {
        /// <summary>
        /// Holds the photo passed to Setup; RenderPage replaces it with a resampled bitmap, so each
        /// render resamples the previous render's output.
        /// </summary>
        private static Image photoImage;

        public static void Setup(params object[] printParameters)
        {
            photoImage = ((Image)printParameters[0]);
        }

        /// <summary>
        /// Draws the whole sheet on one page in millimetres and returns false, so the print job
        /// always ends after this page.
        /// </summary>
        public static bool RenderPage(Graphics page)
        {
            SuperSize formSize = new SuperSize(216f, 278f); // 8.5 x 11 inch in millimeter

            // A negative X asks for horizontal centring on the form; Y is always taken as given.
            SuperPoint photoCornerRequest = new SuperPoint(-1f, 20f); // top left for centered photos

            SuperSize photoSize = new SuperSize(150f, 150f); // photo size in millimeter
            float blockMargin = 15f; // mm - this margin borders the black box

            // select page dimensions
            page.PageUnit = GraphicsUnit.Millimeter;
            page.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;

            // Coordinates are shifted by the printer margins because drawing starts at the
            // printable area. With a 150 mm photo on a 216 mm form and a 2.5 mm left margin, X =
            // (216 - 150) / 2 - 2.5 = 30.5 mm.
            SuperPoint photoCornerActual = new SuperPoint(
                (photoCornerRequest.X >= 0 ? photoCornerRequest.X : (formSize.Width - photoSize.Width) / 2)
                - Printer.Margins.Left,
                photoCornerRequest.Y - Printer.Margins.Top);

            SuperSize photoSizeActual = new SuperSize(
                PicSureUtilities.ResizeRectangle(photoImage.Size, photoSize));

            // Centring moves the corner in both axes, so Y is reset below to keep the photo
            // top-aligned at the requested height.
            PicSureUtilities.CenterRectangles(ref photoCornerActual, photoSizeActual, photoSize);

            photoCornerActual.X = photoCornerActual.X - 1f; // left-shift to visually center left border
            photoCornerActual.Y = photoCornerRequest.Y - Printer.Margins.Top;

            // Resampling to the printer's dots per millimetre makes the printed bitmap match
            // device pixels.
            photoImage = new Bitmap(photoImage, (photoSizeActual * Printer.Resolution.DPMilliXY).Size); // resize as real pixel bitmap

            // draw actual photo
            page.DrawImage(photoImage, new RectangleF(photoCornerActual.PointF, photoSizeActual.SizeF));

            // draw border around photo
            page.DrawRectangle(Printer.PrintPen,
                photoCornerActual.X - 1, photoCornerActual.Y - 1,
                photoSizeActual.Width + 2, photoSizeActual.Height + 2);

            // second inner border
            page.DrawRectangle(Printer.PrintPen,
                photoCornerActual.X - 2, photoCornerActual.Y - 2,
                photoSizeActual.Width + 4, photoSizeActual.Height + 4);

            // draw third border around form
            page.DrawRectangle(Printer.PrintPen,
             blockMargin - Printer.Margins.Left - 1, // screw this margin!
                photoCornerActual.Y + photoSizeActual.Height + 2
                + blockMargin,
                formSize.Width - (blockMargin) * 2, // keep this one for layout!
                formSize.Height - Printer.Margins.Top - photoCornerActual.Y - photoSizeActual.Height - 2
                - blockMargin * 2);

            // One page only; the caller copies this into HasMorePages.
            return false;
        }
    }
}
