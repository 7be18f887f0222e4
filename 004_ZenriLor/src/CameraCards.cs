using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;

using IDAutomation.Windows.Forms.LinearBarCode;

namespace ZenriLor
{
	/// <summary>
	/// Prints camera cards eight to a page, 4 rows by 2 columns. Page counts restart at each grade
	/// or group break. State is static, so Setup must run before each job and only one job can run
	/// at a time.
	/// </summary>
	internal static class CameraCards
	{
#pragma warning disable CS0649	// Field is never assigned to

		// User input information
		private static int	numberSubjects;
		private static IEnumerable<Subject>	subjectData;
		private static string[] pageBreakFields;
		private static string customerName;

		// Print job range/group selections for preview
		static int[][]	selectedPageRanges;
		static List<string> selectedGroups;

		// Job print state variables
		private static int	numberPagesJob;
		private static int	numberPagesSelected;
		private static int	numberPagesPrinted;
		private static int	subjectNum;			// as subjects are enumerated for a page-job set
		private static int	jobPageNumber;		// counter: job pages
		private static int	printSetPageNumber;	// printSetData page number

		// Stores the number of subjects for the current set of pages to be printed.
		// This value may change as soon as a new grade or group is reached.
		private static PrintSetData printSetData;
		private static List<PrintSetData> printSetDataList;
		private static IEnumerator<PrintSetData> printSetDataEnum;

		// Subject data enumerator
		private static IEnumerator<Subject> subjectEnumerator;

		private static IEnumerator<PagePrintData> camerCardPrintPages;

#pragma warning restore CS0649

		// Camera card layout information
		static SuperSize	pageSize				= new SuperSize(216, 278);			// Page physical size (mm)
		static SuperPoint	titleOffset				= new SuperPoint(2, 2);				// Title text offset from page margins (mm)
		static SuperSize	cardSize				= new SuperSize(88.5f, 70);			// Camera card size (mm)
		
		static SuperPoint	pageprintPositionFirstCard		= new SuperPoint(0, 0);				// Page offset to first card (mm)
		static SuperPoint	cardOffsetPrint			= new SuperPoint(5, 15);			// Offset within camera card to print location (mm)
		static SuperSize	barcodeUnitBarSize		= new SuperSize(0.6f, 12);			// Barcode unit bar width/height (mm)

		private const int	numPageRows = 4, numPageCols = 2;
		private const int	cardsPerPage = numPageRows * numPageCols;

// Rendering constants
		static StringFormat	titleFormat;
		static Font			printFontSmall, printFontMedium, printFontLarge;
		static Pen				printPen;
		static Brush			printBlackBrush;

		static float					barcodeQuietZone;
		static MarginsF					barcodeMargins;

		static CameraCards()
		{
			titleFormat = (StringFormat)StringFormat.GenericDefault.Clone();
			titleFormat.FormatFlags = StringFormatFlags.DirectionVertical;
			// Point sizes given in millimetres, the page unit, so the text prints at its size on Mono as well.
			printFontSmall = new Font("Microsoft Sans Serif", 11.5f * Constants.mmPerInch / 72, FontStyle.Bold, GraphicsUnit.World, 0);
			printFontMedium = new Font("Microsoft Sans Serif", 13 * Constants.mmPerInch / 72, FontStyle.Bold, GraphicsUnit.World, 0);
			printFontLarge = new Font("Microsoft Sans Serif", 20 * Constants.mmPerInch / 72, FontStyle.Bold, GraphicsUnit.World, 0);
			printPen = new Pen(Color.Black, 0.5f);
			printBlackBrush = new SolidBrush(Color.Black);
		}

