/*
 * Shows an element browser in a modal dialog for analysing Revit element quantities, and keeps its
 * last position and size in static fields shared by every instance. The constructors localize the
 * controls, show the selected categories in the title, hide editing features and load the
 * parameter configuration. The list-taking ShowDialog overload then fills the browser with
 * documents and elements, wires the controllers and the optional schedule-field coloring, and only
 * then opens the window. FormMultiConfigurationController, ShowSelectCategories and
 * CheckForScheduleColumns must be set before showing, since Load and ShowDialog read them, and
 * ExitCode is left for the opener to read after closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using MilaTix.Utilities.AppDomainUtils;
using Ac.Mui;
using MilaTix.Revit.Extentions.Common.Interfaces;
using MilaTix.Revit.Extentions.Migrate2013.Schedules;
using MilaTix.Revit.Extentions.Utilities;

namespace MilaTix.Revit.Extentions.BID.AnalyzeQuantities
{
    public partial class FormAnalyseQuantities1 : Form, IBidBrowserForm, IF1Help, IExitCodes
    {
        #region Variables

        /// <summary>
        /// These statics are written in FormClosing and read in SetPosition; a locationX of 0 means
        /// nothing is saved, so a form last closed at X = 0 reopens at (100, 100) with its default
        /// size.
        /// </summary>
        private static int locationX;
        private static int locationY;
        private static int height;
        private static int width;
        private AnalyseQuantities1 _caller;
        UIApplication _uiApp;
        Document _dbDocument;
        /// <summary>
        /// Only Adjust View changes this, to AdjustView; RefreshData is never assigned here.
        /// </summary>
        public ExitCodes ExitCode = ExitCodes.Undefined;
        /// <summary>
        /// Passed to SetRowFilter; ShowDialog(true) sets it to false until the first tree selection
        /// has restored the UI data.
        /// </summary>
        public bool ClearSelect = false;
        /// <summary>
        /// When null, Load and ShowDialog skip the sort/filter setup, the GenericButton1 toggling
        /// and the schedulable-field color controller.
        /// </summary>
        public MultiConfigurationController2 FormMultiConfigurationController = null;
        public bool ShowSelectCategories = false;
        /// <summary>
        /// Schedulable fields are loaded only when this is true and the browser reports selected
        /// categories.
        /// </summary>
        public bool CheckForScheduleColumns = false;
        #endregion

        public FormAnalyseQuantities1()
        {
            InitializeComponent();
            // Localization and event wiring run only at run time, so the designer can build the
            // form without them.
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
                HelpRequested += new HelpEventHandler(OpenHelp);
                buttonCancel.Text = Localization.GetString("buttonOK");
                buttonAdjustView.Text = Localization.GetString("buttonAdjustView");
                elementBrowser.SelectedCategoriesChanged += SelectedCategoriesChanged;
            }
        }

        /// <summary>
        /// The sender is expected to be the category text itself; for "Walls, Doors" the title
        /// becomes the localized form name + " - Walls, Doors", and blank text leaves just the
        /// name. A non-string sender fails the cast and the title stays as it was.
        /// </summary>
        public void SelectedCategoriesChanged(object sender, EventArgs e)
        {
            try
            {
                String selectedCategories = (string)sender;
                if (!String.IsNullOrWhiteSpace(selectedCategories))
                {
                    this.Text = Localization.GetString(this.Name) + " - " + selectedCategories;
                }
                else
                {
                    this.Text = Localization.GetString(this.Name);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor, so localization and event hooks are in place
        /// before the browser is configured.
        /// </summary>
        public FormAnalyseQuantities1(UIApplication uiApp, AnalyseQuantities1 caller, string selectedParametersXmlFile)
            : this()
        {
            _caller = caller;
            _uiApp = uiApp;
            // Needs an active UI document; the document is cached for later use.
            _dbDocument = _uiApp.ActiveUIDocument.Document;
            // A failure while hiding browser features is swallowed so that Init below still runs.
            try
            {
                elementBrowser.IncludeCalculateValue = false;
                elementBrowser.IncludeCopy = false;
                elementBrowser.IncludePaste = false;
                elementBrowser.IncludeCopyValue = false;
                elementBrowser.bidBrowser.menuItemDeleteRows.Visible = false;
            }
            catch
            {
            }
            elementBrowser.Init(selectedParametersXmlFile);
        }


        /// <summary>
        /// Show the dialog.
        /// setUiData = true : the UI state is collected before showing and restored after the first tree selection.
        /// </summary>
        /// <param name="setUiData"></param>
        public DialogResult ShowDialog(bool setUiData)
        {
            if (setUiData)
            {
                // The UI state is captured before the window opens, so it can be restored once the
                // tree first selects.
                elementBrowser.bidBrowser.CollectUiData();
                ClearSelect = false;
                // One-shot subscription; the handler removes itself on the first event.
                elementBrowser.bidBrowser.TreeAfterSelect += bidBrowser_TreeAfterSelect;
            }

            return this.ShowDialog();
        }

        private void bidBrowser_TreeAfterSelect(object sender, EventArgs args)
        {
            // Unsubscribing first means only the first tree selection restores the UI data; later
            // selections leave it alone.
            elementBrowser.bidBrowser.TreeAfterSelect -= bidBrowser_TreeAfterSelect;
            elementBrowser.bidBrowser.SetUiData();
            // From here on, SetRowFilter is called with true.
            ClearSelect = true;
        }


        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes with DialogResult.OK and leaves ExitCode as it was.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void buttonAdjustView_Click(object sender, EventArgs e)
        {
            // No DialogResult is set, so closing the modal form returns Cancel; the opener tells
            // this case apart by ExitCode.
            ExitCode = ExitCodes.AdjustView;
            this.Close();
        }

        public void SetRowFilter(System.Windows.Forms.TreeNode node)
        {
            Utilities.Utilities.SetRowFilter(elementBrowser, node, ClearSelect);
        }

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        private void FormAnalyseQuantities1_Load(object sender, EventArgs e)
        {

            // The saved position is applied before the controller-dependent controls are adjusted.
            SetPosition();

            if (FormMultiConfigurationController != null)
            {
                // GenericButton1 is shown only when ShowSelectCategories is true; with no
                // controller its visibility is not touched.
                elementBrowser.bidBrowser.GenericButton1.Visible = false;
                if (ShowSelectCategories == true)
                {
                    elementBrowser.bidBrowser.GenericButton1.Visible = true;
                }

                if (FormMultiConfigurationController.SortFilterController != null)
                {
                    FormMultiConfigurationController.SetSortFilter();
                }
            }
        }

        /// <summary>
        /// Restores the position and size kept from the last closed instance; the first time, only
        /// the location is set and the size stays at its designer value.
        /// </summary>
        private void SetPosition()
        {
            if (locationX != 0)
            {
                this.Location = new System.Drawing.Point(locationX, locationY);
                this.Size = new System.Drawing.Size(width, height);
            }
            else
            {
                this.Location = new System.Drawing.Point(100, 100);
            }
        }

        private void FormAnalyseQuantities1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saving happens on every close, whichever button or path caused it.
            locationX = this.Location.X;
            locationY = this.Location.Y;
            height = this.Height;
            width = this.Width;
        }

        /// <summary>
        /// Reloads the browser configuration, then reapplies the sort/filter only when both the
        /// controller and its SortFilterController exist.
        /// </summary>
        public void CloseDataRefresh()
        {
            elementBrowser.RefreshConfiguration();
            if ((FormMultiConfigurationController != null) && (FormMultiConfigurationController.SortFilterController != null)) FormMultiConfigurationController.SetSortFilter();
        }


        public DialogResult ShowDialog(List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, string categorySelectedParametersXmlFile, ElementInfoControler controller)
        {
            // A marquee progress bar covers the setup and is hidden on both the early return and
            // the normal path.
            MilaTix.ProgressBar.Progress.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"), true, false);
            MilaTix.ProgressBar.Progress.ProgressMargue();
            // Without a given controller a Modify2 controller is built whose first argument is
            // "groupingap_" followed by the file name.
            if (controller == null)
                elementBrowser.controler = new ElementInfoControlerModify2(
                    "groupingap_" + categorySelectedParametersXmlFile
                    , categorySelectedParametersXmlFile
                    , null);
            else
                elementBrowser.controler = controller;


            // A failed Init returns Cancel without ever showing the window.
            if (!elementBrowser.Init(_uiApp, allDocuments, elements, selectedElements))
            {
                if (MilaTix.ProgressBar.Progress.IsShown) MilaTix.ProgressBar.Progress.Hide();
                return System.Windows.Forms.DialogResult.Cancel;
            }


            // Only controllers that implement IModifyElementsController2 get InitController.
            var test = elementBrowser.controler as IModifyElementsController2;

            if (test != null)
            {
                // The ref parameter needs a variable of type ElementBrowserModify2, so the field
                // is copied into a local first.
                ElementBrowserModify2 browser = elementBrowser;
                test.InitController(ref browser);
            }

            if (FormMultiConfigurationController != null)
            {
                ElementBrowserModify2 test2 = elementBrowser;
                if (test2 != null)
                {
                    FormMultiConfigurationController.ForceDisableCalculateFormulasRefreshCheckBox = true;
                    FormMultiConfigurationController.InitController(ref test2, true);
                }
            }

            try
            {
                if (FormMultiConfigurationController != null && FormMultiConfigurationController._checkBoxUpdateParametersByFormulas != null)
                {
                    // The form widens by the formula checkbox's width; any failure while reading
                    // it is ignored.
                    this.Width += FormMultiConfigurationController._checkBoxUpdateParametersByFormulas.Width;
                }
            }
            catch
            {
            }

            if (MilaTix.ProgressBar.Progress.IsShown) MilaTix.ProgressBar.Progress.Hide();

            if (this.CheckForScheduleColumns && elementBrowser.SelectedCategories != null)
            {

                #region Schedulable Field Color

                if (this.FormMultiConfigurationController != null)
                {
                    // The controller calls OnSchedulableFieldColorCheckBoxChanged when its
                    // checkbox changes, and its RefreshControls is stored so the
                    // multi-configuration controller can refresh that row.
                    var _schedulableFieldFormColorController = new SchedulableFieldColorController(this.OnSchedulableFieldColorCheckBoxChanged);

                    // save the method reference to be able to refresh the controls in the row of check boxes
                    this.FormMultiConfigurationController._refreshControls = _schedulableFieldFormColorController.RefreshControls;

                    // let the form refresh itself
                    this.FormMultiConfigurationController.RefreshCustomControls();

                    // Invoked once directly with null sender and arguments, after which the form
                    // widens by the controller's width.
                    _schedulableFieldFormColorController.OnCheckChanged(null, null);
                    this.Width = this.Width + _schedulableFieldFormColorController.GetWidth();
                }
                
                // With two or more categories, InvalidElementId is passed to get the fields;
                // otherwise the first category's Id is used.
                if (this.elementBrowser.SelectedCategories.Count > 1)
                {
                    this.elementBrowser._schedulableFields = ScheduleManager.GetCategorySchedulableFields(_uiApp.ActiveUIDocument.Document, ElementId.InvalidElementId);
                }
                else
                {
                    this.elementBrowser._schedulableFields = ScheduleManager.GetCategorySchedulableFields(_uiApp.ActiveUIDocument.Document, this.elementBrowser.SelectedCategories.First().Id);
                }
                #endregion
            }
            
            return this.ShowDialog();
        }


        /// <summary>
        /// Removing the handler first keeps at most one subscription, since removing a handler that
        /// is not attached has no effect; the refresh then repaints cells with or without the
        /// coloring.
        /// </summary>
        public void OnSchedulableFieldColorCheckBoxChanged(bool isChecked)
        {
            try
            {
                try { elementBrowser.bidBrowser.DataGridView.CellFormatting -= elementBrowser.DataGridView_CellFormatting; }
                catch { }
                if (isChecked)
                {
                    elementBrowser.bidBrowser.DataGridView.CellFormatting += elementBrowser.DataGridView_CellFormatting;
                }
                else
                {
                    try { elementBrowser.bidBrowser.DataGridView.CellFormatting -= elementBrowser.DataGridView_CellFormatting; }
                    catch { }
                }
                elementBrowser.bidBrowser.DataGridView.Refresh();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Read by the opener after the dialog returns; Undefined is the starting value.
        /// </summary>
        public enum ExitCodes
        {
            Undefined = 0,
            RefreshData = 1,
            AdjustView = 2
        }
    }
}
