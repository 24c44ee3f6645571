using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;
using MilaTix.Revit.UnitUtilities;
using ParameterInfo = MilaTix.ElementExtentions.ParameterInfo;

namespace MilaTix.Revit.Extentions.CalculateValue
{
    /// <summary>
    /// A formula of a parameter: its text, its parts (split at the signs) and, for each part, the parameter it names
    /// or the text itself; or, for a typed number, that value.
    /// </summary>
    public class Formula
    {
        public string ParameterName;
        public string formulaTXT;
        public string[] FormulaParts = new string[0];
        public bool SimpleDoubleFormula;
        /// <summary>The typed number of a simple formula, in internal units.</summary>
        public double SingleValueApi;
        /// <summary>Per part: the parameter it names, else the part's text.</summary>
        [XmlIgnore] public List<object> FormulaElements = new List<object>();

        public static Formula CreateFormula(ParameterInfo target, string txtFormula, Dictionary<string, ParameterInfo> parameters)
        {
            string separated = string.Empty;
            CommonForCalculateValue.AddDoubleSlashesForMathSignsNew(txtFormula, ref separated);
            return CreateFormula(target, txtFormula, separated.Split('\\'), parameters);
        }

        public static Formula CreateFormula(ParameterInfo target, string txtFormula, string[] formulaParts, Dictionary<string, ParameterInfo> parameters) =>
            new Formula
            {
                ParameterName = target?.Name,
                formulaTXT = txtFormula.Trim(),
                FormulaParts = formulaParts,
                FormulaElements = formulaParts.Select(p => parameters != null && parameters.TryGetValue(p.Trim(), out var info) ? (object)info : p).ToList(),
            };

        /// <summary>
        /// The formula's value for each element, from the values of the parameters it names (numbers in display
        /// units; the result is taken in the target parameter's display units and given in internal units, rounded
        /// for an integer parameter). The host checks numeric formulas with the formula-check family, so none are
        /// evaluated without it. An element whose formula fails gets no value.
        /// </summary>
        public static Dictionary<Element, object> CalculateFormulaForElements(Document document, string checkFamilyPath, ParameterInfo target,
            Formula formula, Dictionary<Element, Dictionary<string, ParameterInfo>> elementsAndValues, bool showErrors)
        {
            if (string.IsNullOrWhiteSpace(checkFamilyPath) || !File.Exists(checkFamilyPath)) return null;
            var calculator = new JITCalculator { ShowMessages = false, ConcatanateErrorMessages = true };
            var result = new Dictionary<Element, object>();
            foreach (var pair in elementsAndValues)
            {
                var text = string.Concat(formula.FormulaElements.Select(part =>
                {
                    if (!(part is ParameterInfo p)) return (string)part;
                    if (!pair.Value.TryGetValue(p.Name, out var v)) return p.Name;
                    double number = p.StorageType == StorageType.Double ? v.ApiValueDouble.To_Parameter_Dut(p.P ?? ParameterInfo.GetParameter(pair.Key, p))
                        : double.TryParse(v.Value, NumberStyles.Float, CultureInfo.CurrentCulture, out var n) ? n : 0;
                    return "(" + number.ToString("R", CultureInfo.InvariantCulture) + ")";
                }));
                CommonForCalculateValue.ReplaceRepeatedSignsInFormula(ref text);
                object value = null;
                if (!calculator.CompileFormula(text, ref value) || !(value is double d)) continue;
                var targetParameter = ParameterInfo.GetParameter(pair.Key, target);
                if (target.StorageType == StorageType.Integer) result[pair.Key] = (int)System.Math.Round(d);
                else result[pair.Key] = d.Parameter_DUT_ToApi(targetParameter ?? target.P);
            }
            if (showErrors && !string.IsNullOrEmpty(calculator.errors))
                MilaTix.Revit.Extentions.Utilities.LoggerByDataTable.WriteLine(calculator.errors);
            return result;
        }

        /// <summary>Calculates this formula for the elements and writes the values into the target parameter (in the open transaction).</summary>
        public void CalculateFormulaForElements(Document document, List<Element> elements, ParameterInfo target, string checkFamilyPath, bool modeless)
        {
            var values = elements.ToDictionary(e => e, e => FormulaElements.OfType<ParameterInfo>().Select(p => ParameterInfo.GetParameter(e, p)).Where(p => p != null)
                .GroupBy(p => p.Definition.Name).ToDictionary(g => g.Key, g => new ParameterInfo(g.First()) { Value = MilaTix.ElementUtils.ParameterUtilsAc.GetParameterValueString(g.First(), false), ApiValueDouble = g.First().AsDouble() }));
            var results = SimpleDoubleFormula ? elements.ToDictionary(e => e, e => (object)SingleValueApi) : CalculateFormulaForElements(document, checkFamilyPath, target, this, values, false);
            if (results == null) return;
            foreach (var pair in results)
            {
                var parameter = ParameterInfo.GetParameter(pair.Key, target);
                if (parameter != null && !parameter.IsReadOnly)
                    MilaTix.ElementUtils.ParameterUtilsAc.SetParameterValueNonApi(document, parameter, pair.Value);
            }
        }
    }

    /// <summary>The formulas used for one parameter: the history offered again, the current one, and whether to recalculate on start.</summary>
    public class ParameterFormulas
    {
        public string ParameterName;
        /// <summary>The parameter the formulas are for.</summary>
        public ParameterInfo Parameter;
        public List<Formula> AllFormulas = new List<Formula>();
        public Formula CurrentFormula;
        public bool RecalculateOnStart;

        public static void InitializeEmptyIfNeeded(ref ParameterFormulas formulas, ParameterInfo parameter)
        {
            if (formulas == null) formulas = new ParameterFormulas { ParameterName = parameter?.Name, Parameter = parameter };
        }

        /// <summary>Makes a formula the current one, first in the history (an earlier one of the same text goes).</summary>
        public void AddFormula(Formula formula)
        {
            AllFormulas.RemoveAll(f => f.formulaTXT == formula.formulaTXT);
            AllFormulas.Insert(0, formula);
            CurrentFormula = formula;
        }

        public void AddFormula(ParameterInfo parameter, string txtFormula, string[] formulaParts, Dictionary<string, ParameterInfo> parameters) =>
            AddFormula(Formula.CreateFormula(parameter, txtFormula, formulaParts, parameters));

        public void AddFormulaDouble(ParameterInfo parameter, string txtFormula, double value, double apiValue) =>
            AddFormula(new Formula { ParameterName = parameter?.Name, formulaTXT = txtFormula, FormulaParts = new[] { txtFormula }, SimpleDoubleFormula = true, SingleValueApi = apiValue });

        /// <summary>Drops the formula of that text (true when there was one); the current one becomes the newest left.</summary>
        public bool RemoveFormula(string txtFormula)
        {
            bool removed = AllFormulas.RemoveAll(f => f.formulaTXT == txtFormula.Trim()) > 0;
            if (removed && (CurrentFormula == null || !AllFormulas.Contains(CurrentFormula)))
                CurrentFormula = AllFormulas.FirstOrDefault();
            return removed;
        }
    }
}
