/*
 * Turns the formatting list and the raw grid rows into the strings drawn in the table. Only
 * visible fields are kept, in field order, so positions match the alignment lists and the total
 * row. Round is shared with the total row.
 */
using System.Collections.Generic;
using System.Globalization;

namespace MilaTix.Revit.Extentions.DrawDataTable
{
    /// <summary>The texts of the table's rows: visible fields only, rounded and wrapped (a line per word) as set.</summary>
    public static class TextAndHeaderDataWrapProcessing
    {
        public static List<string> PopulateHeaderData(List<DataFormattingSettings> formatting)
        {
            var row = new List<string>();
            foreach (var f in formatting)
                if (!f.hidden) row.Add(f.wrapHeaderName ? Wrap(f.columnHeaderName) : f.columnHeaderName);
            return row;
        }

        public static List<string> PopulateTextData(List<List<string>> rowData, int rowIndex, List<DataFormattingSettings> formatting)
        {
            var row = new List<string>();
            for (int i = 0; i < formatting.Count; i++)
            {
                var f = formatting[i];
                if (f.hidden) continue;
                var text = i < rowData[rowIndex].Count ? rowData[rowIndex][i] : "";
                text = Round(text, f);
                row.Add(f.wrapText ? Wrap(text) : text);
            }
            return row;
        }

        /// <summary>A numeric field's value with the field's decimals; other values as they are.</summary>
        internal static string Round(string text, DataFormattingSettings f)
        {
            // Only numeric fields with 0 or more decimals are rounded: with roundingNumber 2,
            // 3.14159 becomes 3.14 in the current culture's format, and text that doesn't parse is
            // kept.
            if (!f.calculateTotalCheckBoxEnabled || f.roundingNumber < 0) return text;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out var v)
                ? v.ToString("F" + f.roundingNumber, CultureInfo.CurrentCulture) : text;
        }

        /// <summary>
        /// Every space becomes a line break, so "Net area" turns into two lines and the sizing code
        /// counts one line per word.
        /// </summary>
        private static string Wrap(string text) => (text ?? "").Trim().Replace(' ', '\n');
    }
}