		/// <summary>
		/// Parameters by position: subject count, subjects, break fields, customer name, page
		/// ranges, selected groups. The subject sequence is enumerated twice, once to build the
		/// sets and again to print, so both passes must give the same order.
		/// </summary>
		internal static void Setup(params object[] printParameters)
		{
			bool	breakByGrade, breakByGroup;
			string	proposedGrade = string.Empty;
			string	proposedGroup = string.Empty;

			numberSubjects          = (int)printParameters[0];
			subjectData				= (IEnumerable<Subject>)printParameters[1];
			pageBreakFields			= (string[])printParameters[2];
			customerName			= (string)printParameters[3];
			selectedPageRanges		= printParameters[4] as int[][];		// null if no selected ranges
			selectedGroups			= (List<string>)printParameters[5];

// Job print state variables
			subjectEnumerator		= subjectData.GetEnumerator();
			subjectNum				= 0;
			printSetPageNumber		= 0;

// Activate first grade break
			printSetDataList		= new List<PrintSetData>();

			// With no break fields or no subjects the whole job is one set, built from the count
			// passed in, not from the subjects.
			if (pageBreakFields.Length == 0 || !subjectData.Any())
				printSetDataList.Add(new PrintSetData(string.Empty, string.Empty, numberSubjects));
			else
			{
				breakByGrade = pageBreakFields.Contains("Grade");
				breakByGroup = pageBreakFields.Contains("Group");

				// Initialize break conditions to first record
				subjectEnumerator.MoveNext();
				if (breakByGrade) proposedGrade = subjectEnumerator.Current.Grade;
				if (breakByGroup) proposedGroup = subjectEnumerator.Current.GroupName;

				int	proposedSubjectCount = 0;
				do
				{
					// A new set starts when a break field changes value between consecutive
					// subjects. Input must be sorted by those fields, or one grade is split into
					// several sets. For example, grades A,A,B,A give sets of 2, 1 and 1.
					if ((breakByGrade && proposedGrade != subjectEnumerator.Current.Grade) ||
						(breakByGroup && proposedGroup != subjectEnumerator.Current.GroupName))
					{
						printSetDataList.Add(new PrintSetData(proposedGrade, proposedGroup, proposedSubjectCount));

						proposedSubjectCount = 0;
					}

					proposedSubjectCount++;
					if (breakByGrade) proposedGrade = subjectEnumerator.Current.Grade;
					if (breakByGroup) proposedGroup = subjectEnumerator.Current.GroupName;
				} while (subjectEnumerator.MoveNext());

				printSetDataList.Add(new PrintSetData(proposedGrade, proposedGroup, proposedSubjectCount));
			}

			numberPagesJob			= 0;
			numberPagesSelected		= 0;
			jobPageNumber			= 0;
			// Page ranges are 1-based inclusive pairs over the whole job. They take precedence
			// over the group selection when counting selected pages.
			foreach (PrintSetData printSetData in printSetDataList)
			{
				numberPagesJob += printSetData.pageCount;
				if (selectedPageRanges != null)
				{
					for (int pageCount = 0; pageCount < printSetData.pageCount; pageCount++)
					{
						jobPageNumber++;
						if (selectedPageRanges.Any((int[] range) => range[0] <= jobPageNumber && jobPageNumber <= range[1]))
							numberPagesSelected++;
					}
				}
				else
					if (selectedGroups == null || selectedGroups.Contains(printSetData.group))
						numberPagesSelected += printSetData.pageCount;
			}
			printSetDataEnum = printSetDataList.GetEnumerator();
			printSetDataEnum.MoveNext();
			printSetData = printSetDataEnum.Current;
			// Counters were used only for counting and are reset for printing. A fresh enumerator
			// restarts the subjects from the first one.
			jobPageNumber			= 0;
			numberPagesPrinted		= 0;

			subjectEnumerator = subjectData.GetEnumerator();
		}

		// Returns true if page to be printed.
		private static bool isPageSelected(PagePrintData page)
		{
			return selectedGroups == null && selectedPageRanges == null ||
					selectedGroups != null &&
						(selectedGroups.Count == 0 || selectedGroups.Contains(page.GroupName)) ||
					selectedPageRanges != null &&
						(selectedPageRanges.Length == 0 || selectedPageRanges.Any((int[] range) => range[0] <= page.PageNumAll && page.PageNumAll <= range[1]));
		}

