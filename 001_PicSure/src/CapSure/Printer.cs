using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CapSure
{
    /// <summary>
    /// Holds process-wide printer state; Print and SelectPrinter are not written for concurrent
    /// use.
    /// </summary>
    static class Printer
    {
        public enum FormId      { OrderForm, OrderFormFlip, InfoSheet }
        public enum LayoutId    { Square, LordedorDemo }

        public static string        Name;   
        public static Resolution    Resolution;
        public static MarginsF      Margins;
        public static bool          FlipMode;

        public static FormId        Form;
        public static bool          LocatorsEnabled;
        
        public static bool IsBusy;

        public static Font PrintFontSmall;
        public static Font PrintFontMiddle;
        public static Font PrintFontLarge;
        public static Font PrintFontHuge;

        public static Pen PrintPen;
        public static Brush PrintBrush;
        public static Brush PrintWatermarkBrush;
        public static Brush LocatorBrush;

        static PrintDocument printDocument;


        static Printer() {
            printDocument = new PrintDocument();
            printDocument.PrintPage += new PrintPageEventHandler(OnPrintPage);

            // Point sizes given in millimetres, the page unit, so the text prints at its size on Mono as well.
            PrintFontSmall = new Font("Microsoft Sans Serif", 10 * Constants.mmPerInch / 72, FontStyle.Bold, GraphicsUnit.World, 0);
            PrintFontMiddle = new Font("Microsoft Sans Serif", 11.5F * Constants.mmPerInch / 72, FontStyle.Bold, GraphicsUnit.World, 0);
            PrintFontLarge = new Font("Microsoft Sans Serif", 13 * Constants.mmPerInch / 72, FontStyle.Bold, GraphicsUnit.World, 0);
            PrintFontHuge = new Font("Microsoft Sans Serif", 44 * Constants.mmPerInch / 72, FontStyle.Bold, GraphicsUnit.World, 0);

            PrintPen = new Pen(Color.Black, .5F);
            PrintBrush = new SolidBrush(Color.Black);
            PrintWatermarkBrush = new SolidBrush(Color.FromArgb(144, Color.Pink));
            LocatorBrush = new SolidBrush(Color.Purple);
        }
        
        /// <summary>
        /// Must run before Print for order forms, since Print only prepares the info sheet itself.
        /// </summary>
        public static void PreSetup(FormId printForm, params object[] printParams)
        {
            switch (printForm)
            {
                case FormId.OrderForm:
                    FlipMode = false;
                    OrderForm.SetupTopFirst(printParams);
                    break;

                case FormId.OrderFormFlip:
                    FlipMode = true;
                    OrderForm.SetupBottomFirst(printParams);
                    break;

                case FormId.InfoSheet:
                    break;

                default:
                    throw new ApplicationException("Invalid print form setting!");
            }
        }

        public static void Print(FormId printForm, Int16 numCopies, params object[] printParams)
        {
            IsBusy = true;

            // select printer; with no printer the printer is free again
            try
            {
                SelectPrinter();
            }
            catch
            {
                IsBusy = false;
                throw;
            }

            // setup printer with parameters
            Form = printForm;
            // Copies is set before the validity check, on the settings chosen by SelectPrinter.
            printDocument.PrinterSettings.Copies = numCopies;
            if (printDocument.PrinterSettings.IsValid == false)
            {
                MessageBox.Show("No printer found");
            }
            else
            {
                try
                {
                    // Order forms print on their layout's own paper, the info sheet on the printer's.
                    printDocument.DefaultPageSettings.PaperSize = printForm == FormId.InfoSheet ? printDocument.PrinterSettings.DefaultPageSettings.PaperSize : OrderForm.Paper;
                    switch (printForm)
                    {
                        case FormId.OrderForm:
                        case FormId.OrderFormFlip:
                            // Print raises OnPrintPage once per page until RenderPage returns
                            // false.
                            printDocument.Print();
                            // Gives focus back to the main form after the print dialog or spooler
                            // takes it.
                            CapSureForm.Ref.Activate();
                            break;

                        case FormId.InfoSheet:
                            InfoSheet.Setup(printParams);
                            printDocument.Print();
                            CapSureForm.Ref.Activate();
                            break;

                        default:
                            throw new ApplicationException("Invalid print form setting!");
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }

            IsBusy = false;
        }
        
        /// <summary>
        /// Scale from the page's millimetres to the pixels of the bitmap that OnPrintPage renders the page on.
        /// </summary>
        public static Matrix PageScale = new Matrix();

        /// <summary>
        /// A transform given in the page's millimetres, as it applies on the rendered page.
        /// </summary>
        public static Matrix PageTransform(Matrix transform)
        {
            Matrix pageTransform = transform.Clone();
            pageTransform.Multiply(PageScale, MatrixOrder.Append);
            return pageTransform;
        }

        /// <summary>
        /// Renders the page into a bitmap at the printer's resolution and prints the bitmap. The forms draw in
        /// millimetres; Mono's printing graphics ignores PageUnit, and a bitmap's places text by pixels whatever its
        /// PageUnit, so the bitmap claims 25.4 dots per inch, where a millimetre is one pixel for text and shapes alike,
        /// and PageScale scales that to its real pixels.
        /// </summary>
        private static void OnPrintPage(object sender, PrintPageEventArgs eventArgs)
        {
            Rectangle bounds = eventArgs.PageBounds;    // Hundredths of an inch
            float dpi = Resolution.DPInchX > 0 ? Resolution.DPInchX : 300;
            using (Bitmap bitmap = new Bitmap((int)(bounds.Width * dpi / 100), (int)(bounds.Height * dpi / 100)))
            {
                bitmap.SetResolution(Constants.mmPerInch, Constants.mmPerInch);
                PageScale = new Matrix(dpi / Constants.mmPerInch, 0, 0, dpi / Constants.mmPerInch, 0, 0);
                using (Graphics page = Graphics.FromImage(bitmap))
                {
                    page.Clear(Color.White);
                    page.Transform = PageScale;
                    // Form is read here, so it has to be set before printDocument.Print is called.
                    switch (Form)
                    {
                        case FormId.OrderForm:
                        case  FormId.OrderFormFlip:
                             eventArgs.HasMorePages = OrderForm.RenderPage(page);
                            break;

                        case FormId.InfoSheet:
                            eventArgs.HasMorePages = InfoSheet.RenderPage(page);
                            break;
                    }
                }
                eventArgs.Graphics.DrawImage(bitmap, bounds);
            }
        }

        
        
        // print to Canon iP4200 driver sets the printer resolution to some unknown value o 600x1200 - just kickin' it old-skool 
        
        public static void SelectPrinter()
        {
            // Remembering the previous name lets resolution and margins be recomputed only when
            // the printer changes.
            string  prevPrinterName = Name;
            string  defaultPrinterName = "";
            string  hpPrinterName = "";
            string  installedPrinters = "";

            // save default printer name
            var     printerSettings = new PrinterSettings();

            // A new PrinterSettings names the system default printer (Mono does not read a null
            // name back as the default, as Windows does).
            defaultPrinterName = printerSettings.PrinterName;

            // find printer that looks like HP K5400
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                installedPrinters += "\n" + printer;
                
                // HP printer looks like "HP 8000" or "officejet 8000"
                if (printer.StartsWith("HP ") || printer.IndexOf(" HP ") >= 0)
                {
                    // we'll take the first HP printer if the target printer not found
                    if (hpPrinterName == "")
                        hpPrinterName = printer;

                    // The K5400 match needs a trailing space, so a name ending in "K5400" does not
                    // match.
                    if (printer.StartsWith("K5400 ") || printer.IndexOf(" K5400 ") >= 0)
                    {
                        Name = printer;
                    }
                }
            }
            // Throws only when no printers are installed at all.
            if (installedPrinters == "")
            {
                throw new ApplicationException("No printer found.");
            }
            // Name starts as null, so this check is false on the first call.
            if (Name == "")
            {
                Name = hpPrinterName;
            }

            // HACK switch printer to default
            Name = defaultPrinterName;
            
            // check to see if we're switching printers - display status if we are
            if (Name != prevPrinterName)        
            {
                CapSureForm.Ref.ShowPicSureMessage(Name + "\nselected from following installed printers:\n" + installedPrinters);

                // Changes the shared PrintDocument's settings in place, which is what Print later
                // uses.
                printerSettings = printDocument.PrinterSettings;
                printerSettings.PrinterName = Name;
                if (printerSettings.IsValid == false)
                {
                    MessageBox.Show("Invalid printer name");
                }

                // Resolution is taken from the driver's default page settings.
                Resolution = new Resolution(printerSettings.DefaultPageSettings.PrinterResolution.X, printerSettings.DefaultPageSettings.PrinterResolution.Y);

                // force resolution for Canon unknowns
                if (Name.StartsWith("Canon"))
                {
                    Resolution = new Resolution(600, 600);  // these printers are setup at 600x600 printing
                    MessageBox.Show("printer resolution forced to: " + Resolution.DPInchX.ToString() + " X " + Resolution.DPInchY.ToString() + " for Canon printer");
                }

                // Margins depend on Name, so this must follow the name assignment.
                Margins = SetPageMargins();

            }            
        }

        private static void SelectPrinter_OLD()
        {
            string allInstalledPrinters = "";
            String firstPrinter = ""; 
            String hpPrinter = ""; 
            PrinterSettings  printSettings = new PrinterSettings();
            printSettings.PrinterName = null;
            int printerResolutionCount;
            if (printSettings.IsValid == false)
            {
                MessageBox.Show("printer name <null> is invalid!");
            }
            else
            {
                if (printSettings.IsDefaultPrinter == true)
                {
                    if (printSettings.PrinterName == null)
                        MessageBox.Show("printer <null> is the default printer.");
                    else
                        MessageBox.Show("printer \"" + printSettings.PrinterName + "\" is the default printer.");
                }
                printerResolutionCount = 0;
                foreach(PrinterResolution resolution in printSettings.PrinterResolutions) 
                {
                    MessageBox.Show("printer resolution: " + resolution);
                    printerResolutionCount++;
                }
                MessageBox.Show("Printer <null> has " + printerResolutionCount + " resolutions.");
            }
            
            printSettings.PrinterName = "Canon iP4200";
            if (printSettings.IsValid == false)
            {
                MessageBox.Show("printer name \"" + printSettings.PrinterName + "\" is invalid!");
            }
            else
            {
                printerResolutionCount = 0;
                foreach (PrinterResolution resolution in printSettings.PrinterResolutions)
                {
                    MessageBox.Show("printer resolution: " + resolution);
                    printerResolutionCount++;
                }
                MessageBox.Show("Printer \"" + printSettings.PrinterName + "\" has " + printerResolutionCount + " resolutions.");
            }

            printSettings.PrinterName = "HP Officejet Pro K5400 Series";
            if (printSettings.IsValid == false)
            {
                MessageBox.Show("printer name \"" + printSettings.PrinterName + "\" is invalid!");
            }
            else
            {
                printerResolutionCount = 0;
                foreach (PrinterResolution resolution in printSettings.PrinterResolutions)
                {
                    MessageBox.Show("printer resolution: " + resolution);
                    printerResolutionCount++;
                }
                MessageBox.Show("Printer \"" + printSettings.PrinterName + "\" has " + printerResolutionCount + " resolutions.");
            }
            printSettings.PrinterName = "Bogus Printer 1000BS";
            if (printSettings.IsValid == false)
            {
                MessageBox.Show("printer name \"" + printSettings.PrinterName + "\" is invalid!");
            }
 
 
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                printSettings.PrinterName = printer;
                if (printSettings.IsValid == false)
                {
                    MessageBox.Show("printer name \"" + printer + "\" is invalid!");
                }
                else
                {
                    MessageBox.Show("printer \"" + printer + "\": default=" + printSettings.IsDefaultPrinter);
                }

                // Add all installed printers to lists for logging
                if (allInstalledPrinters != "")
                {
                    allInstalledPrinters += "\n";
                }
                allInstalledPrinters += printer;


                // we'll take the first working printer if the target printer not found
                if (firstPrinter == "")
                    firstPrinter = printer;

                // HP printer looks like "HP K5400" or "officejet K5400"
                if (printer.StartsWith("HP ") || printer.IndexOf(" HP ") >= 0)
                {
                    // we'll take the first HP printer if the target printer not found
                    if (hpPrinter == "")
                        hpPrinter = printer;

                    if (printer.StartsWith("K5400 ") || printer.IndexOf(" K5400 ") >= 0)
                    {
                        Name = printer;
                    }
                }
            }
           
            if (Name == "")
            {
                Name = hpPrinter;
            }
            if (Name == "")  // no HP printer, taking the first installed printer
            {
                Name = firstPrinter;
            }
            
            if (Name == "")
            {
                throw new ApplicationException("No printer found.");
            }
            CapSureForm.Ref.ShowPicSureMessage(Name + "\nselected from following installed printers:\n\n" + allInstalledPrinters);
        }

        /// <summary>
        /// Matching is by substring and case-sensitive, checked in this order; the first match
        /// wins. Name must not be null.
        /// </summary>
        public static MarginsF SetPageMargins()
        {
            // Restricts material useage to acceptable photo paper size
            if (Name.Contains("HP") && Name.Contains("K5400"))
            {
              // Values are passed to MarginsF as left, right, top, bottom.
              return new MarginsF(2.5f, 2.5f, 3.0f, 6.5f);
            }
            
            // Restricts material useage to acceptable photo paper size            
            if (Name.Contains("HP") && Name.Contains("8000"))
            {
              return new MarginsF(2.5f, 2.5f, 3.0f, 3.0f);
            }
            
            // Restricts material useage to acceptable photo paper size
            if (Name.Contains("Canon") && Name.Contains("iP4200"))
            {
                return new MarginsF(3.5f, 9.0f, 3.0f, 5.5f);
            }
            
            // Unknown printers get an even 3.3 on every side.
            return new MarginsF(3.3f, 3.3f, 3.3f, 3.3f);
        }
    }
}
