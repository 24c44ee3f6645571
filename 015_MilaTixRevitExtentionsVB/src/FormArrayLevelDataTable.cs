/*
 * Shows counts for a legend block, lets the user choose a legend component view, and closes with a
 * string in ExitCode that the caller reads to pick the next step. The detailed constructor fills
 * the count labels and the view list, then preselects the value that
 * GetLegendComponentCategoryData reports for the family's elements. On Load, SetControls enables
 * the buttons from the block's selection state and only then sets _loaded. Each button handler
 * clears _loaded, sets ExitCode and closes the form. A combo change made while _loaded is true
 * writes the chosen view into the legend components inside a sub-transaction.
 */
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Revit.Extentions.Common.FormSettings;
using MilaTix.Revit.Extentions.VB.PelreLiaSerialization;
using System;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.VB
{
    internal partial class FormArrayLevelDataTable : MilaTix.Revit.Extentions.Utilities.IF1Help
    {
        /// <summary>
        /// Stays "" until a button handler runs, so a form closed from the title bar reports an
        /// empty code; otherwise it holds one of Horizontal, Vertical, HorizontalGrouping,
        /// AdjustView, Cancel or OK.
        /// </summary>
        public string ExitCode;
        private zaltezaBidLegendBlock _legendBlock;
        /// <summary>
        /// Guards cbLegenComponentViews_SelectedIndexChanged: the data binding and preselection in
        /// the constructor fire SelectedIndexChanged before Load, and this flag keeps those events
        /// from writing parameters.
        /// </summary>
        private bool _loaded;
        private AnalyzeQuantities _core;


        public FormArrayLevelDataTable()
        {
            // Subscribed before InitializeComponent, so Load always reaches
            // fArrayLevelDataTable_Load; localization and the help handler are skipped in the
            // designer.
            this.Load += fArrayLevelDataTable_Load;
            ExitCode = "";
            _loaded = false;
            this.InitializeComponent();
            if (!this.DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
                this.HelpRequested += OpenHelp;
            }
        }

        public FormArrayLevelDataTable(AnalyzeQuantities oCore,
                                       string caption,
                                       ref zaltezaBidLegendBlock oLegendBlock,
                                       int categorieCount,
                                       int ElementGroupCount,
                                       int ElementCount) : this()
        {
            // Settings loaded here are saved again in Dispose, so they round-trip between openings
            // of the form.
            FormSettingsManager.LoadFormData(this);

            this.Text = caption;
            _legendBlock = oLegendBlock;
            _core = oCore;

            labelCategoryCountV.Text = categorieCount.ToString();
            labelElementTypesCountV.Text = ElementGroupCount.ToString();
            labelElementCountV.Text = ElementCount.ToString();

            comboBoxLegenComponentViews.DataSource = LegendUtilities.GetLegenComponentViews();
            comboBoxLegenComponentViews.ValueMember = "Value";
            comboBoxLegenComponentViews.DisplayMember = "Name";

            // Both values are passed by ref and keep -1 and -8 unless
            // GetLegendComponentCategoryData overwrites them.
            long lView = -1;
            int iComponentCategory = -8;
            Document oDoc = _core._uiApp.ActiveUIDocument.Document;
            ElementSet elements = _legendBlock.Family.GetElementSet(_core._uiApp.ActiveUIDocument.Document, true);
            LegendUtilities.GetLegendComponentCategoryData(oDoc,
                                                           elements,
                                                           ref lView,
                                                           ref iComponentCategory);
            // Any exception from assigning a value is swallowed, so the form still opens with the
            // list's default selection.
            try
            {
                comboBoxLegenComponentViews.SelectedValue = iComponentCategory;
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Every button handler follows the same order: clear _loaded, set ExitCode, then Close.
        /// </summary>
        private void btHorizontal_Click(object sender, EventArgs e)
        {
            _loaded = false;
            ExitCode = "Horizontal";
            this.Close();
        }


        private void btVertical_Click(object sender, EventArgs e)
        {
            _loaded = false;
            ExitCode = "Vertical";
            this.Close();
        }


        private void btHorizontalGrouping_Click(object sender, EventArgs e)
        {
            _loaded = false;
            ExitCode = "HorizontalGrouping";
            this.Close();
        }

        private void fArrayLevelDataTable_Load(object sender, EventArgs e)
        {
            this.SetControls();
            _loaded = true;
        }


        private void btAdjustView_Click(object sender, EventArgs e)
        {
            _loaded = false;
            ExitCode = "AdjustView";
            this.Close();
        }

        private void Cancel_Button_Click(object sender, EventArgs e)
        {
            _loaded = false;
            ExitCode = "Cancel";
            this.Close();
        }


        private void btOk_Click(object sender, EventArgs e)
        {
            _loaded = false;
            ExitCode = "OK";
            this.Close();
        }


        private void cbLegenComponentViews_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_loaded) return;

            ElementSet elements;
            // The second argument of GetElementSet is false once the family has arrayed entries;
            // otherwise it is true, as in the constructor.
            if (_legendBlock.Family.Arrayed.Count > 0)
            {
                elements = _legendBlock.Family.GetElementSet(_core._uiApp.ActiveUIDocument.Document, false);
            }
            else
            {
                elements = _legendBlock.Family.GetElementSet(_core._uiApp.ActiveUIDocument.Document, true);
            }

            // A Revit sub-transaction needs an enclosing transaction on the document; if Start
            // does not return Started, nothing is changed.
            SubTransaction oTrans = new SubTransaction(_core._uiApp.ActiveUIDocument.Document);

            if (oTrans.Start() == TransactionStatus.Started)
            {
                foreach (object element in elements)
                {
                    if (element is Element)
                    {
                        Element oElem = (Element)element;

                        // An element is updated only if its LEGEND_COMPONENT parameter resolves to
                        // an element and it also has a LEGEND_COMPONENT_VIEW parameter.
                        Parameter param = oElem.get_Parameter(BuiltInParameter.LEGEND_COMPONENT);

                        if (param != null)
                        {
                            object oParam = MilaTix.ElementUtils.CollectorUtils.GetElement(_core._uiApp.ActiveUIDocument.Document, param.AsElementId());

                            if (oParam != null)
                            {
                                Parameter view = oElem.get_Parameter(BuiltInParameter.LEGEND_COMPONENT_VIEW);
                                if (view != null)
                                {
                                    MilaTix.ElementUtils.ParameterUtilsAc.SetParameterValue(view, comboBoxLegenComponentViews.SelectedValue);
                                }
                            }
                        }
                    }
                }
                oTrans.Commit();
                // The active view is refreshed after the commit, so the new component views show
                // while the form stays open.
                _core._uiApp.ActiveUIDocument.RefreshActiveView();
            }
        }

        /// <summary>
        /// Example: Grouping 2 selected, Family 0, Quantity 0 gives grouping disabled, family
        /// enabled, combo disabled, and quantity disabled because Family is empty.
        /// </summary>
        private void SetControls()
        {
            if (_legendBlock.Grouping.Selected.Count > 0)
            {
                buttonGroupingLeft.Enabled = false;
            }
            else
            {
                buttonGroupingLeft.Enabled = true;
            }

            if (_legendBlock.Family.Selected.Count > 0)
            {
                buttonFamilyRight.Enabled = false;
                comboBoxLegenComponentViews.Enabled = true;
            }
            else
            {
                buttonFamilyRight.Enabled = true;
                comboBoxLegenComponentViews.Enabled = false;
            }

            if (_legendBlock.Grouping.Selected.Count == 0 || _legendBlock.Family.Selected.Count == 0)
            {
                buttonQuantityDown.Enabled = false;
            }
            else
            {
                buttonQuantityDown.Enabled = true;
            }

            // This runs last and overrides the enable above, so quantity stays disabled once any
            // quantity is selected.
            if (_legendBlock.Quantity.Selected.Count > 0)
            {
                buttonQuantityDown.Enabled = false;
            }
        }

        #region IHelp
        /// <summary>
        /// Attached only at runtime by the parameterless constructor; it ignores both arguments.
        /// </summary>
        public void OpenHelp(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.ShowHelp();
        }
        #endregion
    }
}
