using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace ZenriLor
{
    /// <summary>
    /// Prints the office's forms. Each form prints on the printer assigned to it in the office settings
    /// (VelsaViaPrinterAssignDialog), or on the default printer while none is assigned.
    /// </summary>
    static class Printer
    {
        public enum FormId { CameraCards, IdStickers, OrderForms, OrderWorksheet }

        public static Resolution    Resolution;
        public static MarginsF      Margins;

        static FormId form;
        static PrintDocument printDocument;

        static Printer()
        {
            printDocument = new PrintDocument();
            printDocument.PrintPage += new PrintPageEventHandler(OnPrintPage);
        }

        /// <summary>
        /// The name of the printer assigned to the form, or the default printer's.
        /// </summary>
        public static string AssignedPrinter(FormId printForm)
        {
            ConfigSetting settings = PicSureDatabase.GetConfigSettings();
            string assigned = printForm == FormId.CameraCards ? settings.CCPrintDefault
                            : printForm == FormId.IdStickers ? settings.STPrintDefault : settings.ORPrintDefault;
            return string.IsNullOrEmpty(assigned) || assigned == "Default" ? new PrinterSettings().PrinterName : assigned;
        }

        public static void Print(FormId printForm, Int16 numCopies, params object[] printParams)
        {
            form = printForm;
            // Mono takes the name of a printer that is not installed, then throws reading its settings; IsValid tells.
            try { printDocument.PrinterSettings.PrinterName = AssignedPrinter(printForm); }
            catch (NullReferenceException) { }
            printDocument.PrinterSettings.Copies = numCopies;
            if (printDocument.PrinterSettings.IsValid == false)
            {
                MessageBox.Show("No printer found");
                return;
            }
            Resolution = new Resolution(printDocument.DefaultPageSettings.PrinterResolution.X, printDocument.DefaultPageSettings.PrinterResolution.Y);
            Margins = new MarginsF(3.3f, 3.3f, 3.3f, 3.3f);
            printDocument.DefaultPageSettings.PaperSize = printDocument.PrinterSettings.DefaultPageSettings.PaperSize;
            switch (printForm)
            {
                case FormId.CameraCards:
                    CameraCards.Setup(printParams);
                    break;
                case FormId.IdStickers:
                    PhotoIdStickers.Setup(printParams);
                    break;
                case FormId.OrderForms:
                    OrderForms.Setup(printParams);
                    printDocument.DefaultPageSettings.PaperSize = OrderForms.Paper;
                    break;
                case FormId.OrderWorksheet:
                    OrderWorksheet.Setup(printParams);
                    break;
            }
            printDocument.Print();
        }

        /// <summary>
        /// Renders the page into a bitmap at the printer's resolution and prints the bitmap. The forms draw in
        /// millimetres; Mono's printing graphics ignores PageUnit, and a bitmap's places text by pixels whatever its
        /// PageUnit, so the bitmap claims 25.4 dots per inch, where a millimetre is one pixel for text and shapes alike,
        /// and a transform scales that to its real pixels.
        /// </summary>
        private static void OnPrintPage(object sender, PrintPageEventArgs eventArgs)
        {
            Rectangle bounds = eventArgs.PageBounds;    // Hundredths of an inch
            float dpi = Resolution.DPInchX > 0 ? Resolution.DPInchX : 300;
            using (Bitmap bitmap = new Bitmap((int)(bounds.Width * dpi / 100), (int)(bounds.Height * dpi / 100)))
            {
                bitmap.SetResolution(Constants.mmPerInch, Constants.mmPerInch);
                using (Graphics page = Graphics.FromImage(bitmap))
                {
                    page.Clear(Color.White);
                    page.ScaleTransform(dpi / Constants.mmPerInch, dpi / Constants.mmPerInch);
                    switch (form)
                    {
                        case FormId.CameraCards:
                            eventArgs.HasMorePages = CameraCards.RenderPages(page);
                            break;
                        case FormId.IdStickers:
                            eventArgs.HasMorePages = PhotoIdStickers.RenderPages(page);
                            break;
                        case FormId.OrderForms:
                            eventArgs.HasMorePages = OrderForms.RenderPages(page);
                            break;
                        case FormId.OrderWorksheet:
                            eventArgs.HasMorePages = OrderWorksheet.RenderPages(page);
                            break;
                    }
                }
                eventArgs.Graphics.DrawImage(bitmap, bounds);
            }
        }
    }
}
