/*
 * Shows Revit elements of the selected categories in an element browser and resolves a parameter
 * configuration XML file for them. Each entry point gathers the selected elements and their
 * category ids, and cancels if any category falls outside CategoryIds. It then picks the file by
 * the "sp_<category>.xml" / "sp_Default.xml" convention, or through FormController, and derives
 * the parameter groups with GetAgregattedGroups. Elements are wrapped as ElementInfoCS and handed
 * to ShowDialog2 or ShowDialog2Modless, which wire the browser's controllers, append the category
 * to the caption and either show the form modally or return so the caller can show it.
 * FormController, FormMultiConfigurationController, CategoryIds and FormDefaultParameters are read
 * on every path, so set them before calling a show method.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Revit.DB;
using MilaTix.ElementUtils;
using MilaTix.Global;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Utilities.InterferenceCheckInterferenceRun;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;
using MilaTix.Utilities.AppDomainUtils;
using MilaTix.Utilities.Extensions;
using MilaTix.Revit.Extentions.Common.Interfaces;
using MilaTix.ProgressBar;
using MilaTix.Revit.Extentions.Utilities;
using ElementFilter = MilaTix.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter;
using ParameterInfo = MilaTix.ElementExtentions.ParameterInfo;

namespace MilaTix.Revit.Extentions.InsertElements.ByCategory
{
    public partial class InsertElements : Form, IF1Help, IExitCodes
    {
        #region Constructors
        /// <summary>
        /// Separator between the base caption and the category suffix. SelectedCategoriesChanged
        /// cuts the caption at the first occurrence, so a base caption that itself contains " - "
        /// would be cut at that point.
        /// </summary>
        string formCaptionSeparator = " - ";
        private bool collectAssemblyCategories = false;
        // форма позиции
        static int locationX;
        /// <summary>
        /// These fields are static, so bounds recorded by one instance are reused by every later
        /// InsertElements. Width and height are applied only when locationX is nonzero (see
        /// SetPosition).
        /// </summary>
        static int locationY;
        static int height;
        static int width;



        /// <summary>
        /// Assigned by SetuiApp or by the show methods. CloseDataRefresh dereferences its
        /// ActiveUIDocument, so it must be set before that call.
        /// </summary>
        private Autodesk.Revit.UI.UIApplication uiApp;
        private string _initialDirectory = String.Empty;
        private string _initialFile = String.Empty;

        /// <summary>
        /// Caption suffix and category label. It stays null until a show method resolves it, and
        /// those methods turn null into "" before passing it by ref to the browser, which may
        /// change it.
        /// </summary>
        private string selectedCategoriesName = null;

        public bool _createAdditionalMenuForDataReader = false;
        private bool _createUpdateRoomSpaceMenuItem = false;


        public bool insertion = true;

        /// <summary>
        /// default constructor
        /// </summary>
        public InsertElements()
        {
            // Creates the child controls, which must exist before the handlers below are attached
            // to them.
            InitializeComponent();

            // In the designer, localisation, handler wiring and symbol-browser initialisation are
            // skipped, and only the layout is built.
            if (!this.DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
                // SelectedCategoriesChanged casts the sender to string, so this event must be
                // raised with the category name as sender.
                this.elementBrowser.SelectedCategoriesChanged += SelectedCategoriesChanged;
                this.elementBrowser.bidBrowser.cmGrid.Opening += cmGrid_Opening;
                this.Load += MODIFY2_TEST_Load;
                this.Shown += MODIFY2_TEST_Shown;
                this.FormClosing += MODIFY2_TEST_FormClosing;
                this.buttonAdjustView.Click += buttonAdjustView_Click;
                this.buttonCancel.Click += buttonCancel_Click;
                this.buttonOK.Click += buttonOK_Click;
                this.HelpRequested += OpenHelp;

                elementBrowserSymbols.InitControls();

            }
        }

        /// <summary>
        /// When RefreshActiveViewAfterFormIsActivated is set, every activation of the form asks
        /// elementBrowser._bem to select its elements in the project again. This includes returning
        /// from a minimised Adjust View.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            if (this.RefreshActiveViewAfterFormIsActivated)
            {
                this.elementBrowser._bem.SelectElementsInProject(true);
            }
        }

        /// <summary>
        /// constructor with EntityParameter list for default configuration
        /// </summary>
        /// <param name="defaultParameters"></param>
        public InsertElements(List<ParameterInfo> defaultParameters)
            : this()
        {

            // A null or empty list is ignored, so FormDefaultParameters stays null and
            // GetAgregattedGroups leaves the controller's own defaults untouched.
            if (defaultParameters != null && defaultParameters.Count > 0)
            {
                this.FormDefaultParameters = defaultParameters;
            }
        }

        private void cmGrid_Opening(object sender, CancelEventArgs e)
        {
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="createAdditionMenu"></param>
        public InsertElements(bool createAdditionMenu)
            : this()
        {
            _createAdditionalMenuForDataReader = createAdditionMenu;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="createAdditionMenu"></param>
        /// <param name="createUpdateRoomSpaceMenuItem"></param>
        public InsertElements(bool createAdditionMenu, bool createUpdateRoomSpaceMenuItem, String initialDirectory, String initialFile)
            : this(createAdditionMenu)
        {
            _createUpdateRoomSpaceMenuItem = createUpdateRoomSpaceMenuItem;
            _initialDirectory = initialDirectory;
            _initialFile = initialFile;
        }
        #endregion Constructors

        #region Other Methods
        /// <summary>
        /// Replaces the caption suffix. Example: caption "Insert Elements - Walls" with sender
        /// "Doors" gives first = 15 and the result "Insert Elements - Doors". A blank sender in the
        /// same case gives "Insert Elements". When no separator is present, " - " plus the sender
        /// is appended even if the sender is empty. Any exception, such as a non-string sender, is
        /// swallowed and the caption stays as it was.
        /// </summary>
        public void SelectedCategoriesChanged(object sender, EventArgs e)
        {
            try
            {
                var category = (string)sender;

                int first = this.Text.IndexOf(formCaptionSeparator);

                if (first != -1)
                {
                    if (!String.IsNullOrWhiteSpace(category))
                        this.Text = this.Text.Substring(0, first) + formCaptionSeparator + category;
                    else
                        this.Text = this.Text.Substring(0, first);
                }
                else
                    this.Text = this.Text + formCaptionSeparator + category;
            }
            catch { }
        }

        /// <summary>
        /// Stores the application without initialising anything. The show methods overwrite it with
        /// their own argument.
        /// </summary>
        public void SetuiApp(Autodesk.Revit.UI.UIApplication uiApp)
        {
            this.uiApp = uiApp;
        }

        /// <summary>
        /// Initialize Form
        /// </summary>
        /// <param name="uiApp">Revit Application</param>
        /// <param name="showOnlyCategoryTypes">collect only category types for form (without instances)</param>
        /// <param name="CategorySelectedParameterXmlFile">load Configuration file if no configuration controler set</param>
        /// <returns></returns>
        public DialogResult ShowDialog(Autodesk.Revit.UI.UIApplication uiApp, bool showOnlyCategoryTypes, string CategorySelectedParameterXmlFile = "")
        {
            // Starts with an empty element list and a category set holding only the walls
            // category, lets elementBrowser.InitTypes populate the browser from every document
            // returned for the active one, and then shows the form modally.
            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            List<Autodesk.Revit.DB.Document> allDocuments = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
            // Built-in category enum values are cast to long to match the long-keyed set that
            // InitTypes receives.
            HashSet<long> categoryIds = new HashSet<long>() { (long)BuiltInCategory.OST_Walls };

            elementBrowser.Init(CategorySelectedParameterXmlFile);
            elementBrowser.InitTypes(uiApp, allDocuments, elements, categoryIds);

            return ShowDialog();
        }

        /// <summary>
        /// Initialize Form
        /// </summary>
        /// <param name="uiApp">Revit Application</param>
        /// <param name="CategorySelectedParameterXmlFile">load Configuration file if no configuration controler set</param>
        /// <returns></returns>
        public DialogResult ShowDialog(Autodesk.Revit.UI.UIApplication uiApp, string CategorySelectedParameterXmlFile = "")
        {


            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            HashSet<ElementId> categories = new HashSet<ElementId>();
            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();
            // Elements without a category are skipped in the loop below, so they add neither a
            // category id nor a selected entry.
            List<Element> selectedElementsTmp = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            foreach (Element el in selectedElementsTmp)
            {
                if (el != null && el.Category != null)
                {
                    categories.Add(el.Category.Id);
                    selectedElements.Add(new ElementInfoCS(el, true));
                }
            }

            List<Autodesk.Revit.DB.Document> allDocuments = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);

            string filePath = String.Empty;

            // An explicit file name only survives in the FormController branch. In the branch
            // without a controller, filePath is always reassigned below.
            if (!String.IsNullOrEmpty(CategorySelectedParameterXmlFile))
                filePath = CategorySelectedParameterXmlFile;

            // One unsupported category cancels the whole dialog before anything is shown. An empty
            // selection passes, because there is nothing to reject.
            if (!CheckCategories(categories))
            {

                MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageCategoriesNotSupported"), MessageBoxIcon.Exclamation);

                return System.Windows.Forms.DialogResult.Cancel;
            }

            // The selection is read again here. The first element of this list that has a
            // category supplies the category name for the file.
            selectedElementsTmp = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            if (this.FormController == null)
            {

                // With exactly one category, the file is "sp_" plus that category's name plus
                // ".xml", for example "sp_Walls.xml". With zero or several categories, the file is
                // "sp_Default.xml" and the caption gets no suffix.
                if (categories.Count == 1)
                {

                    foreach (Element el in selectedElementsTmp)
                    {
                        if (el == null || el.Category == null)
                            continue;

                        filePath = "sp_" + el.Category.Name + ".xml";
                        this.selectedCategoriesName = el.Category.Name;
                        break;
                    }
                }
                else
                {
                    filePath = "sp_Default.xml";
                    this.selectedCategoriesName = "";
                }
            }
            else
            {
                // The controller fills exceptionText when it cannot resolve a file. A null path
                // cancels the dialog, and a message appears only when a text was supplied.
                string exceptionText = null;

                if (String.IsNullOrEmpty(filePath))
                    filePath = FormController.GetCategorySelectedParameterXmlFile(categories, selectedElementsTmp, ref this.selectedCategoriesName, ref exceptionText, uiApp, this.CategoryIds);

                if (filePath == null)
                {
                    if (exceptionText != null)
                        MessageBoxUtilities.ShowText(exceptionText, MessageBoxIcon.Exclamation);

                    return System.Windows.Forms.DialogResult.Cancel;
                }
                // When the controller has a default configuration, it receives the category ids of
                // the current selection.
                if (FormController.DefaultConfiguration != null)
                {
                    FormController.DefaultConfiguration.SetCategoryData(categories);
                }

            }


            // The browser's Init takes this name by ref, so it must not be null when passed on.
            if (this.selectedCategoriesName == null)
                this.selectedCategoriesName = "";

            // The resulting flags decide which parameter fields InitalizeFieldsByGroups reads for
            // each collected element.
            ElementFieldGroups agregatedEmentFieldGroups = GetAgregattedGroups(filePath);

            ElementInfoControlerModify2 infoController = null;
            // The grouping file name is the configuration name with a "grouping_" prefix, for
            // example "grouping_sp_Walls.xml". An existing FormController is re-pointed at the
            // same pair of files rather than replaced.
            if (this.FormController == null)
                infoController = new ElementInfoControlerModify2("grouping_" + filePath, filePath);
            else
            {
                infoController = FormController;
                infoController.Init("grouping_" + filePath, filePath);
            }

            ElementFilter filter;
            ElementFilterSelected filterSelected;
            infoController.GetFilter(out filter, out filterSelected);

            // Collects every non-type element of each selected category from every document, not
            // just the selected elements. Work grows with categories × documents × elements.
            foreach (ElementId categoryId in categories)
            {
                foreach (Autodesk.Revit.DB.Document doc in allDocuments)
                {

                    foreach (Element element in new Autodesk.Revit.DB.FilteredElementCollector(doc).OfCategoryId(categoryId).WhereElementIsNotElementType())
                    {
                        var elementInfoCS = new ElementInfoCS(element, false);

                        elementInfoCS.InitalizeFieldsByGroups(element, allDocuments, false, agregatedEmentFieldGroups);

                        // Elements from any document whose PathName differs from the active
                        // document's are marked ReadOnly.
                        if (uiApp.ActiveUIDocument.Document.PathName != doc.PathName)
                        {
                            elementInfoCS.ReadOnly = true;
                        }

                        elements.Add(elementInfoCS);

                    }
                }
            }

            // When the multi-configuration controller already holds elements, its lists replace
            // both the collection built above and the current selection.
            if (FormMultiConfigurationController != null && FormMultiConfigurationController.AllElements != null)
            {
                elements = FormMultiConfigurationController.AllElements;
                selectedElements = FormMultiConfigurationController.SelectedElements;
            }

            return ShowDialog2(uiApp, allDocuments, elements, selectedElements, filePath);
        }

        /// <summary>
        /// check whether all categories of selected elements are in the list of allowed categoies or not
        /// FormI conteins inly elements from allowed categories
        /// </summary>
        /// <param name="categories">categories of selected elements</param>
        /// <returns></returns>
        private bool CheckCategories(HashSet<ElementId> categories)
        {
            // A null CategoryIds means no restriction. Otherwise every category must appear in it.
            // For example, CategoryIds holding only the walls id with a selection of walls and
            // doors returns false on the doors.
            if (CategoryIds == null)
                return true;

            foreach (var category in categories)
            {
                var hasCategory = false;

                foreach (long catId in CategoryIds)
                {
                    if (catId == category.IntOrLong())
                    {
                        hasCategory = true;
                        break;
                    }
                }
                if (!hasCategory)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Shared tail of the modal path: it initialises the browser and its controllers, then
        /// blocks in ShowDialog. It returns Cancel without showing when the browser's Init fails.
        /// </summary>
        public DialogResult ShowDialog2(
            Autodesk.Revit.UI.UIApplication uiApp,
            List<Autodesk.Revit.DB.Document> allDocuments,
            List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements,
            string categorySelectedParametersXmlFile)
        {

            // Shows a marquee progress window during browser loading. Every exit path below hides
            // it before returning or showing the form.
            Progress.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"));
            Progress.ProgressMargue();

            this.uiApp = uiApp;

            // The browser is told the configuration file before its controller is assigned.
            elementBrowser.Init(categorySelectedParametersXmlFile);

            if (FormController == null)
            {

                // Without a FormController, a new controller is built for each call. The
                // controller created by the calling ShowDialog is not reused here.
                elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);

            }
            else
            {

                elementBrowser.controler = FormController;

                ElementInfoControlerModify2 infoController = elementBrowser.controler as ElementInfoControlerModify2;
                if (infoController != null)
                {
                    infoController.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
                }
            }


            // The final false is the only argument that differs from the modeless path, which
            // passes true.
            if (!elementBrowser.Init(uiApp, allDocuments, elements, selectedElements, CategoryIds, true, ref this.selectedCategoriesName, false))
            {
                if (Progress.IsShown)
                    Progress.Hide();

                return System.Windows.Forms.DialogResult.Cancel;
            }


            // The category name is appended to the current caption. Later category changes rewrite
            // it through SelectedCategoriesChanged.
            if (!String.IsNullOrWhiteSpace(this.selectedCategoriesName))
                this.Text = this.Text + formCaptionSeparator + this.selectedCategoriesName;

            if (Progress.IsShown)
                Progress.Hide();

            // The browser is passed by ref, so the controller may replace the form's
            // elementBrowser field itself.
            IModifyElementsController2 modifyElementsController = elementBrowser.controler as IModifyElementsController2;
            if (modifyElementsController != null)
            {
                modifyElementsController.InitController(ref elementBrowser);
            }
            // Runs after the regular controller so the multi-configuration controller works on the
            // browser as that controller left it.
            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser, true);
            }
            return ShowDialog();
        }

        /// <summary>
        /// Initialize Form for selecting Elements and element's data to insert in revit via elementsDictionary
        /// </summary>
        /// <param name="uiApp">Revit Application</param>
        /// <param name="elementsDictionary">elements and their related elements to load in data grid</param>
        public void ShowDialog(
            Autodesk.Revit.UI.UIApplication uiApp,
            Dictionary<Element, List<Element>> elementsDictionary,
            Dictionary<long, long> elementSpaceDictionary,
            IInterferenceRun InterferenceRunManager,
            string CategorySelectedParameterXmlFile = ""
            )
        {
            // Prepares the form from a given element map without showing it, so the caller must
            // call Show or ShowDialog afterwards. Each key and each of its related elements
            // becomes both a listed and a selected entry. No collector runs, so only these
            // elements reach the grid.
            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            HashSet<ElementId> categories = new HashSet<ElementId>();
            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();
            foreach (var kvp in elementsDictionary)
            {
                // A failing key or related element is dropped silently, and the rest of the map is
                // still processed.
                try
                {
                    if (kvp.Key != null && kvp.Key.Category != null && kvp.Key.Category.Id != null)
                    {
                        categories.Add(kvp.Key.Category.Id);

                        var el = new ElementInfoCS(kvp.Key, true);
                        selectedElements.Add(el);
                        elements.Add(el);

                        if (kvp.Value != null && kvp.Value.Count > 0)
                        {
                            foreach (Element el2 in kvp.Value)
                            {
                                try
                                {
                                    if (el2 != null && el2.Category != null && el2.Category.Id != null)
                                    {
                                        categories.Add(el2.Category.Id);

                                        var el3 = new ElementInfoCS(el2, true);
                                        selectedElements.Add(el3);
                                        elements.Add(el3);

                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
                catch { }
            }
            // end of elementsDictionary collection

            List<Autodesk.Revit.DB.Document> allDocuments = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);

            string filePath = String.Empty;

            if (!String.IsNullOrEmpty(CategorySelectedParameterXmlFile))
                filePath = CategorySelectedParameterXmlFile;

            // Same category gate as the other entry points, covering the keys and all their
            // related elements.
            if (!CheckCategories(categories))
            {
                MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageCategoriesNotSupported"), MessageBoxIcon.Exclamation);

                return;
            }

            var selectedElementsTmp = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            if (this.FormController == null)
            {

                if (categories.Count == 1)
                {

                    foreach (Element el in elementsDictionary.Keys)
                    {
                        if (el == null || el.Category == null)
                            continue;

                        filePath = "sp_" + el.Category.Name + ".xml";
                        this.selectedCategoriesName = el.Category.Name;
                        break;
                    }
                }
                else
                {
                    // Unlike the other entry points, an explicitly passed file name is kept here
                    // when several categories are involved. The default file is used only when no
                    // name was given.
                    if (String.IsNullOrEmpty(filePath))
                    {
                        filePath = "sp_Default.xml";
                        this.selectedCategoriesName = "";
                    }
                }
            }
            else
            {
                string exceptionText = null;

                if (String.IsNullOrEmpty(filePath))
                    filePath = FormController.GetCategorySelectedParameterXmlFile(categories, selectedElementsTmp, ref this.selectedCategoriesName, ref exceptionText, uiApp, this.CategoryIds);

                if (filePath == null)
                {
                    if (exceptionText != null)
                        MessageBoxUtilities.ShowText(exceptionText, MessageBoxIcon.Exclamation);

                    return;
                }
                if (FormController.DefaultConfiguration != null)
                {
                    FormController.DefaultConfiguration.SetCategoryData(categories);
                }

            }


            if (this.selectedCategoriesName == null)
                this.selectedCategoriesName = "";

            // getAllGroups is true, so every group flag is enabled whenever the configuration
            // lists at least one group. This call also initialises FormController and hands it the
            // default parameters.
            GetAgregattedGroups(filePath, true);

            ElementInfoControlerModify2 infoController = null;
            if (this.FormController == null)
                infoController = new ElementInfoControlerModify2("grouping_" + filePath, filePath);
            else
            {
                infoController = FormController;
                infoController.Init("grouping_" + filePath, filePath);
            }

            ElementFilter filter;
            ElementFilterSelected filterSelected;
            infoController.GetFilter(out filter, out filterSelected);

            // Progress appears only after every check that can return early has passed.
            Progress.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"));
            Progress.ProgressMargue();

            this.uiApp = uiApp;

            elementBrowser.Init(filePath);

            if (this.FormController == null)
            {

                elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + filePath, filePath);

            }
            else
            {

                elementBrowser.controler = FormController;

                ElementInfoControlerModify2 infoController2 = elementBrowser.controler as ElementInfoControlerModify2;
                if (infoController2 != null)
                {
                    infoController2.Init("grouping_" + filePath, filePath);
                }
            }


            // Passes the element map, the element-to-space id map and the interference run manager
            // to the browser. A failed Init returns with the form not prepared.
            if (!elementBrowser.Init(uiApp, elementsDictionary, allDocuments, elements, selectedElements, CategoryIds, true, ref this.selectedCategoriesName, elementSpaceDictionary, InterferenceRunManager))
            {
                if (Progress.IsShown)
                    Progress.Hide();

                return;
            }


            if (!String.IsNullOrWhiteSpace(this.selectedCategoriesName))
                this.Text = this.Text + formCaptionSeparator + this.selectedCategoriesName;

            if (Progress.IsShown)
                Progress.Hide();

            // Controllers receive the browser by ref and may replace the form's elementBrowser
            // field.
            IModifyElementsController2 modifyElementsController = elementBrowser.controler as IModifyElementsController2;
            if (modifyElementsController != null)
            {
                modifyElementsController.InitController(ref elementBrowser);
            }
            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser, true);
            }
        }

        /// <summary>
        /// Builds the field-group flags. The result starts as Common, and each group name listed in
        /// the selected filter ORs in its flag using case-sensitive matches. For example, Groups
        /// {"Host", "Costs"} gives Common | Host | Costs. getAllGroups adds Architectural, Host,
        /// Mechanical, Costs and Assembly, but only when Groups has at least one entry. With no
        /// groups but some fields, the value is replaced by
        /// GroupUtils.GetAgregattedGroupsFromFields, so Common is not guaranteed in that case. A
        /// null filter or any exception returns what was built so far.
        /// </summary>
        public ElementFieldGroups GetAgregattedGroups(string categorySelectedParametersXmlFile, bool getAllGroups = false)
        {
            ElementInfoControlerModify2 infoController = null;
            if (this.FormController == null)
                infoController = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            else
            {
                infoController = FormController;
                infoController.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }

            // Defaults reach the controller only when non-empty, so earlier defaults on a shared
            // FormController are not cleared by a null list.
            if (this.FormDefaultParameters != null && this.FormDefaultParameters.Count > 0)
            {
                infoController.FormDefaultParameters = this.FormDefaultParameters;
            }

            ElementFilter filter;
            ElementFilterSelected filterSelected;
            infoController.GetFilter(out filter, out filterSelected);

            ElementFieldGroups agregatedEmentFieldGroups = ElementFieldGroups.Common;
            try
            {
                if (filterSelected != null)
                {
                    foreach (string group in filterSelected.Groups)
                    {

                        if (group == "Architectural" || getAllGroups)
                            agregatedEmentFieldGroups = agregatedEmentFieldGroups | ElementFieldGroups.Architectural;

                        if (group == "Common")
                            agregatedEmentFieldGroups = agregatedEmentFieldGroups | ElementFieldGroups.Common;

                        if (group == "Host" || getAllGroups)
                            agregatedEmentFieldGroups = agregatedEmentFieldGroups | ElementFieldGroups.Host;

                        if (group == "Mechanical" || getAllGroups)
                            agregatedEmentFieldGroups = agregatedEmentFieldGroups | ElementFieldGroups.Mechanical;

                        if (group == "Costs" || getAllGroups)
                            agregatedEmentFieldGroups = agregatedEmentFieldGroups | ElementFieldGroups.Costs;

                        if (group == "Assembly" || getAllGroups)
                            agregatedEmentFieldGroups = agregatedEmentFieldGroups | ElementFieldGroups.Assembly;

                    }

                    if (filterSelected.Groups.Count == 0 && filterSelected.Fields.Count != 0)
                    {

                        agregatedEmentFieldGroups = GroupUtils.GetAgregattedGroupsFromFields(filterSelected, filter);


                    }
                }
            }
            catch
            {
            }

            return agregatedEmentFieldGroups;

        }

        /// <summary>
        /// With false, the browser's GenericButton1 stays visible but disabled. With true, it is
        /// disposed and any failure is ignored. A null button does nothing in either case.
        /// </summary>
        public void DissablePickCategoriesButton(bool destrouButton = false)
        {
            if (elementBrowser.bidBrowser.GenericButton1 != null && !destrouButton)
            {
                elementBrowser.bidBrowser.GenericButton1.Visible = true;
                elementBrowser.bidBrowser.GenericButton1.Enabled = false;
                return;
            }

            if (elementBrowser.bidBrowser.GenericButton1 != null && destrouButton)
            {
                try
                {
                    elementBrowser.bidBrowser.GenericButton1.Dispose();
                }
                catch
                {
                }
            }
        }
        #endregion  Other Methods

        #region General Properties

        /// <summary>
        /// Allowed category ids as long values, where null means unrestricted. Read by
        /// CheckCategories and passed to the controller and browser Init calls.
        /// </summary>
        public HashSet<long> CategoryIds;

        /// <summary>
        /// Gets or sets whether to minimize the form if Adjust View is clicked.
        /// </summary>
        public Boolean MinimizeFormOnAdjustView = false;

        /// <summary>
        /// Checked by OnActivated on every activation.
        /// </summary>
        public Boolean RefreshActiveViewAfterFormIsActivated = false;

        /// <summary>
        /// LibraryLocation
        /// </summary>
        public string LibraryLocation = null;

        /// <summary>
        /// Query builder.
        /// </summary>
        public ElementInfoControlerModify2 FormController = null;

        /// <summary>
        /// When set, it can supply the element lists for ShowDialog, applies its sort filter on
        /// Load, and receives the browser's elements in CloseDataRefresh.
        /// </summary>
        public MultiConfigurationController2 FormMultiConfigurationController = null;

        /// <summary>
        /// Set only by the constructor that takes a list, and copied into the controller by
        /// GetAgregattedGroups.
        /// </summary>
        private List<ParameterInfo> FormDefaultParameters = null;

        /// <summary>
        /// Gets or sets exit code.
        /// </summary>
        public FormExitCodes ExitCode = FormExitCodes.Cancel;

        /// <summary>
        /// Checked by MODIFY2_TEST_Shown before restoring the browser's saved state.
        /// </summary>
        public bool RestoreState;
        #endregion General Properities

        #region MODIFY2_TEST events

        private void MODIFY2_TEST_Shown(object sender, EventArgs e)
        {
            if (this.RestoreState)
                this.elementBrowser.RestoreFormState();
        }

        /// <summary>
        /// Restores the stored bounds before the form appears, then forces the Normal window state.
        /// </summary>
        private void MODIFY2_TEST_Load(object sender, EventArgs e)
        {
            SetPosition();
            // FIX: minimized forms
            this.WindowState = System.Windows.Forms.FormWindowState.Normal;

            // The sort filter is applied only when the multi-configuration controller carries a
            // SortFilterController.
            if (this.FormMultiConfigurationController != null && this.FormMultiConfigurationController.SortFilterController != null)
            {
                this.FormMultiConfigurationController.SetSortFilter();
            }
            try
            {
                // Fills the symbols panel from the main browser. A failure here is ignored so the
                // form still opens.
                this.elementBrowserSymbols.SetData(this.elementBrowser);
            }
            catch 
            {
            }
        }

        /// <summary>
        /// A locationX of 0 means that no bounds were stored. A form last closed exactly at X = 0
        /// therefore reopens at (100, 100) with its designer size of 894 × 483.
        /// </summary>
        private void SetPosition()
        {
            if (locationX != 0)
            {
                Location = new System.Drawing.Point(locationX, locationY);
                Size = new System.Drawing.Size(width, height);
            }
            else
            {
                Location = new System.Drawing.Point(100, 100);
            }
        }
        /// <summary>
        /// Records the current bounds in the static fields that SetPosition reads on the next Load.
        /// </summary>
        private void MODIFY2_TEST_FormClosing(object sender, FormClosingEventArgs e)
        {
            System.Drawing.Rectangle bounds = this.WindowState == FormWindowState.Minimized ? this.RestoreBounds : this.Bounds;
            locationX = bounds.X;
            locationY = bounds.Y;

            height = bounds.Height;
            width = bounds.Width;
        }

        /// <summary>
        /// Handles the Cancel button action.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The browser is notified before DialogResult is set and the form closes.
            this.elementBrowser.ButtonCancelClicked();


            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();

        }

        /// <summary>
        /// buttonAdjustView click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAdjustView_Click(object sender, EventArgs e)
        {
            // ExitCode tells the caller that Adjust View was chosen. Minimising keeps the form and
            // its browser alive, while closing ends a modal session, and that close reports Cancel
            // as the DialogResult. Callers should therefore read ExitCode.
            ExitCode = FormExitCodes.BtnAdjustView;

            if (this.MinimizeFormOnAdjustView)
            {
                this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            }
            else
            {
                this.Close();
            }


        }


        /// <summary>
        /// buttonOK click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            foreach (ElementInfoCS element in elementBrowser.selectedElements)
            {
                ElementInfoCS infoElement = new ElementInfoCS(element.Element, true);
            }

            // ExitCode is not changed here, so callers detect OK through DialogResult.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// refreshes grid and form close 
        /// </summary>
        public void CloseDataRefresh()
        {
            // When the grid is empty, this selects the first child of the first tree node and then
            // selects the grid's elements in Revit. Any exception, such as a tree without that
            // node, aborts silently, leaving the form open and ExitCode unchanged.
            try
            {
                if (elementBrowser.bidBrowser.dataGridView.Rows.Count == 0)
                {

                    elementBrowser.bidBrowser.treeView.SelectedNode = elementBrowser.bidBrowser.treeView.Nodes[0].Nodes[0];

                    List<Element> elements = this.elementBrowser.GetGridViewElements();

                    SelectionUtils.SelectElements(uiApp.ActiveUIDocument, elements, true);

                }

                // The multi-configuration controller is marked as not loaded and receives the
                // browser's full element list, so a reopened form can start from these elements.
                if (this.FormMultiConfigurationController != null)
                {
                    FormMultiConfigurationController.IsLoaded = false;
                    FormMultiConfigurationController.AllElements = this.elementBrowser.GetAllElements();
                    FormMultiConfigurationController.InitSelectedElements();
                }

                // BtnDataRefresh tells the caller to reload the data and reopen the form.
                ExitCode = FormExitCodes.BtnDataRefresh;
                this.Close();
            }
            catch (Exception)
            {
            }


        }





        #endregion MODIFY2_TEST events

        #region HelpRequested Event

        /// <summary>
        /// HelpRequested event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            // Bound to HelpRequested in the constructor, so F1 opens the application help instead
            // of the default behaviour.
            ConfigAppDomain.ShowHelp();
        }

        #endregion HelpRequested Event

        #region Modal
        /// <summary>
        /// Same preparation as the modal ShowDialog, returning false where that one returns Cancel.
        /// This path never substitutes the multi-configuration controller's element lists.
        /// </summary>
        public bool ShowDialogModless(Autodesk.Revit.UI.UIApplication uiApp, string CategorySelectedParameterXmlFile = "")
        {


            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            HashSet<ElementId> categories = new HashSet<ElementId>();
            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();
            List<Element> selectedElementsTmp = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            foreach (Element el in selectedElementsTmp)
            {
                if (el != null && el.Category != null)
                {
                    categories.Add(el.Category.Id);
                    selectedElements.Add(new ElementInfoCS(el, true));
                }
            }

            List<Autodesk.Revit.DB.Document> allDocuments = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);

            string filePath = String.Empty;

            if (!String.IsNullOrEmpty(CategorySelectedParameterXmlFile))
                filePath = CategorySelectedParameterXmlFile;

            if (!CheckCategories(categories))
            {

                MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageCategoriesNotSupported"), MessageBoxIcon.Exclamation);

                return false;
            }

            selectedElementsTmp = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            if (this.FormController == null)
            {

                if (categories.Count == 1)
                {

                    foreach (Element el in selectedElementsTmp)
                    {
                        if (el == null || el.Category == null)
                            continue;

                        filePath = "sp_" + el.Category.Name + ".xml";
                        this.selectedCategoriesName = el.Category.Name;
                        break;
                    }
                }
                else
                {
                    filePath = "sp_Default.xml";
                    this.selectedCategoriesName = "";
                }
            }
            else
            {
                string exceptionText = null;

                if (String.IsNullOrEmpty(filePath))
                    filePath = FormController.GetCategorySelectedParameterXmlFile(categories, selectedElementsTmp, ref this.selectedCategoriesName, ref exceptionText, uiApp, this.CategoryIds);

                if (filePath == null)
                {
                    if (exceptionText != null)
                        MessageBoxUtilities.ShowText(exceptionText, MessageBoxIcon.Exclamation);

                    return false;
                }
                if (FormController.DefaultConfiguration != null)
                {
                    FormController.DefaultConfiguration.SetCategoryData(categories);
                }

            }


            if (this.selectedCategoriesName == null)
                this.selectedCategoriesName = "";

            ElementFieldGroups agregatedEmentFieldGroups = GetAgregattedGroups(filePath);

            ElementInfoControlerModify2 infoController = null;
            if (this.FormController == null)
                infoController = new ElementInfoControlerModify2("grouping_" + filePath, filePath);
            else
            {
                infoController = FormController;
                infoController.Init("grouping_" + filePath, filePath);
            }

            ElementFilter filter;
            ElementFilterSelected filterSelected;
            infoController.GetFilter(out filter, out filterSelected);

            foreach (ElementId categoryId in categories)
            {
                foreach (Autodesk.Revit.DB.Document doc in allDocuments)
                {

                    foreach (Element element in new Autodesk.Revit.DB.FilteredElementCollector(doc).OfCategoryId(categoryId).WhereElementIsNotElementType())
                    {
                        var elementInfoCS = new ElementInfoCS(element, false);

                        elementInfoCS.InitalizeFieldsByGroups(element, allDocuments, false, agregatedEmentFieldGroups);

                        if (uiApp.ActiveUIDocument.Document.PathName != doc.PathName)
                        {
                            elementInfoCS.ReadOnly = true;
                        }

                        elements.Add(elementInfoCS);

                    }
                }
            }

            return ShowDialog2Modless(uiApp, allDocuments, elements, selectedElements, filePath);
        }

        /// <summary>
        /// Same set-up as ShowDialog2, but the browser's Init gets true and nothing is shown. A
        /// true result means the form is ready for the caller to show without blocking.
        /// </summary>
        public bool ShowDialog2Modless(
            Autodesk.Revit.UI.UIApplication uiApp,
            List<Autodesk.Revit.DB.Document> allDocuments,
            List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements,
            string categorySelectedParametersXmlFile)
        {

            Progress.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"));
            Progress.ProgressMargue();

            this.uiApp = uiApp;

            elementBrowser.Init(categorySelectedParametersXmlFile);

            if (FormController == null)
            {

                elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);

            }
            else
            {

                elementBrowser.controler = FormController;

                ElementInfoControlerModify2 infoController = elementBrowser.controler as ElementInfoControlerModify2;
                if (infoController != null)
                {
                    infoController.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
                }
            }


            // A failed Init hides the progress window and returns false, leaving the caption
            // unchanged.
            if (!elementBrowser.Init(uiApp, allDocuments, elements, selectedElements, CategoryIds, true, ref this.selectedCategoriesName, true))
            {
                if (Progress.IsShown)
                    Progress.Hide();

                return false;
            }


            if (!String.IsNullOrWhiteSpace(this.selectedCategoriesName))
                this.Text = this.Text + formCaptionSeparator + this.selectedCategoriesName;

            if (Progress.IsShown)
                Progress.Hide();

            // The browser is passed by ref, so the controller may replace the form's
            // elementBrowser field itself.
            IModifyElementsController2 modifyElementsController = elementBrowser.controler as IModifyElementsController2;
            if (modifyElementsController != null)
            {
                modifyElementsController.InitController(ref elementBrowser);
            }
            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser, true);
            }
            // Reached only after both controllers have been initialised and the progress window
            // has been hidden.
            return true;
        }
        #endregion
    }
}
