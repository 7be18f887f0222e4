/*
 * Lays out and prints photo ID stickers: each subject gets a sticker with photo and name, repeated
 * stickersPerSubject times, on pages holding a grid of 5 rows by 10 columns of rotated stickers.
 * Setup must run before printing. It turns the subject list and any loose photo files into pages
 * grouped by grade and group. PageNumberResolver numbers those pages, then the selection filters
 * them. Each RenderPages call draws the current page, builds one bitmap per subject with
 * createStickerImage, places its copies through the position helpers, then advances to the next
 * page. All state is static and shared between these calls, so only one job can be set up at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Diagnostics;

namespace ZenriLor
{
	internal static class PhotoIdStickers
	{
		/// <summary>
		/// Static field initializers run before this body, so pageSize and stickerSize are already
		/// set. The first sticker's X is the page width less 12.8 mm, one rotated sticker's
		/// across-page size (stickerSize.Height, 38.4 mm), the left margin and 1.5 mm. Later rows
		/// step leftward from there.
		/// </summary>
		static PhotoIdStickers()
		{
			pagePositionFirstSticker = 
				new SuperPoint(pageSize.Width - 12.8F - stickerSize.Height - Printer.Margins.Left - 1.5F,
					12.8F - Printer.Margins.Top);

			// 25.6 - 2 × 2.56 gives a photo at most 20.48 mm wide.
			maxPhotoWidth = stickerSize.Width - 2 * stickerMargin;

			stringFormatCentered = (StringFormat)StringFormat.GenericDefault.Clone();
			stringFormatCentered.Alignment = StringAlignment.Center;
			titleFormat = (StringFormat)StringFormat.GenericDefault.Clone();
			// Vertical direction runs the title down the narrow strip that RenderPages reserves
			// along the page's right edge.
			titleFormat.FormatFlags = StringFormatFlags.DirectionVertical;

			// Point sizes given in millimetres, the page unit, so the text prints at its size on Mono as well.
			printFontSmall = new Font("Microsoft Sans Serif", 7.5F * Constants.mmPerInch / 72, FontStyle.Regular, GraphicsUnit.World, 0);
			printFontLarge = new Font("Microsoft Sans Serif", 14 * Constants.mmPerInch / 72, FontStyle.Bold, GraphicsUnit.World, 0);

			printPen = new Pen(Color.Black, 0.5F);
			printBlackBrush = new SolidBrush(Color.Black);
			printWhiteBrush = new SolidBrush(Color.White);
		}

		/// <summary>
		/// Takes the folder paths separately at indices 3 and 4, so the selection sits at index 6.
		/// It counts subjects per group into printSetDataList and totals jobPageCount with
		/// subjectsToPages. It leaves the subject enumerator reset to the start.
		/// </summary>
		internal static void Setup_OLD(params object[] printParameters)
		{
			customerName = (string)printParameters[0];
			numberSubjects = (int)printParameters[1];
			subjectData = (IEnumerable<Subject>)printParameters[2];
			indexedPhotosFolderPath = (string)printParameters[3];
			unindexedPhotosFolderPath = (string)printParameters[4];
			stickersPerSubject = (int)printParameters[5];
			// One object fills at most one of these: an int[][] sets the ranges, a string[] sets
			// the groups, and anything else leaves both null.
			selectedPageRanges = printParameters[6] as int[][];
			selectedGroups = printParameters[6] as string[];

			rowsPerSubject = Math.Min(stickersPerSubject, rowsPerPage);
			columnsPerSubject = (stickersPerSubject + rowsPerPage - 1) / rowsPerPage;
			subjectsPerColumn = rowsPerPage / stickersPerSubject;
			subjectsPerPage = subjectsPerColumn == 0 ? colsPerPage / columnsPerSubject : colsPerPage * subjectsPerColumn;

			subjectEnumerator = subjectData.GetEnumerator();
			printSetSubjectNumber = 0;
			jobPageNumber = 0;
			printSetPageNumber = 0;

			printSetDataList = new List<PrintSetData>();
			subjectEnumerator.MoveNext();
			string currentGroupName = subjectEnumerator.Current.GroupName;
			int currentGroupSubjectCount = 0;
			// Only adjacent names are compared, so groups A, A, B, A give three sets: A with 2, B
			// with 1, A with 1.
			do
			{
				if (currentGroupName != subjectEnumerator.Current.GroupName)
				{
					printSetDataList.Add(new PrintSetData(currentGroupName, currentGroupSubjectCount));
					currentGroupSubjectCount = 0;
				}

				currentGroupSubjectCount += 1;
				currentGroupName = subjectEnumerator.Current.GroupName;
			}
			while (subjectEnumerator.MoveNext());
			// The last run is added here because a set is only closed inside the loop when the
			// name changes.
			printSetDataList.Add(new PrintSetData(currentGroupName, currentGroupSubjectCount));

			if (Directory.Exists(unindexedPhotosFolderPath))
			{
				unindexedImagePaths = Directory.GetFiles(unindexedPhotosFolderPath, "*.jpg").ToList();
				if (unindexedImagePaths.Count > 0)
				{
					printSetDataList.Add(new PrintSetData("[Unmatched]", unindexedImagePaths.Count));
					unindexedImagePathEnumerator = unindexedImagePaths.GetEnumerator();
				}
			}

			jobPageCount = printSetDataList.Select(set => subjectsToPages(set.SubjectCount)).Sum();

			printSetDataEnum = printSetDataList.GetEnumerator();
			printSetDataEnum.MoveNext();
			printSetData = printSetDataEnum.Current;

			printSetPageCount = subjectsToPages(printSetData.SubjectCount);

			// The counting loop used up the first enumerator, so a fresh one starts from the first
			// subject.
			subjectEnumerator = subjectData.GetEnumerator();
		}

		/// <summary>
		/// Parameters are customer name, subject count, subjects, image folder, stickers per
		/// subject, and a selection at index 5. That selection is read as page ranges or group
		/// names in the same way as in Setup_OLD.
		/// </summary>
		internal static void Setup(params object[] printParameters)
		{
			customerName = (string)printParameters[0];
			numberSubjects = (int)printParameters[1];
			subjectData = (IEnumerable<Subject>)printParameters[2];
			diskImageFolderPath = (string)printParameters[3];
			stickersPerSubject = (int)printParameters[4];
			selectedPageRanges = printParameters[5] as int[][];
			selectedGroups = printParameters[5] as string[];

			indexedPhotosFolderPath = Path.Combine(diskImageFolderPath, "Indexed Photos", "IDCrop");
			unindexedPhotosFolderPath = Path.Combine(diskImageFolderPath, "Unindexed Photos", "IDCrop");

			// With 2 stickers per subject: 2 rows, 1 column, 5/2 = 2 subjects per column, 10 × 2 =
			// 20 per page. With 7: 5 rows, (7+4)/5 = 2 columns, 0 per column, so 10/2 = 5 per
			// page.
			rowsPerSubject = Math.Min(stickersPerSubject, rowsPerPage);
			columnsPerSubject = (stickersPerSubject + rowsPerPage - 1) / rowsPerPage;
			subjectsPerColumn = rowsPerPage / stickersPerSubject;
			subjectsPerPage = subjectsPerColumn == 0 ? colsPerPage / columnsPerSubject : colsPerPage * subjectsPerColumn;

			// Resolve runs lazily inside the query below, so ToList must force it before Close
			// fills in NumPagesAll.
			PageNumberResolver.Open();

			// GroupBy keeps groups in order of first appearance and subjects in input order. Each
			// grade/group's pages therefore arrive together, as Resolve needs. Within a group,
			// sequence number / subjectsPerPage splits subjects into pages.
			GradeGroupComparer ggc = new GradeGroupComparer();
			//the layout is determined by page grade groups defined as:
			//	all subject print data for a given grade/group is printed across a set of pages contigously listed together, separate from other grade/groups.
			idStickerPrintPages =
				(from subj in subjectData
				 select new SubjectPrintData(subj))
				.Concat(getUnindexedSubjectData())
				.GroupBy(subject => new GradeGroup(subject), ggc)
				.Select(subjectClassData =>
					from subjectData in subjectClassData.Select((subjData, index) => subjData.SetGroupSeqNo(index))
					group subjectData by subjectData.GroupSeqNo / subjectsPerPage into subjectPageClasses
					select new PagePrintData(subjectClassData.Key, subjectPageClasses))
				.SelectMany(pageDataGroup => pageDataGroup)
				.Select(pageData => PageNumberResolver.Resolve(pageData))
				.Where(pageData => isPageSelected(pageData))
				.ToList()
				.GetEnumerator();

			// The filter runs after Resolve, so page numbers and totals count unselected pages
			// too. The selected page ranges therefore refer to the numbering of the whole job.
			PageNumberResolver.Close();
			// Moves onto the first page so RenderPages can read Current; if no page is selected
			// the list is empty and Current is null.
			idStickerPrintPages.MoveNext();
		}

		/// <summary>
		/// Yields lazily one unmatched entry per .jpg, with the file name without extension as its
		/// id. A missing folder yields nothing.
		/// </summary>
		private static IEnumerable<SubjectPrintData> getUnindexedSubjectData()
		{
			if (Directory.Exists(unindexedPhotosFolderPath))
			{
				string[] unindexedPhotoPaths = Directory.GetFiles(unindexedPhotosFolderPath, "*.jpg");
				foreach (var imagePath in unindexedPhotoPaths)
					yield return new SubjectPrintData(Path.GetFileNameWithoutExtension(imagePath));
			}
		}

		/// <summary>
		/// Page ranges are inclusive pairs compared with PageNumAll: {3, 5} selects pages 3, 4 and
		/// 5. An empty array, or both selections null, selects every page.
		/// </summary>
		private static bool isPageSelected(PagePrintData page)
		{
			return (selectedGroups == null && selectedPageRanges == null) ||
				(selectedGroups != null && (selectedGroups.Length == 0 || selectedGroups.Contains(page.GroupName))) ||
				(selectedPageRanges != null && (selectedPageRanges.Length == 0 || selectedPageRanges.Any(range => range[0] <= page.PageNumAll && page.PageNumAll <= range[1])));
		}


		/// <summary>
		/// Returns true while pages remain, so the caller calls again for each following page.
		/// </summary>
		internal static bool RenderPages(Graphics page)
		{
			page.PageUnit = GraphicsUnit.Millimeter;
			page.CompositingMode = CompositingMode.SourceOver;
			page.CompositingQuality = CompositingQuality.HighQuality;
			page.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;

			// An 8 mm wide strip, inset by titleOffset from the right edge, running the printable
			// height less 2 mm at top and bottom.
			var titleArea = new RectangleF(pageSize.Width - Printer.Margins.LeftRight - titleOffset.X - 8, Printer.Margins.TopBottom + titleOffset.Y, 8, pageSize.Height - Printer.Margins.TopBottom - 2 * titleOffset.Y);

			PagePrintData data = idStickerPrintPages.Current;
			// With no page selected there is nothing to draw
			if (data == null)
				return false;
			if (data.GroupName.Equals("[Unmatched]"))
				page.DrawString(string.Format("{0}  (Page {1} of {2})    {3}  (Page {4} of {5})",
					customerName, data.PageNumAll, data.NumPagesAll, data.GroupName, data.PageNumGroup, data.NumPagesGroup), 
					printFontLarge, printBlackBrush, titleArea, titleFormat);
			else
			{
				// Grade "5" prints as "Grade 5". Grade "K" or "100" prints as is.
				string gradeLabel = data.Grade.Length < 3 && Utility.IsNonNegativeInteger(data.Grade) ? "Grade " : "";
				page.DrawString(string.Format("{0}  (Page {1} of {2})    {3}{4},  {5}  (Page {6} of {7})",
					customerName, data.PageNumAll, data.NumPagesAll, gradeLabel, data.Grade, data.GroupName, data.PageNumGroup, data.NumPagesGroup),
					printFontLarge, printBlackBrush, titleArea, titleFormat);
			}

			// Stickers start again at row 0, column 0 on every page.
			getPageFirstStickerPosition();

			foreach (var subject in data.Subjects)
			{
				Bitmap image;

				// For unmatched photos the id is the file name, so it becomes the sticker text and
				// the second line stays empty.
				if (data.GroupName == "[Unmatched]")
				{
					var imagePath = Path.Combine(unindexedPhotosFolderPath, subject.SubjectId + ".jpg");
					image = createStickerImage(page, imagePath, subject.SubjectId, "");
				}
				else
				{
					var imagePath = Path.Combine(indexedPhotosFolderPath, subject.SubjectId + ".jpg");
					var exists = File.Exists(imagePath);

					// Id "00123" with no 00123.jpg falls back to 123.jpg.
					if (!exists && subject.SubjectId[0] == '0')
					{
						imagePath = Path.Combine(indexedPhotosFolderPath, subject.SubjectId.TrimStart('0') + ".jpg");
						exists = File.Exists(imagePath);
					}

					// With no photo found, the path is null and the sticker carries only the
					// names.
					image = createStickerImage(page, exists ? imagePath : null, subject.LastName, subject.FirstName);
				}

				getSubjectFirstStickerPosition();
				for (int i = 0; i < stickersPerSubject; i++)
				{
					// Stickers are rotated, so a row step moves 38.4 mm leftward across the page
					// and a column step moves 25.6 mm down. Row 2 sits 76.8 mm left of the first
					// sticker.
					float x = pagePositionFirstSticker.X - pageRowIndex * stickerSize.Height;
					float y = pagePositionFirstSticker.Y + pageColIndex * stickerSize.Width;

					// At its size in millimetres: libgdiplus draws an image's pixels as page units.
					page.DrawImage(image, x, y, image.Width / Printer.Resolution.DPMilliXY.Width, image.Height / Printer.Resolution.DPMilliXY.Height);

					getSubjectNextStickerPosition();
				}

				// bm holds this subject's sticker, which createStickerImage replaces for the next
				// subject.
				bm.Dispose();
				GC.Collect();
			}

			// Leaves Current on the next page for the following call. It returns false after the
			// last page.
			bool morePages = idStickerPrintPages.MoveNext();

			return morePages;
		}

		/// <summary>
		/// Draws one sticker upright in millimetres into the shared bm at printer resolution, then
		/// rotates it. On any exception it returns a 1×1 bitmap instead.
		/// </summary>
		private static Bitmap createStickerImage(Graphics page, string imageFilePath, string text1, string text2)
		{
			try { 
				// Pixel size is the sticker's millimetres times the printer's dots per millimetre.
				Size renderedSize = (stickerSize * Printer.Resolution.DPMilliXY).Size;
				// As on the printer's page, a millimetre is one pixel scaled to the sticker's pixels: libgdiplus (Mono)
				// places text by pixels whatever the PageUnit (and crashes turning a bitmap made from a Graphics).
				bm = new Bitmap(renderedSize.Width, renderedSize.Height);
				// A DPI equal to millimetres per inch makes one pixel count as one millimetre. The
				// scale below then maps each millimetre to the printer's dots.
				bm.SetResolution(Constants.mmPerInch, Constants.mmPerInch);
				Graphics stickerGraphics = Graphics.FromImage(bm);
				stickerGraphics.ScaleTransform(Printer.Resolution.DPMilliXY.Width, Printer.Resolution.DPMilliXY.Height);

				stickerGraphics.PageUnit = GraphicsUnit.Millimeter;
				stickerGraphics.CompositingMode = CompositingMode.SourceOver;
				stickerGraphics.CompositingQuality = CompositingQuality.HighQuality;
				stickerGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;

				stickerGraphics.Clear(Color.White);			

				if (imageFilePath != null)
				{
					using (Bitmap sourceImage = new Bitmap(imageFilePath))
					{
						// Fits the photo to 25.6 mm high if narrow enough. A 400×500 photo gives
						// 20.48 mm wide, centred 2.56 mm in. A 600×500 photo would be 30.72 mm, so
						// it is fitted to 20.48 mm wide and about 17.07 mm high.
						float width = maxPhotoHeight * sourceImage.Width / sourceImage.Height;
						if (width <= maxPhotoWidth)
							stickerPhotoRectangle = new RectangleF((stickerSize.Width - width) / 2, stickerMargin, width, maxPhotoHeight);
						else
						{
							float height = maxPhotoWidth * sourceImage.Height / sourceImage.Width;
							stickerPhotoRectangle = new RectangleF(stickerMargin, stickerMargin, maxPhotoWidth, height);
						}

						stickerGraphics.DrawImage(sourceImage, stickerPhotoRectangle);
						sourceImage.Dispose();
					}
				}

				// text1 is measured with the printer's Graphics and placed at the bottom, above
				// the margin.
				SizeF textSize1 = page.MeasureString(text1, printFontSmall);
				var textRect1 = new RectangleF(stickerMargin, stickerSize.Height - stickerMargin - textSize1.Height, stickerSize.Width - 2 * stickerMargin, textSize1.Height);
				stickerGraphics.DrawString(text1, printFontSmall, printBlackBrush, textRect1, stringFormatCentered);

				// The second line goes 3 mm higher, so the first name prints above the last name.
				textRect1.Y -= stickerLineSpacing;

				stickerGraphics.DrawString(text2, printFontSmall, printBlackBrush, textRect1, stringFormatCentered);
				stickerGraphics.Dispose();

				// The quarter turn lays the sticker's 38.4 mm length across the page, matching the
				// row stepping in RenderPages.
				bm.RotateFlip(RotateFlipType.Rotate90FlipNone);

				return bm;
			}
			catch (Exception)
			{
				// A photo that can't be loaded or drawn ends up here.
				return new Bitmap(1, 1);
			}
		}

		private static void getPageFirstStickerPosition()
		{
			pageRowIndex = 0;
			pageColIndex = 0;
			subjRowIndex = 0;
		}

		/// <summary>
		/// Only moves on when the current band's rows are full. After a full band
		/// getSubjectNextStickerPosition has already reset subjRowIndex to 0, so this then does
		/// nothing.
		/// </summary>
		private static void getSubjectFirstStickerPosition()
		{
			getStickerPositionNewColumn();
		}

		/// <summary>
		/// With 2 rows per subject, stickers go to rows 0 and 1. The third step reaches
		/// rowsPerSubject and moves to the next column back at row 0.
		/// </summary>
		private static void getSubjectNextStickerPosition()
		{
			subjRowIndex += 1;
			pageRowIndex += 1;

			if (subjRowIndex == rowsPerSubject)
				getStickerPositionNewColumn();
		}

		/// <summary>
		/// After the 10th column it wraps to column 0 and moves the band down by rowsPerSubject
		/// rows. With 2 rows, the 11th subject starts at row 2.
		/// </summary>
		private static void getStickerPositionNewColumn()
		{
			if (subjRowIndex == rowsPerSubject)
			{
				pageRowIndex -= subjRowIndex;  //reset to top of page (of subject set)
				subjRowIndex = 0;              //reset to first subject in set

				pageColIndex += 1;
				if (pageColIndex == colsPerPage)
				{
					pageColIndex = 0;
					pageRowIndex += rowsPerSubject;
				}
			}
		}

		/// <summary>
		/// Rounds up: 21 subjects at 20 per page need 2 pages.
		/// </summary>
		private static int subjectsToPages(int numberSubjects)
		{
			int noPages = (numberSubjects + subjectsPerPage - 1) / subjectsPerPage;

			return noPages;
		}


		/// <summary>
		/// One group's name and subject count, as built by Setup_OLD.
		/// </summary>
		private struct PrintSetData
		{
			internal string Group { get; set; }
			internal int SubjectCount { get; set; }
			internal PrintSetData(string group, int subjectCount) : this() { Group = group; SubjectCount = subjectCount; }
		}

		/// <summary>
		/// Equality compares both strings exactly. GetHashCode isn't overridden, so grouping goes
		/// through GradeGroupComparer.
		/// </summary>
		private class GradeGroup: IEquatable<GradeGroup>
		{
			internal string Grade { get; set; }
			internal string GroupName { get; set; }

			internal GradeGroup(string grade, string groupName) { Grade = grade; GroupName = groupName; }
			internal GradeGroup(SubjectPrintData subject) { Grade = subject.Grade; GroupName = subject.GroupName; }

			public bool Equals(GradeGroup other)
			{
				return Grade.Equals(other.Grade) && GroupName.Equals(other.GroupName);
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
				// The separator keeps ("1", "2A") and ("12", "A") from hashing the same joined
				// string.
				return string.Format("{0}~!@{1}", gradeGroup.Grade, gradeGroup.GroupName).GetHashCode();
			}
		}


		private class SubjectPrintData
		{
			internal string SubjectId { get; set; }
			internal string FirstName { get; set; }
			internal string LastName { get; set; }
			internal string Grade { get; set; }
			internal string GroupName { get; set; }
			internal int GroupSeqNo { get; set; }

			internal SubjectPrintData(Subject subject)
			{
				SubjectId = subject.SubjectId;
				FirstName = subject.FirstName;
				LastName = subject.LastName;
				Grade = subject.Grade;
				GroupName = subject.GroupName;
				GroupSeqNo = -1;
			}

			/// <summary>
			/// An unmatched photo: the id is its file name, with an empty grade and no names.
			/// </summary>
			internal SubjectPrintData(string subjectId)
			{
				SubjectId = subjectId;
				Grade = "";
				GroupName = "[Unmatched]";
				GroupSeqNo = -1;
			}

			internal Image PhotoImage(Graphics page)
			{
				if (SubjectId == null)
				{
					string unindexedImagePath = PhotoIdStickers.unindexedPhotosFolderPath;
					return null;
				}
				else
				{
					string indexedImagePath = PhotoIdStickers.indexedPhotosFolderPath;
					return null;
				}
			}

			/// <summary>
			/// Returns this so it can be used inside the Select that numbers subjects within their
			/// group.
			/// </summary>
			internal SubjectPrintData SetGroupSeqNo(int seqNo) { GroupSeqNo = seqNo; return this; }
		}

		/// <summary>
		/// The page numbers and totals are filled in by PageNumberResolver after construction.
		/// </summary>
		private class PagePrintData
		{
			internal int PageNumAll { get; set; }
			internal int PageNumGroup { get; set; }
			internal int NumPagesAll { get; set; }
			internal int NumPagesGroup { get; set; }
			internal string Grade { get; set; }
			internal string GroupName { get; set; }
			internal IEnumerable<SubjectPrintData> Subjects { get; set; }

			internal PagePrintData(GradeGroup gradeGroup, IEnumerable<SubjectPrintData> subjects)
			{
				Grade = gradeGroup.Grade;
				GroupName = gradeGroup.GroupName;
				Subjects = subjects;
			}
		}

		/// <summary>
		/// Groups A with 3 pages and B with 2 get all-numbers 1 to 5 of 5, with A numbered 1 to 3
		/// of 3 and B 1 to 2 of 2. Pages must arrive with each grade/group together, between Open
		/// and Close.
		/// </summary>
		private static class PageNumberResolver
		{
			private static bool isOpen = false;
			private static string currentGrade = null;
			private static string currentGroupName = null;
			private static int numPagesAll = 0;
			private static int numPagesGroup = 0;
			private static List<PagePrintData> groupPages = new List<PagePrintData>();
			private static List<PagePrintData> allPages = new List<PagePrintData>();

			internal static PagePrintData Resolve(PagePrintData printPage)
			{
				Debug.Assert(isOpen);

				// On the first page currentGrade is null, so this branch finishes an empty list
				// and starts the first group.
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
				// The all-pages total is written only here, so pages lack NumPagesAll until Close.
				allPages.ForEach(page => page.NumPagesAll = allPages.Count);
				allPages.Clear();

				currentGrade = null;
				currentGroupName = null;
				isOpen = false;

				return numPagesAll;
			}

			/// <summary>
			/// Writes the group's page count into each of its pages and restarts group numbering.
			/// </summary>
			private static void finishGroupPages()
			{
				groupPages.ForEach(page => page.NumPagesGroup = groupPages.Count);
				allPages.AddRange(groupPages);
				groupPages.Clear();
				numPagesGroup = 0;
			}
		}

		/// <summary>
		/// Rows run across the page width and columns down its length, because stickers are
		/// rotated.
		/// </summary>
		private const int rowsPerPage = 5;
		private const int colsPerPage = 10;
		private const float stickerMargin = 2.56F;

		private static string indexedPhotosFolderPath;
		private static string unindexedPhotosFolderPath;

		private static string customerName;
		private static int numberSubjects;
		private static IEnumerable<Subject> subjectData;
		private static string diskImageFolderPath;
		private static int stickersPerSubject;
		private static int[][] selectedPageRanges;
		private static string[] selectedGroups;
		private static int jobPageCount;
		private static int rowsPerSubject;
		private static int columnsPerSubject;
		private static int subjectsPerColumn;
		private static int subjectsPerPage;

		/// <summary>
		/// Page and sticker sizes are in millimetres. The sticker is 25.6 wide by 38.4 tall before
		/// rotation.
		/// </summary>
		private static SuperSize pageSize = new SuperSize(216, 278);
		private static SuperPoint titleOffset = new SuperPoint(2f, 2f);
		private static SuperSize stickerSize = new SuperSize(25.6F, 38.4F);
		private static SuperPoint pagePositionFirstSticker;
		private static SuperSize maxPhotoSize = new SuperSize(20.5F, 25.6F);
		private static float maxPhotoHeight = 25.6F;
		private static float maxPhotoWidth;
		private static RectangleF stickerPhotoRectangle;
		private static float stickerLineSpacing = 3;
		private static int printSetPageCount;
		private static int pageRowIndex;
		private static int pageColIndex;
		private static int subjRowIndex;
		/// <summary>
		/// These fields, with printSetPageCount and jobPageCount, are written only by Setup_OLD.
		/// </summary>
		private static int printSetSubjectNumber;
		private static int jobPageNumber;
		private static int printSetPageNumber;
		private static PrintSetData printSetData;
		private static List<PrintSetData> printSetDataList;
		private static List<string> unindexedImagePaths;
		private static IEnumerator<PrintSetData> printSetDataEnum;
		private static IEnumerator<Subject> subjectEnumerator;
		private static IEnumerator<string> unindexedImagePathEnumerator;
		/// <summary>
		/// Built by Setup and advanced by RenderPages. Current is the page being printed.
		/// </summary>
		private static IEnumerator<PagePrintData> idStickerPrintPages;

		private static Bitmap bm = new Bitmap(1, 1);

		private static StringFormat stringFormatCentered;
		private static StringFormat titleFormat;

		private static Font printFontSmall;
		private static Font printFontLarge;

		private static Pen printPen;
		private static Brush printBlackBrush;
		private static Brush printWhiteBrush;
	}
}
