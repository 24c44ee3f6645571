using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.CalculateValue
{
    /// <summary>What the formula screens share: splitting a formula at its signs, tidying signs, the functions offered.</summary>
    public static class CommonForCalculateValue
    {
        private const string MathSigns = "+-*/%^(),";

        /// <summary>
        /// Puts a backslash on both sides of each sign ("Width*2" gives "Width\*\2"), so that splitting at the
        /// backslashes gives the parameter names, numbers and signs; the result goes to both arguments.
        /// </summary>
        public static void AddDoubleSlashesForMathSigns(ref string txtFormula, ref string lastFormulaStr)
        {
            AddDoubleSlashesForMathSignsNew(txtFormula, ref lastFormulaStr);
            txtFormula = lastFormulaStr;
        }

        /// <summary>The formula with a backslash on both sides of each sign (the formula itself is left as it is).</summary>
        public static void AddDoubleSlashesForMathSignsNew(string txtFormula, ref string separated)
        {
            var sb = new System.Text.StringBuilder();
            bool inText = false;
            foreach (var c in txtFormula)
            {
                if (c == '"') inText = !inText;
                if (!inText && MathSigns.IndexOf(c) >= 0) sb.Append('\\').Append(c).Append('\\');
                else sb.Append(c);
            }
            separated = sb.ToString();
        }

        /// <summary>The signs a formula is split at.</summary>
        public static List<string> GetMathChars() => MathSigns.Select(c => c.ToString()).ToList();

        /// <summary>Folds the sign pairs left where a negative value was put after a sign ("5--2" gives "5+2").</summary>
        public static void ReplaceRepeatedSignsInFormula(ref string formula)
        {
            string before;
            do
            {
                before = formula;
                formula = formula.Replace("--", "+").Replace("+-", "-").Replace("-+", "-").Replace("++", "+");
            } while (formula != before);
        }

        /// <summary>
        /// The functions offered for numbers, as the host's formulas write them (inserted with an opening parenthesis,
        /// but pi() and ^ as they are), or for texts.
        /// </summary>
        public static List<string> GetAvailableMathFunctionNamesByStorageType(StorageType storageType)
        {
            if (storageType == StorageType.String)
                return new List<string> { ".ToUpper()", ".ToLower()", ".Trim()", ".Replace(", ".Substring(" };
            return new List<string> { "abs", "sqrt", "round", "roundup", "rounddown", "sin", "cos", "tan", "asin", "acos", "atan", "exp", "log", "ln", "pi()", "^" };
        }
    }
}
