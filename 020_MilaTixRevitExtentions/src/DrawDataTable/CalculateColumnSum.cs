using System.Collections.Generic;
using System.Globalization;

namespace MilaTix.Revit.Extentions.DrawDataTable
{
    public static class CalculateColumnSum
    {
        /// <summary>
        /// The total row: for each shown field that is totalled, the sum of its numbers (texts that are no number
        /// count for nothing), rounded like the field; the first shown field says "Total" when it has no sum.
        /// </summary>
        public static List<string> CalculateSum(List<List<string>> rowData, List<DataFormattingSettings> formatting)
        {
            List<string> totals = new List<string>();
            for (int i = 0; i < formatting.Count; i++)
            {
                if (formatting[i].hidden)
                    continue;
                if (!formatting[i].calculateTotal)
                {
                    totals.Add(totals.Count == 0 ? Ac.Mui.Localization.GetString("globalCaptionTotal", "Total") : string.Empty);
                    continue;
                }
                double sum = 0;
                foreach (List<string> row in rowData)
                {
                    double value;
                    if (i < row.Count && double.TryParse(row[i], NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                        sum += value;
                }
                totals.Add(TextAndHeaderDataWrapProcessing.Round(sum.ToString(CultureInfo.CurrentCulture), formatting[i].roundingNumber));
            }
            return totals;
        }
    }
}
