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
        /// Paints the barcode inside the box whose top-left corner is the device pixel (x, y), turned clockwise within
        /// that box; the bars are whole dots of the chosen resolution. The pixels are placed in the page's own units and
        /// transform, so the barcode lands where the page's other drawing puts that point.
        /// </summary>
        public void PaintOnGraphics(Graphics graphics, int x, int y)
        {
            bool[] modules = new Code128Writer().encode(DataToEncode);
            float[] transform = graphics.Transform.Elements;
            float deviceDpi = graphics.DpiX * (float)Math.Sqrt(transform[0] * transform[0] + transform[1] * transform[1]);
            float dpi = Resolution == Resolutions.Custom || Resolution == Resolutions.UserCustom ? float.Parse(ResolutionCustomDPI, CultureInfo.InvariantCulture) : deviceDpi;
            // Page units for one dot of the chosen resolution and for one device pixel.
            float unit = unitsPerInch(graphics) / dpi;
            float pixel = unitsPerInch(graphics) / deviceDpi;
            float pixelsPerCM = dpi / 2.54f;
            float barWidth = Math.Max(1, (float)Math.Round(cm(XDimensionCM) * pixelsPerCM));
            float barHeight = cm(BarHeightCM) * pixelsPerCM;
            float left = cm(LeftMarginCM) * pixelsPerCM;
            float top = cm(TopMarginCM) * pixelsPerCM;
            float textTop = (top + barHeight) * unit + cm(TextMarginCM) * unitsPerInch(graphics) / 2.54f;

            // 8 points, in the page's units.
            using (Font font = new Font(FontFamily.GenericSansSerif, 8f * unitsPerInch(graphics) / 72, GraphicsUnit.World))
            {
                // The unturned box: the quiet zones beside the bars, the top margin above and below them and the text.
                float width = (2 * left + modules.Length * barWidth) * unit;
                float height = ShowText ? textTop + graphics.MeasureString(DataToEncode, font).Height + top * unit : (2 * top + barHeight) * unit;
                int quarters = (int)RotationAngle;
                GraphicsState state = graphics.Save();
                graphics.TranslateTransform(x * pixel + (quarters == 1 ? height : quarters == 2 ? width : 0), y * pixel + (quarters == 2 ? height : quarters == 3 ? width : 0));
                graphics.RotateTransform(90 * quarters);
                for (int i = 0; i < modules.Length; i++)
                    if (modules[i])
                        graphics.FillRectangle(Brushes.Black, (left + i * barWidth) * unit, top * unit, barWidth * unit, barHeight * unit);
                if (ShowText)
                {
                    using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center })
                        graphics.DrawString(DataToEncode, font, Brushes.Black, (left + modules.Length * barWidth / 2) * unit, textTop, format);
                }
                graphics.Restore(state);
            }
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
