/*
 * Shows warning message boxes titled with the component's display name and fills filter field
 * captions from localization codes. The message helpers swallow any exception, so a failed lookup
 * or display never reaches the caller. MakeFraction turns a decimal number into mixed-fraction
 * text by scaling and rounding its fractional part, then reducing it with Euclid's algorithm.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ac.Mui;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using MilaTix.Utilities.AppDomainUtils;

using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;

namespace MilaTix.Revit.Extentions.VB
{
    public class UtilitiesVB
    {
        public UtilitiesVB()
        {

        }

        /// <summary>
        /// Looks up the text for messageCode and shows it with an OK button and a warning icon; any
        /// exception is discarded, so the call returns silently.
        /// </summary>
        public static void ShowMessage(string messageCode)
        {
            try
            {
                MessageBox.Show(Localization.GetString(messageCode), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception)
            {
            }
        }

        public static void ShowMessage(string messageCode, string[] args)
        {
            try
            {
                MessageBox.Show(Localization.GetString(messageCode, (object[])args), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception)
            {
            }
        }

        public static DialogResult ShowMessageYesNo(string messageCode, string[] args)
        {
            try
            {
                return MessageBox.Show(Localization.GetString(messageCode, (object[])args), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            }
            catch (Exception)
            {
                // A failure in the lookup or the display counts as No, so callers treat it as
                // declined.
                return DialogResult.No;
            }
        }

        public static void ShowText(string text)
        {
            try
            {
                MessageBox.Show(text, ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces each field's Caption with the localized text for its mlCode, changing the
        /// fields of the passed filter in place.
        /// </summary>
        public static void SetCaptions(ref ElementFilter filter)
        {
            foreach (Field field in filter.Fields)
            {
                field.Caption = Localization.GetString(field.mlCode);
            }
        }

        public static void ShowProgress(string code)
        {
            try
            {
                Localization.GetString(code);
            }
            catch (Exception)
            {
            }
        }

        public static void HideProgress()
        {
        }
    }

    public class UtilitiesVB1
    {
        public UtilitiesVB1()
        {

        }

        /// <summary>
        /// Returns null when DecimalNumber is not numeric; otherwise returns the whole part alone,
        /// or the whole part, then two spaces or a dash, then the reduced fraction.
        /// </summary>
        public static string MakeFraction(object DecimalNumber, long LargestDenominator = 64L, bool bShowDash = false)
        {
            string result = null;
            if (Information.IsNumeric(DecimalNumber))
            {
                double value = Conversions.ToDouble(DecimalNumber);
                long wholePart = Conversions.ToLong(Conversion.Fix(value));
                long denominator = LargestDenominator;
                // Scales the fractional part to LargestDenominator and rounds it to a whole count,
                // so 2.75 with 64 gives 48.
                long numerator = Conversions.ToLong(Strings.Format(denominator * Math.Abs(value - wholePart), "0"));
                // A fraction that rounds up to a whole one carries into the whole part (2.999 gives "3").
                if (numerator == denominator) { wholePart += Math.Sign(value); numerator = 0L; }
                if (numerator != 0L)
                {
                    long divisor = LargestDenominator;
                    long remainderSource = numerator;
                    long remainder;
                    // Euclid's algorithm: for 64 and 48 the remainders go 16 then 0, which leaves
                    // divisor at the greatest common divisor, 16.
                    do
                    {
                        remainder = divisor % remainderSource;
                        divisor = remainderSource;
                        remainderSource = remainder;
                    } while (remainder != 0L);

                    // 48/64 reduces to 3/4, so 2.75 yields "2  3/4".
                    numerator /= divisor;
                    denominator /= divisor;
                    // Below -1 the whole part carries its own sign; for -0.5 this prefix is
                    // needed, and the result is "-0  1/2".
                    result = (value < 0 && wholePart == 0L ? "-" : "") + wholePart.ToString() + (bShowDash ? "-" : "  ") + numerator.ToString() + "/" + denominator.ToString();
                }
                else
                {
                    result = wholePart.ToString();
                }
            }
            return result;
        }
    }
}
