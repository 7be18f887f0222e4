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

        public static string        Name;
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
            Name = AssignedPrinter(printForm);
            printDocument.PrinterSettings.PrinterName = Name;
            printDocument.PrinterSettings.Copies = numCopies;
            if (printDocument.PrinterSettings.IsValid == false)
            {
                MessageBox.Show("No printer found");
                return;
            }
            Resolution = new Resolution(printDocument.DefaultPageSettings.PrinterResolution.X, printDocument.DefaultPageSettings.PrinterResolution.Y);
            Margins = new MarginsF(3.3f, 3.3f, 3.3f, 3.3f);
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
                    break;
                case FormId.OrderWorksheet:
                    OrderWorksheet.Setup(printParams);
                    break;
            }
            printDocument.Print();
        }

        private static void OnPrintPage(object sender, PrintPageEventArgs eventArgs)
        {
            switch (form)
            {
                case FormId.CameraCards:
                    eventArgs.HasMorePages = CameraCards.RenderPages(eventArgs.Graphics);
                    break;
                case FormId.IdStickers:
                    eventArgs.HasMorePages = PhotoIdStickers.RenderPages(eventArgs.Graphics);
                    break;
                case FormId.OrderForms:
                    eventArgs.HasMorePages = OrderForms.RenderPages(eventArgs.Graphics);
                    break;
                case FormId.OrderWorksheet:
                    eventArgs.HasMorePages = OrderWorksheet.RenderPages(eventArgs.Graphics);
                    break;
            }
        }
    }
}
