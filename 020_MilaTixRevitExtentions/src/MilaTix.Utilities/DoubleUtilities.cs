using System.Globalization;

namespace MilaTix.Utilities
{
    public static class DoubleUtilities
    {
        /// <summary>Reads a number written with either a point or a comma as the decimal separator.</summary>
        public static bool TryParse(string text, ref double result)
        {
            if (string.IsNullOrWhiteSpace(text)) return false;
            return double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }
    }
}
