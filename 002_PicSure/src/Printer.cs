/*
 * Chooses a printer, holds its resolution, margins and drawing styles in static fields, and drives
 * the print job for the order forms and the info sheet. PreSetup prepares the order form (and
 * FlipMode) ahead of time. Print then calls SelectPrinter, records the form in Form, passes the
 * info sheet its parameters, and starts the shared PrintDocument. The PrintPage handler sends each
 * page to the matching RenderPage method and uses its return value to decide whether another page
 * follows. The renderers read Margins, Resolution and the pens, brushes and fonts held here, so
 * SelectPrinter must have set them before a page is drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Security.Cryptography;
using IDAutomation;

namespace PicSure

{
    /// <summary>
    /// Every field is static, so the printer name, resolution, margins and selected form are shared
    /// by all callers and by the renderers during a job.
    /// </summary>
    static class Printer
    {
        /// <summary>
        /// FormId chooses both the setup branch in PreSetup and the renderer in OnPrintPage.
        /// </summary>
        public enum FormId
        {
            OrderForm = 0,
            OrderFormFlip = 1,
            InfoSheet = 2
        }

        public enum LayoutId
        {
            Square = 0,
            LordedorDemo = 1,
        }

        /*************************************/
        /********* Printing parameters *******/
        /*************************************/

        public static string Name;
        /// <summary>
        /// Resolution and Margins are written only by SelectPrinter, and only when the chosen
        /// printer name changes; InfoSheet reads Margins.Left, Margins.Top and
        /// Resolution.DPMilliXY.
        /// </summary>
        public static Resolution Resolution;
        public static MarginsF Margins;

        /// <summary>
        /// Only PreSetup writes FlipMode: false for OrderForm and true for OrderFormFlip.
        /// </summary>
        public static bool FlipMode = false; // top first by default
        /// <summary>
        /// Print sets Form before printDocument.Print, and OnPrintPage reads it for every page of
        /// that job.
        /// </summary>
        public static FormId Form = FormId.OrderForm;

        public static bool LocatorsEnabled = false;

        /// <summary>
        /// Print sets this at its start and clears it on the SelectPrinter failure path and again
        /// after printing.
        /// </summary>
        public static bool IsBusy = false;

        /********************************/

        public static Font PrintFontSmall;
        public static Font PrintFontMiddle;
        public static Font PrintFontLarge;
        /// <summary>
        /// Font sizes are in points, so they stay the same whatever PageUnit a renderer picks.
        /// </summary>
        public static Font PrintFontHuge;
        /// <summary>
        /// Pen width is in the page's current units, so under InfoSheet's millimetre unit the lines
        /// are 0.5 mm wide.
        /// </summary>
        public static Pen PrintPen;
        public static Brush PrintBrush;
        public static Brush PrintWatermarkBrush;
        public static Brush LocatorBrush;
        /// <summary>
        /// A single PrintDocument is reused for every job, so its PrinterSettings keep the selected
        /// printer and copy count from one call to the next.
        /// </summary>
        private static PrintDocument printDocument;

        static Printer()
        {
            // setup printing
            printDocument = new PrintDocument();
            // The handler is attached once in the static constructor, so every page of every job
            // goes through OnPrintPage.
            printDocument.PrintPage += new PrintPageEventHandler(OnPrintPage);

            // setup style
            PrintFontSmall = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            PrintFontMiddle = new Font("Microsoft Sans Serif", 11.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            PrintFontLarge = new Font("Microsoft Sans Serif", 13F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            PrintFontHuge = new Font("Microsoft Sans Serif", 44F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            PrintPen = new Pen(Color.Black, 0.5f);
            PrintBrush = new SolidBrush(Color.Black);
            PrintWatermarkBrush = new SolidBrush(Color.FromArgb(144, Color.Pink)); // 50% pale pink
            LocatorBrush = new SolidBrush(Color.Purple);
        }

        /// <summary>
        /// Order forms are prepared here, before Print, because Print does no setup of its own for
        /// them.
        /// </summary>
        public static void PreSetup(FormId printForm, params object[] printParams)
        {
            switch (printForm)
            {
                case FormId.OrderForm:
                    Printer.FlipMode = false;
                    OrderForm.SetupTopFirst(printParams);
                    break;

                case FormId.OrderFormFlip:
                    Printer.FlipMode = true;
                    OrderForm.SetupBottomFirst(printParams);
                    break;

                // The info sheet needs nothing at this stage; its image is passed to
                // InfoSheet.Setup inside Print.
                case FormId.InfoSheet:
                    break;

                // Any FormId value outside the three members ends up here and throws.
                default:
                    throw new ApplicationException("Invalid print form setting!");

            }
        }

        public static void Print(FormId printForm, short numCopies, params object[] printParams)
        {
            Printer.IsBusy = true;

            // setup (automatically chosen by printer name); with no printer the printer is free again
            try
            {
                // If SelectPrinter throws, for example when no printer is installed, IsBusy is
                // cleared before the exception is rethrown so that the printer is not left marked
                // busy.
                Printer.SelectPrinter();
            }
            catch
            {
                Printer.IsBusy = false;
                throw;
            }

            Printer.Form = printForm;

            // Copies is set on the shared settings, so it carries over to later jobs unless it is
            // set again.
            printDocument.PrinterSettings.Copies = numCopies;

            // When the settings do not name a valid printer, only a message is shown and nothing
            // is printed.
            if (printDocument.PrinterSettings.IsValid == false)
            {
                MessageBox.Show("No printer found");
            }
            else
            {
                // print
                try
                {
                    switch (Printer.Form)
                    {
                        case FormId.InfoSheet:
                        case FormId.OrderForm:
                        case FormId.OrderFormFlip:
                            // InfoSheet.Setup casts printParams[0] to Image, so for this form the
                            // first parameter must be an Image.
                            if (Printer.Form == FormId.InfoSheet) InfoSheet.Setup(printParams);
                            // Print raises PrintPage once for each page until a renderer returns
                            // false for HasMorePages.
                            printDocument.Print();
                            ((PicSureForm)PicSureForm.Ref).Activate(); // hack
                            break;

                        default:
                            throw new ApplicationException("Invalid print form setting!");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from setup or printing, including the default case, is shown
                    // and not rethrown, so IsBusy is still cleared below.
                    MessageBox.Show(ex.Message);
                }
            }

            Printer.IsBusy = false;
        }

        /// <summary>
        /// InfoSheet.RenderPage always returns false, so an info sheet is a single page. A Form
        /// value with no case leaves HasMorePages at its default of false.
        /// </summary>
        private static void OnPrintPage(object sender, PrintPageEventArgs eventArgs)
        {
            switch (Printer.Form)
            {
                case FormId.OrderForm:
                case FormId.OrderFormFlip:
                    eventArgs.HasMorePages = OrderForm.RenderPage(eventArgs.Graphics);
                    break;

                case FormId.InfoSheet:
                    eventArgs.HasMorePages = InfoSheet.RenderPage(eventArgs.Graphics);
                    break;
            }
        }

        /// <summary>
        /// The previous Name is kept in preferredName. The message, the printer settings,
        /// Resolution and Margins are updated only if the final name is different. On the first
        /// call Name is still null, so that block runs and fills Resolution and Margins.
        /// </summary>
        public static void SelectPrinter()
        {
            string preferredName = Printer.Name;

            // save default
            string NameDefault = "";
            string NameHP = "";
            string logMessage = "";

            PrinterSettings printerSettings;

            // for default printer
            System.Drawing.Printing.PrinterSettings ps = new PrinterSettings();
            // A null PrinterName selects the system default printer, whose name is then read back
            // into NameDefault.
            ps.PrinterName = null;
            NameDefault = ps.PrinterName;

            // now look through installed printers
            foreach (String printerName in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                // write log, collect data for message box
                logMessage = logMessage + "\n" + printerName;

                // A name that starts with "HP " or contains " HP " counts as an HP printer. The
                // first such name is stored in NameHP.
                if ((printerName.StartsWith("HP ")) || (printerName.IndexOf(" HP ") >= 0))
                {
                    // set default
                    if (NameHP == "") NameHP = printerName;

                    // set preferred printer
                    if ((printerName.StartsWith("K5400 ")) || (printerName.IndexOf(" K5400 ") >= 0))
                        Printer.Name = printerName;
                }
            }
            // logMessage stays empty only when no printers are installed.
            if (logMessage == "") throw new ApplicationException("No printer found.");

            if (Printer.Name == "") Printer.Name = NameHP;
            // The name that is finally kept is the default printer's name read before the loop.
            Printer.Name = NameDefault;

            // only actively change this setting once
            if (Printer.Name != preferredName)
            {
                ((PicSureForm)PicSureForm.Ref).ShowPicSureMessage(Printer.Name + "\nselected from following installed printers:\n" + logMessage);

                // printerSettings points to the document's own settings, so changing its name also
                // changes the printer that later jobs use.
                printerSettings = printDocument.PrinterSettings;
                printerSettings.PrinterName = Printer.Name;
                // An invalid name only shows a message, and the resolution and margins are still
                // taken from these settings.
                if (printerSettings.IsValid == false)
                {
                    MessageBox.Show("Invalid printer name");
                }

                // The resolution comes from the printer's default page settings as separate X and
                // Y values.
                Printer.Resolution = new Resolution(printerSettings.DefaultPageSettings.PrinterResolution.X,
                    printerSettings.DefaultPageSettings.PrinterResolution.Y);
                // Any printer whose name starts with "Canon" gets a fixed 600 by 600 resolution
                // instead of the reported one.
                if (Printer.Name.StartsWith("Canon"))
                {
                    Printer.Resolution = new Resolution(600, 600);
                    MessageBox.Show("printer resolution forced to: " + Printer.Resolution.DPInchX + " X " + Printer.Resolution.DPInchY + " for Canon printer");
                }

                // Margins follow the newly selected name, so they are recomputed only together
                // with the resolution.
                Printer.Margins = Printer.SetPageMargins();
            }
        }

        private static void SelectPrinter_OLD()
        {
            string NameDefault = "";
            string NameHP = "";
            string NamesAll = "";

            // check out the printer settings stuff
            PrinterSettings ps = new PrinterSettings();
            ps.PrinterName = null;
            if (ps.IsValid == false)
            {
                MessageBox.Show("printer name <null> is invalid!");
            }
            else
            {
                if (ps.IsDefaultPrinter)
                {
                    if( ps.PrinterName == null )
                    {
                        MessageBox.Show("printer <null> is the default printer.");
                    }
                    else
                    {
                        MessageBox.Show("printer \"" + ps.PrinterName + "\" is the default printer.");
                    }
                }

                int count = 0;
                foreach ( PrinterResolution pr in ps.PrinterResolutions )
                {
                    MessageBox.Show("printer resolution: " + pr);
                    count++;
                }
                MessageBox.Show("Printer <null> has " + count + " resolutions.");
            }

            ps.PrinterName = "Canon iP4200";
            if (ps.IsValid == false)
            {
                MessageBox.Show("printer name \"" + ps.PrinterName + "\" is invalid!");
            }
            else
            {
                int count = 0;
                foreach (PrinterResolution pr in ps.PrinterResolutions)
                {
                    MessageBox.Show("printer resolution: " + pr);
                    count++;
                }
                MessageBox.Show("Printer \"" + ps.PrinterName + "\" has " + count + " resolutions.");
            }

            ps.PrinterName = "HP Officejet Pro K5400 Series";
            if (ps.IsValid == false)
            {
                MessageBox.Show("printer name \"" + ps.PrinterName + "\" is invalid!");
            }
            else
            {
                int count = 0;
                foreach (PrinterResolution pr in ps.PrinterResolutions)
                {
                    MessageBox.Show("printer resolution: " + pr);
                    count++;
                }
                MessageBox.Show("Printer \"" + ps.PrinterName + "\" has " + count + " resolutions.");

            }

            ps.PrinterName = "Bogus Printer 1000BS";
            if (ps.IsValid == false)
            {
                MessageBox.Show("printer name \"" + ps.PrinterName + "\" is invalid!");
            }

            foreach (String printerName in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                ps.PrinterName = printerName; // hack
                if (ps.IsValid == false)
                {
                    MessageBox.Show("printer name \"" + printerName + "\" is invalid!");
                }
                else
                {
                    MessageBox.Show("printer \"" + printerName + "\": default=" + ps.IsDefaultPrinter);
                }

                if (NamesAll != "") NamesAll = NamesAll + "\n";
                NamesAll = NamesAll + printerName;
                if (NameDefault == "") NameDefault = printerName;

                if ((printerName.StartsWith("HP ")) || (printerName.IndexOf(" HP ") >= 0))
                {
                    // set default
                    if (NameHP == "") NameHP = printerName;

                    // set preferred printer
                    if ((printerName.StartsWith("K5400 ")) || (printerName.IndexOf(" K5400 ") >= 0))
                        Printer.Name = printerName;
                }
            }

            // if no preferred printer found, pick something
            if (Printer.Name == "") Printer.Name = NameHP; // use HP if found
            if (Printer.Name == "") Printer.Name = NameDefault; // use default
            if (Printer.Name == "") throw new ApplicationException("No printer found.");
            ((PicSureForm)PicSureForm.Ref).ShowPicSureMessage(Printer.Name + "\nselected from following installed printers:\n\n" + NamesAll);
        }

        /// <summary>
        /// Name substrings are tested in order and the first match wins. For example, "HP Color
        /// LaserJet 8000" contains "HP" and "8000" but not "K5400", so it gets the second set. A
        /// name that matches none of the tests gets 3.3 on all four sides. InfoSheet subtracts
        /// these values from millimetre positions.
        /// </summary>
        public static MarginsF SetPageMargins()
        {
            // LAYOUT

            if ((Printer.Name.Contains("HP")) && (Printer.Name.Contains("K5400")))
            {
                // HP Officejet J5600 (K5400) Series
                return new MarginsF(
                    2.5f, 2.5f, // letter size
                    3f, 6.5f); // extreme flip for K5400!! letter size
            }
            else if ((Printer.Name.Contains("HP")) && (Printer.Name.Contains("8000")))
            {
                // HP Color Laserjet 8000, 8000N, 8000DN, 8050N
                return new MarginsF(
                    2.5f, 2.5f,
                    3f, 3f); // letter size
            }
            else if ((Printer.Name.Contains("Canon")) && (Printer.Name.Contains("iP4200")))
            {
                // Canon iP4200
                return new MarginsF(
                    3.5f, 9f,
                    3f, 5.5f);
            }
            else
            {
                // set some generic margins: equal all around
                return new MarginsF(
                    3.3f, 3.3f,
                    3.3f, 3.3f);
            }
        }
    }
}
