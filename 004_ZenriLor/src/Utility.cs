/*
 * Static helpers used across the program: delivery-folder setup, CSV indexes of a job's packages
 * and of a batch's lab orders, fit-inside resizing for several size types, EXIF-based photo
 * rotation, and text, number, range and currency conversions. Dates travel as longs whose decimal
 * digits read yyyyMMddHHmmss; ToPicSureLongFormat builds them and PicSureTimeToDateTime takes them
 * apart, two digits at a time, through ShiftOutDigits. The only shared field is the int.MinValue
 * marker used for blank cent amounts. Dialog helpers run their dialog on the thread of
 * ZenriLorForm.Self, so a background worker can call them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Net;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;

using ZenriLor.Schema;

namespace ZenriLor
{
	static class Utility
	{
		//***Folder/file functions********************************************************************************
		internal static string GetDeliveryFolderPath(Job job, Client client, string subfolderName)
		{
			// The path ends with a separator, so the subfolder combines under it. Example job 1234
			// with client Lincoln gives <DeliveryFolderPath>1234.Lincoln\ (a slash where paths use one).
			string path = string.Format("{0}{1}.{2}{3}", Global.DeliveryFolderPath, job.JobNumber, client.Name, Path.DirectorySeparatorChar);
			// An empty or null subfolder name returns the delivery folder itself, still ending in
			// a separator.
			if (!string.IsNullOrEmpty(subfolderName))
				path = Path.Combine(path, subfolderName);
			return path;
		}

        /// <summary>
        /// Enumeration is lazy, so at most one entry is read, however large the folder. A path that
        /// does not exist throws instead of returning true.
        /// </summary>
        internal static bool IsDirectoryEmpty(string path)
        {
            IEnumerable<string> items = Directory.EnumerateFileSystemEntries(path);
            using (IEnumerator<string> en = items.GetEnumerator())
            {
                return !en.MoveNext();
            }
        }

		/// <summary>
		/// Returns null only when the folder is missing and createFolder is false. With emptyFolder
		/// set, an existing folder is deleted with all its contents and then recreated, so the
		/// caller gets a folder that exists and is empty.
		/// </summary>
		internal static DirectoryInfo GetDeliveryFolder(Job job, Client client, string subfolderName, bool createFolder, bool emptyFolder)
		{
			string folderPath = GetDeliveryFolderPath(job, client, subfolderName);
			DirectoryInfo folder = new DirectoryInfo(folderPath);
			if (!folder.Exists && !createFolder)
				return null;

			if (folder.Exists & emptyFolder)
			{
			    try { folder.Delete(true); }
			    catch (Exception ex) { throw new Exception("Unable to purge existing Delivery folder. Please close any open explorer instances.\n" + ex.Message); }
			    // DirectoryInfo caches Exists. Without this refresh, the check below would still
			    // see the deleted folder as present and would skip creating it.
			    folder.Refresh();
			}

			if (!folder.Exists)
			{
		        try { folder.Create(); }
		        catch (Exception ex) { throw new Exception("Unable to create new Delivery folder.\n" + ex.Message); }
			}

			return folder;
		}

        /// <summary>
        /// Splits a string into runs of letters and runs of non-letters
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static IEnumerable<string> SplitAlpha(string input)
        {
            // The list starts with one empty part, so an empty input returns a single empty string
            // rather than an empty list. Each character is appended to the last part, and a new
            // part opens whenever letter-ness changes at the next character. For example, "AB12c"
            // gives "AB", "12", "c".
            List<string> parts = new List<string>() { string.Empty };
            for (int i = 0; i < input.Length; i++)
            {
                parts[parts.Count - 1] += input[i].ToString();
                if (i + 1 < input.Length && char.IsLetter(input[i]) != char.IsLetter(input[i + 1]))
                    parts.Add(string.Empty);
            }
            return parts;
        }

        /// <summary>
        /// Creates a csv file with Packages associated with a particular job
        /// </summary>
        /// <param name="job"></param>
        /// <param name="packageIndexFilePath"></param>
        /// <returns>false when the file could not be written, which the user is told</returns>
        internal static bool CreatePackageIndex(Job job, DirectoryInfo packageIndexFilePath)
        {
            // Each package of the job becomes one row with Code, Price and Description columns, in
            // the order the database returns them.
            var export = new CsvExport(",", true, true);
            List<JobPackage> jobPackageList = new List<JobPackage>();
            jobPackageList = PicSureDatabase.GetJobPackages(job.JobKey).ToList();

            foreach (var jp in jobPackageList)
            {
                export.AddRow();
                export["Code"] = jp.Code;
                export["Price"] = jp.Price;
                export["Description"] = jp.Description;
            }

            try
            {
                export.ExportToFile(Path.Combine(packageIndexFilePath.FullName, "PackageIndex.csv"));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error while writing content to csv file.\n" + ex.Message, "Package Index", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A write failure is shown to the user here and is not rethrown, so the false
                // return is the caller's only signal.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates a csv file with orders in batch (LabOrderIndex.csv)
        /// </summary>
        /// <param name="batchOrders"></param>
        /// <param name="jobNumber"></param>
        /// <param name="folderPath"></param>
        internal static void CreateLabOrderIndexFromBatch(List<Schema.Order> batchOrders, string jobNumber, string folderPath)
        {
            List<LabOrder> lab_orders = new List<LabOrder>();
            List<JobPackage> jobPackageList = new List<JobPackage>();

            //Get job for specific jobNumber
            PackageInfoList.Context.SetJob(jobNumber);

            //Get client and event for jonNumber
            Client thisClient = PicSureDatabase.GetClientByKey(PicSureDatabase.GetJobByNumber(jobNumber).ClientKey);
            Job thisJob = PicSureDatabase.GetJobByNumber(jobNumber);

            string lab_order_filepath = Path.Combine(folderPath, "LabOrderIndex.csv");

            foreach(Order order in batchOrders)
            {
                LabOrder newLabOrder = new LabOrder();

                // Job, school and subject are looked up per order through its photo, so each row
                // carries the photo's own job number and school, not only those of jobNumber.
                Photo photo = PicSureDatabase.GetPhoto(order.PhotoKey);
                Job job = PicSureDatabase.GetJob(photo.JobKey);
                // Leading zeros of the photo's subject id are removed before the lookup. For
                // example, "00042" is looked up as "42".
                Subject student = PicSureDatabase.GetSubject(job.JobNumber, photo.SubjectId.TrimStart(new char[] { '0' }));

                newLabOrder.JobNumber = job.JobNumber;
                newLabOrder.SchoolName = PicSureDatabase.GetClientByKey(job.ClientKey).Name;
                newLabOrder.Teacher = student.GroupName;
                newLabOrder.FirstName = student.FirstName;
                newLabOrder.LastName = student.LastName;
                newLabOrder.StudentID = student.SubjectId;
                
                newLabOrder.Image = order.PhotoKey;
                                
                // An order with several packages contributes one entry per item of AsExpandedList.
                // Each entry later becomes its own Package column.
                var currentOrderPackages = new PackageInfoList(order.Packages);
                
                jobPackageList = PicSureDatabase.GetJobPackages(job.JobKey).ToList();

                var packageList = currentOrderPackages.AsExpandedList;

                //Add all packages from current order onto list
                foreach (var package in packageList)
                {
                    newLabOrder.Packages.Add(package);
                }
          
                lab_orders.Add(newLabOrder);
            }

            //Delete the file if it already exists
            if (File.Exists(lab_order_filepath)) File.Delete(lab_order_filepath);

            int maxColumns = 0;

            var export = new CsvExport(",", true, true);

            foreach (LabOrder newLabOrder in lab_orders)
            {
                //Number of packages on the current order
                var numberOfPackages = newLabOrder.Packages.Count;

                if (numberOfPackages > maxColumns)
                    maxColumns = numberOfPackages;

                // The row is added first, so its fields are written into it.
                export.AddRow();
                export["School Name"] = newLabOrder.SchoolName;
                export["Job Number"] = newLabOrder.JobNumber;
                export["Last Name"] = newLabOrder.LastName;
                export["First Name"] = newLabOrder.FirstName;
                export["Student ID"] = newLabOrder.StudentID;
                export["Teacher"] = newLabOrder.Teacher;
                // The Image column is the photo key with ".jpg" appended; it is not read from any
                // file.
                export["Image"] = newLabOrder.Image.ToString() + ".jpg";

                // Package columns are numbered from 1. An order with three package entries fills
                // Package1 to Package3, so rows with fewer packages leave the higher-numbered
                // columns unset.
                for (int i = 0; i < (newLabOrder.Packages.Count); i++)
                {
                    export[string.Format("Package{0}", (i + 1))] = newLabOrder.Packages[i];                    
                }
            }

            try
            {
                // The success message is reached only if the export did not throw. On failure the
                // error is shown and swallowed, so the caller cannot tell either outcome apart.
                export.ExportToFile(lab_order_filepath);
                MessageBox.Show(string.Format("Lab Order Index for Job " + jobNumber + " successfully created. LabOrderIndex.csv located in " + lab_order_filepath),
                            "Lab Order Index", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error while writing content to csv file.\n" + ex.Message, "Lab Order Index", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Creates rectangle out of parameters passed in form of a string in following order
        /// "x_coordinate,y_coordinate,width,height"
        /// Each parameter must be separated by a comma
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        internal static Rectangle CreateRectangleFromString(string input)
        {
            // Fields are trimmed before conversion, so " 10, 20,300 ,400" gives Rectangle(10, 20,
            // 300, 400). Fewer than four fields throws IndexOutOfRangeException, extra fields are
            // ignored, and non-numeric text throws FormatException.
            string[] values = input.Split(',').Select(sValue => sValue.Trim()).ToArray();

            return new Rectangle(Convert.ToInt32(values[0]), Convert.ToInt32(values[1]), Convert.ToInt32(values[2]), Convert.ToInt32(values[3]));
        }

		//***Generic User Interface functions********************************************************************************
		// Used for calling MessageBox from a BackgroundWorker thread
		internal static DialogResult InvokeMessageBox(string message, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
		{
			// Control.Invoke runs the lambda on the form's UI thread and blocks the worker until
			// the user closes the box. The boxed DialogResult it returns is then unboxed.
			var response = ZenriLorForm.Self.Invoke(new Func<string, string, MessageBoxButtons, MessageBoxIcon, DialogResult>
				((messageParm, captionParm, buttonsParm, iconParm) => MessageBox.Show(messageParm, captionParm, buttonsParm, iconParm)), new object[] { message, caption, buttons, icon });
			return (DialogResult)response;
		}

		// Used to display a modal message form from a BackgroundWorker thread
		internal static DialogResult InvokeDialog(Form dialog)
		{
			// The dialog is shown modally on the UI thread, and the worker waits for its result.
			var response = (DialogResult)ZenriLorForm.Self.Invoke(new Func<DialogResult>(() => dialog.ShowDialog()));
			return (DialogResult)response;
		}



        internal static int Max(params int[] values)
        {
            // Starting from int.MinValue means an empty argument list returns int.MinValue.
            int max = int.MinValue;
            foreach (int value in values)
                if (max < value)
                    max = value;
            return max;
        }

        internal static int NumberDigits(int value)
        {
            // The sign is not counted, and zero counts as one digit. For example, 12345 returns 5
            // as div passes 10, 100, 1000 and 10000, and -7 returns 1.
            int digits = 1;

            if (value < 0)
                value = -value;

            for (int div = 10; value >= div; div *= 10)
                digits++;

            return digits;
        }

        internal static string PostMessageToURL(string url, string parameters)
        {
            using (var client = new WebClient())
            {
                // The body is sent as JSON with a POST, and the response body comes back as a
                // string. WebClient throws WebException on an error status instead of returning
                // the body.
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                var response = client.UploadString(url, "POST", parameters);
                return response;
            }
        }

        internal static DateTime PicSureTimeToDateTime(long picSureTime)
        {
            // Digits are peeled from the right end: two each for seconds, minutes, hours, day and
            // month, and whatever remains is the year. A group out of range, such as month 13,
            // makes the DateTime constructor throw ArgumentOutOfRangeException.
            int second = Utility.ShiftOutDigits(ref picSureTime, 2);
            int minute = Utility.ShiftOutDigits(ref picSureTime, 2);
            int hour = Utility.ShiftOutDigits(ref picSureTime, 2);
            int day = Utility.ShiftOutDigits(ref picSureTime, 2);
            int month = Utility.ShiftOutDigits(ref picSureTime, 2);
            int year = (int)picSureTime;

            return new DateTime(year, month, day, hour, minute, second);
        }

        /// <summary>
        /// returns unshifted remainder and sets the input to the shifted result.
        /// </summary>
        internal static int ShiftOutDigits(ref long digitsIn, int numDigits)
        {
            int remainder;
            long quotient;
            int factor;
            // Only shifts of 1 to 4 digits are supported; any other count throws.
            switch (numDigits)
            {
                case 1: { factor = 10; break; }
                case 2: { factor = 100; break; }
                case 3: { factor = 1000; break; }
                case 4: { factor = 10000; break; }
                default: throw new ApplicationException("Unsupported value for shift factor.");
            }

            // Integer division splits off the low digits. For example, 123456 with 2 digits gives
            // remainder 56 and leaves 1234 in digitsIn. A negative input gives a negative
            // remainder, because C# division truncates toward zero.
            quotient = digitsIn / factor;
            remainder = (int)(digitsIn - quotient * factor);
            digitsIn = quotient;

            return remainder;
        }

        internal static string RemoveWhiteSpace(string text)
        {
            // After the trailing whitespace goes, each pass strips the whitespace that starts at
            // position i, so no whitespace is left anywhere. For example, " a b  c " becomes "a b
            // c", then "ab  c", then "abc". The loop bound is reread as the string shrinks.
            string msg = text.TrimEnd();
            for (int i = 0; i < msg.Length; i++)
                msg = msg.Substring(0, i) + msg.Substring(i).TrimStart();
            return msg;
        }


        internal static string ExtRemoveWhiteSpace(this string text)
        {
            return RemoveWhiteSpace(text);
        }

        internal static string[] SplitCSV(string csvLine)
        {
            var output = new List<string>();
            char[] line = null;
            char[] data = new char[100];
            int scan = 0;
            char c, cnext;
            int n;

            // Two NUL sentinels let the one-character lookahead reach past a final closing quote
            // without running off the array. The data buffer is sized to the input, because no
            // field can be longer than the line.
            line = (csvLine + '\0' + '\0').ToCharArray();
            data = new char[csvLine.Length];

            c = line[0];
            while (c != '\0')
            {
                n = 0;
                // Inside quotes, a doubled quote yields one quote and commas are kept. The field
                // ends at a quote not followed by another quote, and the later ++scan skips the
                // separator. For example, "a""b",c gives a"b and c.
                if (c == '\"')
                {   // quoted 
                    c = line[++scan];
                    cnext = line[++scan];
                    while (c != '\0' && (c != '\"' || cnext == '\"'))
                    {
                        data[n++] = c;
                        if (c == '\"' && cnext == '\"')
                        {   // escaped quote
                            c = cnext;
                            cnext = line[++scan];
                        }
                        c = cnext;
                        cnext = line[++scan];
                    }
                }
                else
                {
                    // An unquoted field runs to the next comma or the end. For example, a,,b gives
                    // a, an empty field and b, but a trailing comma adds no empty last field, and
                    // an empty line gives an empty array.
                    while (c != '\0' && c != ',')
                    {
                        data[n++] = c;
                        c = line[++scan];
                    }
                }
                output.Add(new string(data, 0, n));
                c = line[++scan];
            }

            return output.ToArray();
        }


        internal static string ReplaceInvalidFileSystemCharacters(this string fileNameOrPath)
        {
            // Each of the nine characters \ / : * ? " < > | becomes a tilde. For example, a/b:c
            // gives a~b~c. All other characters pass through unchanged.
            StringBuilder msg = new StringBuilder(fileNameOrPath);
            msg.Replace('\\', '~');
            msg.Replace('/', '~');
            msg.Replace(':', '~');
            msg.Replace('*', '~');
            msg.Replace('?', '~');
            msg.Replace('"', '~');
            msg.Replace('<', '~');
            msg.Replace('>', '~');
            msg.Replace('|', '~');
            return msg.ToString();
        }


        internal static string MoveFileNonuniqueName(string oldFilePath, string newFilePath)
        {
            // Counters go in just before the extension. For a target x.jpg, the candidates are
            // x[1].jpg, x[2].jpg and so on.
            int i = newFilePath.Length - Path.GetExtension(newFilePath).Length;
            string lateral = newFilePath.Insert(i, "[1]");
            int n = 1;
            string result = null;
            if (!File.Exists(newFilePath) && !File.Exists(lateral))
                result = newFilePath;
            else
            {
                // When x.jpg is already taken, that file is first renamed to x[1].jpg, so the
                // incoming file lands on the first free counter from [2] up. The returned value is
                // only the file name of where the moved file ended up.
                if (File.Exists(newFilePath))
                    File.Move(newFilePath, lateral);
                while (File.Exists(lateral))
                    lateral = newFilePath.Insert(i, string.Format("[{0}]", ++n));
                result = lateral;
            }

            File.Move(oldFilePath, result);
            return Path.GetFileName(result);
        }

        internal static string[] ExtSplitCSV(this string csvLine)
        {
            return SplitCSV(csvLine);
        }

        internal static int[][] ParseRanges(this string text)
        {
            int[][] ranges;
            try
            {
                // Whitespace is removed, each comma-separated item is split on '-' using its first
                // and last numbers, each pair is put in ascending order, and the pairs are sorted
                // by start. For example, "5-3, 10, 1-2" gives [1,2], [3,5], [10,10]. ToArray
                // forces the deferred query inside the try, so every parse error, and a null or
                // empty text, becomes the ArgumentException below.
                ranges = ExtRemoveWhiteSpace(text).Split(',')
                    .Select(range => range.Split('-'))
                    .Select(range => (new int[2] { int.Parse(range[0]), int.Parse(range[range.Length - 1]) }).OrderBy(number => number).ToArray())
                    .OrderBy(range => range[0])
                    .ToArray();
            }
            catch
            {
                throw new ArgumentException(string.Format("Invalid list of ranges \"{0}\".", text));
            }
            return ranges;
        }

        internal static bool ContainsAny<Type>(this IEnumerable<Type> enumContainer, IEnumerable<Type> selectionValues)
        {
            // True when at least one element of the container equals one of the selection values,
            // using default equality. If either side is empty, the result is false.
            return enumContainer.Any(value => selectionValues.Contains(value));
        }

        internal static bool ContainsAny<Type>(this IEnumerable<Type> enumContainer, params Type[] selectionValues)
        {
            return enumContainer.Any(value => selectionValues.Contains(value));
        }

        internal static string PluralPostfix(int count)
        {
            // Only a count of exactly 1 is singular, so 0 and negative counts get "s".
            return (count == 1) ? "" : "s";
        }

        internal static string IfPlural(int count, string plurlalText)
        {
            return (count == 1) ? "" : plurlalText;
        }

        internal static string IfPlural(int count, string plurlalText, string singularText)
        {
            return (count == 1) ? singularText : plurlalText;
        }

        internal static string FormatText(string template, params object[] insertions)
        {
            StringBuilder msg = new StringBuilder(template);
            // Only int insertions take part in the plural rules. Each "{?i}" tag is turned into a
            // tilde that marks the word just before it. Any other insertion is left to
            // string.Format as a normal "{i}".
            for (int i = 0; i < insertions.Length; i++)
            {
                object value = insertions[i];
                if (value is int)
                {
                    string tag = "{?" + i + "}";
                    if (template.Contains(tag))
                    {
                        msg.Replace(tag, "~");
                        // For a count of 1, marked words become singular and a bare tag followed
                        // by a space is dropped. For example, with 1, "Delete the{?0} photos{?0}?"
                        // gives "Delete the photo?".
                        if ((int)value == 1)
                        {
                            msg.Replace("ies~", "y");
                            msg.Replace("ses~", "s");
                            msg.Replace("s~", "");
                            msg.Replace("are~", "is");
                            msg.Replace("have~", "has");
                            msg.Replace("do~", "does");
                            msg.Replace("the~", "the");
                            msg.Replace("these~", "this");
                            msg.Replace("~ ", "");
                        }
                        else
                        {
                            // For other counts, words keep their plural form, and a marked "the"
                            // or a bare tag turns into the number. For example, with 4, the same
                            // template gives "Delete 4 photos?".
                            msg.Replace("ies~", "ies");
                            msg.Replace("ses~", "ses");
                            msg.Replace("s~", "s");
                            msg.Replace("are~", "are");
                            msg.Replace("have~", "have");
                            msg.Replace("do~", "do");
                            msg.Replace("the~", "{" + i + "}");
                            msg.Replace("these~", "these");
                            msg.Replace("~", "{" + i + "}");
                        }
                    }
                }
            }
            return string.Format(msg.ToString(), insertions);
        }

        internal static bool IsNonNegativeInteger(string value)
        {
            // Accepts one or more ASCII digits only: "007" passes, while "", "-1" and "+1" fail.
            bool valid = Regex.IsMatch(value, @"^[0-9]+$");
            return valid;
        }

        internal static void CenterRectangles(ref SuperPoint rec1Pos, SuperSize rec1Size, SuperSize rec2Size)
        {
            // Each axis moves by half the size difference. For example, a width of 100 inside 300
            // moves X by 100.
            rec1Pos.X += (rec2Size.Width - rec1Size.Width) / 2;
            rec1Pos.Y += (rec2Size.Height - rec1Size.Height) / 2;
        }

        internal static SuperSize ResizeRectangle(SuperSize sourceSize, SuperSize targetSize)
        {
            float sw = sourceSize.Width;
            float sh = sourceSize.Height;
            float rw = targetSize.Width;
            float rh = targetSize.Height;

            // Calculate the two possible resized dimensions based on width fit or height fit.
            float resizeW;
            float resizeH;
            // The comparison tells whether the target is proportionally taller than the source, in
            // which case width is the limiting side. Capping with the source size means this
            // overload only shrinks. For example, 400x300 into 200x200 gives 200x150, and into
            // 800x800 it stays 400x300.
            if (rh * sw > sh * rw)
            {
                resizeH = Math.Min(sh, sh * rw / sw);
                resizeW = sw * resizeH / sh;
            }
            else
            {
                resizeW = Math.Min(sw, sw * rh / sh);
                resizeH = sh * resizeW / sw;
            }

            return new SuperSize(resizeW, resizeH);
        }

        internal static Size ResizeRectangle(Size sourceSize, Size targetSize)
        {
            int sw = sourceSize.Width;
            int sh = sourceSize.Height;
            int rw = targetSize.Width;
            int rh = targetSize.Height;

            // Calculate the two possible resized dimensions based on width fit or height fit.
            int resizeW;
            int resizeH;
            if (rh * sw > sh * rw)
            {
                // (2a + b) / (2b) rounds a / b to the nearest integer in integer arithmetic. For
                // example, 3x2 into 2x2 gives height min(2, 11/6 = 1) = 1 and width 8/4 = 2. Like
                // the float overload above, it never grows past the source size.
                resizeH = Math.Min(sh, (2 * sh * rw + sw) / (2 * sw));
                resizeW = (2 * sw * resizeH + sh) / (2 * sh);
            }
            else
            {
                resizeW = Math.Min(sw, (2 * sw * rh + sh) / (2 * sh));
                resizeH = (2 * sh * resizeW + sw) / (2 * sw);
            }

            return new Size(resizeW, resizeH);
        }

        internal static SizeF ResizeRectangle(Size sourceSize, SuperSize targetSize)
        {
            float sw = sourceSize.Width;
            float sh = sourceSize.Height;
            float rw = targetSize.Width;
            float rh = targetSize.Height;

            // Calculate the two possible resized dimensions based on width fit or height fit.
            float resizeW;
            float resizeH;
            if (rh * sw > sh * rw)
            {
                // Here the cap is the target, not the source, so this overload also enlarges. For
                // example, 100x50 into 400x400 gives 400x200.
                resizeH = Math.Min(rh, sh * rw / sw);
                resizeW = sw * resizeH / sh;
            }
            else
            {
                resizeW = Math.Min(rw, sw * rh / sh);
                resizeH = sh * resizeW / sw;
            }

            return new SizeF(resizeW, resizeH);
        }

        internal static SizeF ResizeRectangle(SizeF sourceSize, SizeF targetSize)
        {
            float sw = sourceSize.Width;
            float sh = sourceSize.Height;
            float rw = targetSize.Width;
            float rh = targetSize.Height;

            // Calculate the two possible resized dimensions based on width fit or height fit.
            float resizeW;
            float resizeH;
            if (rh * sw > sh * rw)
            {
                // Same target-capped fit as the overload above, for float sizes, so it can enlarge
                // as well as shrink.
                resizeH = Math.Min(rh, sh * rw / sw);
                resizeW = sw * resizeH / sh;
            }
            else
            {
                resizeW = Math.Min(rw, sw * rh / sh);
                resizeH = sh * resizeW / sw;
            }

            return new SizeF(resizeW, resizeH);
        }

        internal static string ConvertToRadix32(string radix10Code)
        {
            string radix32Code = "";

            // Convert.ToInt64 throws on non-numeric text, and a negative number skips the loop,
            // giving "000000".
            long i = Convert.ToInt64(radix10Code);
            long quot;
            while (i > 0)
            {
                // Digits 10 to 31 are the letters A to V. Results longer than 6 characters are
                // null. Zero gives "000000".
                quot = (i / 32);
                // For example, "1000" splits as 31 * 32 + 8, which gives "V8" and pads to
                // "0000V8". Any value of 32^6 or more needs seven digits and returns null.
                short rem = (short)(i - (32 * quot));
                radix32Code = "0123456789ABCDEFGHIJKLMNOPQRSTUV"[rem] + radix32Code;
                i = quot;
            }

            if (radix32Code.Length > 6) return null;
            return radix32Code.PadLeft(6, '0');
        }

        //THIS HAS TO BE APPLICATION INDEPENDANT!!!!!!
        public static SuperSize SetCropFactors(Size photoSize, float photoProportion, float photoCropFactor)
        {
            float shortEdge;
            float longEdge;
            // A square photo takes the else branch, so its width counts as the long edge.
            if (photoSize.Width < photoSize.Height)
            {
                shortEdge = photoSize.Width;
                longEdge = photoSize.Height;
            }
            else
            {
                shortEdge = photoSize.Height;
                longEdge = photoSize.Width;
            }

            float longFactor;
            float shortFactor;
            // For example, 600x400 with proportion 0.8 and crop factor 1: 400 < 480, so the long
            // factor is 1 and the short factor is 400/480, about 0.833. For 500x500 the else
            // branch gives a short factor of 1 and a long factor of 500/625 = 0.8.
            if (shortEdge < (longEdge * photoProportion))
            {
                longFactor = photoCropFactor;
                shortFactor = (shortEdge * photoCropFactor) / (longEdge * photoProportion);
            }
            else
            {
                shortFactor = photoCropFactor;
                longFactor = (longEdge * photoCropFactor) / (shortEdge / photoProportion);
            }
            
            // The pair is ordered by orientation: a portrait photo returns the long factor first,
            // any other photo the short factor first.
            return (photoSize.Width < photoSize.Height) ? new SuperSize(longFactor, shortFactor) : new SuperSize(shortFactor, longFactor);
        }

        internal static bool RotatePhotoImage(Image photoImage)
        {
            // 0x112 is the EXIF Orientation tag. It must be a single SHORT value (type 3, two
            // bytes), read here low byte first.
            const int orientationTag = 0x112; // 274;

            PropertyItem orientationProp;
            int orientationValue;
            try
            {
                orientationProp = photoImage.GetPropertyItem(orientationTag);
                if (orientationProp.Type != 3)
                    throw new Exception(string.Format("Unexpected image metatag data type = {0}.", orientationProp.Type));
                if (orientationProp.Len != 2)
                    throw new Exception(string.Format("Unexpected image metatag length = {0}.", orientationProp.Len));
                orientationValue = orientationProp.Value[0] | (orientationProp.Value[1] << 8);
            }
            catch (Exception ex)
            {
                string exx = ex.Message;
                // The GDI+ not-found message is reworded. Every failure leaves this method as a
                // plain Exception with the reason appended.
                if (exx == "Property cannot be found.")
                    exx = "Image orientation metatag not found.";
                throw new Exception("Error accessing image metatag.\n" + exx);
            }

            RotateFlipType flip;
            switch (orientationValue)
            {
                case 1: { flip = RotateFlipType.RotateNoneFlipNone; break; }
                case 2: { flip = RotateFlipType.RotateNoneFlipX; break; }
                case 3: { flip = RotateFlipType.Rotate180FlipNone; break; }
                case 4: { flip = RotateFlipType.Rotate180FlipX; break; }
                // Cases 5 and 7 are the transposed orientations.
                case 5: { flip = RotateFlipType.Rotate90FlipX; break; }
                case 6: { flip = RotateFlipType.Rotate90FlipNone; break; }
                case 7: { flip = RotateFlipType.Rotate270FlipX; break; }
                case 8: { flip = RotateFlipType.Rotate270FlipNone; break; }
                default: throw new Exception(string.Format("Unexpected image orientation metatag value = {0}.", orientationValue));
            }
            // Orientation 3 returns false and leaves both the image and its tag unchanged. Every
            // other value, including 1, is applied and returns true.
            if (flip == RotateFlipType.Rotate180FlipNone)
                return false;
            photoImage.RotateFlip(flip);
            // Valid values are at most 8, so the high byte is already 0, and writing 1 to the low
            // byte marks the image as upright. A second call then applies no further turn.
            orientationProp.Value[0] = 1;
            photoImage.SetPropertyItem(orientationProp);
            return true;
        }

        internal static List<string> GetActiveJobList()
        {
            List<string> activeJobList = new List<string>();
            Client eventclient = new Client();
            // One Client object is reloaded for each job, so each entry costs one extra database
            // read. Entries look like "1234 (Lincoln)".
            foreach (Job job in PicSureDatabase.GetJobsActive())
            {
                eventclient.Get(job.ClientKey);
                activeJobList.Add(job.JobNumber + " (" + eventclient.Name + ")");
            }
            return activeJobList;
        }

        internal static long ToPicSureLongFormat(this DateTime time)
        {
            // The 100L factors keep the arithmetic in long, since a four-digit year times 10^10
            // overflows int. Each field takes two decimal digits, matching what
            // PicSureTimeToDateTime reads back.
            return (((((time.Year * 100L + time.Month) * 100L + time.Day) * 100L + time.Hour) * 100L + time.Minute) * 100L + time.Second);
        }

        internal static long RightNow()
        {
            // The time is the local clock, not UTC.
            return ToPicSureLongFormat(DateTime.Now);
        }

        /// <summary>
        /// Marks an amount that has no value. Blank dollar text maps to it, and it prints back as
        /// blank.
        /// </summary>
        private readonly static int nullInteger = int.MinValue;
        internal static string CentsToDollarsText(this int pennies)
        {
            // For example, 1234 gives "12.34". The decimal separator follows the current culture.
            return pennies == nullInteger ? "" : ((float)pennies / 100).ToString("0.00");
        }

        internal static int DollarsTextToCents(this string dollarsText)
        {
            // Blank text maps back to the int.MinValue marker. The float product is rounded to the
            // nearest cent, and float.Parse uses the current culture.
            return (int)(string.IsNullOrWhiteSpace(dollarsText) ? nullInteger : Math.Round(float.Parse(dollarsText) * 100));
        }

        /// <summary>
        /// Rounds to two places with decimal Math.Round's default to-even rule, then formats as
        /// en-US currency whatever the machine culture. For example, 1234.5 gives "$1,234.50", and
        /// 2.345 rounds to 2.34.
        /// </summary>
        public static string decimalToUSD(decimal d)
        {
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
            return Math.Round(d, 2).ToString("C", ci);
        }
    }
}
