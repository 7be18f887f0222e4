using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace PicSure
{
	/// <summary>
	/// One shared PrintDocument is reused, so PrinterName, Copies and the chosen resolution carry
	/// over from one print to the next.
	/// </summary>
	static class Printer
	{
		public enum LayoutId
		{
			Square,
			LordedorDemo
		}

		public enum FormId
		{
			OrderForm,
			OrderFormFlip,
			InfoSheet
		}

		public static string Name;
		public static Resolution Resolution;
		public static MarginsF Margins;
		public static bool FlipMode;
		public static FormId Form = FormId.OrderForm;
		public static bool LocatorsEnabled = false;
		public static bool IsBusy = false;
		public static Font PrintFontSmall;
		public static Font PrintFontMiddle;
		public static Font PrintFontLarge;
		public static Font PrintFontHuge;
		public static Pen PrintPen;
		public static Brush PrintBrush;
		public static Brush PrintWatermarkBrush;
		public static Brush LocatorBrush;
		private static PrintDocument printDocument;	// created in the static constructor

		static Printer()
		{
			printDocument = new PrintDocument();
			// The handler is subscribed once here; subscribing per print would render every page
			// more than once.
			printDocument.PrintPage += OnPrintPage;

			PrintFontSmall = new Font("Microsoft Sans Serif", 10.0f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			PrintFontMiddle = new Font("Microsoft Sans Serif", 11.5f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			PrintFontLarge = new Font("Microsoft Sans Serif", 13.0f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			PrintFontHuge = new Font("Microsoft Sans Serif", 44.0f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			PrintPen = new Pen(Color.Black, 0.5f);
			PrintBrush = new SolidBrush(Color.Black);
			PrintWatermarkBrush = new SolidBrush(Color.FromArgb(144, Color.Pink));
			LocatorBrush = new SolidBrush(Color.Purple);
		}

		/// <summary>
		/// Order forms are laid out here, before Print. The info sheet is set up inside Print
		/// instead.
		/// </summary>
		public static void PreSetup(FormId printForm, params object[] printParams)	// call to do all setups not requiring PrintPage callback
		{
			switch(printForm)
			{
				case FormId.OrderForm:	FlipMode = false; OrderForm.SetupTopFirst(printParams); break;
				case FormId.OrderFormFlip:	FlipMode = true; OrderForm.SetupBottomFirst(printParams); break;
				case FormId.InfoSheet:	break;	// do nothing, call Setup to defer setup of local informaton
				default:				throw new ApplicationException("Invalid print form setting!");
			}
		}

		public static void Print(FormId printForm, short numCopies, params object[] printParams)
		{
			IsBusy = true;
			SelectPrinter();		// selected printer is remembered and chosen automagically in successive calls
			// Must be set before printDocument.Print(), because OnPrintPage picks the renderer
			// from Form.
			Form = printForm;		// Remember which form we are printing so we can do the correct setups in OnPrintPage()
			printDocument.PrinterSettings.Copies = numCopies;
			if(!printDocument.PrinterSettings.IsValid)
				MessageBox.Show("No printer found");
			else
			{
				try
				{
					switch(printForm)
					{
						case FormId.OrderForm:			break;
						case FormId.OrderFormFlip:		break;
						case FormId.InfoSheet:			InfoSheet.Setup(printParams); break;
						default:						throw new ApplicationException("Invalid print form setting!");
					}

					// *** IMPORTANT ***
					// Doing the above here instead of in OnPrintPage() avoids a "hanging" PicSure app in
					// those rare circumstances when printerDocument.Print() with PreviewPageInfo was called
					// with a parameter value but did not fire a PrintPage event.
					// One good example is with Canon printer when Queue.Purge is needed.
					// In successful cases PrintPage event is received twice - once with preview
					// information and one more time to actually complete the page printing.
					// Hence, the problems seems to when no PrintPage exception is fired.
					printDocument.Print();
					PicSureForm.Ref.Activate();	// just in case the printer takes the focus
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
			IsBusy = false;
		}

		private static void OnPrintPage(object sender, PrintPageEventArgs eventArgs)
		{
			// The renderer's return value decides whether PrintPage fires again. Any other Form
			// value leaves HasMorePages false and ends the job.
			switch(Form)
			{
				case FormId.OrderForm:
				case FormId.OrderFormFlip:	eventArgs.HasMorePages = OrderForm.RenderPage(eventArgs.Graphics); break;
				case FormId.InfoSheet:		eventArgs.HasMorePages = InfoSheet.RenderPage(eventArgs.Graphics); break;
			}
		}

		public static bool SelectPrinter()	// returns false if doResolutionChecks and resolution that can be used could not be found
		{
			// Compared with the new Name below, so the resolution search and margin setup run only
			// when the printer changes.
			string oldname = Name;	// this is initialized once per processs and then only updated when new printer is selected
			string hpPrinterSeries = "";
			string allPrinters = "";
			// In .net the enumeration InstalledPrinters includes the default printer and it may define it as "printer name=null"
			// If such is the case we get an exception when checking IsDefaultPrinter == true with any of the invalid or misspelled printer names
			PrinterSettings pettings = new PrinterSettings();
			// Setting PrinterName to null selects the default printer, and reading it back yields
			// that printer's name.
			pettings.PrinterName = null;
			string defaultPrinter = pettings.PrinterName;	// initialized to null or default printer name
			foreach(string printerName in PrinterSettings.InstalledPrinters)
			{
				allPrinters += '\n' + printerName;	// accumulate a list of PrinterName values in allPrinters
				// HP is matched as a leading "HP " or an embedded " HP ". Only the first match is
				// kept as the fallback.
				if(printerName.StartsWith("HP ") || printerName.IndexOf(" HP ") >= 0)
				{
					if(hpPrinterSeries == "")
						hpPrinterSeries = printerName;
					if(printerName.StartsWith("K5400 ") || printerName.IndexOf(" K5400 ") >= 0)
						Name = printerName;	// this is our printer (K5400), this takes precedence
				}
			}
			if(allPrinters == "")
				throw new ApplicationException("No printer found.");
			if(Name == "")
				Name = hpPrinterSeries;
			Name = defaultPrinter;	// the default printer is used in the end

			// This code may look redundant but we don't want to repeatedly search
			// for and diddle with resolution setting - so only do this when name changes
			if(Name != oldname)
			{
				PicSureForm.Ref.ShowPicSureMessage(Name + "\nselected from following installed printers:\n" + allPrinters);
				// Because all the installed printers could still return null resolution we must test it
				printDocument.PrinterSettings.PrinterName = Name;
				if(!printDocument.PrinterSettings.IsValid)
					MessageBox.Show("Invalid printer name");
				PrinterResolution resolution = printDocument.PrinterSettings.DefaultPageSettings.PrinterResolution;
				// Some printers fail here, qualify, in which case we can select and MANIPULATE their resolution values:
				if(resolution == null || Math.Min(resolution.X, resolution.Y) < 300)
				{
					resolution = null;
					int maxResolution = 0;	// max below 600dpi is best!
					PrinterResolution higherResolution = null;	// remember 1st resolution > 600 as fail safe
					int minHighResolution = int.MaxValue;
					// Scanning stops at the first Custom entry. Every entry before it replaces
					// resolution with a 600 x 600 copy carrying its own Kind.
					foreach(PrinterResolution printerResolution in printDocument.PrinterSettings.PrinterResolutions)
					{
						if(printerResolution.Kind == PrinterResolutionKind.Custom)
						{
							int resolvedResolution = Math.Min(printerResolution.X, printerResolution.Y);
							// Only the smaller axis counts, so 600 x 1200 counts as 600. Both 300
							// and 600 are accepted.
							if(resolvedResolution >= 300 && resolvedResolution <= 600 && resolvedResolution > maxResolution)
							{	// Use this resolution if it meets our 300 to 600 dpi criterion
								maxResolution = resolvedResolution;
								resolution = printerResolution;
							}
							if(resolvedResolution > 600 && resolvedResolution < minHighResolution)
							{	// We'll accept a resolution above 600 as fail over
								minHighResolution = resolvedResolution;
								higherResolution = printerResolution;
							}
							break;	// once a Custom resolution is found we can be assured that no more resolutions will be listed
						}
						resolution = new PrinterResolution();	// otherwise (rstNormal, rstMedium, rstHigh, rstLow) - process to create Custom 600 X 600
						resolution.X = 600;
						resolution.Y = 600;
						resolution.Kind = printerResolution.Kind;
					}
					// The above-600 entry is used only when nothing in the 300 to 600 range was
					// chosen.
					if(resolution == null)
						resolution = higherResolution;	// this could still be null at this point!!!
					if(resolution == null)
					{
						PicSureForm.Ref.ShowPicSureMessage("ERROR!\nUnable to use selected printer.\n"
												  + "Printer does not offer acceptable resolution\n"
												  + "or it's resolution could not be determined.");
						// Returns without updating Resolution or Margins, so they still hold the
						// previous printer's values.
						return false;
					}
					printDocument.PrinterSettings.DefaultPageSettings.PrinterResolution = resolution;
				}

				// Resolution and Margins change together, and only when the printer name changes.
				Resolution = new Resolution(resolution.X, resolution.Y);
				Margins = SetPageMargins();
			}
			return true;
		}

		// Below we are testing various printer setting properties, this code is not contributing directly to normal printer scenario.
		// We do need to find out what happens if blank name is provided in printerSettings.PrinterName = ""; (null is obvioulsly invalid!)
		private static void SelectPrinter_OLD()	// (PicSure 5.3)
		{
			string oldname = "";
			string hpPrinterSeries = "";
			string allPrinters = "";

			PrinterSettings pettings = new PrinterSettings();
			pettings.PrinterName = null;
			if(!pettings.IsValid)
				MessageBox.Show("printer name <null> is invalid!");
			else
			{
				if(pettings.IsDefaultPrinter)
					if(pettings.PrinterName == null)
						MessageBox.Show("printer <null> is the default printer.");
					else
						MessageBox.Show("printer \"" + pettings.PrinterName + "\" is the default printer.");
				int index = 0;
				foreach(PrinterResolution prinres in pettings.PrinterResolutions)
				{
					MessageBox.Show("printer resolution: " + prinres);
					index++;
				}
				MessageBox.Show("Printer <null> has " + index.ToString() + " resolutions.");
			}

			pettings.PrinterName = "Canon iP4200";
			if(!pettings.IsValid)
				MessageBox.Show("printer name \"" + pettings.PrinterName + "\" is invalid!");
			else
			{
				int index = 0;
				foreach(PrinterResolution prinres in pettings.PrinterResolutions)
				{
					MessageBox.Show("printer resolution: " + prinres);
					index++;
				}
				MessageBox.Show("Printer \"" + pettings.PrinterName + "\" has " + index.ToString() + " resolutions.");
			}

			pettings.PrinterName = "HP Officejet Pro K5400 Series";
			if(!pettings.IsValid)
				MessageBox.Show("printer name \"" + pettings.PrinterName + "\" is invalid!");
			else
			{
				int index = 0;
				foreach(PrinterResolution prinres in pettings.PrinterResolutions)
				{
					MessageBox.Show("printer resolution: " + prinres);
					index++;
				}
				MessageBox.Show("Printer \"" + pettings.PrinterName + "\" has " + index.ToString() + " resolutions.");
			}

			pettings.PrinterName = "Bogus Printer 1000BS";
			if(!pettings.IsValid)
				MessageBox.Show("printer name \"" + pettings.PrinterName + "\" is invalid!");

			foreach(string printerName in PrinterSettings.InstalledPrinters)
			{
				pettings.PrinterName = printerName;
				if(!pettings.IsValid)
					MessageBox.Show("printer name \"" + printerName + "\" is invalid!");
				else
					MessageBox.Show("printer \"" + printerName + "\": default=" + pettings.IsDefaultPrinter.ToString());
				if(allPrinters != "") allPrinters += '\n';
				allPrinters += printerName;	// accumulate a list of PrinterName values in allPrinters
				if(oldname == "") oldname = printerName;
				if(printerName.StartsWith("HP ") || printerName.IndexOf(" HP ") >= 0)
				{
					if(hpPrinterSeries == "") hpPrinterSeries = printerName;
					if(printerName.StartsWith("K5400 ") || printerName.IndexOf(" K5400 ") >= 0)
						Name = printerName;	// this is our printer (K5400), this takes precedence
				}
			}
			// Fallback order: the K5400, then the first HP printer, then the first installed
			// printer.
			if(Name == "") Name = hpPrinterSeries;	// see if we have a similar HP printer
			if(Name == "") Name = oldname;	// otherwise take the first installed printer
			if(Name == "") throw new ApplicationException("No printer found.");
			PicSureForm.Ref.ShowPicSureMessage(Name + "\nselected from following installed printers:\n\n" + allPrinters);
		}

		/// <summary>
		/// The tests run top to bottom on case-sensitive substrings of Name, so a K5400 name never
		/// reaches the 8000 test. Unmatched printers get 3.3 on every side.
		/// </summary>
		public static MarginsF SetPageMargins()
		{
			if(Name.Contains("HP") && Name.Contains("K5400"))				return new MarginsF(2.5f, 2.5f, 3.0f, 6.5f);
			else if(Name.Contains("HP") && Name.Contains("8000"))			return new MarginsF(2.5f, 2.5f, 3.0f, 3.0f);
			else if(Name.Contains("Canon") && Name.Contains("iP4200"))		return new MarginsF(3.5f, 9.0f, 3.0f, 5.5f);
			else															return new MarginsF(3.3f, 3.3f, 3.3f, 3.3f);
		}
	}
}
