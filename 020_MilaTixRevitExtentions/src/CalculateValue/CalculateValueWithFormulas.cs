/*
 * Lets the user type a formula for one selected parameter, works out a value for each element from
 * it, and records the formula in that parameter's formula history. The constructor receives the
 * document, a name-to-parameter map, the elements, the target parameter and the existing formula
 * collection. On load the drop-down is filled from that history and the current formula is
 * selected. The Calculate button runs CalculateFormulaFromText, which tries a plain number first.
 * Otherwise it uses either a family-based numeric evaluation or a compiled text expression,
 * appending index-aligned entries to ElementsAfterCalculation and the results list before closing
 * with OK. The Remove button deletes the typed formula from the history and the drop-down.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Utilities;
using Ac.Mui;
using System.Linq;
using MilaTix.ElementExtentions;
using PelreLia.Gui;
using MilaTix.ElementUtils;
using static MilaTix.Utilities.DoubleUtilities;
using MilaTix.Revit.Extentions.Common;
using MilaTix.Revit.UnitUtilities;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;
#endregion

namespace MilaTix.Revit.Extentions.CalculateValue
{
    /// <summary>
    /// Класс CalculateValueWithFormulas.
    /// 
    /// </summary>
    /// <seealso cref="System.Windows.Forms.Form" />
    public partial class CalculateValueWithFormulas : Form
    {
        /// <summary>
        /// File path handed to Formula.CalculateFormulaForElements for numeric formulas; while it
        /// is null or whitespace, Double and Integer parameters cannot be calculated and a warning
        /// naming M_FormulaCheckFamily.rfa is shown instead.
        /// </summary>
        public string PathForFormulaCheckFamily { get; set; }

        /// <summary>
        /// The MathItems
        /// </summary>
        List<string> MathItems = new List<string>();
        /// <summary>
        /// The _parameters
        /// </summary>
        private Dictionary<string, MilaTix.ElementExtentions.ParameterInfo> _parameters;
        /// <summary>
        /// The _elements
        /// </summary>
        private List<Element> _elements;
        /// <summary>
        /// The _calculated results
        /// </summary>
        private List<object> _calculatedResults = new List<object>();
        /// <summary>
        /// The elements after calculation
        /// </summary>
        public List<Element> ElementsAfterCalculation;
        /// <summary>
        /// The _selected parameter
        /// </summary>
        private MilaTix.ElementExtentions.ParameterInfo _selectedParameter;
        /// <summary>
        /// The _selected parameter is instance
        /// </summary>
        private bool _selectedParameterIsInstance = false;
        /// <summary>
        /// The _document
        /// </summary>
        private Document _doc;
        /// <summary>
        /// The parameter names
        /// </summary>
        private List<string> _parameterNames = new List<string>();
        /// <summary>
        /// The _calculator
        /// </summary>
        private JITCalculator _calculator = new JITCalculator();
        /// <summary>
        /// The _formulas for parameter
        /// </summary>
        private ParameterFormulas _formulasForParameter;
        /// <summary>
        /// The formulas for parameter
        /// </summary>
        public ParameterFormulas FormulasForParameter
        {
            // The field behind this property is passed by ref to
            // ParameterFormulas.InitializeEmptyIfNeeded before every add, so after a calculation
            // it can refer to a different object than the one given to the constructor; read the
            // property after the dialog closes.
            get { return _formulasForParameter; }
            set { _formulasForParameter = value; }
        }

        /// <summary>
        /// Set to true after a successful calculation and after Remove reports that the history
        /// changed, so the caller can tell whether the formula collection was modified.
        /// </summary>
        public bool UpdateFormulas = false;
        #region Constructors

        /// <summary>
        /// Parameterless constructor used by the designer and chained by the main constructor;
        /// localization has to follow InitializeComponent because it sets texts on controls that
        /// only exist afterwards.
        /// </summary>
        public CalculateValueWithFormulas()
        {
            InitializeComponent();
            // Localized texts and the tooltip for the hidden recalculate checkbox are applied only
            // at run time, not in the designer.
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
                this.Text = Localization.GetString("CalculateValue");
                this.toolTipRecalculate.ToolTipTitle = Localization.GetString("toolTipTitleRecalculate");
                this.toolTipRecalculate.SetToolTip(checkBoxRecalculateOnModifyFormStart, Localization.GetString("toolTipDescriptionRecalculate"));

            }
        }

        /// <summary>
        /// Stores the passed references as they are; parameters must not be null because its keys
        /// are read right away to build the picker list.
        /// </summary>
        public CalculateValueWithFormulas(Document doc, Dictionary<string, MilaTix.ElementExtentions.ParameterInfo> parameters,
            List<Element> elements, MilaTix.ElementExtentions.ParameterInfo selectedParameter, ParameterFormulas formulasForParameter)
            : this()
        {
            _doc = doc;
            _selectedParameter = selectedParameter;
            _formulasForParameter = formulasForParameter;
            _parameters = parameters;
            _elements = elements;
            // Sorted names used by the parameter picker; the index returned by the picker is
            // looked up in this list, so it must keep the same order that was shown.
            _parameterNames = _parameters.Keys.ToList().OrderBy(x => x).ToList();

            GuiDisableCompatibleTextRendering.Run(this);
        }

        #endregion

        /// <summary>
        /// Whitespace-only input does nothing. On failure the form stays open so the formula can be
        /// edited, and only a successful calculation marks the history as changed and closes with
        /// OK.
        /// </summary>
        private void ButtonCalculateFormula_Click(object sender, EventArgs e)
        {
            var formula = comboBoxParametersCalculateFormula.Text;

            if (!string.IsNullOrEmpty(formula.Trim()))
            {
                if (CalculateFormulaFromText(formula.Trim(), true))
                {
                    UpdateFormulas = true;
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }

        }

        #region Functions

        /// <summary>
        /// Calculates the formula from text.
        /// </summary>
        /// <param name="txtFormula">The text formula.</param>
        /// <param name="showProgress">Whether to show the progress window.</param>
        /// <returns><c>true</c> if a value could be calculated, <c>false</c> otherwise.</returns>
        private bool CalculateFormulaFromText(string txtFormula, bool showProgress)
        {
            // The only caller passes true; the progress window is closed again on every return
            // path below except the text-formula path, which closes it itself.
            if (showProgress)
            {
                ProgressUtilities.ShowProgress(MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), true, false);
                MilaTix.ProgressBar.Progress.SetStatus(Localization.GetString("globalCaptionProceedingData"));
            }           

            // A formula that parses entirely as a double, for example "2.5", skips all per-element
            // reading and gives every element the same converted value.
            if (CalculateSimpleDoubleFormula(txtFormula))
            {               
                ProgressUtilities.Hide();
                return true;
            }

            if (!string.IsNullOrEmpty(txtFormula))
            {
                // Double and Integer parameters go through the family-based numeric evaluation;
                // every other storage type is handled as a text expression compiled by
                // JITCalculator.
                if (_selectedParameter.StorageType == StorageType.Double || _selectedParameter.StorageType == StorageType.Integer)
                {
                    if (!string.IsNullOrWhiteSpace(PathForFormulaCheckFamily))
                    {
                        return CalulateNumericalFormulaWithoutParts( txtFormula);
                    }
                    else
                    {
                        // The progress window is closed before the warning box so the message is
                        // the only thing left open.
                        ProgressUtilities.Hide();
                        MessageBox.Show(string.Format(Localization.GetString("messageFileNotFoud"), (!string.IsNullOrWhiteSpace(PathForFormulaCheckFamily) ? PathForFormulaCheckFamily : "M_FormulaCheckFamily.rfa")), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
                else
                {
                    return CalculateTextFormulas(txtFormula);  
                }
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Builds one Formula from the text, collects for each element the values of every
        /// parameter the formula references, and passes the elements that have all of them to
        /// Formula.CalculateFormulaForElements together with the check family path. Each non-null
        /// result is appended to both output lists, and the Formula object is saved to the history
        /// only if at least one element got a value.
        /// </summary>
        private bool CalulateNumericalFormulaWithoutParts(string txtFormula)
        {
            bool couldCalculated = false;
            Formula f = Formula.CreateFormula( _selectedParameter, txtFormula, _parameters);
            // Reset at the start of each run, while results are appended to _calculatedResults, so
            // both lists grow together one entry per successful element.
            ElementsAfterCalculation = new List<Element>();

           Dictionary<Element, Dictionary<string, ParameterInfo>> elementsAndValues = new Dictionary<Element, Dictionary<string, ParameterInfo>>();


            // The log collects one line per skipped element and is shown and disposed at the end
            // whatever the outcome.
            LoggerByDataTable.Init(false, false, false);

            foreach (Element el in _elements)
            {
                // Elements that are null or do not carry the target parameter are skipped without
                // a log entry.
                if (el != null && ParameterInfo.GetParameter(el, _selectedParameter) != null)
                {
                    bool hasMissingParameterValues = false;
                    Dictionary<string, ParameterInfo> parameterValues = new Dictionary<string, ParameterInfo>();

                    // A formula with no parameter references still reaches the calculation step,
                    // with an empty value map for each element.
                    if (f.FormulaElements != null && f.FormulaElements.Count > 0)
                    {
                        for (int i = 0; i < f.FormulaElements.Count(); i++)
                        {
                            // Only parameter references are resolved here; operators and literals
                            // in FormulaElements are left to the Formula calculation.
                            if (f.FormulaElements[i] is ParameterInfo)
                            {
                                ParameterInfo p = f.FormulaElements[i] as ParameterInfo;
                                Parameter realParameter = ParameterInfo.GetParameter(el, p);
                                if (realParameter != null)
                                {
                                    // Holds the display string and, for Double storage, the raw
                                    // API double; each read has its own try so a failing read
                                    // leaves that property at its default instead of dropping the
                                    // element.
                                    MilaTix.ElementExtentions.ParameterInfo inf = new MilaTix.ElementExtentions.ParameterInfo();
                                    try
                                    {
                                        inf.Value = ParameterUtilsAc.GetParameterValueString(realParameter, false);
                                    }
                                    catch { }
                                    try
                                    {
                                        if (p.StorageType == StorageType.Double)
                                        {
                                            inf.ApiValueDouble = realParameter.AsDouble();
                                        }
                                    }
                                    catch { }
                                    try
                                    {
                                        // A parameter used twice, as in "a + a", is stored once
                                        // under its name.
                                        if (!parameterValues.ContainsKey(p.Name))
                                        {
                                            parameterValues.Add(p.Name, inf);
                                        }
                                        continue;
                                    }
                                    catch
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    // A referenced parameter missing on this element is logged
                                    // with its name, the element name and id; the break stops
                                    // scanning and the element is left out of the calculation.
                                    LoggerByDataTable.WriteLine(string.Format(Localization.GetString("messageParameterForElementNotFound"), p.Name, el.Name, el.Id));
                                    hasMissingParameterValues = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (!hasMissingParameterValues)
                    {
                        try
                        {
                            // Dictionary.Add throws when the key is already present; the empty
                            // catch keeps the first entry for that element and moves on.
                            elementsAndValues.Add(el, parameterValues);
                        }
                        catch 
                        {

                        }
                    }
                }
            }
            

            if (elementsAndValues != null && elementsAndValues.Count > 0)
            {
                Dictionary<Element, object> dic = Formula.CalculateFormulaForElements( _doc, PathForFormulaCheckFamily, _selectedParameter, f, elementsAndValues,true);

                if (dic != null && dic.Count > 0)
                {
                    foreach (KeyValuePair<Element, object> kvp in dic)
                    {
                        // Entries whose value is null are left out of both output lists, which
                        // keeps ElementsAfterCalculation and the results aligned by index.
                        if (kvp.Key != null && kvp.Value != null)
                        {
                            ElementsAfterCalculation.Add(kvp.Key);
                            object o = kvp.Value;
                            _calculatedResults.Add(o);
                            couldCalculated = true;
                        }
                    }
                }
            }


            ProgressUtilities.Hide();
            LoggerByDataTable.Show(true);
            LoggerByDataTable.Dispose();

            // The history is updated only when at least one element produced a value, so a formula
            // that failed everywhere is never saved.
            if (couldCalculated)
            {
                AddFormulaForParameter(f);
                return true;
            }

            return false;
        }

        private bool CalulateNumericalFormula(string txtFormula)
        {
            bool couldCalculated = false;

            string differentSep = string.Empty;
            string[] formulaPartsForReplace = null;

            CommonForCalculateValue.AddDoubleSlashesForMathSignsNew(txtFormula, ref differentSep);
            formulaPartsForReplace = differentSep.Split('\\');

            CommonForCalculateValue.ReplaceRepeatedSignsInFormula(ref txtFormula);

            Formula f = Formula.CreateFormula(_selectedParameter, txtFormula, formulaPartsForReplace, _parameters);
            ElementsAfterCalculation = new List<Element>();

            List<string> mathChars = CommonForCalculateValue.GetMathChars();
            MathItems = CommonForCalculateValue.GetAvailableMathFunctionNamesByStorageType(_selectedParameter.StorageType);

            Dictionary<Element, Dictionary<string, ParameterInfo>> elementsAndValues = new Dictionary<Element, Dictionary<string, ParameterInfo>>();


            LoggerByDataTable.Init(false, false, false);

            foreach (Element el in _elements)
            {
                if (el != null && ParameterInfo.GetParameter(el, _selectedParameter) != null)
                {
                    bool hasMissingParameterValues = false;
                    Dictionary<string, ParameterInfo> parameterValues = new Dictionary<string, ParameterInfo>();

                    for (int i = 0; i < f.FormulaElements.Count(); i++)
                    {
                        if (f.FormulaElements[i] is ParameterInfo)
                        {
                            ParameterInfo p = f.FormulaElements[i] as ParameterInfo;
                            Parameter realParameter = ParameterInfo.GetParameter(el, p);
                            if (realParameter != null && realParameter.HasValue)
                            {
                                MilaTix.ElementExtentions.ParameterInfo inf = new MilaTix.ElementExtentions.ParameterInfo();
                                inf.Value = ParameterUtilsAc.GetParameterValueString(realParameter, false);
                                if (p.StorageType == StorageType.Double)
                                {
                                    inf.ApiValueDouble = realParameter.AsDouble();
                                }
                                try
                                {
                                    if (!parameterValues.ContainsKey(p.Name))
                                    {
                                        parameterValues.Add(p.Name, inf);
                                    }
                                    continue;
                                }
                                catch
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                LoggerByDataTable.WriteLine(string.Format(Localization.GetString("messageParameterForElementNotFound"), p.Name, el.Name, el.Id));
                                hasMissingParameterValues = true;
                                break;
                            }
                        }
                        double result = 0;
                        if (!string.IsNullOrWhiteSpace(f.FormulaParts[i]))
                        {
                            if ((!MathItems.Contains(f.FormulaParts[i].Trim().ToLower()) && !mathChars.Contains(f.FormulaParts[i].Trim()) && !TryParse(f.FormulaParts[i].Trim(), ref result)))
                            {
                                ProgressUtilities.Hide();
                                MessageBox.Show(string.Format(Localization.GetString("messageNotDouble"), f.FormulaParts[i].Trim()), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                        }
                    }

                    if (!hasMissingParameterValues)
                    {
                        try
                        {
                            elementsAndValues.Add(el, parameterValues);
                        }
                        catch { }
                    }
                }
            }

            if (elementsAndValues != null && elementsAndValues.Count > 0)
            {
                Dictionary<Element, object> dic = Formula.CalculateFormulaForElements( _doc, PathForFormulaCheckFamily, _selectedParameter, f, elementsAndValues, true);

                if (dic != null && dic.Count > 0)
                {
                    foreach (KeyValuePair<Element, object> kvp in dic)
                    {
                        if (kvp.Key != null && kvp.Value != null)
                        {
                            ElementsAfterCalculation.Add(kvp.Key);
                            object o = kvp.Value;
                            _calculatedResults.Add(o);
                            couldCalculated = true;
                        }
                    }
                }
            }


            ProgressUtilities.Hide();
            LoggerByDataTable.Show(true);
            LoggerByDataTable.Dispose();

            if (couldCalculated)
            {
                if (formulaPartsForReplace != null)
                {
                    AddFormulaForParameter(txtFormula.Trim(), formulaPartsForReplace);
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Splits the formula into parts, replaces each part that names a known parameter with that
        /// element's value as a quoted string literal, joins the parts back and compiles the result
        /// with JITCalculator. When the text holds no separator it is treated as a single parameter
        /// name and that parameter's value string becomes the result directly, with no compiling.
        /// Failures for single elements are logged and do not stop the loop.
        /// </summary>
        private bool CalculateTextFormulas(string txtFormula)
        {
            string differentSep = string.Empty;
            string[] formulaPartsForReplace = null;

            // AddDoubleSlashesForMathSignsNew writes a copy of the formula into differentSep with
            // backslashes between its parts, and the split yields those parts in order.
            CommonForCalculateValue.AddDoubleSlashesForMathSignsNew(txtFormula, ref differentSep);
            formulaPartsForReplace = differentSep.Split('\\');

            // Normalizes txtFormula in place; this normalized text, trimmed, is what gets stored
            // in the history on success.
            CommonForCalculateValue.ReplaceRepeatedSignsInFormula(ref txtFormula);

            // The counter is sized to all elements but advanced once for each element that reaches
            // evaluation.
            ProgressUtilities.InitCounter(_elements.Count, false);
            ElementsAfterCalculation = new List<Element>();

            bool couldCalculated = false;

            // With messages off, failures are reported through _calculator.errors, which is
            // cleared before each compile and copied into the log line for that element.
            _calculator.ShowMessages = false;
            _calculator.ConcatanateErrorMessages = true;

            LoggerByDataTable.Init(false, false, false);

            foreach (Element el in _elements)
            {
                if (el != null && ParameterInfo.GetParameter(el, _selectedParameter) != null)
                {
                    string elementFormulaReplaced = string.Empty;

                    // A backslash in differentSep means the formula was split into more than one
                    // part; otherwise the else branch treats the whole text as one parameter name.
                    if (differentSep.Contains('\\'))
                    {
                        // Same length as the parts array so that each substituted value stays at
                        // the index of the part it replaces.
                        string[] partsWithValue = new string[formulaPartsForReplace.Count()];
                        bool hasMissingParameterValues = false;

                        for (int i = 0; i < formulaPartsForReplace.Count(); i++)
                        {
                            string tmpFormulaPart = formulaPartsForReplace[i].Trim();

                            // Matching is exact after trimming; parts that are not parameter
                            // names, such as operators, quotes or literals, are copied untrimmed
                            // in the else branch.
                            if (_parameters.ContainsKey(tmpFormulaPart))
                            {
                                Parameter p = ParameterInfo.GetParameter(el, _parameters[tmpFormulaPart]);
                                if (p != null)
                                {
                                    // Backslashes are doubled before quotes are escaped, so the
                                    // added escape characters are not doubled again; a value He
                                    // said "hi" becomes "He said \"hi\"", and a null value becomes
                                    // "".
                                    partsWithValue[i] = "\"" + (ParameterUtilsAc.GetParameterValueString(p, false) ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";                                   
                                }
                                else
                                {
                                    LoggerByDataTable.WriteLine(string.Format(Localization.GetString("messageParameterForElementNotFound"), tmpFormulaPart, el.Name, el.Id));
                                    hasMissingParameterValues = true;
                                    break;
                                }
                            }
                            else
                            {
                                partsWithValue[i] = formulaPartsForReplace[i];
                            }
                        }

                        if (!hasMissingParameterValues)
                        {
                            // Parts are joined without any separator, so spacing comes only from
                            // the parts themselves.
                            foreach (string s in partsWithValue)
                            {
                                elementFormulaReplaced += s;
                            }

                            // Substituted values can bring repeated signs back, so the joined text
                            // is normalized again before compiling.
                            CommonForCalculateValue.ReplaceRepeatedSignsInFormula(ref elementFormulaReplaced);

                            object result = null;

                            _calculator.errors = string.Empty;

                            // CompileFormula reports success through its return value and passes
                            // the value back through result; a success with a null result is
                            // dropped without a log entry.
                            if (_calculator.CompileFormula(elementFormulaReplaced, ref result))
                            {
                                if (result != null)
                                {
                                    ElementsAfterCalculation.Add(el);
                                    _calculatedResults.Add(result);
                                    couldCalculated = true;
                                }
                            }
                            else
                            {
                                LoggerByDataTable.WriteLine(string.Format(Localization.GetString("messageCouldNotCalculateFormula"), new object[] { elementFormulaReplaced, el.Name, el.Id, _calculator.errors }));
                            }

                            ProgressUtilities.IncrementProgressCounter(false);
                        }
                    }
                    else
                    {
                        // Single-name path: a name found in _parameters uses its ParameterInfo
                        // lookup, and any other text is searched as an instance or type parameter
                        // of that element by name.
                        Parameter p = null;
                        if (!_parameters.ContainsKey(txtFormula.Trim()))
                        {
                            p = ParameterUtilsAc.GetParameter_InstanceOrType(el, txtFormula.Trim());
                        }
                        else
                        {
                            p = ParameterInfo.GetParameter(el, _parameters[txtFormula.Trim()]);
                        }
                        if (p != null)
                        {
                            ElementsAfterCalculation.Add(el);
                            _calculatedResults.Add(ParameterUtilsAc.GetParameterValueString(p, false));
                            couldCalculated = true;
                        }
                        else
                        {
                            LoggerByDataTable.WriteLine(string.Format(Localization.GetString("messageParameterForElementNotFound"), txtFormula.Trim(), el.Name, el.Id));
                        }
                        ProgressUtilities.IncrementProgressCounter(false);
                    }
                }
            }

            ProgressUtilities.Hide();
            LoggerByDataTable.Show(true);
            LoggerByDataTable.Dispose();

            if (couldCalculated)
            {
                // The parts come from string.Split, so the history receives the trimmed formula
                // together with its parts whenever a value was produced.
                if (formulaPartsForReplace != null )
                {
                    AddFormulaForParameter(txtFormula.Trim(), formulaPartsForReplace);
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Uses double.TryParse with the current culture, so the accepted decimal separator follows
        /// the system settings. The value is taken in display units and converted to API units
        /// through the target parameter. Unlike the other paths there is no filtering per element:
        /// one result is added for every entry of _elements, and ElementsAfterCalculation becomes
        /// that same list object.
        /// </summary>
        private bool CalculateSimpleDoubleFormula(string txtFormula)
        {
            double val = 0;
            if (double.TryParse(txtFormula, out val))
            {
                AddDoubleFormulaForParameter(txtFormula);

                for (int i = 0; i < _elements.Count; i++)
                {
                    _calculatedResults.Add(val.Parameter_DUT_ToApi(_selectedParameter.P));
                }
                ElementsAfterCalculation = _elements;
                return true;
            }
            return false;
        }

        private bool CheckFormulasForDoubles(string[] formulaPartsReplacedWithValues)
        {
            if (formulaPartsReplacedWithValues != null && formulaPartsReplacedWithValues.Count() > 0)
            {
                List<string> mathChars = CommonForCalculateValue.GetMathChars();
                List<string> mathitems = CommonForCalculateValue.GetAvailableMathFunctionNamesByStorageType(_selectedParameter.StorageType);

                foreach (string s in formulaPartsReplacedWithValues)
                {
                    if (!string.IsNullOrEmpty(s) && !mathChars.Contains(s.Trim()) && !mathitems.Contains(s.Trim()))
                    {
                        if (!double.TryParse(s, out double result))
                        {
                            ProgressUtilities.Hide();
                            MessageBox.Show(string.Format(Localization.GetString("messageNotDouble"), s), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Overload used by the text path; it saves the formula text together with its parts and
        /// the parameter map.
        /// </summary>
        private void AddFormulaForParameter(string txtFormula, string[] formulaParts)
        {
            ParameterFormulas.InitializeEmptyIfNeeded(ref  _formulasForParameter, _selectedParameter);

            _formulasForParameter.AddFormula(_selectedParameter, txtFormula, formulaParts, _parameters);
        }

        /// <summary>
        /// Overload used by the numeric path; it stores the Formula object that was already built
        /// and evaluated.
        /// </summary>
        private void AddFormulaForParameter(Formula f)
        {
            ParameterFormulas.InitializeEmptyIfNeeded(ref _formulasForParameter, _selectedParameter);

            _formulasForParameter.AddFormula(f);
        }

        /// <summary>
        /// Saves the typed text, the parsed display value and the converted API value; the list on
        /// the next load is rebuilt from the API value, and TryParse here cannot fail because the
        /// caller parsed the same text already.
        /// </summary>
        private void AddDoubleFormulaForParameter(string trimedTxt)
        {
            ParameterFormulas.InitializeEmptyIfNeeded(ref  _formulasForParameter, _selectedParameter);

            double dValueForSave = 0;
            double.TryParse(trimedTxt, out dValueForSave);

            double apiValue = dValueForSave.Parameter_DUT_ToApi(_selectedParameter.P);
            _formulasForParameter.AddFormulaDouble(_selectedParameter, trimedTxt, dValueForSave, apiValue);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns null rather than an empty list when nothing was calculated; otherwise it returns
        /// the live list, whose entry i belongs to ElementsAfterCalculation[i].
        /// </summary>
        public List<object> SelectedCalculatedValues
        {
            get
            {
                if (_calculatedResults.Count > 0)
                {
                    return _calculatedResults;
                }
                return null;
            }
        }

        #endregion      

        #region Events

        /// <summary>
        /// Opens the picker on the sorted names; a non-negative SelectedId appends that name to the
        /// end of the current text, not at the caret, and then moves the caret to the end.
        /// </summary>
        private void ButtonReadParameters_Click(object sender, EventArgs e)
        {
            SelectParameterListForm form = new SelectParameterListForm(_parameterNames);

            form.Text = Localization.GetString("SelectParameterForm");
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (form.SelectedId >= 0)
                {
                    comboBoxParametersCalculateFormula.Text += _parameterNames[form.SelectedId];
                    comboBoxParametersCalculateFormula.Focus();
                    comboBoxParametersCalculateFormula.Select(comboBoxParametersCalculateFormula.Text.Length, 0);
                }
            }
            form.Dispose();
        }

        /// <summary>
        /// The function list depends on the target storage type. For Double parameters an opening
        /// bracket is appended to the chosen name except for "pi()" and "^", so picking "sin"
        /// inserts "sin(" while "pi()" is inserted unchanged. For String parameters the name is
        /// inserted as it is, and other storage types insert nothing.
        /// </summary>
        private void ButtonMathFunction_Click(object sender, EventArgs e)
        {
            MathItems = CommonForCalculateValue.GetAvailableMathFunctionNamesByStorageType(_selectedParameter.StorageType);
            SelectParameterListForm form = new SelectParameterListForm(MathItems);

            form.Text = Localization.GetString("SelectFunctionForm");
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (form.SelectedId >= 0)
                {
                    if (_selectedParameter.StorageType == StorageType.Double)
                    {
                        if (!(MathItems[form.SelectedId].Trim() == "pi()" || MathItems[form.SelectedId].Trim() == "^"))
                        {
                            comboBoxParametersCalculateFormula.Text += MathItems[form.SelectedId] +"(";
                        }
                        else
                        {
                            comboBoxParametersCalculateFormula.Text += MathItems[form.SelectedId];
                        }
                    }
                    else if (_selectedParameter.StorageType == StorageType.String)
                    {
                        comboBoxParametersCalculateFormula.Text += MathItems[form.SelectedId];
                    }
                    comboBoxParametersCalculateFormula.Focus();
                    comboBoxParametersCalculateFormula.Select(comboBoxParametersCalculateFormula.Text.Length, 0);
                }
            }
            form.Dispose();
        }

        /// <summary>
        /// Removes the formula matching the current text from the history and from the drop-down,
        /// and sets UpdateFormulas only when RemoveFormula reports a change. Exceptions are
        /// swallowed, the text is always cleared afterwards, and the current formula is then
        /// selected again if one remains.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(comboBoxParametersCalculateFormula.Text))
                {
                    if (_formulasForParameter != null)
                    {
                        bool hasChanges =_formulasForParameter.RemoveFormula(comboBoxParametersCalculateFormula.Text);
                        if (!UpdateFormulas & hasChanges)
                        {
                            UpdateFormulas = true;
                        }
                        if (comboBoxParametersCalculateFormula.Items != null && comboBoxParametersCalculateFormula.Items.Count > 0 && comboBoxParametersCalculateFormula.Items.Contains(comboBoxParametersCalculateFormula.Text))
                        {
                            comboBoxParametersCalculateFormula.Items.Remove(comboBoxParametersCalculateFormula.Text);
                        }
                        
                    }
                }
            }
            catch { }
            comboBoxParametersCalculateFormula.Text = string.Empty;

            try
            {
                if (_formulasForParameter != null && _formulasForParameter.CurrentFormula != null)
                {
                    GenerateLastUsedFormulaAndSetSelectedForCurrentSesion();
                }
            }
            catch { }

           
        }

        /// <summary>
        /// Order matters: the button gradients use the button's size at load time, and the list
        /// must be filled before the last used formula can be selected in it.
        /// </summary>
        private void CalculateValue_Load(object sender, EventArgs e)
        {
            MyGUI.SetFormLocationByMouse(this);
            ColorRemoveButton();
            GenerateFormulasForCurrentSession();
            GenerateLastUsedFormulaAndSetSelectedForCurrentSesion();
        }

        /// <summary>
        /// Generates the last used formula and set selected for current sesion.
        /// </summary>
        private void GenerateLastUsedFormulaAndSetSelectedForCurrentSesion()
        {
            // For plain number formulas the drop-down holds the API value converted back to
            // display units and rounded to two places, so the same conversion is repeated here to
            // find the matching item. The hidden checkbox still receives RecalculateOnStart
            // whether or not an item matched.
            if (_formulasForParameter != null && _formulasForParameter.CurrentFormula != null)
            {
                if (this.comboBoxParametersCalculateFormula.Items != null && this.comboBoxParametersCalculateFormula.Items.Count > 0)
                {
                    if (_formulasForParameter.CurrentFormula.SimpleDoubleFormula)
                    {
                        double val = Math.Round(_formulasForParameter.CurrentFormula.SingleValueApi.To_Parameter_Dut(_selectedParameter.P),2);

                        if (comboBoxParametersCalculateFormula.Items.Contains(val.ToString()))
                        {
                            comboBoxParametersCalculateFormula.SelectedItem = val.ToString();
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(_formulasForParameter.CurrentFormula.formulaTXT) &&
                            comboBoxParametersCalculateFormula.Items.Contains(_formulasForParameter.CurrentFormula.formulaTXT))
                        {
                            comboBoxParametersCalculateFormula.SelectedItem = _formulasForParameter.CurrentFormula.formulaTXT;
                        }
                    }
                }
                this.checkBoxRecalculateOnModifyFormStart.Checked = _formulasForParameter.RecalculateOnStart;
            }
        }

        /// <summary>
        /// Generates the formulas for current sesion.
        /// </summary>
        private void GenerateFormulasForCurrentSession()
        {
            // Adds one item per stored formula without clearing the list or removing duplicates,
            // so it is meant to run once per form; plain numbers are shown rounded, for example
            // 1.23456 appears as "1.23".
            if (_formulasForParameter != null && _formulasForParameter.AllFormulas != null)
            {
                foreach (Formula f in _formulasForParameter.AllFormulas)
                {
                    if (f.SimpleDoubleFormula)
                    {
                        double val = Math.Round(f.SingleValueApi.To_Parameter_Dut(_selectedParameter.P),2);

                        comboBoxParametersCalculateFormula.Items.Add(val.ToString());
                    }
                    else
                    {
                        comboBoxParametersCalculateFormula.Items.Add(f.formulaTXT);
                    }
                }
            }
        }

        /// <summary>
        /// The _bmp remove
        /// </summary>
        Bitmap _bmpRemove;
        /// <summary>
        /// The _bmp remove hover
        /// </summary>
        Bitmap _bmpRemoveHover;

        /// <summary>
        /// Colors the remove button.
        /// </summary>
        private void ColorRemoveButton()
        {
            // Paints two vertical red gradient bitmaps the size of the button, a brighter one for
            // the normal state and a darker one for hover, and wires handlers that swap between
            // them. The bitmaps are not redrawn if the button is resized later. Any failure is
            // swallowed and the button keeps its flat look with white text.
            try
            {
                buttonRemove.FlatStyle = FlatStyle.Flat;

                buttonRemove.ForeColor = Color.White;

                _bmpRemove = new Bitmap(buttonRemove.Width, buttonRemove.Height);

                using (Graphics gfx = Graphics.FromImage(_bmpRemove))
                {
                    Rectangle gfxRect = new Rectangle(0, 0, _bmpRemove.Width, _bmpRemove.Height);

                    using (LinearGradientBrush brush = new LinearGradientBrush(gfxRect, Color.FromArgb(255, 0, 0), Color.FromArgb(128, 0, 0), LinearGradientMode.Vertical))
                    {
                        gfx.FillRectangle(brush, gfxRect);
                    }
                }

                _bmpRemoveHover = new Bitmap(buttonRemove.Width, buttonRemove.Height);

                using (Graphics gfx = Graphics.FromImage(_bmpRemoveHover))
                {
                    Rectangle gfxRect = new Rectangle(0, 0, _bmpRemoveHover.Width, _bmpRemoveHover.Height);

                    using (LinearGradientBrush brush = new LinearGradientBrush(gfxRect, Color.FromArgb(205, 0, 0), Color.FromArgb(78, 0, 0), LinearGradientMode.Vertical))
                    {
                        gfx.FillRectangle(brush, gfxRect);
                    }
                }

                buttonRemove.BackgroundImage = _bmpRemove;

                // MouseHover fires only after the pointer rests on the button, so the darker image
                // appears with a short delay instead of on entry.
                buttonRemove.MouseHover += buttonRemove_MouseHover;

                buttonRemove.MouseLeave += buttonRemove_MouseLeave;
            }
            catch { }
        }

        /// <summary>
        /// Restores the normal gradient that ColorRemoveButton created.
        /// </summary>
        private void buttonRemove_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                buttonRemove.BackgroundImage = _bmpRemove;
            }
            catch { }
        }

        /// <summary>
        /// Shows the darker gradient prepared in ColorRemoveButton.
        /// </summary>
        private void buttonRemove_MouseHover(object sender, EventArgs e)
        {
            try
            {
                buttonRemove.BackgroundImage = _bmpRemoveHover;
            }
            catch { }
        }
        #endregion

    }
}
