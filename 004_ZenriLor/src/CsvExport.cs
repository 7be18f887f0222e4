using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace PicSureDataObjects
{
    /// <summary>
    /// Builds a CSV file row by row: a row is added, then its cells are set by column name. The columns are the names
    /// used, in the order first used; a cell not set in a row is empty.
    /// </summary>
    internal class CsvExport
    {
        private readonly string columnSeparator;
        private readonly bool includeSeparatorLine;
        private readonly bool includeHeaderRow;
        private readonly List<string> columns = new List<string>();
        private readonly List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();

        /// <param name="columnSeparator">Text between the cells of a row.</param>
        /// <param name="includeSeparatorLine">Starts the file with "sep=" and the separator, which tells spreadsheet
        /// programs what the separator is.</param>
        /// <param name="includeHeaderRow">Starts the rows with the column names.</param>
        internal CsvExport(string columnSeparator, bool includeSeparatorLine, bool includeHeaderRow)
        {
            this.columnSeparator = columnSeparator;
            this.includeSeparatorLine = includeSeparatorLine;
            this.includeHeaderRow = includeHeaderRow;
        }

        internal void AddRow()
        {
            rows.Add(new Dictionary<string, object>());
        }

        /// <summary>
        /// Sets the cell of the last row added.
        /// </summary>
        internal object this[string column]
        {
            set
            {
                if (!columns.Contains(column)) columns.Add(column);
                rows[rows.Count - 1][column] = value;
            }
        }

        /// <summary>
        /// A cell as CSV holds it: in quotes, with its quotes doubled, when it holds the separator, a quote or a line
        /// break.
        /// </summary>
        internal string MakeValueCsvFriendly(object value)
        {
            string text = value == null ? "" : value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") : value.ToString();
            if (text.Contains(columnSeparator) || text.Contains("\"") || text.Contains("\n") || text.Contains("\r"))
                text = "\"" + text.Replace("\"", "\"\"") + "\"";
            return text;
        }

        internal string Export()
        {
            StringBuilder csv = new StringBuilder();
            if (includeSeparatorLine) csv.AppendLine("sep=" + columnSeparator);
            if (includeHeaderRow) csv.AppendLine(string.Join(columnSeparator, columns.Select(MakeValueCsvFriendly)));
            foreach (Dictionary<string, object> row in rows)
                csv.AppendLine(string.Join(columnSeparator, columns.Select(column => MakeValueCsvFriendly(row.ContainsKey(column) ? row[column] : null))));
            return csv.ToString();
        }

        internal void ExportToFile(string path)
        {
            File.WriteAllText(path, Export(), Encoding.UTF8);
        }
    }
}
