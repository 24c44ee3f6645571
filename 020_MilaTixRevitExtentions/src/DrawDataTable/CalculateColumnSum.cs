/*
 * Builds the total row with one entry per visible field, at the same positions as the formatted
 * value rows. Field 0 gets the localized total caption. Each totalled field sums the values at its
 * index that parse in the current culture, skipping text and rows that are too short, and is
 * rounded like its values.
 */
using System.Collections.Generic;
using System.Globalization;
using Ac.Mui;

namespace MilaTix.Revit.Extentions.DrawDataTable
{
    /// <summary>The total row: the sum of each totalled field (rounded as the field is), empty for the others.</summary>
    public static class CalculateColumnSum
    {
        public static List<string> CalculateSum(List<List<string>> rowData, List<DataFormattingSettings> formatting)
        {
            var row = new List<string>();
            for (int i = 0; i < formatting.Count; i++)
            {
                var f = formatting[i];
                if (f.hidden) continue;
                if (i == 0) { row.Add(Localization.GetString("globalCaptionTotal")); continue; }
                if (!f.calculateTotal) { row.Add(""); continue; }
                double sum = 0;
                foreach (var r in rowData)
                    if (i < r.Count && double.TryParse(r[i], NumberStyles.Float, CultureInfo.CurrentCulture, out var v)) sum += v;
                row.Add(TextAndHeaderDataWrapProcessing.Round(sum.ToString(CultureInfo.CurrentCulture), f));
            }
            return row;
        }
    }
}
