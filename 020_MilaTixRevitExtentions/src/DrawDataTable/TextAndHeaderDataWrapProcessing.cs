using System.Collections.Generic;
using System.Globalization;

namespace MilaTix.Revit.Extentions.DrawDataTable
{
    /// <summary>The texts of a table's rows: shown fields only, wrapped at spaces where asked, numbers rounded.</summary>
    public static class TextAndHeaderDataWrapProcessing
    {
        public static List<string> PopulateHeaderData(List<DataFormattingSettings> formatting)
        {
            List<string> header = new List<string>();
            foreach (DataFormattingSettings field in formatting)
            {
                if (!field.hidden)
                    header.Add(field.wrapHeaderName ? Wrap(field.columnHeaderName) : field.columnHeaderName);
            }
            return header;
        }

        /// <summary>rowData[row] holds the row number first, then the grid's visible cells, in the order of formatting.</summary>
        public static List<string> PopulateTextData(List<List<string>> rowData, int row, List<DataFormattingSettings> formatting)
        {
            List<string> texts = new List<string>();
            for (int i = 0; i < formatting.Count && i < rowData[row].Count; i++)
            {
                if (formatting[i].hidden)
                    continue;
                string text = Round(rowData[row][i], formatting[i].roundingNumber);
                texts.Add(formatting[i].wrapText ? Wrap(text) : text);
            }
            return texts;
        }

        /// <summary>A number with that many decimals; other texts, and any text for -1, stay as they are.</summary>
        internal static string Round(string text, int decimals)
        {
            double value;
            if (decimals < 0 || !double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                return text;
            return value.ToString("F" + decimals, CultureInfo.CurrentCulture);
        }

        private static string Wrap(string text)
        {
            return (text ?? string.Empty).Trim().Replace(' ', '\n');
        }
    }
}