		/// Render page to graphics object with title pageJobNumber and stream of customer data.
		/// Returns true if more pages remain to be printed.
		internal static bool	RenderPages(Graphics page)
		{
			bool		previewPage;

			page.PageUnit = GraphicsUnit.Millimeter;
			page.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
			page.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
			page.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;

			// Vertical title strip, 10 mm wide, at the page's right edge inside the margins; the
			// second title is drawn 10 mm to the left of the first.
			RectangleF title = new RectangleF(pageSize.Width - Printer.Margins.LeftRight - titleOffset.X - 10, titleOffset.Y,
											  10, pageSize.Height - Printer.Margins.TopBottom - 2 * titleOffset.Y);

			// Relative first subject origin (per page) not ending at trailing edge of category designations.
			SuperPoint	pageCardOrigin = pageprintPositionFirstCard - Printer.Margins.LeftTopCorner + cardOffsetPrint;

// Pre-calc values var each subject's text print position, text areas
			SuperPoint	subjectTextPosition;
			float		textWidth = cardSize.Width - 2 * cardOffsetPrint.X;

			// One label width taken from "Group:" lines up all values after Name, Group, Grade and
			// Id.
			float		categoryWidth = page.MeasureString("Group:", printFontSmall).Width + 0.5F;

			int		cardRow, cardCol, subjectsPerPage;
			Subject subject;

			bool pagesToPrint;
			IDAutomation.Windows.Forms.LinearBarCode.Barcode		barcode = setupBarcode();

			do
			{
				printSetPageNumber++;
				jobPageNumber++;

				// A page prints when it is selected, as Setup counted it: by page range, else by group
				previewPage = selectedPageRanges != null
					? selectedPageRanges.Any((int[] range) => range[0] <= jobPageNumber && jobPageNumber <= range[1])
					: selectedGroups == null || selectedGroups.Contains(printSetData.group);

				if (previewPage)
				{
					numberPagesPrinted++;
					page.DrawString(customerName + "  (" + jobPageNumber + " of " + numberPagesJob + ")", printFontLarge, printBlackBrush, title, titleFormat);
					title.X -= 10;
				}

				// The last page of a set holds what's left. For example, 19 subjects gives 8, 8, 3
				// cards.
				subjectsPerPage = Math.Min(cardsPerPage, printSetData.subjectCount - subjectNum);
				for (int subjectsOnPage = 0; subjectsOnPage < subjectsPerPage; subjectsOnPage++)
				{
					subjectEnumerator.MoveNext();

					if (previewPage)
					{
						subject = subjectEnumerator.Current;

						// Set print page category descriptions
						if (subjectsOnPage == 0 && pageBreakFields != null)
						{
                            string	pageSectionDesc = "";
                            foreach (string pageBreakField in pageBreakFields)
							{
								if (pageSectionDesc.Length > 0) pageSectionDesc += ",  ";
								
								switch (pageBreakField)
								{
									case "Group":	pageSectionDesc += subject.GroupName; break;
									case "Grade":
										if (subject.Grade.Length <= 3)
											pageSectionDesc += "Grade ";		// Add for short grade ids
										pageSectionDesc += subject.Grade;
										break;
                                }

							}

							page.DrawString(pageSectionDesc + $"  ({printSetPageNumber} of {printSetData.pageCount})", printFontLarge, printBlackBrush, title, titleFormat);
						}
					
					// Calc current subject location for entry of category and text
						cardRow = subjectsOnPage % numPageRows;
						cardCol = subjectsOnPage / numPageRows;

						subjectTextPosition		= pageCardOrigin;
						subjectTextPosition.X += cardSize.Width * cardCol;
						subjectTextPosition.Y += cardSize.Height * cardRow;

					// Limit print destination
						page.Clip = new Region(new RectangleF(subjectTextPosition.PointF, new SizeF(textWidth, cardSize.Height - cardOffsetPrint.Y - cardOffsetPrint.X)));

						SuperPoint	entryPosition = subjectTextPosition;

						page.DrawString("Name:", printFontSmall, printBlackBrush, entryPosition.PointF); entryPosition.X += categoryWidth;
						page.DrawString(subject.LastName + ", " + subject.FirstName, printFontMedium, printBlackBrush, entryPosition.PointF);
						entryPosition.X  = subjectTextPosition.X;
						entryPosition.Y += 5;

						if (subject.GroupName != "")
						{
							page.DrawString("Group:", printFontSmall, printBlackBrush, entryPosition.PointF); entryPosition.X += categoryWidth;
							page.DrawString(subject.GroupName, printFontSmall, printBlackBrush, entryPosition.PointF);  entryPosition.Y += 5;
						}
						entryPosition.X = subjectTextPosition.X;

						if (subject.Grade == "") 
						{
							page.DrawString("Id:", printFontSmall, printBlackBrush, entryPosition.PointF); entryPosition.X += categoryWidth;
							page.DrawString(subject.SubjectId, printFontSmall, printBlackBrush, entryPosition.PointF);
						}
						else
						{
							page.DrawString("Grade:", printFontSmall, printBlackBrush, entryPosition.PointF); entryPosition.X += categoryWidth;
							page.DrawString(subject.Grade, printFontSmall, printBlackBrush, entryPosition.PointF);
							
							string	textLabel = "Id: " + subject.SubjectId + " ";
							// Puts the Id at the right edge of the clip, on the same line as the
							// grade.
							entryPosition.X = page.Clip.GetBounds(page).Right - page.MeasureString(textLabel, printFontSmall).Width;
							page.DrawString(textLabel, printFontSmall, printBlackBrush, entryPosition.PointF);
						}

				// Print barcode at first subject location - displaced over for text if single char label for proper centering
						entryPosition.X = subjectTextPosition.X + (textWidth - barcodeWidth(subject.SubjectId)) / 2;
						entryPosition.Y += 10;
						// With no group line, move the barcode down to fill the space the group
						// line would have used.
						if (subject.GroupName == "") entryPosition.Y += 5;

						// The barcode is painted in device pixels, so the position in mm is scaled
						// by the printer's dots per mm.
						Point	barcodeOrigin = (entryPosition * Printer.Resolution.DPMilliXY).Point;

				// Make sure barcodeText and dimensions match
						barcode.DataToEncode = subject.SubjectId;
						barcode.PaintOnGraphics(page, barcodeOrigin.X, barcodeOrigin.Y);

						System.GC.Collect();
					}
					subjectNum++;
				}

				// Printing stops as soon as the selected page count is reached, even if sets
				// remain.
				if (numberPagesPrinted == numberPagesSelected)
					pagesToPrint = false;
				else if (subjectNum < printSetData.subjectCount)
					pagesToPrint = true;
				else
				{
					// Moving to the next set restarts the per-set page and subject counters.
					if (printSetDataEnum.MoveNext() == false)
						pagesToPrint = false;
					else
                    {
						printSetData = printSetDataEnum.Current;
						printSetPageNumber	= 0;
						subjectNum	= 0;
						pagesToPrint = true;
                    }
				}
			}
			while (previewPage == false && pagesToPrint);
			// One barcode serves every card of the page
			barcode.Dispose();

			return pagesToPrint;
		}

