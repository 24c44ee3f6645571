using System;
using System.Globalization;

namespace MilaTix.Revit.UnitUtilities.HelperUtilities
{
    /// <summary>Values written as the user's regional settings show them.</summary>
    public static class RegionUtils
    {
        /// <summary>The date in the current culture's short date format (e.g. 18.12.2026 or 12/18/2026).</summary>
        public static string GetDateInCurrentShortDateFormate(DateTime date)
        {
            return date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
        }
    }
}
