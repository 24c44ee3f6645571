/*
 * Shows Revit elements in an editable grid dialog. The ShowDialog entry points take either the
 * current selection or a caller-supplied element dictionary. They check the categories against
 * CategoryIds, pick a per-category parameter settings file and build ElementInfoCS rows, which
 * ShowDialog2 or ShowDialog2Modless pass to the ElementBrowserModify2 control together with a
 * controller. Either the shared FormController is re-initialised with the chosen file, or a new
 * ElementInfoControlerModify2 is built, so the group calculation, the collectors and the browser
 * all read the same file pair. The Load, Shown and FormClosing handlers restore and save the
 * window layout in static fields and may recalculate formulas, and the buttons report back through
 * DialogResult or ExitCode.
 */
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;
using MilaTix.Revit.Extentions.Common.Interfaces;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MilaTix.Global;
using DataTable = System.Data.DataTable;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// OpenHelp is wired to HelpRequested, so F1 works on this form. ExitCode lets a caller tell an
    /// adjust-view close apart from a plain cancel, because both leave DialogResult at Cancel on a
    /// modal form.
    /// </summary>
    public class MODIFY2_TEST : System.Windows.Forms.Form, MilaTix.Revit.Extentions.Utilities.IF1Help, IExitCodes
    {
        private bool collectAssemblyCategories = false;
        
        #region Metos structuring winform

        /// <summary>
        /// The layout fields are static, so the last closed instance's position, size and splitter
        /// distance carry over to the next instance in the same process. FormClosing writes them
        /// and SetPosition reads them. A stored locationX of zero counts as "nothing saved yet".
        /// </summary>
        private static int locationX;
        private static int locationY;
        /// <summary>
        /// Public so other code can read or preset the remembered size. SetPosition applies width
        /// and height only when locationX is non-zero.
        /// </summary>
        public static int height;
        public static int width;
        private static int splitterDistance;

        private Autodesk.Revit.UI.UIApplication uiApp;
        /// <summary>
        /// Category caption shared by every entry point. It is filled by the settings-file choice
        /// or by elementBrowser.Init through ref, appended to the title, and reset to "" when it
        /// comes back null.
        /// </summary>
        private string selectedCategoriesName;

        public bool _createAdditionalMenuForDataReader;
        private bool _createUpdateRoomSpaceMenuItem;

        /// <summary>
        /// Whitelist of category ids checked by CheckCategories. Null means every category is
        /// accepted. When set, every category in the selection must appear in it, or the entry
        /// points warn and stop.
        /// </summary>
        public HashSet<long> CategoryIds;
        /// <summary>
        /// Used only by the modal adjust-view path: true minimizes the form instead of closing it
        /// after ExitCode is set.
        /// </summary>
        public bool MinimizeFormOnAdjustView;
        /// <summary>
        /// When true, every activation of the form, including coming back from another window,
        /// makes the browser's _bem re-select its elements in the project.
        /// </summary>
        public bool RefreshActiveViewAfterFormIsActivated;
        /// <summary>
        /// Copied into
        /// FormMultiConfigurationController.ForceDisableCalculateFormulasRefreshCheckBox, but only
        /// by the interference overload that takes an IInterferenceRun from the Utilities
        /// namespace.
        /// </summary>
        public bool ExcludeFormulasForCalculatingValue;
        public string LibraryLocation;
        /// <summary>
        /// Optional caller-supplied controller. When set, it is re-initialised with each chosen
        /// settings file and asked to choose that file. When null, a fresh
        /// ElementInfoControlerModify2 is built each time from the "sp_" naming rule.
        /// </summary>
        public ElementInfoControlerModify2 FormController = null;
        /// <summary>
        /// When set, it can replace the collected element lists, is bound to the browser after
        /// Init, drives sort filters and holds the formula data that Shown and Adjust View use for
        /// recalculation.
        /// </summary>
        public MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers.MultiConfigurationController2 FormMultiConfigurationController = null;
        /// <summary>
        /// Copied onto the controller by GetAgregattedGroups, but only when the list is non-empty.
        /// An empty list leaves the controller's own defaults in place.
        /// </summary>
        public List<MilaTix.ElementExtentions.ParameterInfo> FormDefaultParameters = null;
        public Dictionary<string, List<string>> FormDefaultGrouping = null;

        /// <summary>
        /// Folder that RecalculateAllFormulas combines with the metric or imperial formula-check
        /// family file name. ShowDialog2 also passes it to the browser.
        /// </summary>
        public string BidLibraryLocation;
        /// <summary>
        /// Set to FormExitCodes.adjustView when Adjust View is pressed on a modal form, so the
        /// caller can react after the dialog returns.
        /// </summary>
        public MilaTix.Global.FormExitCodes ExitCode;
        public bool RestoreState;
        /// <summary>
        /// When true, Load skips position restore, window-state reset, sort filter and settings
        /// binding, so a form reopened after an adjust-view pass keeps its current state.
        /// </summary>
        public bool AdjustViewMode = false;
        private Action<bool> RefreshChangesCutOpening;
        /// <summary>
        /// Optional predicate used only by ShowDialogModless. Selected and collected elements for
        /// which it returns false are left out. Null keeps every element.
        /// </summary>
        public Func<Autodesk.Revit.DB.Element, bool> FilterElementFunction;
        /// <summary>
        /// Optional hook run by ShowDialogModless on each ElementInfoCS it builds, both selected
        /// and collected, before the element is added.
        /// </summary>
        public Action<MilaTix.ElementExtentions.ElementInfoCS> CollectAdditionalInfoForElement;
        /// <summary>
        /// When true, ShowDialog2 and ShowDialog2Modless load the schedulable fields into the
        /// browser after initialisation.
        /// </summary>
        public bool CheckForScheduleColumns;
        /// <summary>
        /// Makes Adjust View behave as on a modeless form (refresh in place) even when the form was
        /// shown modally.
        /// </summary>
        public bool ModalFormAsModeless = false;


         #endregion Metos structuring winform

        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Button buttonAdjustView;
        public System.Windows.Forms.Button buttonCancel;
        public System.Windows.Forms.Button buttonOK;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelSuper;
        public ElementBrowserModify2 elementBrowser;

        /// <summary>
        /// Start folder and file stored by the four-argument constructor. No shown member of this
        /// form reads them.
        /// </summary>
        public string _initialDirectory = string.Empty;
        public string _initialFile = string.Empty;
        public bool insertion = true;
        /// <summary>
        /// Passed as the last argument of elementBrowser.Init in ShowDialog2Modless. ShowDialog2
        /// always passes false there.
        /// </summary>
        public bool UseModelessBEM = true;

        /// <summary>
        /// Base constructor that every other constructor chains to. Outside the designer it
        /// localises the form, the browser's bidBrowser and the three buttons by resource key. It
        /// also subscribes SelectedCategoriesChanged so the title follows category changes, and
        /// hooks the grid context menu's Opening event.
        /// </summary>
        public MODIFY2_TEST()
        {
            InitializeComponent();
            if (!DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
                Ac.Mui.Localization.SetControlText(elementBrowser.bidBrowser);
                this.buttonAdjustView.Text = Ac.Mui.Localization.GetString("buttonAdjustView");
                this.buttonCancel.Text = Ac.Mui.Localization.GetString("buttonCancel");
                this.buttonOK.Text = Ac.Mui.Localization.GetString("buttonOK");
                this.elementBrowser.SelectedCategoriesChanged += SelectedCategoriesChanged;
                elementBrowser.bidBrowser.cmGrid.Opening += cmGrid_Opening;
            }
        }

        /// <summary>
        /// Calls the base handler first so Activated subscribers run, then optionally re-selects
        /// the browser's elements in the project on every activation.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (RefreshActiveViewAfterFormIsActivated)
            {
                elementBrowser._bem.SelectElementsInProject(true);

            }
        }
        /// <summary>
        /// Chains to the base constructor and keeps the default parameters only if the list is
        /// non-empty. GetAgregattedGroups later copies them onto the controller.
        /// </summary>
        public MODIFY2_TEST(List<MilaTix.ElementExtentions.ParameterInfo> defaultParameters)
            : this()
        {
            if (defaultParameters != null && defaultParameters.Count > 0)
            {
                FormDefaultParameters = defaultParameters;
            }
        }

        void cmGrid_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            
        }

        /// <summary>
        /// Chains to the base constructor and stores whether the extra data-reader menu should be
        /// created. No shown member reads that flag.
        /// </summary>
        public MODIFY2_TEST(bool createAdditionMenu) : this()
        {
            _createAdditionalMenuForDataReader = createAdditionMenu;

        }

        /// <summary>
        /// Chains through the one-flag constructor, so the base setup and the data-reader flag are
        /// applied before the room/space flag and the initial directory and file are stored.
        /// </summary>
        public MODIFY2_TEST(bool createAdditionMenu, bool createUpdateRoomSpaceMenuItem, string initialDirectory, string initialFile)
            : this(createAdditionMenu)
        {
            _createUpdateRoomSpaceMenuItem = createUpdateRoomSpaceMenuItem;
            _initialDirectory = initialDirectory;
            _initialFile = initialFile;
        }

        /// <summary>
        /// The sender is the new category caption as a string, and everything after the first " - "
        /// in the title is replaced with it. Example: "Edit - Walls" with "Doors" becomes "Edit -
        /// Doors", and with "" becomes "Edit". A title without " - " always gets " - " plus the
        /// text appended. A sender that is not a string throws on the cast and leaves the title
        /// unchanged.
        /// </summary>
        public void SelectedCategoriesChanged(object sender, EventArgs e)
        {
            try
            {
                string newText = (string)sender;
                int ind = this.Text.IndexOf(" - ");
                if (ind != -1)
                {
                    if (!string.IsNullOrWhiteSpace(newText))
                    {
                        this.Text = this.Text.Substring(0, ind) + " - " + newText;
                    }
                    else
                    {
                        this.Text = this.Text.Substring(0, ind);
                    }
                }
                else
                {
                    this.Text = this.Text + " - " + newText;
                }
                
            }
            catch { }

        }

        /// <summary>
        /// Stores the application for later use. RecalculateAllFormulas needs uiApp for the active
        /// document, and the entry points also set it themselves.
        /// </summary>
        public void SetuiApp(Autodesk.Revit.UI.UIApplication uiApp)
        {
            this.uiApp = uiApp;
        }

        /// <summary>
        /// Type-mode entry point. It initialises the browser types with an empty element list and
        /// one fixed category id for all open documents, then shows the form modally.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowDialog(Autodesk.Revit.UI.UIApplication uiApp, bool showOnlyCategoryTypes, string CategorySelectedParameterXmlFile = "")
        {
            List<MilaTix.ElementExtentions.ElementInfoCS> elements = new List<MilaTix.ElementExtentions.ElementInfoCS>();
            List<Autodesk.Revit.DB.Document> allDocuments = MilaTix.ElementUtils.DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
            HashSet<long> categories = new HashSet<long>() { -2000011 };
            elementBrowser.InitTypes(uiApp, allDocuments, elements, categories);

            return base.ShowDialog();
        }

        /// <summary>
        /// Modal entry point driven by the Revit selection. It collects the selected elements and
        /// their categories, checks them, chooses the settings file, then collects every non-type
        /// instance of those categories in all documents before ShowDialog2 shows the form. It
        /// returns Cancel without showing anything when a category is not allowed or the controller
        /// declines to name a settings file.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowDialog(Autodesk.Revit.UI.UIApplication uiApp, string CategorySelectedParameterXmlFile = "")
        {
            List<MilaTix.ElementExtentions.ElementInfoCS> elements = new List<MilaTix.ElementExtentions.ElementInfoCS>();
            HashSet<Autodesk.Revit.DB.ElementId> categories = new HashSet<Autodesk.Revit.DB.ElementId>();
            HashSet<MilaTix.ElementExtentions.ElementInfoCS> selectedElements = new HashSet<MilaTix.ElementExtentions.ElementInfoCS>();

            // Selected elements without a category are skipped. Each one kept becomes an
            // ElementInfoCS built with true, and adding its category id to the set removes
            // duplicates.
            List<Autodesk.Revit.DB.Element> selectedElementsIds = MilaTix.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
            foreach (Autodesk.Revit.DB.Element elem in selectedElementsIds)
            {
                if (elem != null && elem.Category != null)
                {
                    categories.Add(elem.Category.Id);

                    MilaTix.ElementExtentions.ElementInfoCS el = new MilaTix.ElementExtentions.ElementInfoCS(elem, true);

                    selectedElements.Add(el);
                }
            }

            List<Autodesk.Revit.DB.Document> allDocuments = MilaTix.ElementUtils.DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);

            // A caller-supplied file is kept as the start value. Without a FormController, the
            // branch below overwrites it in every case.
            string categorySelectedParametersXmlFile = string.Empty;
            if (!string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
            {
                categorySelectedParametersXmlFile = CategorySelectedParameterXmlFile;
            }

            if (!CheckCategories(categories))
            {
                MilaTix.Revit.Extentions.Utilities.MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageCategoriesNotSupported"), MessageBoxIcon.Warning);

                return System.Windows.Forms.DialogResult.Cancel;
            }

            // Without a controller, one category gives "sp_<category>.xml" taken from the first
            // selected element; for example "Walls" gives "sp_Walls.xml". Several categories give
            // "sp_Default.xml" and an empty caption.
            if (FormController == null)
            {
                if (categories.Count == 1)
                {
                    selectedElementsIds = MilaTix.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
                    foreach (Autodesk.Revit.DB.Element elem in selectedElementsIds)
                    {
                        if (elem == null || elem.Category == null)
                            continue;
                        categorySelectedParametersXmlFile = "sp_" + elem.Category.Name + ".xml";
                        selectedCategoriesName = elem.Category.Name;
                        break;
                    }

                }
                else
                {
                    categorySelectedParametersXmlFile = "sp_Default.xml";
                    selectedCategoriesName = "";
                }
            }
            else
            {
                // The controller chooses the file only when the caller gave none. It also fills
                // selectedCategoriesName and the message string s through ref.
                string s = null;
                if (string.IsNullOrEmpty(categorySelectedParametersXmlFile))
                {
                    selectedElementsIds = MilaTix.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
                    categorySelectedParametersXmlFile = FormController.GetCategorySelectedParameterXmlFile(categories, selectedElementsIds, ref selectedCategoriesName, ref s, uiApp, CategoryIds);
                }

                // A null file name means the controller declined. Its message, if any, is shown as
                // a warning and the dialog is not opened.
                if (categorySelectedParametersXmlFile == null)
                {
                    if (s != null)
                    {
                        MilaTix.Revit.Extentions.Utilities.MessageBoxUtilities.ShowText(s, MessageBoxIcon.Warning);
                    }
                        
                    return System.Windows.Forms.DialogResult.Cancel;
                }
                
                // Passes the collected category set to the controller's default configuration
                // before the grouping file is derived.
                if (FormController.DefaultConfiguration != null)
                {
                    FormController.DefaultConfiguration.SetCategoryData(categories);
                }
            }

            if (selectedCategoriesName == null)
            {
                selectedCategoriesName = "";
            }
            // Works out which field groups to read for each collected element. The grouping file
            // name is the settings file with "grouping_" in front, for example
            // "grouping_sp_Walls.xml".
            var group = this.GetAgregattedGroups(categorySelectedParametersXmlFile);
            string groupingXmlFile = "grouping_" + categorySelectedParametersXmlFile;
            ElementInfoControlerModify2 controller = null;
            if (FormController == null)
            {
                controller = new ElementInfoControlerModify2(groupingXmlFile, categorySelectedParametersXmlFile);
            }
            else
            {
                controller = FormController;
                controller.Init(groupingXmlFile, categorySelectedParametersXmlFile);
            }
            // GetFilter is run on the freshly initialised controller before elements are
            // collected.
            ElementFilter elementFilter;
            ElementFilterSelected elementFilterSelected;
            controller.GetFilter(out elementFilter, out elementFilterSelected);

            // Gathers every non-type instance of each selected category in every document. Each
            // ElementInfoCS is built with false and filled only for the groups worked out above.
            foreach (Autodesk.Revit.DB.ElementId catId in categories)
            {
                foreach (Autodesk.Revit.DB.Document doc in allDocuments)
                {
                    var coll = new Autodesk.Revit.DB.FilteredElementCollector(doc).OfCategoryId(catId)
                        .WhereElementIsNotElementType();
                    foreach (Autodesk.Revit.DB.Element element in coll)
                    {
                        MilaTix.ElementExtentions.ElementInfoCS el = new MilaTix.ElementExtentions.ElementInfoCS(element, false);
                        el.InitalizeFieldsByGroups(element, allDocuments, false, groups : group);

                        // An element whose document path differs from the active document's path
                        // is marked read-only in the grid.
                        if (uiApp.ActiveUIDocument.Document.PathName != doc.PathName)
                        {
                            el.ReadOnly = true;
                        }

                        elements.Add(el);
                    }



                }
            }
            // A multi-configuration controller that already holds elements replaces both the
            // collected list and the selection, so the collection above is not used in that case.
            if (FormMultiConfigurationController != null)
            {
                if (FormMultiConfigurationController.AllElements != null)
                {
                    elements = FormMultiConfigurationController.AllElements;
                    selectedElements = FormMultiConfigurationController.SelectedElements;
                }
            }
            // Tells the browser which categories are active, so its category picker matches the
            // collected data, before ShowDialog2 initialises it.
            elementBrowser.SetSelectedCategories(allDocuments, categories);

            return ShowDialog2(uiApp, allDocuments, elements, selectedElements, categorySelectedParametersXmlFile);
        }

        /// <summary>
        /// Returns true when CategoryIds is null or the set is empty. Otherwise every category id,
        /// compared through IntOrLong, must be found in CategoryIds. Example: CategoryIds {A, B}
        /// with categories {A, C} fails on C and returns false.
        /// </summary>
        private bool CheckCategories(HashSet<Autodesk.Revit.DB.ElementId> categories)
        {
            if (CategoryIds == null)
            {
                return true;
            }
            foreach (var cId in categories)
            {
                bool found = false;
                foreach (long id in CategoryIds)
                {
                    if (id == cId.IntOrLong()){
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Interference entry point. Each dictionary key and each of its related elements becomes a
        /// selected ElementInfoCS in both lists, so no collector runs. It only prepares the browser
        /// and never shows the form, so the caller must display it afterwards.
        /// </summary>
        public void ShowDialog(Autodesk.Revit.UI.UIApplication uiApp, Dictionary<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>> elementsDictionary, Dictionary<long, long> elementSpaceDictionary, MilaTix.Revit.Extentions.Utilities.InterferenceCheckInterferenceRun.IInterferenceRun InterferenceRunManager, string CategorySelectedParameterXmlFile = "")
        {
            List<MilaTix.ElementExtentions.ElementInfoCS> elements = new List<MilaTix.ElementExtentions.ElementInfoCS>();
            HashSet<Autodesk.Revit.DB.ElementId> categories = new HashSet<Autodesk.Revit.DB.ElementId>();
            HashSet<MilaTix.ElementExtentions.ElementInfoCS> selectedElements = new HashSet<MilaTix.ElementExtentions.ElementInfoCS>();

            foreach (var entry in elementsDictionary)
            {
                // An entry that throws while being read is skipped, and so is a related element,
                // so one bad element does not stop the loop.
                try
                {
                    if (entry.Key != null && entry.Key.Category != null && entry.Key.Category.Id != null)
                    {
                        categories.Add(entry.Key.Category.Id);

                        MilaTix.ElementExtentions.ElementInfoCS el = new MilaTix.ElementExtentions.ElementInfoCS(entry.Key, true);

                        selectedElements.Add(el);
                        elements.Add(el);
                        if (entry.Value != null && entry.Value.Count > 0)
                        {
                            foreach (var elem in entry.Value)
                            {
                                try
                                {
                                    if (elem != null && elem.Category != null && elem.Category.Id != null)
                                    {
                                        categories.Add(elem.Category.Id);

                                        MilaTix.ElementExtentions.ElementInfoCS el2 = new MilaTix.ElementExtentions.ElementInfoCS(elem, true);

                                        selectedElements.Add(el2);
                                        elements.Add(el2);
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
                catch { }
            }

            List<Autodesk.Revit.DB.Document> allDocuments = MilaTix.ElementUtils.DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);

            string categorySelectedParametersXmlFile = string.Empty;
            if (!string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
            {
                categorySelectedParametersXmlFile = CategorySelectedParameterXmlFile;
            }

            if (!CheckCategories(categories))
            {
                MilaTix.Revit.Extentions.Utilities.MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageCategoriesNotSupported"), MessageBoxIcon.Warning);

                return;
            }

            List<Autodesk.Revit.DB.Element> selectedElementsIds = MilaTix.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            // Unlike the selection overload, a caller-supplied file is kept when there are several
            // categories. With one category, the first given element names the file.
            if (FormController == null)
            {
                if (categories.Count == 1)
                {
                    foreach (Autodesk.Revit.DB.Element elem in elementsDictionary.Keys)
                    {
                        if (elem == null || elem.Category == null)
                            continue;
                        categorySelectedParametersXmlFile = "sp_" + elem.Category.Name + ".xml";
                        selectedCategoriesName = elem.Category.Name;
                        break;
                    }

                }
                else if (string.IsNullOrEmpty(categorySelectedParametersXmlFile))
                {
                    categorySelectedParametersXmlFile = "sp_Default.xml";
                    selectedCategoriesName = "";
                }
            }
            else
            {
                string s = null;
                if (string.IsNullOrEmpty(categorySelectedParametersXmlFile))
                {
                    categorySelectedParametersXmlFile = FormController.GetCategorySelectedParameterXmlFile(categories, selectedElementsIds, ref selectedCategoriesName, ref s, uiApp, CategoryIds);
                }

                if (categorySelectedParametersXmlFile == null)
                {
                    if (s != null)
                    {
                        MilaTix.Revit.Extentions.Utilities.MessageBoxUtilities.ShowText(s, MessageBoxIcon.Warning);
                    }

                    return;
                }
                
                if (FormController.DefaultConfiguration != null)
                {
                    FormController.DefaultConfiguration.SetCategoryData(categories);
                }
            }

            if (selectedCategoriesName == null)
            {
                selectedCategoriesName = "";
            }
            // Here all field groups are requested, provided the selected filter lists at least one
            // group.
            var groups = this.GetAgregattedGroups(categorySelectedParametersXmlFile, true);
            string groupingXmlFile = "grouping_" + categorySelectedParametersXmlFile;
            ElementInfoControlerModify2 controller = null;
            if (FormController == null)
            {
                controller = new ElementInfoControlerModify2(groupingXmlFile, categorySelectedParametersXmlFile);
            }
            else
            {
                controller = FormController;
                controller.Init(groupingXmlFile, categorySelectedParametersXmlFile);
            }
            ElementFilter elementFilter;
            ElementFilterSelected elementFilterSelected;
            controller.GetFilter(out elementFilter, out elementFilterSelected);

            // A marquee progress bar covers browser initialisation. Every exit after this point
            // hides it, including the early return on a failed Init.
            MilaTix.ProgressBar.Progress.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"), true, false);
            MilaTix.ProgressBar.Progress.ProgressMargue();

            this.uiApp = uiApp;
            // The browser first gets the settings file alone. Then its controler is set to a new
            // or re-initialised controller that uses the same file pair as the local controller
            // above.
            elementBrowser.Init(categorySelectedParametersXmlFile);

            if (FormController == null)
            {
                elementBrowser.controler = new ElementInfoControlerModify2(groupingXmlFile, categorySelectedParametersXmlFile);
            }
            else
            {
                elementBrowser.controler = FormController;
                ElementInfoControlerModify2 gs = elementBrowser.controler as ElementInfoControlerModify2;
                if (gs != null)
                {
                    gs.Init(groupingXmlFile, categorySelectedParametersXmlFile);
                }
            }

            // Full browser initialisation with the element dictionary, the space map and the
            // interference run manager. A false result stops without changing the title or binding
            // any controller.
            if (!elementBrowser.Init(uiApp, elementsDictionary, allDocuments, elements, selectedElements, CategoryIds, true, ref selectedCategoriesName, elementSpaceDictionary, InterferenceRunManager))
            {
                if (MilaTix.ProgressBar.Progress.IsShown)
                {
                    MilaTix.ProgressBar.Progress.Hide();
                }
                return;
            }
            
            if (!string.IsNullOrWhiteSpace(selectedCategoriesName))
            {
                this.Text = this.Text + " - " + selectedCategoriesName;
            }

            if (MilaTix.ProgressBar.Progress.IsShown)
            {
                MilaTix.ProgressBar.Progress.Hide();
            }

            // Controllers that implement IModifyElementsController2 are bound to the browser only
            // after a successful Init, because they receive the browser by ref.
            IModifyElementsController2 conn = elementBrowser.controler as IModifyElementsController2;
            if (conn != null)
            {
                conn.InitController(ref elementBrowser);
            }
            if (FormMultiConfigurationController != null)
            {
                // The exclude flag must be copied before InitController, which receives the
                // browser together with it.
                FormMultiConfigurationController.ForceDisableCalculateFormulasRefreshCheckBox = this.ExcludeFormulasForCalculatingValue;
                FormMultiConfigurationController.InitController(ref elementBrowser, true);
                
            }
        }

        /// <summary>
        /// Same flow as the previous interference overload, with a different IInterferenceRun type
        /// and two extra tables for element relations and additional info passed to the browser. It
        /// also leaves showing the form to the caller and does not copy
        /// ExcludeFormulasForCalculatingValue.
        /// </summary>
        public void ShowDialog(Autodesk.Revit.UI.UIApplication uiApp, Dictionary<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>> elementsDictionary, Dictionary<long, long> elementSpaceDictionary, MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable.IInterferenceRun InterferenceRunManager, string CategorySelectedParameterXmlFile, DataTable ElementRelations, DataTable AditionalInfo)
        {
            List<MilaTix.ElementExtentions.ElementInfoCS> elements = new List<MilaTix.ElementExtentions.ElementInfoCS>();
            HashSet<Autodesk.Revit.DB.ElementId> categories = new HashSet<Autodesk.Revit.DB.ElementId>();
            HashSet<MilaTix.ElementExtentions.ElementInfoCS> selectedElements = new HashSet<MilaTix.ElementExtentions.ElementInfoCS>();

            foreach (var entry in elementsDictionary)
            {
                try
                {
                    if (entry.Key != null && entry.Key.Category != null && entry.Key.Category.Id != null)
                    {
                        categories.Add(entry.Key.Category.Id);

                        MilaTix.ElementExtentions.ElementInfoCS el = new MilaTix.ElementExtentions.ElementInfoCS(entry.Key, true);

                        selectedElements.Add(el);
                        elements.Add(el);
                        if (entry.Value != null && entry.Value.Count > 0)
                        {
                            foreach (var elem in entry.Value)
                            {
                                try
                                {
                                    if (elem != null && elem.Category != null && elem.Category.Id != null)
                                    {
                                        categories.Add(elem.Category.Id);

                                        MilaTix.ElementExtentions.ElementInfoCS el2 = new MilaTix.ElementExtentions.ElementInfoCS(elem, true);

                                        selectedElements.Add(el2);
                                        elements.Add(el2);
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
                catch { }
            }

            List<Autodesk.Revit.DB.Document> allDocuments = MilaTix.ElementUtils.DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);

            string categorySelectedParametersXmlFile = string.Empty;
            if (!string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
            {
                categorySelectedParametersXmlFile = CategorySelectedParameterXmlFile;
            }

            if (!CheckCategories(categories))
            {
                MilaTix.Revit.Extentions.Utilities.MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageCategoriesNotSupported"), MessageBoxIcon.Warning);

                return;
            }

            List<Autodesk.Revit.DB.Element> selectedElementsIds = MilaTix.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            if (FormController == null)
            {
                if (categories.Count == 1)
                {
                    foreach (Autodesk.Revit.DB.Element elem in elementsDictionary.Keys)
                    {
                        if (elem == null || elem.Category == null)
                            continue;
                        categorySelectedParametersXmlFile = "sp_" + elem.Category.Name + ".xml";
                        selectedCategoriesName = elem.Category.Name;
                        break;
                    }

                }
                else if (string.IsNullOrEmpty(categorySelectedParametersXmlFile))
                {
                    categorySelectedParametersXmlFile = "sp_Default.xml";
                    selectedCategoriesName = "";
                }
            }
            else
            {
                string s = null;
                if (string.IsNullOrEmpty(categorySelectedParametersXmlFile))
                {
                    categorySelectedParametersXmlFile = FormController.GetCategorySelectedParameterXmlFile(categories, selectedElementsIds, ref selectedCategoriesName, ref s, uiApp, CategoryIds);
                }

                if (categorySelectedParametersXmlFile == null)
                {
                    if (s != null)
                    {
                        MilaTix.Revit.Extentions.Utilities.MessageBoxUtilities.ShowText(s, MessageBoxIcon.Warning);
                    }

                    return;
                }


                if (FormController.DefaultConfiguration != null)
                {
                    FormController.DefaultConfiguration.SetCategoryData(categories);
                }
            }

            if (selectedCategoriesName == null)
            {
                selectedCategoriesName = "";
            }

            var groups = this.GetAgregattedGroups(categorySelectedParametersXmlFile, true);
            string groupingXmlFile = "grouping_" + categorySelectedParametersXmlFile;
            ElementInfoControlerModify2 controller = null;
            if (FormController == null)
            {
                controller = new ElementInfoControlerModify2(groupingXmlFile, categorySelectedParametersXmlFile);
            }
            else
            {
                controller = FormController;
                controller.Init(groupingXmlFile, categorySelectedParametersXmlFile);
            }
            ElementFilter elementFilter;
            ElementFilterSelected elementFilterSelected;
            controller.GetFilter(out elementFilter, out elementFilterSelected);

            MilaTix.ProgressBar.Progress.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"), true, false);
            MilaTix.ProgressBar.Progress.ProgressMargue();

            this.uiApp = uiApp;
            elementBrowser.Init(categorySelectedParametersXmlFile);

            if (FormController == null)
            {
                elementBrowser.controler = new ElementInfoControlerModify2(groupingXmlFile, categorySelectedParametersXmlFile);
            }
            else
            {
                elementBrowser.controler = FormController;
                ElementInfoControlerModify2 gs = elementBrowser.controler as ElementInfoControlerModify2;
                if (gs != null)
                {
                    gs.Init(groupingXmlFile, categorySelectedParametersXmlFile);
                }
            }

            if (!elementBrowser.Init(uiApp, elementsDictionary, allDocuments, elements, selectedElements, CategoryIds, true, ref selectedCategoriesName, elementSpaceDictionary, InterferenceRunManager, ElementRelations, AditionalInfo))
            {
                if (MilaTix.ProgressBar.Progress.IsShown)
                {
                    MilaTix.ProgressBar.Progress.Hide();
                }
                return;
            }

            if (!string.IsNullOrWhiteSpace(selectedCategoriesName))
            {
                this.Text = this.Text + " - " + selectedCategoriesName;
            }

            if (MilaTix.ProgressBar.Progress.IsShown)
            {
                MilaTix.ProgressBar.Progress.Hide();
            }

            IModifyElementsController2 conn = elementBrowser.controler as IModifyElementsController2;
            if (conn != null)
            {
                conn.InitController(ref elementBrowser);
            }
            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser, true);

            }
        }

        /// <summary>
        /// Runs the refresh callback, when one is set, with true and then rebuilds the browser
        /// tree. Any failure is swallowed, and the method returns true in every case.
        /// </summary>
        public bool RefreshCutOpeningStructuralData(string fileName)
        {
            try
            {

                if (RefreshChangesCutOpening != null)
                {
                    RefreshChangesCutOpening.Invoke(true);
                }
                elementBrowser.bidBrowser.UpdateTree();
            }
            catch { }
            return true;
        }

        /// <summary>
        /// Re-initialises the shared or a new controller with the file pair and reads its selected
        /// filter. The result starts as Common, and each group name in the filter adds a flag.
        /// Example: Groups ["Host"] gives Common|Host. With getAllGroups, any non-empty Groups list
        /// gives every flag. An empty Groups list with fields replaces the result with GroupUtils'
        /// result from the fields. An exception returns whatever was gathered so far.
        /// </summary>
        public MilaTix.Global.ElementFieldGroups GetAgregattedGroups(string categorySelectedParametersXmlFile, bool getAllGroups = false  )
        {
            ElementInfoControlerModify2 controller = null;
            if (FormController == null)
            {
                controller = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }
            else
            {
                controller = FormController;
                controller.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }
            // Default parameters and grouping are copied only when non-empty, so empty lists never
            // overwrite the controller's own values.
            if (FormDefaultParameters != null && FormDefaultParameters.Count > 0)
            {
                controller.FormDefaultParameters = FormDefaultParameters;
            }
            if (FormDefaultGrouping != null && FormDefaultGrouping.Count > 0)
            {
                controller.FormDefaultGrouping = FormDefaultGrouping;
            }
            ElementFilter elementFilter;
            ElementFilterSelected elementFilterSelected;
            controller.GetFilter(out elementFilter, out elementFilterSelected);

            ElementFieldGroups forms = ElementFieldGroups.Common;
            try
            {
                if (elementFilterSelected != null)
                {
                    foreach (string grp in elementFilterSelected.Groups)
                    {
                        if (grp == "Architectural" || getAllGroups)
                        {
                            forms = forms | ElementFieldGroups.Architecture;
                        }
                        if (grp == "Common")
                        {
                            forms = forms | ElementFieldGroups.Common;
                        }
                        if (grp == "Host" || getAllGroups)
                        {
                            forms = forms | ElementFieldGroups.Host;
                        }
                        if (grp == "Mechanical" || getAllGroups)
                        {
                            forms = forms | ElementFieldGroups.MEP;
                        }
                        if (grp == "Costs" || getAllGroups)
                        {
                            forms = forms | ElementFieldGroups.Costs;
                        }
                        if (grp == "Assembly" || getAllGroups)
                        {
                            forms = forms | ElementFieldGroups.Assembly;
                        }
                    }
                    if (elementFilterSelected.Groups.Count == 0 && elementFilterSelected.Fields.Count != 0)
                    {
                        forms = GroupUtils.GetAgregattedGroupsFromFields(elementFilterSelected, elementFilter);
                    }
                }
            }
            catch { }

            return forms;
        }

        /// <summary>
        /// With false, the pick-categories button stays visible but is disabled. With true, the
        /// button is disposed; ShowDialogModless does this in only-selected mode, where changing
        /// categories would not apply.
        /// </summary>
        public void DissablePickCategoriesButton(bool destrouButton = false)
        {
            if (elementBrowser.bidBrowser.GenericButton1 != null && !destrouButton)
            {
                elementBrowser.bidBrowser.GenericButton1.Visible = true;
                elementBrowser.bidBrowser.GenericButton1.Enabled = false;
            }
            else
            {
                if (elementBrowser.bidBrowser.GenericButton1 != null && destrouButton)
                {
                    try
                    {
                        elementBrowser.bidBrowser.GenericButton1.Dispose();
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Restores the browser's saved state when asked. Then, if formulas are loaded and set to
        /// recalculate on load, it recalculates them: directly when modal, otherwise through the
        /// task executor.
        /// </summary>
        private void MODIFY2_TEST_Shown(object sender, EventArgs e)
        {
            if (RestoreState)
            {
                elementBrowser.RestoreFormState();
            }

            if (FormMultiConfigurationController != null && FormMultiConfigurationController._formulasController != null
                && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters != null
                && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas != null && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas.Count > 0
                && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.automaticRecalculateOnLoad)
            {
                if (this.Modal)
                {
                    RecalculateAllFormulas();
                }
                else
                {
                    MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(new Action(() =>
                    {
                        RecalculateAllFormulas();
                    }),"");
                
                }
            }
        }

        /// <summary>
        /// Turns off the browser's updater for the whole run and turns it back on afterwards, even
        /// when an exception was reported. It runs only when the grid has rows and the
        /// ZALTEZAElementHIDParameters column.
        /// </summary>
        private void RecalculateAllFormulas()
        {
            elementBrowser.ExecuteUpdater = false;
            try
            {
                if (elementBrowser._dataTable != null && elementBrowser._dataTable.Rows != null && elementBrowser._dataTable.Rows.Count > 0
                    && elementBrowser._dataTable.Columns.Contains("ZALTEZAElementHIDParameters"))
                {
                    List<Autodesk.Revit.DB.Element> elements = elementBrowser.GetAllElementsAsElements();
                    if (elements != null && elements.Count > 0)
                    {
                        ProgressUtilities.ShowProgress(Ac.Mui.Localization.GetString("messageRecalculatingParameterValuesByFormulas"), true, true);
                        // The formula-check family is chosen by the active document's display unit
                        // system: METRIC uses the "M_" file, anything else the "I_" file. Both are
                        // under BidLibraryLocation.
                        string formulaCheckFamilyPath = System.IO.Path.Combine(BidLibraryLocation,
                            uiApp.ActiveUIDocument.Document.DisplayUnitSystem == Autodesk.Revit.DB.DisplayUnit.METRIC ? "M_FormulaCheckFamily.rfa" : "I_FormulaCheckFamily.rfa");
                        // Formulas are applied one at a time to all browser elements. A user
                        // cancel is checked before and after each one, so cancelling stops after
                        // the formula in progress. Entries without text, formula or parameter are
                        // skipped.
                        foreach (MilaTix.Revit.Extentions.CalculateValue.ParameterFormulas item in FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas)
                        {
                            if (MilaTix.Revit.Extentions.Utilities.ProgressUtilities.WasTerminatedByUser())
                            {
                                break;
                            }
                            if (item != null && item.CurrentFormula != null && item.Parameter != null
                                && !string.IsNullOrWhiteSpace(item.CurrentFormula.formulaTXT))
                            {
                                MilaTix.Revit.Extentions.Utilities.ProgressUtilities.SetStatus( string.Format(Ac.Mui.Localization.GetString("messageCalculatingFormula"), item.CurrentFormula.formulaTXT));
                                item.CurrentFormula.CalculateFormulaForElements(uiApp.ActiveUIDocument.Document, elements, item.Parameter, formulaCheckFamilyPath, !this.FindForm().Modal);
                            }
                            if (MilaTix.Revit.Extentions.Utilities.ProgressUtilities.WasTerminatedByUser())
                            {
                                break;
                            }
                        }
                        // After the loop the progress is hidden and the grid fully refreshed, so
                        // recalculated values appear.
                        ProgressUtilities.Hide();
                        elementBrowser.RefreshDataHEAVY(false, true);
                    }
                }
            }
            catch (Exception ex)
            {
                ProgressUtilities.Hide();
                MessageBox.Show(ex.Message);
            }
            elementBrowser.ExecuteUpdater = true;
        }

        /// <summary>
        /// On a normal open it restores the saved position, forces the Normal window state and
        /// applies sort filters. In one app-domain configuration it also binds form settings to a
        /// file. Adjust-view reopens skip all of this.
        /// </summary>
        private void MODIFY2_TEST_Load(object sender, EventArgs e)
        {
            // The saved configurations' combo and Save As button go left of Adjust View (the button row runs right to left).
            if (FormMultiConfigurationController != null && FormMultiConfigurationController._buttonSaveAs.Parent == null)
            {
                FlowLayoutPanel configurations = new FlowLayoutPanel { AutoSize = true, RightToLeft = RightToLeft.No, Margin = new Padding(0) };
                configurations.Controls.Add(FormMultiConfigurationController._comboBoxSavedConfiguration);
                configurations.Controls.Add(FormMultiConfigurationController._buttonSaveAs);
                tableLayoutPanel1.Controls.Add(configurations, 3, 0);
            }
            if (!AdjustViewMode)
            {
                SetPosition();
                this.WindowState = FormWindowState.Normal;

                if (FormMultiConfigurationController != null && FormMultiConfigurationController.SortFilterController != null)
                {
                    FormMultiConfigurationController.SetSortFilter();
                }
                if (MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                {
                    MilaTix.Common.UI.ConfigurabelFormSettingsAutomatic.BindFormSettingsToFile(this,"SelectElementForAssembly.xml");
                }
            }
        }

        /// <summary>
        /// Applies the static layout only when locationX is non-zero. Otherwise the form opens at
        /// (100, 100) with its designer size. A splitter distance the container rejects is ignored.
        /// </summary>
        private void SetPosition()
        {
            if (locationX != 0)
            {
                this.Location = new System.Drawing.Point(locationX, locationY);
                this.Size = new System.Drawing.Size(width, height);
                try
                {
                    elementBrowser.bidBrowser.splitContainer1.SplitterDistance = splitterDistance;
                }
                catch { }
            }
            else
            {
                this.Location = new System.Drawing.Point(100, 100);
            }
        }

        /// <summary>
        /// Saves position, size and splitter distance to the static fields for the next instance.
        /// The dynamic section-box choice is kept for the session only when the form closes with
        /// OK. The clash-dependence value is always saved when its checkbox exists.
        /// </summary>
        private void MODIFY2_TEST_FormClosing(object sender, FormClosingEventArgs e)
        {
            System.Drawing.Rectangle bounds = this.WindowState == FormWindowState.Minimized ? this.RestoreBounds : this.Bounds;
            locationX = bounds.X;
            locationY = bounds.Y;
            height = bounds.Height;
            width = bounds.Width;
            try
            {
                splitterDistance = elementBrowser.bidBrowser.splitContainer1.SplitterDistance;
            }
            catch { }
            if (elementBrowser != null && elementBrowser._bem != null && elementBrowser._bem.CheckBoxDynamicSectionBox != null)
            {
                if (DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    ElementBrowserModify2.dynamicCheckboxCheckedSessionVar = elementBrowser._bem.CheckBoxDynamicSectionBox.Checked;
                }
            }
            try
            {
                if (elementBrowser != null && elementBrowser.bidBrowser != null && elementBrowser.bidBrowser.CheckBoxInverseTreeDependence != null)
                {
                    elementBrowser.bidBrowser.SetClashDepenedenceSessionValue();
                }
            }
            catch { }
        }
        
        /// <summary>
        /// The browser's cancel handling runs only for a modal form. Cancel is then set explicitly
        /// before closing.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.Modal)
                {
                    elementBrowser.ButtonCancelClicked();
                }
            }
            catch { }
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// On a modeless form, or a modal one flagged ModalFormAsModeless, the data is refreshed in
        /// place and formulas set to recalculate on load are recalculated again. On a modal form,
        /// ExitCode is set to adjustView and the form either minimizes or closes, so the caller can
        /// adjust the view and reopen.
        /// </summary>
        public void buttonAdjustView_Click(object sender, EventArgs e)
        {
            if (!this.Modal || ModalFormAsModeless)
            {
                elementBrowser.RefreshDataHEAVY(false,true);
                try
                {
                    if (FormMultiConfigurationController != null && FormMultiConfigurationController._formulasController != null
                    && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters != null
                    && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas != null && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas.Count > 0
                    && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.automaticRecalculateOnLoad)
                    {
                        MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(new Action(() =>
                        {
                            RecalculateAllFormulas();
                        }), "");
                    }
                }
                catch { }
            }
            else
            {
                ExitCode = FormExitCodes.adjustView;

                if (MinimizeFormOnAdjustView)
                {
                    this.WindowState = FormWindowState.Minimized;
                }
                else
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// OK is set before Close, so FormClosing sees it and keeps the dynamic section-box choice.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }


        /// <summary>
        /// Reloads the browser configuration and reapplies sort filters. Any error is swallowed.
        /// </summary>
        public void CloseDataRefresh()
        {
            try
            {
                elementBrowser.RefreshConfiguration();
                if (FormMultiConfigurationController != null && FormMultiConfigurationController.SortFilterController != null)
                {
                    FormMultiConfigurationController.SetSortFilter();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Handles F1 through HelpRequested and opens the configured help, whatever control asked
        /// for it.
        /// </summary>
        public void OpenHelp(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.ShowHelp();     
        }

        /// <summary>
        /// Modeless counterpart of the selection entry point. It applies FilterElementFunction and
        /// CollectAdditionalInfoForElement to both selected and collected elements. It returns
        /// false on a rejected category or a declined settings file, otherwise the result of
        /// ShowDialog2Modless. It does not show the form.
        /// </summary>
        public bool ShowDialogModless(Autodesk.Revit.UI.UIApplication uiApp, string CategorySelectedParameterXmlFile = "", bool onlySelected = false)
        {
            List<MilaTix.ElementExtentions.ElementInfoCS> elements = new List<MilaTix.ElementExtentions.ElementInfoCS>();
            HashSet<Autodesk.Revit.DB.ElementId> categories = new HashSet<Autodesk.Revit.DB.ElementId>();
            HashSet<MilaTix.ElementExtentions.ElementInfoCS> selectedElements = new HashSet<MilaTix.ElementExtentions.ElementInfoCS>();

            List<Autodesk.Revit.DB.Element> selectedElementsIds = MilaTix.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
            foreach (Autodesk.Revit.DB.Element elem in selectedElementsIds)
            {
                if (elem != null && elem.Category != null)
                {
                    if (this.FilterElementFunction == null || this.FilterElementFunction.Invoke(elem))
                    {
                        categories.Add(elem.Category.Id);

                        MilaTix.ElementExtentions.ElementInfoCS el = new MilaTix.ElementExtentions.ElementInfoCS(elem, true);
                        if (CollectAdditionalInfoForElement != null)
                        {
                            CollectAdditionalInfoForElement.Invoke(el);
                        }
                        selectedElements.Add(el);
                    }
                }
            }

            List<Autodesk.Revit.DB.Document> allDocuments = MilaTix.ElementUtils.DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);

            string categorySelectedParametersXmlFile = string.Empty;
            if (!string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
            {
                categorySelectedParametersXmlFile = CategorySelectedParameterXmlFile;
            }

            if (!this.CheckCategories(categories))
            {
                MilaTix.Revit.Extentions.Utilities.MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageCategoriesNotSupported"), MessageBoxIcon.Warning);

                return false;
            }
            selectedElementsIds = MilaTix.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
            // Without a FormController, the file is chosen as in the modal selection overload and
            // overwrites any file passed in. It is read from the current selection, which is not
            // filtered by FilterElementFunction.
            if (FormController == null)
            {
                if (categories.Count == 1)
                {
                    foreach (Autodesk.Revit.DB.Element elem in selectedElementsIds)
                    {
                        if (elem == null || elem.Category == null)
                            continue;
                        categorySelectedParametersXmlFile = "sp_" + elem.Category.Name + ".xml";
                        selectedCategoriesName = elem.Category.Name;
                        break;
                    }

                }
                else
                {
                    categorySelectedParametersXmlFile = "sp_Default.xml";
                    selectedCategoriesName = "";
                }
            }
            else
            {
                string s = null;
                if (string.IsNullOrEmpty(categorySelectedParametersXmlFile))
                {
                    categorySelectedParametersXmlFile = FormController.GetCategorySelectedParameterXmlFile(categories, selectedElementsIds, ref selectedCategoriesName, ref s, uiApp, CategoryIds);
                }

                if (categorySelectedParametersXmlFile == null)
                {
                    if (s != null)
                    {
                        MilaTix.Revit.Extentions.Utilities.MessageBoxUtilities.ShowText(s, MessageBoxIcon.Warning);
                    }

                    return false;
                }
                
                if (FormController.DefaultConfiguration != null)
                {
                    FormController.DefaultConfiguration.SetCategoryData(categories);
                }
            }

            if (selectedCategoriesName == null)
            {
                selectedCategoriesName = "";
            }
            var groups = this.GetAgregattedGroups(categorySelectedParametersXmlFile);
            string groupingXmlFile = "grouping_" + categorySelectedParametersXmlFile;
            ElementInfoControlerModify2 controller = null;
            if (FormController == null)
            {
                controller = new ElementInfoControlerModify2(groupingXmlFile, categorySelectedParametersXmlFile);
            }
            else
            {
                controller = FormController;
                controller.Init(groupingXmlFile, categorySelectedParametersXmlFile);
            }
            ElementFilter elementFilter;
            ElementFilterSelected elementFilterSelected;
            controller.GetFilter(out elementFilter, out elementFilterSelected);

            // With onlySelected, no collector runs. The grid holds just the filtered selection,
            // and the category picker is removed because changing categories would not apply.
            if (!onlySelected)
            {
                foreach (Autodesk.Revit.DB.ElementId catId in categories)
                {
                    foreach (Autodesk.Revit.DB.Document doc in allDocuments)
                    {

                        foreach (Autodesk.Revit.DB.Element element in new Autodesk.Revit.DB.FilteredElementCollector(doc)
                            .OfCategoryId(catId)
                            .WhereElementIsNotElementType())
                        {
                            if (FilterElementFunction == null || FilterElementFunction.Invoke(element))
                            {
                                MilaTix.ElementExtentions.ElementInfoCS el = new MilaTix.ElementExtentions.ElementInfoCS(element, false);
                                el.InitalizeFieldsByGroups(element, allDocuments, false, groups : groups);

                                if (CollectAdditionalInfoForElement != null)
                                {
                                    CollectAdditionalInfoForElement.Invoke(el);
                                }
                                // As in the modal path, elements from a document whose path
                                // differs from the active one are shown read-only.
                                if (uiApp.ActiveUIDocument.Document.PathName != doc.PathName)
                                {
                                    el.ReadOnly = true;
                                }

                                elements.Add(el);
                            }
                        }
                    }
                }
            }
            else
            {
                this.DissablePickCategoriesButton(true);
                elements.AddRange(selectedElements);
            }

            elementBrowser.SetSelectedCategories(allDocuments, categories);
            return ShowDialog2Modless(uiApp, allDocuments, elements, selectedElements, categorySelectedParametersXmlFile);
        }



        /// <summary>
        /// Shared final step of the modal selection entry point. It initialises the browser and
        /// binds the controllers, loads formulas when enabled, loads schedulable fields, fixes
        /// context-menu separators and finally shows the form modally. A failed browser Init hides
        /// the progress and returns Cancel without showing the form.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowDialog2(Autodesk.Revit.UI.UIApplication uiApp, List<Autodesk.Revit.DB.Document> allDocuments, List<MilaTix.ElementExtentions.ElementInfoCS> elements, HashSet<MilaTix.ElementExtentions.ElementInfoCS> selectedElements, string categorySelectedParametersXmlFile)
        {

            MilaTix.ProgressBar.Progress.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"), true, false);
            MilaTix.ProgressBar.Progress.ProgressMargue();

            this.uiApp = uiApp;
            elementBrowser.Init(categorySelectedParametersXmlFile);
            elementBrowser.BidLibraryLocation = this.BidLibraryLocation;
            IModifyElementsController2 conn;
            if (FormController == null)
            {
                elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }
            else
            {
                elementBrowser.controler = FormController;
                ElementInfoControlerModify2 gs = elementBrowser.controler as ElementInfoControlerModify2;
                if (gs != null)
                {
                    gs.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
                }
            }

            // The final false is the argument that ShowDialog2Modless fills from UseModelessBEM.
            if (!elementBrowser.Init(uiApp, allDocuments, elements, selectedElements, CategoryIds, true, ref selectedCategoriesName, false))
            {
                if (MilaTix.ProgressBar.Progress.IsShown)
                {
                    MilaTix.ProgressBar.Progress.Hide();
                }
                return System.Windows.Forms.DialogResult.Cancel;
            }
            
            // The "Default" caption is not added to the title, so a mixed-category session keeps
            // the plain title. The caption replaces the one SetSelectedCategories has put there.
            if (!string.IsNullOrWhiteSpace(selectedCategoriesName) && selectedCategoriesName != "Default")
            {
                SelectedCategoriesChanged(selectedCategoriesName, EventArgs.Empty);
            }

            if (MilaTix.ProgressBar.Progress.IsShown)
            {
                MilaTix.ProgressBar.Progress.Hide();
            }

            conn = elementBrowser.controler as IModifyElementsController2;
            if (conn != null)
            {
                conn.InitController(ref elementBrowser);
            }
            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser, true);
                try
                {
                    if (MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers.MultiConfigurationController2.includeFormulasForCalculatingValue
                        && FormMultiConfigurationController._formulasController != null)
                    {
                        FormMultiConfigurationController.OpenFormulasByCurrentSelectedParametersFile();

                        // When formulas are included, the form is widened by the formula
                        // checkbox's width so the extra control fits.
                        this.Width = this.Width + FormMultiConfigurationController._checkBoxUpdateParametersByFormulas.Width;
                    }
                }
                catch { }
            }

            // With several categories, the fields are requested with InvalidElementId instead of
            // one category id. With exactly one, the first category's id is used.
            if (CheckForScheduleColumns)
            {
                if (elementBrowser.SelectedCategories != null)
                {
                    if (elementBrowser.SelectedCategories.Count > 1)
                    {
                        elementBrowser._schedulableFields = MilaTix.Revit.Extentions.Migrate2013.Schedules.ScheduleManager.GetCategorySchedulableFields(uiApp.ActiveUIDocument.Document, Autodesk.Revit.DB.ElementId.InvalidElementId);

                    }
                    else
                    {
                        elementBrowser._schedulableFields = MilaTix.Revit.Extentions.Migrate2013.Schedules.ScheduleManager.GetCategorySchedulableFields(uiApp.ActiveUIDocument.Document, elementBrowser.SelectedCategories.First().Id);
                    }
                }
            }


            try
            {
                FixGridContextMenuItems(elementBrowser.bidBrowser.GridContextMenu);
            }
            catch { }
            return base.ShowDialog();
        }

        /// <summary>
        /// Makes sure a visible separator follows the "menuItemDeleteRows" and "miCalculateValue"
        /// items: it inserts one if missing or shows a hidden one. Each key is handled in its own
        /// try, so a failure for one item, such as an out-of-range index, does not stop the other.
        /// </summary>
        private void FixGridContextMenuItems(ContextMenuStrip contextMenuStrip)
        {
            try
            {
                int index;
                index = contextMenuStrip.Items.IndexOfKey("menuItemDeleteRows");

                if (!(contextMenuStrip.Items[index + 1] is ToolStripSeparator))
                {
                    contextMenuStrip.Items.Insert(index + 1, new ToolStripSeparator());
                }
                else
                {
                    if (!contextMenuStrip.Items[index + 1].Visible)
                    {
                        contextMenuStrip.Items[index + 1].Visible = true;
                    }
                    
                }
            }
            catch { }
            try
            {
                int index;
                index = contextMenuStrip.Items.IndexOfKey("miCalculateValue");
                if (!(contextMenuStrip.Items[index + 1] is ToolStripSeparator))
                {
                    contextMenuStrip.Items.Insert(index + 1, new ToolStripSeparator());
                }
                else
                {
                    if (!contextMenuStrip.Items[index + 1].Visible)
                    {
                        contextMenuStrip.Items[index + 1].Visible = true;
                    }
                }
                    
            }
            catch { }
        }


        /// <summary>
        /// Same preparation as ShowDialog2 but without showing the form. It returns true when the
        /// browser is ready. A failed browser Init or any exception returns false. The finally
        /// block hides the progress on every path.
        /// </summary>
        public bool ShowDialog2Modless(Autodesk.Revit.UI.UIApplication uiApp, List<Autodesk.Revit.DB.Document> allDocuments, List<MilaTix.ElementExtentions.ElementInfoCS> elements, HashSet<MilaTix.ElementExtentions.ElementInfoCS> selectedElements, string categorySelectedParametersXmlFile)
        {

            try
            {

                // Reuses a progress window the caller has already opened instead of opening a
                // second one.
                if (!MilaTix.Revit.Extentions.Utilities.ProgressUtilities.IsShown())
                {
                    MilaTix.Revit.Extentions.Utilities.ProgressUtilities.ShowProgress(Ac.Mui.Localization.GetString("globalCaptionProceedingData"),true,false);
                }

                this.uiApp = uiApp;
                elementBrowser.Init(categorySelectedParametersXmlFile);
                IModifyElementsController2 conn;
                if (FormController == null)
                {
                    elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
                }
                else
                {
                    elementBrowser.controler = FormController;
                    ElementInfoControlerModify2 gs = elementBrowser.controler as ElementInfoControlerModify2;
                    if (gs != null)
                    {
                        gs.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
                    }
                }

                if (!elementBrowser.Init(uiApp, allDocuments, elements, selectedElements, CategoryIds, true, ref selectedCategoriesName, UseModelessBEM))
                {

                    MilaTix.Revit.Extentions.Utilities.ProgressUtilities.Hide();
                    return false;
                }

                if (!string.IsNullOrWhiteSpace(selectedCategoriesName))
                {
                    SelectedCategoriesChanged(selectedCategoriesName, EventArgs.Empty);
                }

                MilaTix.Revit.Extentions.Utilities.ProgressUtilities.Hide();

                conn = elementBrowser.controler as IModifyElementsController2;
                if (conn != null)
                {
                    conn.InitController(ref elementBrowser);
                }
                if (FormMultiConfigurationController != null)
                {
                    FormMultiConfigurationController.InitController(ref elementBrowser, true);
                    try
                    {
                        if (MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers.MultiConfigurationController2.includeFormulasForCalculatingValue && FormMultiConfigurationController._formulasController != null)
                        {
                            FormMultiConfigurationController.OpenFormulasByCurrentSelectedParametersFile();

                            this.Width = this.Width + FormMultiConfigurationController._checkBoxUpdateParametersByFormulas.Width;
                        }
                    }
                    catch { }
                }

                if (this.CheckForScheduleColumns)
                {
                    
                    if (elementBrowser.SelectedCategories != null)
                    {
                        if (elementBrowser.SelectedCategories.Count > 1)
                        {
                            elementBrowser._schedulableFields = MilaTix.Revit.Extentions.Migrate2013.Schedules.ScheduleManager.GetCategorySchedulableFields(uiApp.ActiveUIDocument.Document, Autodesk.Revit.DB.ElementId.InvalidElementId);

                        }
                        else
                        {
                            elementBrowser._schedulableFields = MilaTix.Revit.Extentions.Migrate2013.Schedules.ScheduleManager.GetCategorySchedulableFields(uiApp.ActiveUIDocument.Document, elementBrowser.SelectedCategories.First().Id);
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                if (MilaTix.Revit.Extentions.Utilities.ProgressUtilities.IsShown())
                {
                    MilaTix.Revit.Extentions.Utilities.ProgressUtilities.Hide();
                }
            }
            
  
            return true;
        }

        /// <summary>
        /// Attaches or detaches the schedule cell-formatting handler on the browser and repaints
        /// the grid, so schedulable columns are coloured or drawn normally.
        /// </summary>
        public void OnSchedulableFieldColorCheckBoxChanged(bool isChecked)
        {
            try
            {
                if (isChecked)
                {       
                    elementBrowser.CellFormatting += elementBrowser.DataGridView_CellFormattingSchedule;
                }
                else
                {
                    try
                    {
                        elementBrowser.CellFormatting -= elementBrowser.DataGridView_CellFormattingSchedule;
                    }
                    catch { }
                }
                elementBrowser.bidBrowser.DataGridView.Refresh(); 
            }
            catch { }
        }

        /// <summary>
        /// Disposes the designer component container before the base form releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the layout. A single-cell panel fills the form with the element browser, and the
        /// three buttons sit in a right-to-left panel placed in column 4 of the browser's button
        /// row. Because of the right-to-left setting, Cancel in column 0 appears rightmost. The
        /// button texts set here are replaced by localised ones in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelSuper = new System.Windows.Forms.TableLayoutPanel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.elementBrowser = new ElementBrowserModify2();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAdjustView = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelSuper.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(3, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(75, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // elementBrowser
            // 
            this.elementBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementBrowser.Location = new System.Drawing.Point(9, 9);
            this.elementBrowser.bidBrowser.tableLayoutPanelButtons.Controls.Add(this.tableLayoutPanel1, 4, 0);
            this.elementBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.elementBrowser.Name = "elementBrowser";
            this.elementBrowser.Size = new System.Drawing.Size(10, 10);
            this.elementBrowser.TabIndex = 0;
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(84, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonAdjustView
            // 
            this.buttonAdjustView.AutoSize = true;
            this.buttonAdjustView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonAdjustView.Location = new System.Drawing.Point(84, 3);
            this.buttonAdjustView.MinimumSize = new System.Drawing.Size(75, 23);
            this.buttonAdjustView.Name = "buttonAdjustView";
            this.buttonAdjustView.Size = new System.Drawing.Size(75, 23);
            this.buttonAdjustView.TabIndex = 0;
            this.buttonAdjustView.Text = "Adjust View";
            this.buttonAdjustView.UseVisualStyleBackColor = true;
            this.buttonAdjustView.Click += new System.EventHandler(this.buttonAdjustView_Click);
            // 
            // tableLayoutPanelSuper
            // 
            this.tableLayoutPanelSuper.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelSuper.Padding = new System.Windows.Forms.Padding(8, 8, 8, 4);
            this.tableLayoutPanelSuper.AutoSize = true;
            this.tableLayoutPanelSuper.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelSuper.ColumnCount = 1;
            this.tableLayoutPanelSuper.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelSuper.Controls.Add(this.elementBrowser, 0, 0);
            this.tableLayoutPanelSuper.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanelSuper.Name = "tableLayoutPanelSuper";
            this.tableLayoutPanelSuper.RowCount = 1;
            this.tableLayoutPanelSuper.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelSuper.Size = new System.Drawing.Size(10, 10);
            this.tableLayoutPanelSuper.TabIndex = 10;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonOK, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonAdjustView, 2, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(745, 326);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(162, 29);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // MODIFY2_TEST
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MinimumSize = new System.Drawing.Size(620, 184);
            this.ClientSize = new System.Drawing.Size(950, 377);
            this.Controls.Add(this.tableLayoutPanelSuper);
            this.Name = "MODIFY2_TEST";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "MODIFY2_TEST";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MODIFY2_TEST_FormClosing);
            this.Load += new System.EventHandler(this.MODIFY2_TEST_Load);
            this.Shown += new System.EventHandler(this.MODIFY2_TEST_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OpenHelp);
            this.tableLayoutPanelSuper.ResumeLayout(false);
            this.tableLayoutPanelSuper.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