		private static IDAutomation.Windows.Forms.LinearBarCode.Barcode setupBarcode()
        {
			IDAutomation.Windows.Forms.LinearBarCode.Barcode	barcode;

		// Setup Code 128 barcode image constant parameters
			barcode = new IDAutomation.Windows.Forms.LinearBarCode.Barcode();
			barcode.SymbologyID			= Barcode.Symbologies.Code128;
			barcode.Code128Set			= Barcode.Code128CharacterSets.AUTO ;	// NOTE: actual set used for barcode is under Options in component Help
			barcode.Resolution			= Barcode.Resolutions.Printer;
			barcode.RotationAngle		= Barcode.RotationAngles.Zero;
			barcode.CheckCharacter		= true;					// standard for Code 128
			barcode.CheckCharacterInText = false;
			barcode.ShowText			= false;

		// Setup barcode printing area based on current printer preferences
			setupBarcodeDimensions(barcode);

			return barcode;
		}

// Setup barCode bar x dimension based on page printer resolution
		private static void setupBarcodeDimensions(Barcode barcode)
        {
			// Must be integral number of pixels
			int		unitBarPixels = (int)Math.Ceiling(barcodeUnitBarSize.Width * Printer.Resolution.DPMilliY);	// Printer resolution mm vertical
			barcodeUnitBarSize.Width = (float)unitBarPixels / Printer.Resolution.DPMilliY;

			// Quiet zones must be >= 10x unit bar width, bar height must be >5% of barcode width
			barcodeQuietZone = barcodeUnitBarSize.Width * 10;
			float		textBarMargin = 0;

			barcode.XDimensionCM = Convert.ToString(barcodeUnitBarSize.Width / 10);	// convert to cm
			barcode.BarHeightCM = Convert.ToString(barcodeUnitBarSize.Height / 10);	// convert to cm
			barcode.LeftMarginCM = Convert.ToString(barcodeQuietZone / 10);			// convert to cm
			barcode.TopMarginCM = "0";
            
            barcodeMargins = new MarginsF(barcodeQuietZone, barcodeQuietZone, textBarMargin, textBarMargin + Convert.ToSingle(barcode.TextMarginCM) * 10);

			// Setting resolution must be last after all other settings because changing resolution resets current setting
			barcode.Resolution = Barcode.Resolutions.UserCustom;
			barcode.ResolutionCustomDPI	= "300";		// makes no difference in print at 600 DPI
		}

