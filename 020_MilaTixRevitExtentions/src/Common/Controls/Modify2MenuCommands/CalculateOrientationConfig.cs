using System;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>How an orientation is written: in 4, 8 or 16 compass directions, from true north or from project north.</summary>
    public class CalculateOrientationConfig
    {
        private const string FileName = "CalculateOrientationConfig.xml";
        private static readonly string[] Names16 = { "N", "NNE", "NE", "ENE", "E", "ESE", "SE", "SSE", "S", "SSW", "SW", "WSW", "W", "WNW", "NW", "NNW" };

        public int NumberOfDirections { get; set; } = 8;
        public bool TrueNorth { get; set; } = true;

        /// <summary>The saved configuration (the one the dialog last saved), else the default one.</summary>
        public static CalculateOrientationConfig GetConfiguration()
        {
            try
            {
                if (MilaTix.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(CalculateOrientationConfig), FileName) is CalculateOrientationConfig saved)
                    return saved;
            }
            catch { }
            return new CalculateOrientationConfig();
        }

        /// <summary>The name of the direction nearest to the angle (degrees clockwise from north).</summary>
        public string GetDirectionName(double degrees)
        {
            var n = NumberOfDirections == 4 || NumberOfDirections == 16 ? NumberOfDirections : 8;
            var sector = (int)Math.Round(((degrees % 360) + 360) % 360 / (360.0 / n)) % n;
            return Names16[sector * 16 / n];
        }
    }
}
