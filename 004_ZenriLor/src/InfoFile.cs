using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZenriLor;

namespace PicSureDataObjects
{
    /// <summary>
    /// A subject info file: a CSV file whose first line names its columns (id number, last name, first name, grade,
    /// teacher or group, and optionally the photo file name) and whose other lines are the subjects.
    /// </summary>
    internal class InfoFile
    {
        internal class InfoRow
        {
            internal string SubjectId;
            internal string LastName;
            internal string FirstName;
            internal string Grade;
            internal string GroupName;
            internal string FileName;
        }

        internal List<InfoRow> InfoRows = new List<InfoRow>();
        internal int DataRowCount { get { return InfoRows.Count; } }

        /// <summary>
        /// Reads the file. A line with more fields than the header, or without an id, is reported, and the user skips it
        /// (OK) or stops (Cancel); stopping, or a header without the id and name columns, leaves no rows. Fields missing
        /// at a line's end are empty.
        /// </summary>
        internal InfoFile(string filePath)
        {
            string[] lines = File.ReadAllLines(filePath).Where(line => line.Trim() != "").ToArray();
            string fileName = Path.GetFileName(filePath);
            if (lines.Length == 0)
            {
                Utility.InvokeMessageBox(string.Format("Subject info file {0} is empty.", fileName), "Subject Info File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            List<string> header = Utility.SplitCSV(lines[0]).Select(name => name.Trim().ToLower()).ToList();
            Func<string[], int> column = names => header.FindIndex(name => names.Any(part => name.Contains(part)));
            int id = column(new[] { "id" }), last = column(new[] { "last" }), first = column(new[] { "first" }),
                grade = column(new[] { "grade" }), group = column(new[] { "teacher", "group", "class", "homeroom" }), file = column(new[] { "file" });
            if (id < 0 || last < 0 || first < 0)
            {
                Utility.InvokeMessageBox(string.Format("Subject info file {0} has no id number, last name or first name column in its first line.", fileName),
                    "Subject Info File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            for (int lineIndex = 1; lineIndex < lines.Length; lineIndex++)
            {
                string[] fields = Utility.SplitCSV(lines[lineIndex]);
                Func<int, string> field = index => index < 0 || index >= fields.Length ? "" : fields[index].Trim();
                if (fields.Length > header.Count || field(id) == "")
                {
                    DialogResult result = Utility.InvokeMessageBox(
                        string.Format("Line {0} of subject info file {1} {2}:\n{3}\n\nOK skips the line, Cancel stops loading the file.", lineIndex + 1, fileName,
                            fields.Length > header.Count ? string.Format("has {0} fields instead of {1}", fields.Length, header.Count) : "has no id number", lines[lineIndex]),
                        "Subject Info File", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                    if (result != DialogResult.OK)
                    {
                        InfoRows.Clear();
                        return;
                    }
                    continue;
                }
                InfoRows.Add(new InfoRow { SubjectId = field(id), LastName = field(last), FirstName = field(first), Grade = field(grade), GroupName = field(group), FileName = field(file) });
            }
        }

        /// <summary>
        /// Writes an info file: the header line, then the records.
        /// </summary>
        internal static void WriteInfoFile(string header, IEnumerable<string> records, string filePath)
        {
            File.WriteAllLines(filePath, new[] { header }.Concat(records));
        }
    }
}
