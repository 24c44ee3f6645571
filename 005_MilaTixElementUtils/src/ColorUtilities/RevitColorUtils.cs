/*
 * Turns hex color text into a Revit Color; every failure, including null, too-short or non-hex
 * input, is caught and gives null.
 */
using System;
using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils.ColorUtilities
{
    public class RevitColorUtils
    {
        public static Autodesk.Revit.DB.Color GenerateRevitColor(string hexCode)
        {
            try
            {
                if (hexCode == "")
                    return null;

                // drop the leading alpha pair of an 8-digit code
                if (hexCode.Length == 8)
                    hexCode = hexCode.Substring(2, 6);

                // The first six characters are read as RR, GG and BB pairs, so FF8000 gives 255,
                // 128, 0; any characters after the sixth are ignored.
                byte r = Convert.ToByte(string.Concat("", hexCode[0].ToString(), hexCode[1].ToString()), 16);
                byte g = Convert.ToByte(string.Concat("", hexCode[2].ToString(), hexCode[3].ToString()), 16);
                byte b = Convert.ToByte(string.Concat("", hexCode[4].ToString(), hexCode[5].ToString()), 16);

                return new Color(r, g, b);
            }
            catch { }

            return null;
        }
    }
}
