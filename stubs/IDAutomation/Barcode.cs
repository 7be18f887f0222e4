// Stand-in for the IDAutomation linear barcode component (IDAutomation.Windows.Forms.LinearBarCode.Barcode),
// which no registry serves. It keeps the members its callers use and hands the Code 128 encoding on to
// ZXing.Net; the bars and the text are painted here on the caller's Graphics.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using ZXing.OneD;

namespace IDAutomation.Windows.Forms.LinearBarCode
{
    public class Barcode : IDisposable
    {
        public enum Symbologies { Code128 }
        public enum Code128CharacterSets { SetC, AUTO }
        public enum Resolutions { Screen, Custom, Printer, UserCustom }
        public enum RotationAngles { NoRotation, Clockwise90Degrees, Clockwise180Degrees, Clockwise270Degrees, Zero = NoRotation }

        public Symbologies SymbologyID { get; set; }
        public Code128CharacterSets Code128Set { get; set; }
        public Resolutions Resolution { get; set; }
        public string ResolutionCustomDPI { get; set; } = "300";
        public bool CheckCharacter { get; set; } = true;
        public bool CheckCharacterInText { get; set; }
        public bool ShowText { get; set; } = true;
        public string DataToEncode { get; set; } = "";
        public string XDimensionCM { get; set; } = "0.03";
        public string BarHeightCM { get; set; } = "1";
        public string LeftMarginCM { get; set; } = "0.2";
        public string TopMarginCM { get; set; } = "0.2";
        public string TextMarginCM { get; set; } = "0.10";
        public RotationAngles RotationAngle { get; set; }

        /// <summary>
        /// Paints the barcode with its top-left corner at the pixel (x, y) of the chosen resolution, turned clockwise
        /// about that corner. The pixels are placed in the page's own units and transform, so the barcode lands where
        /// the page's other drawing puts that point.
        /// </summary>
        public void PaintOnGraphics(Graphics graphics, int x, int y)
        {
            bool[] modules = new Code128Writer().encode(DataToEncode);
            float dpi = Resolution == Resolutions.Custom || Resolution == Resolutions.UserCustom ? float.Parse(ResolutionCustomDPI, CultureInfo.InvariantCulture) : graphics.DpiX;
            // Page units for one pixel of the chosen resolution.
            float unit = unitsPerInch(graphics) / dpi;
            float pixelsPerCM = dpi / 2.54f;
            float barWidth = Math.Max(1, (float)Math.Round(cm(XDimensionCM) * pixelsPerCM));
            float barHeight = cm(BarHeightCM) * pixelsPerCM;
            float left = cm(LeftMarginCM) * pixelsPerCM;
            float top = cm(TopMarginCM) * pixelsPerCM;

            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(x * unit, y * unit);
            graphics.RotateTransform(90 * (int)RotationAngle);
            for (int i = 0; i < modules.Length; i++)
                if (modules[i])
                    graphics.FillRectangle(Brushes.Black, (left + i * barWidth) * unit, top * unit, barWidth * unit, barHeight * unit);
            if (ShowText)
            {
                // 8 points, in the page's units.
                using (Font font = new Font(FontFamily.GenericSansSerif, 8f * unitsPerInch(graphics) / 72, GraphicsUnit.World))
                using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center })
                    graphics.DrawString(DataToEncode, font, Brushes.Black,
                        (left + modules.Length * barWidth / 2) * unit, (top + barHeight) * unit + cm(TextMarginCM) * unitsPerInch(graphics) / 2.54f, format);
            }
            graphics.Restore(state);
        }

        private static float unitsPerInch(Graphics graphics)
        {
            switch (graphics.PageUnit)
            {
                case GraphicsUnit.Millimeter: return 25.4f;
                case GraphicsUnit.Inch: return 1;
                case GraphicsUnit.Point: return 72;
                case GraphicsUnit.Document: return 300;
                default: return graphics.DpiX;
            }
        }

        public void Dispose() { }

        private static float cm(string value)
        {
            return float.Parse(value, CultureInfo.CurrentCulture);
        }
    }
}