		/// <summary>
		/// Estimates the width in mm. Digits pack two to a symbol, plus three control symbols, 11
		/// modules each, plus 2 for the stop bar. For example, 6 characters gives (3+3)*11+2 = 68
		/// modules, plus the quiet zones.
		/// </summary>
		private static float barcodeWidth(string barcodeText)
		{
			int numberCharacters = ((barcodeText.Length + 1) / 2 + 3);		// Control chars + BarCode value rounded up pairs

			// First term: total width of barcode text
			// Second term: each character includes trailing interval between bars
			// Third term: stop bars
			// Fourth term: left and right margins (quiet zones)
			return (numberCharacters * 11 + 2) * barcodeUnitBarSize.Width + barcodeMargins.LeftRight;
		}

		private static int cardsToPages(int numberCards)
		{
			// Rounds up. For example, 9 cards is 2 pages and 0 cards is 0 pages.
			int numberPages = (numberCards + cardsPerPage - 1) / cardsPerPage;
			return numberPages;
		}
		
#pragma warning restore IDE1006	// Naming Styles

		private class PagePrintData
		{
			internal int	PageNumAll;
			internal int	PageNumGroup;
			internal int	NumPagesAll;
			internal int	NumPagesGroup;
			internal string	Grade;
			internal string	GroupName;
			internal IEnumerable<SubjectPrintData> Subjects;

			internal PagePrintData(GradeGroup gradeGroup, IEnumerable<SubjectPrintData> subjects)
			{
				Grade = gradeGroup.Grade;
				GroupName = gradeGroup.GroupName;
				Subjects = subjects;
			}
		}

		private struct PrintSetData
		{
			internal string	grade;
			internal string group;
			internal int	subjectCount;
			internal int	pageCount;

			internal PrintSetData(string grade, string group, int subjectCount)
			{
				this.grade			= grade;
				this.group			= group;
				this.subjectCount	= subjectCount;
				pageCount			= CameraCards.cardsToPages(subjectCount);
			}
		}

