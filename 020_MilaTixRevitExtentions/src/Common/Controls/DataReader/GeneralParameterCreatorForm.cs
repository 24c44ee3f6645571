/*
 * Wraps a DataReaderControl in a dialog that loads tabular data, works out a Revit built-in
 * category from the opened file's name, and writes one chosen grid row into Revit parameters. When
 * the grid's data source changes, SetColors marks ID columns pink and read-only. It also gathers
 * shared-parameter definitions for columns that exist neither on the first target element nor in
 * the project, and gives those columns dark-gray headers. The create button first creates those
 * gathered parameters and runs SetColors again. It then copies each visible column's cell value
 * into the same-named parameter of every target element, or of Project Information, and closes the
 * dialog with OK. Constructors only fill fields, so SetColors must have run before a create click
 * can make any parameters. Static fields carry the window position over to the next instance.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.Revit.Extentions.Common.Controls.DataReader.DataReaderForRooms;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Revit.UnitUtilities;
using MilaTix.Utilities.AppDomainUtils;
using MilaTix.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;

namespace MilaTix.Revit.Extentions.Common.Controls.DataReader
{
    public partial class GeneralParameterCreatorForm : Form, IF1Help
    {

        /// <summary>
        /// Stays null when the parameterless constructor is used; in that case the create handlers
        /// write no values and only update tooltips.
        /// </summary>
        UIApplication _uiApp;
        /// <summary>
        /// The active document at construction time. Category lookup, shared-parameter checks, unit
        /// conversion and linked-document detection all use it.
        /// </summary>
        Document _document;
        /// <summary>
        /// Column name → parameter info (parameterType, displayUnitType, unitType). A constructor
        /// can supply it, and bidBrowser_DataSourceChanged replaces it with whatever the data
        /// reader holds at that moment.
        /// </summary>
        private Dictionary<string, DataReaderParameterInfo> _dataReaderParameterInfo;
        /// <summary>
        /// Rebuilt by each SetColors run. It holds one definition per column that has a known
        /// parameterType and is not already a parameter of the first target element.
        /// </summary>
        Dictionary<string, SharedParameters.Definition> paramDefs;
        /// <summary>
        /// The part of paramDefs that CheckSharedParameters reports as not created and that is also
        /// a grid column. It is null until SetColors reaches that step, and the create handlers
        /// pass it on for creation.
        /// </summary>
        Dictionary<string, SharedParameters.Definition> forCreationParamDefs;
        Room r;
        /// <summary>
        /// Set by the create handlers to the single row whose values are written. It is reset to
        /// null at the start of each click.
        /// </summary>
        public DataGridViewRow selectedRow;

        /// <summary>
        /// Target elements. The uiApp constructor fills this from the current selection and creates
        /// the list only when a non-null element is found, so an empty selection leaves it null.
        /// Constructors that take a list replace it.
        /// </summary>
        public List<Element> _elementsList;
        /// <summary>
        /// When true, the Load handler hides four of the data reader's menu items.
        /// </summary>
        public bool DisableOpenMenuItems = false;
        private string _fileName = string.Empty;
        /// <summary>
        /// Constructors forward the same value to the data reader.
        /// </summary>
        public bool InsertOnlyYellowFieldsToConfigure { get; set; }

        /// <summary>
        /// Public so a caller can preset it. While it is INVALID, SetColors derives it from the
        /// file name. Once valid, it is never re-derived, so later files keep the first category.
        /// </summary>
        public BuiltInCategory _builtInCategory = BuiltInCategory.INVALID;

        /// <summary>
        /// When null or empty, the check uses the group "General Parameters" and creation uses the
        /// project's default group name.
        /// </summary>
        public string SharedParametersGroupName { get; set; }

        /// <summary>
        /// True by default. On Load it makes four bidBrowser buttons be disposed.
        /// </summary>
        public bool DisableButtons = true;

        /// <summary>
        /// Set to true only after a create run gets through every step without an exception, so the
        /// caller can read the outcome after the dialog closes.
        /// </summary>
        public bool CreateProjectParametersRun;

        /// <summary>
        /// When true, a create run updates a tooltip for each written column and serializes the
        /// tooltip data at the end.
        /// </summary>
        public bool CreateParametersToolTips;

        /// <summary>
        /// When true, Load runs the create handler with every message box suppressed and then
        /// closes the form.
        /// </summary>
        public bool AutoRun = false;

        private string _initialDirectory = string.Empty;

        private string _initialFile = string.Empty;

        /// <summary>
        /// Base title. SetFormNameWithOpendFileName rebuilds Text from it each time, so file
        /// suffixes never pile up.
        /// </summary>
        private string _formName;

        /// <summary>
        /// Wired only by the constructor that takes parameter info. It marks the owning row of
        /// every selected cell as selected, so clicking a single cell makes SelectedRows.Count 1,
        /// which buttonCreateProjectParameters_Click2 checks first.
        /// </summary>
        private void bidBrowser_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewCell item in dataReader.bidBrowser.dataGridView.SelectedCells)
            {
                dataReader.bidBrowser.dataGridView.Rows[item.OwningRow.Index].Selected = true;
            }
        }

        /// <summary>
        /// The designer and every other constructor go through here. InitializeComponent must run
        /// first because all later steps use its controls.
        /// </summary>
        public GeneralParameterCreatorForm()
        {
            InitializeComponent();
            // Localization and the F1 help hook are skipped inside the designer, where the
            // localization resources are not loaded.
            if (!DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
                HelpRequested += OpenHelp;
            } ;
        }

        /// <summary>
        /// Captures the application, its active document and the current selection, and hands the
        /// application to the data reader.
        /// </summary>
        public GeneralParameterCreatorForm(UIApplication uiApp)
            : this()
        {
            _uiApp = uiApp;
            _document = uiApp.ActiveUIDocument.Document;
            dataReader.UiApp = uiApp;
            dataReader.MustContainWord = RoomSpaceGlobalParameters.wordOST;
            UIDocument uidoc = new UIDocument (uiApp.ActiveUIDocument.Document);
            // Null entries are dropped. Because the list is created lazily, callers'
            // `_elementsList != null` checks mean "at least one element was selected".
            foreach (Element e in SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument))
            {
                if(e != null)
                {
                    if(_elementsList == null)
                    {
                        _elementsList = new List<Element>();
                    }
                    _elementsList?.Add(e);
                }
            }

            // Runs again after the data reader is set up, this time also on the bidBrowser inside
            // it.
            Ac.Mui.Localization.SetControlsText(this);
            Ac.Mui.Localization.SetControlText(dataReader.bidBrowser);
        }
        /// <summary>
        /// Every richer constructor chains through this one, so only forms built with a name get
        /// the DataSourceChanged hook. Without it, no colouring happens until a create click calls
        /// SetColors directly.
        /// </summary>
        public GeneralParameterCreatorForm(UIApplication uiApp, string FormName) : this(uiApp)
        {
            Text = FormName;
            _formName = FormName;
            // Replaces the designer caption with a localized one.
            buttonCreateProjectParameters.Text = Ac.Mui.Localization.GetString("buttonCreateUpdateProjectParameters");
            dataReader.bidBrowser.DataGridView.DataSourceChanged += bidBrowser_DataSourceChanged;
        }


        public GeneralParameterCreatorForm(UIApplication uiApp, string FormName, bool InsertOnlyYellowFieldsToConfigure, double opacity) : this(uiApp, FormName, InsertOnlyYellowFieldsToConfigure)
        {
            this.Opacity = opacity;
        }

        /// <summary>
        /// Sets the flag on both the form and the data reader, so both follow the same setting.
        /// </summary>
        public GeneralParameterCreatorForm(UIApplication uiApp, string FormName, bool InsertOnlyYellowFieldsToConfigure) : this(uiApp, FormName)
        {

            this.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
            dataReader.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
        }

        /// <summary>
        /// Stores the starting folder and file and also passes them to the data reader, which uses
        /// the InitialDirectoryPath/InitialFilePath values.
        /// </summary>
        public GeneralParameterCreatorForm(UIApplication uiApp, string FormName, string initialDirectory, string initialFile) : this(uiApp, FormName)
        {
            _initialDirectory = initialDirectory;
            _initialFile = initialFile;
            dataReader.InitialDirectoryPath = initialDirectory;
            dataReader.InitialFilePath = initialFile;
        }

        public GeneralParameterCreatorForm(UIApplication uiApp, string FormName, string initialDirectory, string initialFile, bool disableButtons) : this(uiApp, FormName, initialDirectory, initialFile)
        {
            DisableButtons = disableButtons;
        }

        public GeneralParameterCreatorForm(UIApplication uiApp, string FormName, string initialDirectory, string initialFile, bool disableButtons, bool InsertOnlyYellowFieldsToConfigure) : this(uiApp, FormName, initialDirectory, initialFile, disableButtons)
        {
            this.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
            dataReader.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
        }

        /// <summary>
        /// The base constructor has already read the current selection; the list passed here
        /// replaces that result as is, null included.
        /// </summary>
        public GeneralParameterCreatorForm(UIApplication uiApp, string FormName, List<Element> elements) : this(uiApp, FormName)
        {
            _elementsList = elements;
        }

        public GeneralParameterCreatorForm(UIApplication uiApp, string FormName, List<Element> elements, bool InsertOnlyYellowFieldsToConfigure) : this(uiApp, FormName, elements)
        {
            this.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
            dataReader.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
        }
        public GeneralParameterCreatorForm(UIApplication uiApp, string FormName, List<Element> elements, string initialDirectory, string initialFile) : this(uiApp, FormName, elements)
        {
            _initialDirectory = initialDirectory;
            _initialFile = initialFile;
            dataReader.InitialDirectoryPath = initialDirectory;
            dataReader.InitialFilePath = initialFile;
        }
        /// <summary>
        /// The widest overload. It applies the button, yellow-field and menu flags on top of the
        /// elements-and-path chain.
        /// </summary>
        public GeneralParameterCreatorForm(UIApplication uiApp, string FormName, List<Element> elements, string initialDirectory, string initialFile, bool disableButtons, bool InsertOnlyYellowFieldsToConfigure, bool disableOpenMenuItems = false) : this(uiApp, FormName, elements, initialDirectory, initialFile)
        {
            DisableButtons = disableButtons;
            this.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
            dataReader.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
            this.DisableOpenMenuItems = disableOpenMenuItems;
        }


        /// <summary>
        /// Switches the form to the parameter-info mode. Buttons are always disposed on Load, and
        /// the form's yellow-field flag is forced off, though the data reader is not told. Row
        /// clicks select whole rows, and the create button runs the looser row rule of
        /// buttonCreateProjectParameters_Click2.
        /// </summary>
        public GeneralParameterCreatorForm(UIApplication uiApp, string FormName, List<Element> elements, string initialDirectory, string initialFile, Dictionary<string, DataReaderParameterInfo> dataReaderParameterInfo) : this(uiApp, FormName, elements, initialDirectory, initialFile)
        {
            _dataReaderParameterInfo = dataReaderParameterInfo;
            dataReader.DataReaderParameterInfo = dataReaderParameterInfo;
            DisableButtons = true;
            this.InsertOnlyYellowFieldsToConfigure = false;
            // The designer wired buttonCreateProjectParameters_Click. It is removed first so that
            // one click does not run both handlers.
            this.buttonCreateProjectParameters.Click -= buttonCreateProjectParameters_Click;
            this.buttonCreateProjectParameters.Click += buttonCreateProjectParameters_Click2;
            dataReader.bidBrowser.dataGridView.Click += bidBrowser_Click;
        }

        /// <summary>
        /// Fires on every data-source change. With no columns, the state from the previous load is
        /// left as it was.
        /// </summary>
        private void bidBrowser_DataSourceChanged(object sender, EventArgs e)
        {
            if (dataReader.bidBrowser.dataGridView.Columns.Count > 0)
            {
                _dataReaderParameterInfo = dataReader.DataReaderParameterInfo;
                SetColors();
            }
        }

        /// <summary>
        /// Recomputes grid colours and the pending creation set from the current file, category,
        /// parameter info and first target element. It is called on every data-source change and
        /// again in the middle of each create run.
        /// </summary>
        private void SetColors()
        {
            buttonCreateProjectParameters.Enabled = true;
            buttonCreateProjectParameters.Enabled = true;

            // Only the first open file is used, for both the title and the category, even when
            // several files are open.
            if (dataReader != null && dataReader._openFiles != null && dataReader._openFiles.Count > 0)
            {
                _fileName = dataReader._openFiles[0];
            }

            SetFormNameWithOpendFileName();

            // An empty file name gives a single segment, so GetBuiltInCategoryFromFileName then
            // shows the file-name format message.
            if (_builtInCategory == BuiltInCategory.INVALID)
            {
                GetBuiltInCategoryFromFileName();
            }

            // If the category still could not be found, the whole colouring and definition step is
            // skipped. paramDefs and forCreationParamDefs then keep the values from the previous
            // run.
            if (_builtInCategory != BuiltInCategory.INVALID)
            {
                Categories cs = _document.Settings.Categories;

                // The indexer returns null when the document has no such category, which leads to
                // the message in the else branch.
                if (cs[_builtInCategory] != null)
                {

                    foreach (DataGridViewColumn dc in dataReader.bidBrowser.DataGridView.Columns)
                    {
                        // Every header is reset first, so dark-gray marks from an earlier run
                        // disappear before the not-created columns are marked again.
                        dc.HeaderCell.Style.BackColor = Color.FromKnownColor(KnownColor.Control);
                        // This is a substring match, so any non-group column whose name contains
                        // the ID header text is locked.
                        if (dc.Name.Contains(DataReaderGlobalParameters.header_ID) && !dataReader.bidBrowser.GroupFields.Contains(dc.Name))
                        {
                            dataReader.bidBrowser.DataGridView.Columns[dc.Name].DefaultCellStyle.BackColor = Color.LightPink;
                            dataReader.bidBrowser.DataGridView.Columns[dc.Name].ReadOnly = true;
                        }

                    }

                    // Without parameter info no definitions can be built, so the method stops
                    // after the ID colouring.
                    if (_dataReaderParameterInfo != null && _dataReaderParameterInfo.Count > 0)
                    {
                        List<string> DataReaderParameterInfoColumnsList = new List<string>();

                        // The candidate names come from the DataTable's columns rather than the
                        // grid's, so hidden grid columns are included too.
                        foreach (DataColumn c in dataReader.bidBrowser.DataTable.Columns)
                        {
                            // The Guid column is compared without regard to case, and grouping
                            // columns are left out.
                            if (!c.ColumnName.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid.ToLower()) && !dataReader.bidBrowser.GroupFields.Contains(c.ColumnName))
                            {
                                DataReaderParameterInfoColumnsList.Add(c.ColumnName);
                            }
                        }

                        // Sorting only changes the order in which definitions are built and
                        // checked.
                        DataReaderParameterInfoColumnsList = DataReaderParameterInfoColumnsList.OrderBy(x => x).ToList();

                        List<string> existParamFromCategory4SelectElements;


                        existParamFromCategory4SelectElements = new List<string>();
                        // Only the first element is inspected. A column already present on it gets
                        // no definition, even if other target elements lack that parameter.
                        if (_elementsList != null && _elementsList.Count > 0)
                        {
                            // Any exception while reading parameters is swallowed. The list keeps
                            // what was gathered so far, so more columns go on to get definitions.
                            try
                            {
                                ParameterSet paramSet = MilaTix.ElementUtils.ParameterUtilsAc.ParametersSet(_elementsList[0]);
                                if (_elementsList[0] != null && paramSet.Size > 0)
                                {
                                    foreach (Parameter pr in paramSet)
                                    {

                                        if (pr != null && DataReaderParameterInfoColumnsList.Contains(pr.Definition.Name))
                                        {
                                            existParamFromCategory4SelectElements.Add(pr.Definition.Name);
                                        }
                                    }
                                    // For a family instance, the family type's parameters count
                                    // too, so a column matching a type parameter is also treated
                                    // as existing.
                                    if (_elementsList[0] is FamilyInstance && ((FamilyInstance)_elementsList[0]).Symbol != null)
                                    {
                                        ParameterSet famTypeParamSet = MilaTix.ElementUtils.ParameterUtilsAc.ParametersSet(((FamilyInstance)_elementsList[0]).Symbol);
                                        foreach (Parameter pr in famTypeParamSet)
                                        {

                                            if (pr != null && DataReaderParameterInfoColumnsList.Contains(pr.Definition.Name))
                                            {
                                                existParamFromCategory4SelectElements.Add(pr.Definition.Name);
                                            }
                                        }
                                    }
                                }
                            }
                            catch { }
                        }


                        paramDefs = new Dictionary<string, SharedParameters.Definition>();

                        CategorySet _categorySet = new CategorySet();
                        _categorySet.Insert(cs[_builtInCategory]);

                        foreach (string dn in DataReaderParameterInfoColumnsList)
                        {

                            // Skips columns already found on the first element.
                            if (_elementsList != null && existParamFromCategory4SelectElements != null && existParamFromCategory4SelectElements.Count > 0 && existParamFromCategory4SelectElements.Contains(dn))
                            {
                                continue;
                            }

                            // A column with no info entry or a null parameterType gets no
                            // definition, so it is never marked dark-gray or created.
                            if (_dataReaderParameterInfo.ContainsKey(dn) && _dataReaderParameterInfo[dn].parameterType != null)
                            {
                                try
                                {
                                    // The data reader's parameter group is used when one is set;
                                    // otherwise null is passed.
                                    if (dataReader.PG_ParameterGroup != null)
                                    {
                                        paramDefs[dn] = new SharedParameters.Definition(dn, _dataReaderParameterInfo[dn].parameterType, _categorySet, dataReader.PG_ParameterGroup, true, false);
                                    }
                                    else
                                    {
                                        paramDefs[dn] = new SharedParameters.Definition(dn, _dataReaderParameterInfo[dn].parameterType, _categorySet, null, true, false);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }

                            }

                        }

                        if (string.IsNullOrEmpty(SharedParametersGroupName))
                        {
                            // The results come back through SharedParameters' static lists, so
                            // they must be read right after this call, before any other check
                            // replaces them.
                            SharedParameters.CheckSharedParameters(_document, RoomSpaceGlobalParameters.tools4RevitSharedFile, "General Parameters", paramDefs, false, true);
                        }
                        else
                        {
                            SharedParameters.CheckSharedParameters(_document, RoomSpaceGlobalParameters.tools4RevitSharedFile, SharedParametersGroupName, paramDefs, false, true);
                        }
                        List<string> existParam = SharedParameters.ExistingParametersList;
                        List<string> notExistingParam = SharedParameters.NotCreatedParameters;



                        forCreationParamDefs = new Dictionary<string, SharedParameters.Definition>();
                        // Example: if CheckSharedParameters reports "Finish" and "Code" as not
                        // created and only "Finish" is a non-group grid column, only "Finish"
                        // turns dark gray and goes into forCreationParamDefs.
                        foreach (string s in notExistingParam)
                        {
                            if (dataReader.bidBrowser.dataGridView.Columns.Contains(s) && !dataReader.bidBrowser.GroupFields.Contains(s))
                            {
                                dataReader.bidBrowser.dataGridView.Columns[s].HeaderCell.Style.BackColor = Color.DarkGray;
                                // The entry is copied from paramDefs, so it has to be a name built
                                // in the loop above.
                                forCreationParamDefs.Add(s, paramDefs[s]);
                            }
                        }

                    }

                }
                else
                {
                    // The file names a category that this document does not have. The user is
                    // told, and the create button is disabled until the next SetColors run turns
                    // it back on.
                    MessageBox.Show(String.Format(Ac.Mui.Localization.GetString("messageCategoryFromFileNotFound"), _builtInCategory.ToString()), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    buttonCreateProjectParameters.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Takes the second-to-last dot-separated piece of the whole path as the category name. For
        /// example, "Report.Walls.xlsx" gives ["Report", "Walls", "xlsx"], and "Walls" is passed to
        /// GetCategoryId. The split also covers directory names, so a dot in a folder name changes
        /// which piece is chosen.
        /// </summary>
        private void GetBuiltInCategoryFromFileName()
        {
            if (_fileName != null)
            {
                string[] fileArr = _fileName.Split('.');

                if (fileArr.Length > 1)
                {
                    // Returns null for an unknown name. Otherwise it returns a value that can be
                    // cast straight to BuiltInCategory.
                    object builtInCategoryObj = UnitUtilities.HelperUtilities.UnitTypeEnumerator.GetCategoryId(fileArr[fileArr.Length - 2]);

                    if (builtInCategoryObj != null)
                    {
                        _builtInCategory = (BuiltInCategory)builtInCategoryObj;
                    }
                    else
                    {
                        MessageBox.Show(Ac.Mui.Localization.GetString("messageBuiltInCategoryWasNotFound"), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Without a category, the create handlers' checks are meaningless, so the
                        // button is turned off.
                        buttonCreateProjectParameters.Enabled = false;
                    }
                }
                else
                {
                    // In this case the button stays enabled and the category stays INVALID, so
                    // SetColors skips all colouring.
                    MessageBox.Show(Ac.Mui.Localization.GetString("messageFileNameFormating"), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Example: with _formName "Rooms" and one open file "C:\data\Rooms.Walls.xlsx", the title
        /// becomes "Rooms - Rooms.Walls.xlsx". With two or more open files, a localized "various
        /// files" suffix replaces the name.
        /// </summary>
        private void SetFormNameWithOpendFileName()
        {
            Text = _formName;
            if (!string.IsNullOrEmpty(_fileName))
            {
                // _fileName is only ever taken from _openFiles, so when it is non-empty that list
                // exists.
                if (dataReader._openFiles.Count > 1)
                {
                    Text = Text + " - " + Ac.Mui.Localization.GetString("messageOpenedVariousFiles");
                }
                else
                {
                    // Only backslashes are split on, so a path that uses forward slashes is shown
                    // whole.
                    string[] fileArr = _fileName.Split('\\');
                    Text = Text + " - " + fileArr[fileArr.Length - 1];
                }
            }
            else
            {
                Text = _formName;
            }
        }
        /// <summary>
        /// Load hides the OK button, so normally the dialog ends through the create button or
        /// Cancel.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Writes the selected row into Revit. In order, it checks the elements' category and
        /// resolves one row. It then creates the pending shared parameters and refreshes the
        /// colours, and sets parameters column by column. It closes with OK only if no step threw.
        /// Failures of single columns are reported and skipped and do not stop the run.
        /// </summary>
        private void buttonCreateProjectParameters_Click(object sender, EventArgs e)
        {
            // In AutoRun mode every message is suppressed, and the early returns happen silently.
            bool showAllDialogs = !AutoRun;
            // Read once per click and used to leave out elements that live in linked documents;
            // matching is by document title.
            List<DocumentInfo> linkedDocumentsInformation = DocumentInfo.GetLinkedDocumentsInformation(_document);



            // Project Information has no element list to check, so the check is skipped for it.
            if (_elementsList != null && _elementsList.Count > 0 && _builtInCategory != BuiltInCategory.OST_ProjectInformation)
            {
                foreach (Element _element in _elementsList)
                {
                    // A single mismatch aborts the whole run before anything is written. For
                    // example, with category OST_Walls, one selected door stops the run and shows
                    // its category name.
                    if (_element != null && _element.Category != null && _element.Category.Id.IntOrLong() != (int)_builtInCategory)
                    {
                        if (showAllDialogs)
                        {
                            MessageBox.Show(String.Format(Ac.Mui.Localization.GetString("messageWrogFileCategory"), _element.Category.Name), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        return;
                    }
                }
            }

            // Accepted rows: exactly one selected row, or a grid with only one row and at least
            // one selected cell in it.
            selectedRow = null;

            if (dataReader.bidBrowser.dataGridView.SelectedRows.Count == 1)
            {
                selectedRow = dataReader.bidBrowser.dataGridView.SelectedRows[0];
            }
            else if (dataReader.bidBrowser.dataGridView.Rows.Count == 1 && dataReader.bidBrowser.dataGridView.SelectedCells.Count > 0)
            {
                selectedRow = dataReader.bidBrowser.dataGridView.SelectedCells[0].OwningRow;
            }

            if (selectedRow == null)
            {
                if (showAllDialogs)
                {
                    MessageBox.Show(Ac.Mui.Localization.GetString("messagePleaseSelectOnlyOneRow"), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return;
            }

            bool createProjectParametersRun = true;
            try
            {
                #region Create project shared parameters out of applicable data
                // Only definitions gathered by the last SetColors run are created. If SetColors
                // never reached that step, nothing is created here.
                if (forCreationParamDefs != null && forCreationParamDefs.Count > 0)
                {
                    if (string.IsNullOrEmpty(SharedParametersGroupName))
                    {
                        DataReaderSharedParametersManager.CreateSharedParametersFromColumns(_document, _builtInCategory, RoomSpaceGlobalParameters.ProjectSharedParametersFile, RoomSpaceGlobalParameters.ProjectSharedParametersGroupName, forCreationParamDefs, showAllDialogs);
                    }
                    else
                    {
                        DataReaderSharedParametersManager.CreateSharedParametersFromColumns(_document, _builtInCategory, RoomSpaceGlobalParameters.ProjectSharedParametersFile, SharedParametersGroupName, forCreationParamDefs, showAllDialogs);

                    }
                }
                #endregion

                // Runs again so that the newly created parameters are no longer marked dark gray
                // and forCreationParamDefs matches the new project state.
                SetColors();

                ParameterDataManager parameterDataManager = null;
                if (CreateParametersToolTips == true)
                {
                    parameterDataManager = ParameterDataManager.Init(_uiApp);
                }

                foreach (DataGridViewColumn dataGridViewColumn in dataReader.bidBrowser.dataGridView.Columns)
                {
                    // Only visible data columns are written; the Guid column and grouping columns
                    // are never treated as parameters.
                    if (!dataGridViewColumn.Name.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid.ToLower()) && !dataReader.bidBrowser.GroupFields.Contains(dataGridViewColumn.Name) && dataGridViewColumn.Visible == true)
                    {

                        if (parameterDataManager != null)
                        {
                            parameterDataManager.UpdateParameterToolTip(dataGridViewColumn, _builtInCategory);
                        }

                        // Without a UIApplication no values are written, yet the run still counts
                        // as successful.
                        if (_uiApp != null)
                        {
                            // For Project Information the target is the document's single
                            // ProjectInformation element, and _elementsList is ignored.
                            if (_builtInCategory == BuiltInCategory.OST_ProjectInformation)
                            {
                                Parameter param = null;

                                try
                                {
                                    // A lookup that throws is treated the same as a missing
                                    // parameter, and the column is skipped.
                                    param = _uiApp.ActiveUIDocument.Document.ProjectInformation.GetParameter(dataGridViewColumn.Name);
                                }
                                catch
                                {
                                    param = null;
                                }

                                if (param != null)
                                {
                                    try
                                    {
                                        // A cell whose value does not match the type cast in
                                        // SetParameterFromDataGridView throws. That error is
                                        // caught just below and reported for this column only.
                                        SetParameterFromDataGridView(param, dataGridViewColumn.Name, selectedRow.Cells[dataGridViewColumn.Name].Value);
                                    }
                                    catch (Exception ex)
                                    {
                                        if (showAllDialogs)
                                        {
                                            MessageBox.Show(ex.Message + "\n" + dataGridViewColumn.Name, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                    }
                                }
                            }
                            else if (_elementsList != null && _elementsList.Count > 0)
                            {
                                foreach (Element _element in _elementsList)
                                {
                                    if (_element != null)
                                    {
                                        bool skip= false;
                                        // Elements whose document title matches a linked
                                        // document's title, ignoring case, are left unchanged.
                                        if(linkedDocumentsInformation != null && linkedDocumentsInformation.Count>0)
                                        {
                                            for (int i = 0; i < linkedDocumentsInformation.Count; i++)
                                            {
                                                if (linkedDocumentsInformation[i].DocTitle.ToLower().Equals(_element.Document.Title.ToLower()))
                                                {
                                                    skip = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if(skip == false)
                                        {
                                            // The parameter is looked up by the column's name;
                                            // elements without it are skipped.
                                            Parameter param = _element.GetParameter(dataGridViewColumn.Name);
                                            if (param != null)
                                            {
                                                try
                                                {
                                                    SetParameterFromDataGridView(param, dataGridViewColumn.Name, selectedRow.Cells[dataGridViewColumn.Name].Value);
                                                }
                                                catch (Exception ex)
                                                {
                                                    if (showAllDialogs)
                                                    {
                                                        MessageBox.Show(ex.Message + "\n" + dataGridViewColumn.Name, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (parameterDataManager != null)
                {
                    // Serialized once, after all columns have been processed, so one save covers
                    // every tooltip change.
                    parameterDataManager.Serialize();
                }

                CreateProjectParametersRun = true;

            }
            catch (Exception ex)
            {
                // Only errors escaping the per-column catches land here, such as parameter
                // creation failing. The dialog then stays open.
                createProjectParametersRun = false;
                if (showAllDialogs)
                {
                    MessageBox.Show(ex.ToString(), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            if (createProjectParametersRun)
            {
                // Setting DialogResult on a modal form closes it, and the caller receives OK.
                DialogResult = DialogResult.OK;
            }
        }


        /// <summary>
        /// Same flow as buttonCreateProjectParameters_Click, but with one more way to pick the row.
        /// The parameter-info constructor wires it in place of that handler.
        /// </summary>
        private void buttonCreateProjectParameters_Click2(object sender, EventArgs e)
        {
            bool showAllDialogs = !AutoRun;
            List<DocumentInfo> linkedDocumentsInformation = DocumentInfo.GetLinkedDocumentsInformation(_document);



            if (_elementsList != null && _elementsList.Count > 0 && _builtInCategory != BuiltInCategory.OST_ProjectInformation)
            {
                foreach (Element _element in _elementsList)
                {
                    if (_element != null && _element.Category != null && _element.Category.Id.IntOrLong() != (int)_builtInCategory)
                    {
                        if (showAllDialogs)
                        {
                            MessageBox.Show(String.Format(Ac.Mui.Localization.GetString("messageWrogFileCategory"), _element.Category.Name), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        return;
                    }
                }
            }

            selectedRow = null;

            if (dataReader.bidBrowser.dataGridView.SelectedRows.Count == 1)
            {
                selectedRow = dataReader.bidBrowser.dataGridView.SelectedRows[0];
            }
            else if (dataReader.bidBrowser.dataGridView.Rows.Count == 1 && dataReader.bidBrowser.dataGridView.SelectedCells.Count > 0)
            {
                selectedRow = dataReader.bidBrowser.dataGridView.SelectedCells[0].OwningRow;
            }
            else if (dataReader.bidBrowser.dataGridView.SelectedRows.Count < 1 && dataReader.bidBrowser.dataGridView.SelectedCells.Count > 0 && dataReader.bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().All(c => c.OwningRow == dataReader.bidBrowser.dataGridView.SelectedCells[0].OwningRow))
            {
                selectedRow = dataReader.bidBrowser.dataGridView.SelectedCells[0].OwningRow;
            }

            if (selectedRow == null)
            {
                if (showAllDialogs)
                {
                    MessageBox.Show(Ac.Mui.Localization.GetString("messagePleaseSelectOnlyOneRow"), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return;
            }

            bool createProjectParametersRun = true;
            try
            {
                #region Create project shared parameters out of applicable data
                if (forCreationParamDefs != null && forCreationParamDefs.Count > 0)
                {
                    if (string.IsNullOrEmpty(SharedParametersGroupName))
                    {
                        DataReaderSharedParametersManager.CreateSharedParametersFromColumns(_document, _builtInCategory, RoomSpaceGlobalParameters.ProjectSharedParametersFile, RoomSpaceGlobalParameters.ProjectSharedParametersGroupName, forCreationParamDefs, showAllDialogs);
                    }
                    else
                    {
                        DataReaderSharedParametersManager.CreateSharedParametersFromColumns(_document, _builtInCategory, RoomSpaceGlobalParameters.ProjectSharedParametersFile, SharedParametersGroupName, forCreationParamDefs, showAllDialogs);

                    }
                }
                #endregion

                // As in the first handler, this refreshes the colours and the pending set after
                // creation.
                SetColors();

                ParameterDataManager parameterDataManager = null;
                if (CreateParametersToolTips == true)
                {
                    parameterDataManager = ParameterDataManager.Init(_uiApp);
                }

                foreach (DataGridViewColumn dataGridViewColumn in dataReader.bidBrowser.dataGridView.Columns)
                {
                    // The same column filter as the first handler: the Guid column, grouping
                    // columns and hidden columns are left out.
                    if (!dataGridViewColumn.Name.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid.ToLower()) && !dataReader.bidBrowser.GroupFields.Contains(dataGridViewColumn.Name) && dataGridViewColumn.Visible == true)
                    {

                        if (parameterDataManager != null)
                        {
                            parameterDataManager.UpdateParameterToolTip(dataGridViewColumn, _builtInCategory);
                        }

                        if (_uiApp != null)
                        {
                            if (_builtInCategory == BuiltInCategory.OST_ProjectInformation)
                            {
                                Parameter param = null;

                                try
                                {
                                    param = _uiApp.ActiveUIDocument.Document.ProjectInformation.GetParameter(dataGridViewColumn.Name);
                                }
                                catch
                                {
                                    param = null;
                                }

                                if (param != null)
                                {
                                    try
                                    {
                                        SetParameterFromDataGridView(param, dataGridViewColumn.Name, selectedRow.Cells[dataGridViewColumn.Name].Value);
                                    }
                                    catch (Exception ex)
                                    {
                                        if (showAllDialogs)
                                        {
                                            MessageBox.Show(ex.Message + "\n" + dataGridViewColumn.Name, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                    }
                                }
                            }
                            else if (_elementsList != null && _elementsList.Count > 0)
                            {
                                foreach (Element _element in _elementsList)
                                {
                                    if (_element != null)
                                    {
                                        bool skip = false;
                                        if (linkedDocumentsInformation != null && linkedDocumentsInformation.Count > 0)
                                        {
                                            for (int i = 0; i < linkedDocumentsInformation.Count; i++)
                                            {
                                                // Comparing document titles ignoring case keeps
                                                // values out of elements that come from linked
                                                // files.
                                                if (linkedDocumentsInformation[i].DocTitle.ToLower().Equals(_element.Document.Title.ToLower()))
                                                {
                                                    skip = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if (skip == false)
                                        {
                                            Parameter param = _element.GetParameter(dataGridViewColumn.Name);
                                            if (param != null)
                                            {
                                                try
                                                {
                                                    SetParameterFromDataGridView(param, dataGridViewColumn.Name, selectedRow.Cells[dataGridViewColumn.Name].Value);
                                                }
                                                catch (Exception ex)
                                                {
                                                    if (showAllDialogs)
                                                    {
                                                        MessageBox.Show(ex.Message + "\n" + dataGridViewColumn.Name, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (parameterDataManager != null)
                {
                    parameterDataManager.Serialize();
                }

                // Only the public flag is set here; the local one decides DialogResult.
                CreateProjectParametersRun = true;

            }
            catch (Exception ex)
            {
                createProjectParametersRun = false;
                if (showAllDialogs)
                {
                    MessageBox.Show(ex.ToString(), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            if (createProjectParametersRun)
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Writes one cell value into a parameter. It dispatches on the parameter's storage type,
        /// and only when the column's DataTable type matches. Read-only parameters, ElementId
        /// storage and any other type pairing are skipped silently.
        /// </summary>
        private void SetParameterFromDataGridView(Parameter param, string p, object value)
        {
            // The callers (the data grids' commands) hold no transaction open while the dialog is shown: the value is
            // written in one of its own then.
            if (!param.Element.Document.IsModifiable)
            {
                // The transaction is named after the window title. The recursive call then finds
                // the document modifiable and performs the write. If it throws, Commit is never
                // reached and disposing the started transaction rolls it back. Each value gets its
                // own transaction.
                using (Transaction transaction = new Transaction(param.Element.Document, Text))
                {
                    transaction.Start();
                    SetParameterFromDataGridView(param, p, value);
                    transaction.Commit();
                }
                return;
            }
            if (param.IsReadOnly == false && param.StorageType == StorageType.Double)
            {
                // A double parameter is only written when the column itself is typed double.
                if (dataReader.bidBrowser.DataTable.Columns[p].DataType.Equals(typeof(double)))
                {
                    // Conversion only happens when the column has a display unit type.
                    // MyUnit.CovertToAPI is tried first with the document and unitType, then with
                    // displayUnitType. If both throw, the outer catch keeps the cell value
                    // unchanged, and it is written as read.
                    if (_dataReaderParameterInfo.ContainsKey(p))
                    {
                        if(_dataReaderParameterInfo.ContainsKey(p) && _dataReaderParameterInfo[p].displayUnitType != null)
                        {
                            try
                            {
                                double doubleFromAPI;
                                try
                                {
                                    doubleFromAPI = MyUnit.CovertToAPI((double)value, _document, _dataReaderParameterInfo[p].unitType);
                                }
                                catch
                                {
                                    doubleFromAPI = MyUnit.CovertToAPI((double)value, _dataReaderParameterInfo[p].displayUnitType);
                                }
                                value = doubleFromAPI;
                            }
                            catch
                            {
                            }
                        }
                    }

                    // The value must be a boxed double, so any other content, such as an empty
                    // database value, makes this cast throw back to the caller.
                    param.Set((double)value);
                }
            }
            else if (param.IsReadOnly == false && param.StorageType == StorageType.String)
            {
                if (dataReader.bidBrowser.DataTable.Columns[p].DataType.Equals(typeof(string)))
                {
                    param.Set((string)value);
                }
            }
            else if (param.IsReadOnly == false && param.StorageType == StorageType.Integer)
            {
                // Integer parameters accept int columns directly. Bool columns map true to 1 and
                // false to 0; other column types write nothing.
                if (dataReader.bidBrowser.DataTable.Columns[p].DataType.Equals(typeof(int)))
                {
                    param.Set((int)value);
                }
                else if (dataReader.bidBrowser.DataTable.Columns[p].DataType.Equals(typeof(bool)))
                {
                    if ((bool)value == true)
                    {
                        param.Set(1);
                    }
                    else
                    {
                        param.Set(0);
                    }
                }
            }
        }



        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }



        /// <summary>
        /// In AutoRun mode, the original create handler runs whichever handler the button is wired
        /// to, then the form closes before it is shown.
        /// </summary>
        private void DataReaderForm_Load(object sender, EventArgs e)
        {
            if (AutoRun)
            {
                this.buttonCreateProjectParameters_Click(null, null);
                Close();
                return;
            }

            SetPosition();
            // The create button and Cancel are the only ways to close the dialog from its buttons.
            this.buttonOK.Visible = false;
            DisableButtonsForBidBrowserControl();
            DisableMenuItemsForDataReaderControl();
        }

        /// <summary>
        /// Runs on Load, after the data reader's menus exist, and hides four of them when
        /// DisableOpenMenuItems is set.
        /// </summary>
        private void DisableMenuItemsForDataReaderControl()
        {
            if (DisableOpenMenuItems)
            {
                dataReader.menuItemOpenTemplateDirectory.Visible = false;
                dataReader.menuItemSave.Visible = false;
                dataReader.menuItemSaveView.Visible = false;
                dataReader.menuItemAdd.Visible = false;
            }
        }

        /// <summary>
        /// Disposing removes each button from its parent, so the buttons disappear rather than just
        /// being greyed out. The null checks allow any of them to be missing.
        /// </summary>
        private void DisableButtonsForBidBrowserControl()
        {
            if (DisableButtons)
            {
                if (dataReader.bidBrowser.buttonDrawTable != null)
                {
                    dataReader.bidBrowser.buttonDrawTable.Dispose();
                }

                if (dataReader.bidBrowser.buttonExportToExcel != null)
                {
                    dataReader.bidBrowser.buttonExportToExcel.Dispose();
                }
                if (dataReader.bidBrowser.btGeneric != null)
                {
                    dataReader.bidBrowser.btGeneric.Dispose();
                }
                if (dataReader.bidBrowser.ConfigureGroupingButton != null)
                {
                    dataReader.bidBrowser.ConfigureGroupingButton.Dispose();
                }
            }



        }

        /// <summary>
        /// Static, so every instance in the process shares them. The next form opens where the last
        /// one closed.
        /// </summary>
        private static int locationX, locationY, height, width;

        /// <summary>
        /// Saved on every close, Cancel and AutoRun included.
        /// </summary>
        private void DataReaderForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = this.Location.X;
            locationY = this.Location.Y;
            height = this.Height;
            width = this.Width;
        }

        /// <summary>
        /// An X of 0 is read as "never saved". A window closed exactly at X = 0 therefore reopens
        /// at (100, 100) with its designer size.
        /// </summary>
        private void SetPosition()
        {
            if (locationX != 0)
            {
                this.Location = new Point(locationX, locationY);
                this.Size = new Size(width, height);
            }
            else
            {
                Location = new Point(100, 100);
            }
        }

        /// <summary>
        /// Hooked to HelpRequested in the parameterless constructor, so pressing F1 anywhere on the
        /// form opens the component's help.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }
    }
}
