/*
 * A Windows Forms dialog builds a formula from typed text, parameter names and function names,
 * then evaluates it once per row of parameter values. The constructor records each non-null item
 * key and the position of its first occurrence in the item sequence. The Parameters and Function
 * buttons append the name picked in a list dialog to the formula box. Calculation turns the
 * formula into one formula string per row by putting that row's values in place of parameter
 * names, and compiles each string with the calculator. A caller reads the collected results
 * through SelectedCalculatedValues after the dialog closes with OK, or calls Calculate to run the
 * same path without a progress window.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Utilities.AppDomainUtils;
using MilaTix.ProgressBar;
using System;
using System.Linq;
using System.Drawing;
using Ac.Mui;
using System.Globalization;

namespace MilaTix.Revit.Extentions.CalculateValue
{
   public class CalculateValue : Form
   {
      #region [Private fields]
      /// <summary>
      /// Holds the function names last shown in the picker, so the picked index can be mapped back
      /// to a name.
      /// </summary>
      List<string> MathItems = new List<string>();
      /// <summary>
      /// Gets one entry per row whose result was non-null, and is cleared at the start of each
      /// calculation.
      /// </summary>
      List<object> _calculatedResults = new List<object>();
      /// <summary>
      /// Non-null keys in item order, duplicates included; a name's index here selects its value
      /// list in _parametersValues.
      /// </summary>
      List<string> parameterNames = new List<string>();
      /// <summary>
      /// Indexed as [parameter][row]; the row count for every calculation comes from the first
      /// inner list, so at least one list must be present.
      /// </summary>
      List<List<object>> _parametersValues = new List<List<object>>();
      /// <summary>
      /// Decides whether numeric values are substituted as numbers, which functions are offered,
      /// and how a picked function is inserted.
      /// </summary>
      Autodesk.Revit.DB.StorageType _storageType = Autodesk.Revit.DB.StorageType.Double;
      private object _lvItem;
      private string _lvItemText;
      /// <summary>
      /// Maps each name to the position of its first occurrence in _items, for use with ElementAt.
      /// </summary>
      Dictionary<string, int> _parameterNameIndexInItemDictionary = new Dictionary<string, int>();
      private IEnumerable<KeyValuePair<string, object>> _items;
      JITCalculator _calculator = new JITCalculator();
      #endregion

      #region [Controls]
      private IContainer components;
      private Button buttonReadParameters;
      private Button buttonCalculateFormula;
      private Button buttonMathFunction;
      private TableLayoutPanel tableLayoutPanel1;
      private TableLayoutPanel tableLayoutPanel2;
      public TextBox TextBoxParametersCalculateFormula;
      #endregion

      public CalculateValue()
      {
         InitializeComponent();
         if (!DesignMode)
            Localization.SetControlsText(this);
      }
      /// <summary>
      /// The counter advances for null keys too, so positions match ElementAt; keys "A", null, "A",
      /// "B" give names [A, A, B] and positions A→0, B→3.
      /// </summary>
      public CalculateValue(IEnumerable<KeyValuePair<string, object>> items,List<List<object>> parametersValues,Autodesk.Revit.DB.StorageType storageType) : this()
      {
         _storageType = storageType;
         _items = items;
         int keyIndexCounter = 0;
         foreach (KeyValuePair<string, object> listData in _items)
         {
            if (listData.Key != null)
            {
               var key = listData.Key.ToString();
               parameterNames.Add(key);

               if (!_parameterNameIndexInItemDictionary.ContainsKey(key))
               {
                  _parameterNameIndexInItemDictionary.Add(key, keyIndexCounter);
               }
            }
            keyIndexCounter++;
         }
         _parametersValues = parametersValues;
         PelreLia.Gui.GuiDisableCompatibleTextRendering.Run(this);

      }

      #region [Public Fields]
      /// <summary>
      /// Gets the value of the last parameter picked from the parameter list.
      /// </summary>
      public object SelectedId
      {
         get
         {
            if (_lvItem!= null)
               return _lvItem;
            return null;
         }
      }
      public string SelectedText
      {
         get
         {
            if (!string.IsNullOrEmpty(_lvItemText))
               return _lvItemText;
            return null;
         }
      }
      /// <summary>
      /// Returns null instead of an empty list; the list returned is the live field, which the next
      /// calculation clears.
      /// </summary>
      public List<object> SelectedCalculatedValues
      {
         get
         {
            if (_calculatedResults.Count>0)
               return _calculatedResults;
            return null;
         }
      }
      #endregion

      /// <summary>
      /// Names are shown sorted, so the picked index refers to the sorted list and is mapped back
      /// to an item through the position dictionary; a duplicated name shows twice but both entries
      /// resolve to its first occurrence.
      /// </summary>
      private void ButtonReadParameters_Click(object sender, EventArgs e)
      {
         List<string> sortedProperties=null;
         try
         {
            sortedProperties = parameterNames.OrderBy(k => k).ToList();
         }
         catch
         {

         }
         // If sorting throws, sortedProperties stays null and no picker is shown.
         if (sortedProperties != null && sortedProperties.Count > 0)
         {

            SelectParameterListForm form = new SelectParameterListForm(sortedProperties);
            form.Text = Localization.GetString("SelectParameterForm");
            if(form.ShowDialog() == DialogResult.OK)
            {
               if (form.SelectedId >= 0)
               {
                  TextBoxParametersCalculateFormula.Text += _items.ElementAt(_parameterNameIndexInItemDictionary[sortedProperties[form.SelectedId]]).Key.ToString();
                  _lvItem = _items.ElementAt(_parameterNameIndexInItemDictionary[sortedProperties[form.SelectedId]]).Value;
                  _lvItemText = _items.ElementAt(_parameterNameIndexInItemDictionary[sortedProperties[form.SelectedId]]).Key.ToString();
                  TextBoxParametersCalculateFormula.Focus();
                  // Moves the caret to the end so further typing continues after the inserted
                  // name.
                  TextBoxParametersCalculateFormula.Select(TextBoxParametersCalculateFormula.Text.Length,0);
               }
            }
            form.Dispose();
         }
      }

      private void ButtonCalculateFormula_Click(object sender, EventArgs e)
      {
            var txtFormula = TextBoxParametersCalculateFormula.Text;
            if (!string.IsNullOrEmpty(txtFormula))
            {
            // On failure the dialog stays open with the formula unchanged, so the user can edit it
            // and retry.
            if (CalculateFormulaFromText(txtFormula,true))
            {
               DialogResult = DialogResult.OK;
               Close();
            }
         }
      }
      public void Calculate()
      {
         var txtFormula = TextBoxParametersCalculateFormula.Text;
         if (!string.IsNullOrEmpty(txtFormula))
         {
            if (CalculateFormulaFromText(txtFormula, false))
            {
               DialogResult = DialogResult.OK;
               Close();
            }
         }
      }

      /// <summary>
      /// Builds every row's formula first, then compiles them in order; a missing name or any
      /// compile failure returns false after hiding the progress window.
      /// </summary>
      private bool CalculateFormulaFromText(string txtFormula,bool showProgress)
      {
         _calculatedResults.Clear();
         List<string> formulaCollectionBefore = new List<string>();
         string lastFormulaStr = string.Empty;
         double doubleValue = 0;
         if (showProgress)
         {
            ProgressUtilities.ShowProgress(ConfigAppDomain.GetComponentDisplayName(), true, false);
         }
         if (showProgress)
            Progress.SetStatus(Localization.GetString("globalCaptionProceedingData"));
         // A plain number (parsed in the current culture) is repeated once per row, so "2.5" with
         // three rows gives three "2.5" formulas.
         if (double.TryParse(txtFormula, out doubleValue))
         {
            for (int _i = 0; _i < _parametersValues[0].Count; _i++)
            {
               formulaCollectionBefore.Add(txtFormula);
            }
         }
         else if (!string.IsNullOrEmpty(txtFormula))
         {

            // The helper fills lastFormulaStr, which is split on backslashes into tokens below;
            // whether txtFormula then holds a backslash decides between token substitution and a
            // single-name lookup.
            CommonForCalculateValue.AddDoubleSlashesForMathSigns(ref txtFormula, ref lastFormulaStr);

            for (int j = 0; j < _parametersValues[0].Count; j++)
            {
               var mutatedTxtFormula = string.Empty;
               // The split is redone for every row because matched tokens are overwritten in
               // place.
               var formulaElements = lastFormulaStr.Split('\\');
               if (txtFormula.Contains('\\'))
               {
                  for (int i = 0; i < formulaElements.Count(); i++)
                  {
                     var formulaElementCandidate = formulaElements[i].Trim();
                     // Tokens are trimmed and matched exactly; a name listed twice resolves to its
                     // first index, and tokens that match no name are kept unchanged.
                     if (parameterNames.Contains(formulaElementCandidate))
                     {
                        int parameterIndex = 0;
                        for (int parameterIndexCounter = 0; parameterIndexCounter < parameterNames.Count; parameterIndexCounter++)
                        {
                           if (formulaElementCandidate == parameterNames[parameterIndexCounter])
                           {
                              parameterIndex = parameterIndexCounter;
                              break;
                           }
                        }
                        string tryvalue = string.Empty;
                        double numericvalue = 0;
                        ;
                        // Numeric values get a '.' decimal separator, and whole numbers get ".0"
                        // appended, so "3" becomes "3.0" and "2,5" in a comma culture becomes
                        // "2.5".
                        if (double.TryParse(_parametersValues[parameterIndex][j].ToString(), out numericvalue) && _storageType !=Autodesk.Revit.DB.StorageType.String)
                        {
                           formulaElements[i] = _parametersValues[parameterIndex][j].ToString();
                           if(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator!= ".")
                           {
                              formulaElements[i] = formulaElements[i].Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                           }
                           if(!formulaElements[i].Contains("."))
                           {
                              formulaElements[i]+=".0";
                           }

                        }
                        else
                        {
                           // Other values become quoted literals with backslashes and quotes
                           // escaped, so a"b becomes "a\"b".
                           formulaElements[i] = "\"" + _parametersValues[parameterIndex][j].ToString().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                        }
                     }
                  }
                  foreach (string element in formulaElements)
                  {
                     mutatedTxtFormula += element;
                  }
                  CommonForCalculateValue.ReplaceRepeatedSignsInFormula(ref mutatedTxtFormula);
                  formulaCollectionBefore.Add(mutatedTxtFormula);
               }
               else 
               {
                  // Without separators, the whole trimmed text must equal a parameter name, and
                  // that row's value text is used as the formula without separator normalization.
                  var txtFormulaString = txtFormula.Trim();
                  var parameter = string.Empty;
                  int parameterIndex = 0;
                  bool parameterIsInList = false;
                  for (int parameterIndexCounter = 0; parameterIndexCounter < parameterNames.Count; parameterIndexCounter++)
                  {
                     if (txtFormulaString == parameterNames[parameterIndexCounter])
                     {
                        parameterIndex = parameterIndexCounter;
                        parameterIsInList = true;
                        break;
                     }
                  }
                  if (parameterIsInList)
                  {
                     parameter = _parametersValues[parameterIndex][j].ToString();
                     formulaCollectionBefore.Add(parameter);
                  }
                  else
                  {
                     // An unknown name aborts every row with a warning; the progress window is
                     // hidden first so it does not stay on screen behind the message.
                     ProgressUtilities.Hide();
                     System.Windows.Forms.MessageBox.Show(Localization.GetString("messageParameterDoesNotExist"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                     return false;
                  }

               }
            }
         }
         // The progress counter is sized to the number of queued formulas.
         ProgressUtilities.InitCounter(formulaCollectionBefore.Count, false);

         foreach (var formula in formulaCollectionBefore)
         {
            object result = null;
            // The first failure stops the loop, and results from earlier rows stay in
            // _calculatedResults.
            bool calculationSuccess = _calculator.CompileFormula(formula, ref result);
            if (!calculationSuccess)
            {
               ProgressUtilities.Hide();
               return false;
            }
            else
            {
               // Null results are skipped, so the results list can be shorter than the row count
               // and no longer line up with rows.
               if (result != null)
                  _calculatedResults.Add(result);
               ProgressUtilities.IncrementProgressCounter(false);
            }
         }
         ProgressUtilities.Hide();
         // Success depends only on the formula box being non-empty, which both callers already
         // check.
         if (!string.IsNullOrEmpty(TextBoxParametersCalculateFormula.Text))
            return true;
         else
            return false;
      }



      private void ButtonMathFunction_Click(object sender, EventArgs e)
      {
         // The list depends on the storage type; Double inserts "name(", String inserts the bare
         // name, and any other type inserts nothing but still moves the caret.
         MathItems = CommonForCalculateValue.GetAvailableMathFunctionNamesByStorageType(_storageType);

         SelectParameterListForm form = new SelectParameterListForm(MathItems);
         form.Text = Localization.GetString("SelectFunctionForm");
         if(form.ShowDialog() == DialogResult.OK)
         {
            if (form.SelectedId >= 0)
            {
               if (_storageType == Autodesk.Revit.DB.StorageType.Double)
               {
                  TextBoxParametersCalculateFormula.Text +=MathItems[form.SelectedId]+"(";
               }
               else if (_storageType == Autodesk.Revit.DB.StorageType.String)
               {
                  TextBoxParametersCalculateFormula.Text += MathItems[form.SelectedId];
               }
               TextBoxParametersCalculateFormula.Focus();
               TextBoxParametersCalculateFormula.Select(TextBoxParametersCalculateFormula.Text.Length, 0);
            }
         }
         // The picker is disposed whether or not a function was chosen.
         form.Dispose();
      }

      private void CalculateValue_Load(object sender, EventArgs e)
      {
         // Places the dialog at the mouse cursor, overriding the CenterScreen start position.
         this.Location = Control.MousePosition;
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Lays out the formula box beside a one-row table holding the Function, Parameters and
      /// Calculate buttons, in that order.
      /// </summary>
      private void InitializeComponent()
      {
         this.TextBoxParametersCalculateFormula = new TextBox();
         this.buttonReadParameters = new Button();
         this.buttonCalculateFormula = new Button();
         this.buttonMathFunction = new Button();
         this.tableLayoutPanel1 = new TableLayoutPanel();
         this.tableLayoutPanel2 = new TableLayoutPanel();
         this.tableLayoutPanel1.SuspendLayout();
         this.tableLayoutPanel2.SuspendLayout();
         this.SuspendLayout();
         // 
         // TextBoxParametersCalculateFormula
         // 
         this.TextBoxParametersCalculateFormula.Anchor = AnchorStyles.Left;
         this.TextBoxParametersCalculateFormula.Location = new System.Drawing.Point(3, 7);
         this.TextBoxParametersCalculateFormula.Name = "TextBoxParametersCalculateFormula";
         this.TextBoxParametersCalculateFormula.Size = new System.Drawing.Size(208, 20);
         this.TextBoxParametersCalculateFormula.TabIndex = 0;
         // 
         // buttonReadParameters
         // 
         this.buttonReadParameters.AutoSize = true;
         this.buttonReadParameters.AutoSizeMode = AutoSizeMode.GrowAndShrink;
         this.buttonReadParameters.Location = new System.Drawing.Point(67, 3);
         this.buttonReadParameters.Name = "buttonReadParameters";
         this.buttonReadParameters.Size = new System.Drawing.Size(70, 23);
         this.buttonReadParameters.TabIndex = 1;
         this.buttonReadParameters.Text = "Parameters";
         this.buttonReadParameters.UseVisualStyleBackColor = true;
         this.buttonReadParameters.Click += new EventHandler(this.ButtonReadParameters_Click);
         // 
         // buttonCalculateFormula
         // 
         this.buttonCalculateFormula.AutoSize = true;
         this.buttonCalculateFormula.AutoSizeMode = AutoSizeMode.GrowAndShrink;
         this.buttonCalculateFormula.Location = new System.Drawing.Point(143, 3);
         this.buttonCalculateFormula.Name = "buttonCalculateFormula";
         this.buttonCalculateFormula.Size = new System.Drawing.Size(61, 23);
         this.buttonCalculateFormula.TabIndex = 2;
         this.buttonCalculateFormula.Text = "Calculate";
         this.buttonCalculateFormula.UseVisualStyleBackColor = true;
         this.buttonCalculateFormula.Click += new EventHandler(this.ButtonCalculateFormula_Click);
         // 
         // buttonMathFunction
         // 
         this.buttonMathFunction.AutoSize = true;
         this.buttonMathFunction.AutoSizeMode = AutoSizeMode.GrowAndShrink;
         this.buttonMathFunction.Location = new System.Drawing.Point(3, 3);
         this.buttonMathFunction.Name = "buttonMathFunction";
         this.buttonMathFunction.Size = new System.Drawing.Size(58, 23);
         this.buttonMathFunction.TabIndex = 3;
         this.buttonMathFunction.Text = "Function";
         this.buttonMathFunction.UseVisualStyleBackColor = true;
         this.buttonMathFunction.Click += new EventHandler(this.ButtonMathFunction_Click);
         // 
         // tableLayoutPanel1
         // 
         this.tableLayoutPanel1.AutoSize = true;
         this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
         this.tableLayoutPanel1.ColumnCount = 3;
         this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
         this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
         this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
         this.tableLayoutPanel1.Controls.Add(this.buttonMathFunction, 0, 0);
         this.tableLayoutPanel1.Controls.Add(this.buttonCalculateFormula, 2, 0);
         this.tableLayoutPanel1.Controls.Add(this.buttonReadParameters, 1, 0);
         this.tableLayoutPanel1.Location = new System.Drawing.Point(217, 3);
         this.tableLayoutPanel1.Name = "tableLayoutPanel1";
         this.tableLayoutPanel1.RowCount = 1;
         this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
         this.tableLayoutPanel1.Size = new System.Drawing.Size(207, 29);
         this.tableLayoutPanel1.TabIndex = 4;
         // 
         // tableLayoutPanel2
         // 
         this.tableLayoutPanel2.AutoSize = true;
         this.tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
         this.tableLayoutPanel2.ColumnCount = 2;
         this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
         this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
         this.tableLayoutPanel2.Controls.Add(this.TextBoxParametersCalculateFormula, 0, 0);
         this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 1, 0);
         this.tableLayoutPanel2.Location = new System.Drawing.Point(10, 9);
         this.tableLayoutPanel2.Name = "tableLayoutPanel2";
         this.tableLayoutPanel2.RowCount = 1;
         this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
         this.tableLayoutPanel2.Size = new System.Drawing.Size(427, 35);
         this.tableLayoutPanel2.TabIndex = 5;
         // 
         // CalculateValue
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = AutoScaleMode.Font;
         this.AutoSize = true;
         this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
         this.ClientSize = new System.Drawing.Size(450, 58);
         this.Controls.Add(this.tableLayoutPanel2);
         this.FormBorderStyle = FormBorderStyle.FixedSingle;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "CalculateValue";
         this.Padding = new Padding(0, 0, 10, 10);
         this.ShowIcon = false;
         this.StartPosition = FormStartPosition.CenterScreen;
         this.Text = "Calculate Value";
         this.Load += new EventHandler(this.CalculateValue_Load);
         this.tableLayoutPanel1.ResumeLayout(false);
         this.tableLayoutPanel1.PerformLayout();
         this.tableLayoutPanel2.ResumeLayout(false);
         this.tableLayoutPanel2.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();
      }
   }
}