		private class SubjectPrintData
		{
			internal string	SubjectId;
			internal string	FirstName;
			internal string	LastName;
			internal string	Grade;
			internal string	GroupName;
			internal int	GroupSeqNo;

			internal SubjectPrintData(Subject subject)
			{
				SubjectId	= subject.SubjectId;
				FirstName	= subject.FirstName;
				LastName	= subject.LastName;
				Grade		= subject.Grade;
				GroupName   = subject.GroupName;
				GroupSeqNo  = -1;
			}
			// For an unmatched scan
			internal SubjectPrintData(string subjectId)
			{
				SubjectId = subjectId;
				Grade = "";
				GroupName = "[Unmatched]";
				GroupSeqNo = -1;
			}

			internal SubjectPrintData SetGroupSeqNo (int seqNo)
			{
				GroupSeqNo = seqNo;
				return this;
			}
		}

		private class GradeGroup : IEquatable<GradeGroup>
		{
			internal string	Grade;
			internal string	GroupName;

			internal GradeGroup(string grade, string groupName)
			{
				Grade		= grade;
				GroupName	= groupName;
			}

			internal GradeGroup(SubjectPrintData subject)
			{
				Grade		= subject.Grade;
				GroupName	= subject.GroupName;
			}

			public bool Equals(GradeGroup other)
			{
				return this.Grade.Equals(other.Grade) && this.GroupName.Equals(other.GroupName);
			}
		}

		private class GradeGroupComparer : IEqualityComparer<GradeGroup>
		{
			public bool Equals(GradeGroup gradeGroup1, GradeGroup gradeGroup2)
			{
				return gradeGroup1.Equals(gradeGroup2);
			}

			public int GetHashCode(GradeGroup gradeGroup)
			{
				// Hash of both fields joined with a separator, so that different grade and group
				// pairs joined differently do not collide by concatenation. It matches Equals,
				// which compares both fields.
				var hashCode = string.Format("{0}~!@{1}", gradeGroup.Grade, gradeGroup.GroupName).GetHashCode();
				return hashCode;
			}
		}

		private static class PageNumberResolver
		{
			private static bool					isOpen				= false;
			private static string				currentGrade		= null;
			private static string				currentGroupName	= null;
			private static int					numPagesAll			= 0;
			private static int					numPagesGroup		= 0;
			private static List<PagePrintData>	groupPages			= new List<PagePrintData>();
			private static List<PagePrintData>  allPages			= new List<PagePrintData>();

			/// <summary>
			/// Numbers pages in order. A change of grade or group ends the current group, and its
			/// per-group totals are filled in then.
			/// </summary>
			internal static PagePrintData Resolve(PagePrintData printPage)
			{
				Debug.Assert(isOpen);

				if (!printPage.Grade.Equals(currentGrade) || !printPage.GroupName.Equals(currentGroupName))
				{
					finishGroupPages();
					currentGrade = printPage.Grade;
					currentGroupName = printPage.GroupName;
				}

				printPage.PageNumAll = ++numPagesAll;
				printPage.PageNumGroup = ++numPagesGroup;

				groupPages.Add(printPage);

				return printPage;
			}

			/// <summary>
			/// Only numPagesAll is reset; the group state was cleared by the previous Close.
			/// </summary>
			internal static void Open()
			{
				Debug.Assert(!isOpen);

				numPagesAll = 0;
				isOpen = true;
			}

			internal static int Close()
			{
				Debug.Assert(isOpen);

				finishGroupPages();
				// Total page counts are known only at Close, so the earlier pages get their totals
				// filled in here.
				allPages.ForEach(page => page.NumPagesAll = allPages.Count);
				allPages.Clear();

				currentGrade = null;
				currentGroupName = null;
				isOpen = false;

				return numPagesAll;
			}

			private static void finishGroupPages()
			{
				groupPages.ForEach(page => page.NumPagesGroup = groupPages.Count);

				allPages.AddRange(groupPages);
				groupPages.Clear();

				numPagesGroup = 0;
			}
		}
	}
}
