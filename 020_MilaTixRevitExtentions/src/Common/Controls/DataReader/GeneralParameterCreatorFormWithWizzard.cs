/*
 * Runs a wizard that steps through a list of data files in the left grid, loads each one into the
 * embedded data reader, and writes the values of one chosen reader row into Revit parameters. When
 * the reader's data source changes, SetColors works out a built-in category from the file name. It
 * then builds shared parameter definitions for the columns the target elements lack, checks them
 * against a shared parameter file, and queues the missing ones under dark gray headers. OK, Next
 * or the create button record the chosen row on the file-list row, create the queued parameters,
 * then write each visible column to project information or to every target element.
 * ColorCreatedParameters then tints the reader row that matches the recorded or current values,
 * and static fields carry the window position from one instance to the next.
 */
using Ac.Mui;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;

using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Revit.UnitUtilities;
using MilaTix.Revit.UnitUtilities.HelperUtilities;
using MilaTix.Revit.Extentions.Common.Controls.DataReader.DataReaderForRooms;
using MilaTix.Utilities;
using MilaTix.Utilities.Extensions;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Color = System.Drawing.Color;

namespace MilaTix.Revit.Extentions.Common.Controls.DataReader
{
    public partial class  GeneralParameterCreatorFormWithWizzard : Form, IF1Help
    {
        Dictionary<string, DataGridViewRow> fileCreatedParameters = new Dictionary<string, DataGridViewRow>();
        /// <summary>
        /// Set only by the constructors that take a UIApplication; the parameterless constructor
        /// leaves this and _document null, so SetColors and the write path need one of those
        /// constructors.
        /// </summary>
        UIApplication _uiApp;
        Document _document;
        string _fileName = string.Empty;
        /// <summary>
        /// Snapshot of dataReader.DataReaderParameterInfo, keyed by column name, taken each time
        /// the reader grid gets a data source with columns. It supplies the parameter type used for
        /// definitions and the unit types used when converting double values.
        /// </summary>
        Dictionary<string, DataReaderParameterInfo> _dataReaderParameterInfo;
        /// <summary>
        /// Copied into the reader by the constructors that take it, so the reader and this form
        /// hold the same setting.
        /// </summary>
        public bool InsertOnlyYellowFieldsToConfigure { get; set; }
        /// <summary>
        /// When null or empty, SetColors checks definitions under "General Parameters" and creation
        /// uses the project's default group name; otherwise this name is used for both the check
        /// and the creation.
        /// </summary>
        public string SharedParametersGroupName { get; set; }
        /// <summary>
        /// Definitions for every column that has a known parameter type and is not already on the
        /// first target element; rebuilt from scratch on each SetColors pass.
        /// </summary>
        Dictionary<string, MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition> paramDefs;
        /// <summary>
        /// Subset of paramDefs reported as not yet created and shown as grid columns; only these
        /// are passed to shared parameter creation.
        /// </summary>
        Dictionary<string, MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition> forCreationParamDefs;
        Room r;

        /// <summary>
        /// Resolved from the open file's name in SetColors and holds its default until then. The
        /// value -2003101 switches writing to the document's project information element instead of
        /// _elementsList.
        /// </summary>
        BuiltInCategory _builtInCategory;
        /// <summary>
        /// Default true; Load then disables the browser's draw table, Excel export and generic
        /// buttons.
        /// </summary>
        public bool DisableButtons = true;
        string _initialDirectory = string.Empty;
        string _initialFile = string.Empty;
        /// <summary>
        /// Read in the constructor, where it still holds this initial true because field
        /// initializers run first, so the file-list Click handler is always attached; Load and the
        /// Click handler read the current value again.
        /// </summary>
        public bool AllowOneClick = true;
        /// <summary>
        /// Reader row whose cells are written. OK, Next and the create path set it; it is null when
        /// no single row can be picked.
        /// </summary>
        public DataGridViewRow selectedRow;
        /// <summary>
        /// Target elements. The UIApplication constructor fills it from the current selection, and
        /// the element-list constructors replace it with the caller's list.
        /// </summary>
        public List<Element> _elementsList;
        /// <summary>
        /// File table shown in the left grid. It must have Files, FullPath and WizzardStep columns;
        /// FillListBoxFiles adds createdParameters to it.
        /// </summary>
        public DataTable DataTableFiles { get; set; }
        /// <summary>
        /// Read in the constructor while still true, so the create button starts hidden; Load
        /// applies the caller's value. True means OK and Next write the row, false means the create
        /// button does.
        /// </summary>
        public bool HideCreateUpdateButton = true;
        public bool CalculateWidthForColumns = true;

        string _formName;
        public bool SelectionEnabled;
        /// <summary>
        /// True once the file table is bound. It keeps SelectionChanged and ColorCreatedParameters
        /// idle during binding and in forms that have no file list.
        /// </summary>
        bool _dataWasSet;

        /// <summary>
        /// Set after a write pass ends without an exception, so the caller can tell whether any
        /// values were written.
        /// </summary>
        public bool CreateProjectParametersRun = false;
        /// <summary>
        /// When true, Load places the form by the mouse position instead of restoring the
        /// remembered position.
        /// </summary>
        public bool CenterForm;
        /// <summary>
        /// Set before the form closes on a shared parameter error, so that events raised during
        /// closing do not run SetColors again.
        /// </summary>
        bool IsClosing;

        /// <summary>
        /// Builds the controls and hooks the reader grid events that every other constructor relies
        /// on, since they all chain to this one.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard()
        {
            InitializeComponent();
            // The reader's own menu strip is disposed, so it is not shown inside this form.
            dataReader.menuStrip.Dispose();

            if (HideCreateUpdateButton)
            {
                buttonCreateProjectParameters.Visible = false;
            }

            dataReader.bidBrowser.DataGridView.Sorted += new EventHandler(DataGridView_Sorted);
            // Column widths are adjusted after each binding of the reader grid.
            dataReader.bidBrowser.dataGridView.DataBindingComplete += DataGridView_DataBindingComplete;
            if (AllowOneClick)
            {
                dataGridViewFileList.Click += new EventHandler(dataGridViewFileList_Click);
            }
            // Localization and F1 help are wired only at run time, not in the designer.
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
                HelpRequested += OpenHelp;
            }
        }

        #region Data Grid View

        /// <summary>
        /// Widens each reader column whose computed width is above 99 to that width plus 25, for
        /// example 140 becomes 165. Columns at 99 or below keep the width the grid gave them. Any
        /// exception is swallowed so that a layout problem never interrupts binding.
        /// </summary>
        private void DataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {

            try
            {
                if (CalculateWidthForColumns && dataReader.bidBrowser.dataGridView != null)
                {
                    Dictionary<string, double> result = DgvUtils.GetColumnWidthsForDataGridView(dataReader.bidBrowser.dataGridView);
                    if (result != null && result.Count > 0)
                    {

                        foreach (var item in result)
                        {
                            if (item.Key != null)
                            {
                                if (item.Value > 99)
                                {
                                    // The keys are used as column names to index the grid's column
                                    // collection.
                                    dataReader.bidBrowser.dataGridView.Columns[item.Key].Width = (int)item.Value + 25;

                                }
                            }

                        }

                    }


                }
            }
            catch { }
        }

        #endregion

        /// <summary>
        /// Stores the application and document and passes the application to the reader. It then
        /// copies the current selection into _elementsList, skipping nulls, so the list stays null
        /// when nothing is selected.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp) : this()
        {
            _uiApp = uiApp;
            _document = uiApp.ActiveUIDocument.Document;

            dataReader.UiApp = uiApp;

            dataReader.MustContainWord = RoomSpaceGlobalParameters.wordOST;


            UIDocument uiDoc = new UIDocument(uiApp.ActiveUIDocument.Document);
            
            // Elements are taken from the active UI document's selection at the moment the form is
            // built.
            List<Element> selectedElements = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            foreach (Element item in selectedElements)
            {
                if (item != null)
                {
                    if (_elementsList == null)
                    {
                        _elementsList = new List<Element>();
                    }
                    if (_elementsList != null)
                    {
                        _elementsList.Add(item);
                    }
                }
            }
            // Localization runs again here, once the reader has been configured, and is also
            // applied to the browser.
            Localization.SetControlsText(this);
            Localization.SetControlText(dataReader.bidBrowser);

        }

        /// <summary>
        /// Sets the title and subscribes to the reader grid's DataSourceChanged event; constructors
        /// that skip this one never run SetColors when a file loads.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName) : this(uiApp)
        {

            Text = FormName;
            _formName = FormName;
            buttonCreateProjectParameters.Text = Localization.GetString("buttonCreateUpdateProjectParameters");
        // Without this subscription, loading a file would neither resolve the category nor queue
        // missing parameters.
        dataReader.bidBrowser.DataGridView.DataSourceChanged += bidBrowser_DataSourceChanged;

            
        }

        /// <summary>
        /// Same as the FormName constructor, and also sets the file table that Load binds to the
        /// left grid.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, DataTable dtFiles) : this(uiApp)
        {

            Text = FormName;
            _formName = FormName;
            buttonCreateProjectParameters.Text = Localization.GetString("buttonCreateUpdateProjectParameters");
            dataReader.bidBrowser.DataGridView.DataSourceChanged += bidBrowser_DataSourceChanged;
            DataTableFiles = dtFiles;
        }


        /// <summary>
        /// Adds the yellow-fields setting to the form and to the reader.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, bool InsertOnlyYellowFieldsToConfigure) : this(uiApp, FormName)
        {
            this.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
            dataReader.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
        }

        /// <summary>
        /// Records the starting folder and file and passes them to the reader.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, string initialDirectory, string initialFile) :
            this(uiApp, FormName)
        {
            _initialDirectory = initialDirectory;
            _initialFile = initialFile;
            dataReader.InitialDirectoryPath = initialDirectory;
            dataReader.InitialFilePath = initialFile;
        }

        /// <summary>
        /// Lets the caller keep the browser buttons enabled by passing false.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, string initialDirectory, string initialFile, bool disableButtons) : this(uiApp, FormName, initialDirectory, initialFile)
        {
            DisableButtons = disableButtons;
        }

        /// <summary>
        /// Chains through the folder and button constructors and then applies the yellow-fields
        /// setting to the form and the reader.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, string initialDirectory, string initialFile, bool disableButtons, bool InsertOnlyYellowFieldsToConfigure) : this(uiApp, FormName, initialDirectory, initialFile, disableButtons)
        {
            this.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;

            dataReader.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
        }

        /// <summary>
        /// Replaces the selection-based element list with the caller's elements, which may be null
        /// or empty.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, List<Element> elements) : this(uiApp, FormName)
        {
            _elementsList = elements;
        }

        /// <summary>
        /// Takes explicit target elements and a file table for the wizard list.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, List<Element> elements, DataTable dtFiles) : this(uiApp, FormName)
        {
            _elementsList = elements;
            DataTableFiles = dtFiles;
        }

        /// <summary>
        /// Explicit elements plus the yellow-fields setting for the form and the reader.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, List<Element> elements, bool InsertOnlyYellowFieldsToConfigure) : this(uiApp, FormName, elements)
        {
            this.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
            dataReader.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
        }

        /// <summary>
        /// Explicit elements plus a starting folder and file passed on to the reader.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, List<Element> elements, string initialDirectory, string initialFile) : this(uiApp, FormName, elements)
        {
            _initialDirectory = initialDirectory;
            _initialFile = initialFile;
            dataReader.InitialDirectoryPath = initialDirectory;
            dataReader.InitialFilePath = initialFile;
        }

        /// <summary>
        /// Explicit elements, folder, file and button settings; the yellow-fields value is stored
        /// on this form.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, List<Element> elements, string initialDirectory, string initialFile, bool disableButtons, bool InsertOnlyYellowFieldsToConfigure) : this(uiApp, FormName, elements, initialDirectory, initialFile)
        {
            DisableButtons = disableButtons;
            this.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
        }
        /// <summary>
        /// Runs the category and parameter pass only when the new source produced columns;
        /// otherwise the previous info and colors stay as they are.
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
        /// Runs after each file load and again after parameters are created. It resolves the
        /// category from the first open file's name, colors the ID and header cells, and rebuilds
        /// paramDefs and forCreationParamDefs. A failed shared parameter check closes the form,
        /// while an unknown category disables the create button.
        /// </summary>
        private void SetColors()
        {
            if (IsClosing)
            {
                return;
            }

            buttonCreateProjectParameters.Enabled = true;

            buttonCreateProjectParameters.Enabled = true;
            // Only the first open file's name drives the category, even when several files are
            // open.
            if (dataReader != null && dataReader._openFiles != null && dataReader._openFiles.Count > 0)
            {
                _fileName = dataReader._openFiles[0];
            }

            SetFormNameWithOpendFileName();

            if (_fileName != null)
            {
                // The category token is the second-to-last dot-separated part of the path, so
                // "A.B.csv" gives "B". A name without a dot, including the empty name when no file
                // is open, shows the formatting message instead.
                string[] param = _fileName.Split('.');
                if (param.Length > 1)
                {
                    object categoryValue = UnitTypeEnumerator.GetCategoryId(param[param.Length - 2]);

                    if (categoryValue != null)
                    {
                        _builtInCategory = (BuiltInCategory)categoryValue;
                        // The category must exist in the document's settings; otherwise the else
                        // branch reports it and disables creation.
                        Categories categories = _document.Settings.Categories;

                        if (categories[_builtInCategory] != null)
                        {
                            // Headers are reset to the default color first, so columns that are no
                            // longer missing lose an earlier dark gray. ID columns that are not
                            // group fields are shaded pink and made read-only.
                            foreach (DataGridViewColumn column in dataReader.bidBrowser.DataGridView.Columns)
                            {
                                column.HeaderCell.Style.BackColor = Control.DefaultBackColor;
                                if (column.Name.Contains(DataReaderGlobalParameters.header_ID) && !dataReader.bidBrowser.GroupFields.Contains(column.Name))
                                {
                                    dataReader.bidBrowser.DataGridView.Columns[column.Name].DefaultCellStyle.BackColor = Color.LightPink;
                                    dataReader.bidBrowser.DataGridView.Columns[column.Name].ReadOnly = true;
                                }

                            }

                            if (_dataReaderParameterInfo != null && _dataReaderParameterInfo.Count > 0)
                            {

                                List<string> allColumnNames = new List<string>();

                                foreach (DataColumn item in dataReader.bidBrowser.DataTable.Columns)
                                {
                                    allColumnNames.Add(item.ColumnName);
                                }
                                List<string> createdParameters = new List<string>();
                                // Only the first target element is checked, instance parameters
                                // and, for a family instance, its type's parameters; columns
                                // already present there get no definition.
                                if (_elementsList != null && _elementsList.Count > 0)
                                {
                                    try
                                    {

                                        ParameterSet parameterList = ParameterUtilsAc.ParametersSet(_elementsList[0]);

                                        if (_elementsList[0] != null && parameterList.Size > 0)
                                        {
                                            foreach (Parameter p in parameterList)
                                            {

                                                if (p != null)
                                                {
                                                    if (allColumnNames.Contains(p.Definition.Name))
                                                    {
                                                        createdParameters.Add(p.Definition.Name);
                                                    }
                                                }

                                            }

                                            //tipos
                                            if (_elementsList[0] is FamilyInstance)
                                            {

                                                FamilyInstance fi = (FamilyInstance)_elementsList[0];

                                                if (fi != null && fi.Symbol != null)
                                                {
                                                    parameterList = ParameterUtilsAc.ParametersSet(fi.Symbol);

                                                    foreach (Parameter p in parameterList)
                                                    {

                                                        if (p != null)
                                                        {
                                                            if (allColumnNames.Contains(p.Definition.Name))
                                                            {
                                                                createdParameters.Add(p.Definition.Name);
                                                            }
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch { }
                                }
                                foreach (DataColumn item in dataReader.bidBrowser.DataTable.Columns)
                                {
                                    allColumnNames.Add(item.ColumnName);
                                }

                                // Keyed by column name, so a name met more than once ends with a
                                // single entry.
                                paramDefs = new Dictionary<string, Utilities.SharedParameters.Definition>();

                                // Each definition is bound to the one category taken from the file
                                // name.
                                CategorySet categorySet = new CategorySet();
                                categorySet.Insert(categories[_builtInCategory]);

                                foreach (string columnName in allColumnNames)
                                {
                                    // Columns already on the element are skipped, so they are
                                    // never checked against or created from the shared file.
                                    if (_elementsList != null && createdParameters != null && createdParameters.Count > 0 && createdParameters.Contains(columnName))
                                    {
                                        continue;
                                    }
                                    // Columns without a parameter type get no definition; the
                                    // reader's parameter group is applied when it has one.
                                    if (_dataReaderParameterInfo.ContainsKey(columnName) && _dataReaderParameterInfo[columnName].parameterType != null)
                                    {
                                        try
                                        {
                                            if (dataReader.PG_ParameterGroup != null)
                                            {
                                                paramDefs[columnName] = new MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition(columnName,
                                                (ForgeTypeId)_dataReaderParameterInfo[columnName].parameterType,
                                                categorySet,
                                                (ForgeTypeId)dataReader.PG_ParameterGroup,
                                                true, false);
                                            }
                                            else
                                            {
                                                paramDefs[columnName] = new MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition(columnName,
                                             (ForgeTypeId)_dataReaderParameterInfo[columnName].parameterType,
                                             categorySet,
                                             null,
                                             true, false);
                                            }

                                        }
                                        catch (Exception ex)
                                        {
                                            // A failed definition is reported and skipped, and the
                                            // loop goes on with the other columns.
                                            MessageBox.Show(ex.Message, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                    }
                                }
                                // The results are read right after this call from static members
                                // of SharedParameters (ErrorMessage, NotCreatedParameters), so
                                // nothing else may run a check in between.
                                if (string.IsNullOrEmpty(SharedParametersGroupName))
                                {
                                    MilaTix.Revit.Extentions.Utilities.SharedParameters.CheckSharedParameters(_document,
                                RoomSpaceGlobalParameters.tools4RevitSharedFile,
                               "General Parameters",
                               paramDefs, false, true);
                                }
                                else
                                {
                                    MilaTix.Revit.Extentions.Utilities.SharedParameters.CheckSharedParameters(_document,
                                RoomSpaceGlobalParameters.tools4RevitSharedFile,
                              SharedParametersGroupName,
                              paramDefs, false, true);
                                }
                                // IsClosing is set before Close so that events raised by closing
                                // return early from SetColors.
                                if (!string.IsNullOrEmpty(MilaTix.Revit.Extentions.Utilities.SharedParameters.ErrorMessage))
                                {
                                    MessageBoxUtilities.ShowText(MilaTix.Revit.Extentions.Utilities.SharedParameters.ErrorMessage, MessageBoxIcon.Warning);
                                    IsClosing = true;
                                    this.Close();
                                    return;
                                }
                                List<string> existingParameters = MilaTix.Revit.Extentions.Utilities.SharedParameters.ExistingParametersList;

                                List<string> ListGroupss = MilaTix.Revit.Extentions.Utilities.SharedParameters.NotCreatedParameters;

                                forCreationParamDefs = new Dictionary<string, Utilities.SharedParameters.Definition>();
                                // Only names that are reader columns and not group fields are
                                // queued; their headers turn dark gray to show they still have to
                                // be created.
                                foreach (string item in ListGroupss)
                                {
                                    if (dataReader.bidBrowser.dataGridView.Columns.Contains(item) && !dataReader.bidBrowser.GroupFields.Contains(item))
                                    {
                                        dataReader.bidBrowser.dataGridView.Columns[item].HeaderCell.Style.BackColor = Color.DarkGray;
                                        forCreationParamDefs.Add(item, paramDefs[item]);

                                    }
                                }
                            }
                        }
                        else
                        {
                            // The category named by the file does not exist in this document, so
                            // creating parameters is disabled.
                            MessageBox.Show(string.Format(Localization.GetString("messageCategoryFromFileNotFound"), _builtInCategory.ToString()), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            buttonCreateProjectParameters.Enabled = false;
                            return;
                        }
                    }
                    else
                    {
                        // The file-name token did not map to any built-in category.
                        MessageBox.Show(Localization.GetString("messageBuiltInCategoryWasNotFound"), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        buttonCreateProjectParameters.Enabled = false;
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(Localization.GetString("messageFileNameFormating"), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Builds the title as the form name plus the file name after the last backslash, for
        /// example "Title - A.B.csv". When several files are open a localized text replaces the
        /// file name; with no file it is the form name alone.
        /// </summary>
        private void SetFormNameWithOpendFileName()
        {
            Text = _formName;
            if (!string.IsNullOrEmpty(_fileName))
            {
                if (dataReader._openFiles.Count > 1)
                {
                    Text = Text + " - " + Localization.GetString("messageOpenedVariousFiles");
                }
                else
                {
                    string[] param = _fileName.Split('\\');
                    Text = Text + " - " + param[param.Length - 1];
                }
            }
            else
            {
                Text = _formName;
            }
        }

        /// <summary>
        /// In hidden-button mode with reader rows present, it picks the row to write: the single
        /// selected row, or the only row when one of its cells is selected. It then writes that
        /// row. Errors are swallowed, and the dialog result is set to OK in every case, which
        /// closes a modal dialog.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {


            if (HideCreateUpdateButton && dataReader.bidBrowser.dataGridView.Rows.Count > 0)
            {




                try
                {


                    selectedRow = null;
                    if (dataReader.bidBrowser.dataGridView.SelectedRows.Count == 1)
                    {
                        selectedRow = dataReader.bidBrowser.dataGridView.SelectedRows[0];
                    }
                    else
                     if (dataReader.bidBrowser.dataGridView.Rows.Count == 1 && dataReader.bidBrowser.dataGridView.SelectedCells.Count > 0)
                    {
                        selectedRow = dataReader.bidBrowser.dataGridView.SelectedCells[0].OwningRow;
                    }


                    if (selectedRow != null)
                    {
                        CreateSelectedParametersFromGrid();

                    }




                }
                catch { }

            }



            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Acts only when the create button is meant to be shown; in hidden-button mode writing
        /// happens from OK and Next instead.
        /// </summary>
        private void buttonCreateProjectParameters_Click(object sender, EventArgs e)
        {


            if (!HideCreateUpdateButton)
            {
                CreateSelectedParametersFromGrid();
            }



        }

        /// <summary>
        /// Validates the targets, records the chosen row on the file list, creates the queued
        /// shared parameters, re-runs SetColors, and writes each visible column. Values go to
        /// project information when the category is -2003101, otherwise to every non-linked target
        /// element. Any exception stops the pass and is shown with its full text.
        /// </summary>
        private void CreateSelectedParametersFromGrid()
        {


            if (dataGridViewFileList != null && dataGridViewFileList.DataSource != null && dataGridViewFileList.Rows.Count > 0)
            {

                if (dataGridViewFileList.SelectedRows.Count > 0)
                {

                    // Marks the current file's step cell with the same tint used for matched rows,
                    // showing that the file has been processed.
                    dataGridViewFileList.SelectedRows[0].Cells["WizzardStep"].Style.BackColor = Color.FromArgb(255, 220, 231, 163);



                }


            }

            // Linked document info is used below to skip elements whose document title matches a
            // linked document.
            List<DocumentInfo> docs = DocumentInfo.GetLinkedDocumentsInformation(_document);

            // Every target element must belong to the file's category; the first mismatch shows a
            // message and aborts before anything is written. Project information skips this check.
            if (_elementsList != null && _elementsList.Count > 0 && (int)_builtInCategory != -2003101)
            {
                foreach (Element item in _elementsList)
                {


                    if (item != null && item.Category != null && item.Category.Id.IntOrLong() != (int)_builtInCategory)
                    {
                        MessageBox.Show(string.Format(
                               Localization.GetString("messageWrogFileCategory"),
                               item.Category.Name),
                               Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                        return;

                    }
                }
            }

          // In create-button mode the row is picked here; in hidden-button mode OK and Next have
          // already set selectedRow.
          if (!HideCreateUpdateButton)
            {

                selectedRow = null;
                if (dataReader.bidBrowser.dataGridView.SelectedRows.Count == 1)
                {
                    selectedRow = dataReader.bidBrowser.dataGridView.SelectedRows[0];
                }
                else
                     if (dataReader.bidBrowser.dataGridView.Rows.Count == 1 && dataReader.bidBrowser.dataGridView.SelectedCells.Count > 0)
                {
                    selectedRow = dataReader.bidBrowser.dataGridView.SelectedCells[0].OwningRow;
                }


                if (selectedRow == null)
                {
                    MessageBox.Show(
                               Localization.GetString("messagePleaseSelectOnlyOneRow"),
                              Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return;
                }
            }

            // The chosen row's values are stored on the file-list row before writing, so
            // ColorCreatedParameters can find this row again later.
            SetCreatedParametersCellValue();



            bool success = true;
            try
            {
                // Only the queued definitions are created, in the project shared parameter file,
                // under the default group or under SharedParametersGroupName.
                if (forCreationParamDefs != null && forCreationParamDefs.Count > 0)
                {

                    if (string.IsNullOrEmpty(SharedParametersGroupName))
                    {
                        DataReaderSharedParametersManager.CreateSharedParametersFromColumns(_uiApp.ActiveUIDocument.Document, _builtInCategory,
                        RoomSpaceGlobalParameters.ProjectSharedParametersFile, RoomSpaceGlobalParameters.ProjectSharedParametersGroupName,
                       forCreationParamDefs, false);
                    }
                    else
                    {

                        DataReaderSharedParametersManager.CreateSharedParametersFromColumns(_uiApp.ActiveUIDocument.Document, _builtInCategory,
                  RoomSpaceGlobalParameters.ProjectSharedParametersFile, SharedParametersGroupName,
                 forCreationParamDefs, false);

                    }
                }

                // Re-running the check refreshes the header colors and the queue after creation,
                // and reloads the parameter info.
                SetColors();

                // Tooltips are updated for each written column and saved once after the loop.
                ParameterDataManager createdPArameters = ParameterDataManager.Init(_uiApp);
                foreach (DataGridViewColumn col in dataReader.bidBrowser.dataGridView.Columns)
                {



                    // The Guid column, group fields and hidden columns are never written.
                    if (!col.Name.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid.ToLower())
                        && !dataReader.bidBrowser.GroupFields.Contains(col.Name)
                        && col.Visible)
                    {


                        createdPArameters.UpdateParameterToolTip(col, _builtInCategory);



                        if (_uiApp != null)
                        {

                            // Project information is one element per document, so the value is
                            // written there once per column.
                            if ((int)_builtInCategory == -2003101)
                            {

                                Parameter param = null;
                                try
                                {
                                    param = ParameterUtilsAc.GetParameter(_uiApp.ActiveUIDocument.Document.ProjectInformation as Element, col.Name);
                                }
                                catch
                                {
                                    param = null;
                                }
                                if (param != null)
                                {
                                    try
                                    {


                                        // A failed write is reported with the column name, and the
                                        // loop goes on to the next column.
                                        SetParameterFromDataGridView(param, col.Name, selectedRow.Cells[col.Name].Value);
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show(ex.Message + "\n" + col.Name, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }


                            }
                            else
                            {


                                // With no target elements and no project information category,
                                // columns only get their tooltip update.
                                if (_elementsList != null && _elementsList.Count > 0)
                                {

                                    foreach (Element item in _elementsList)
                                    {


                                        if (item != null)
                                        {
                                            bool isLinked = false;
                                            if (docs != null && docs.Count > 0)
                                            {

                                                // Titles are compared without regard to case; a
                                                // match marks the element as coming from a linked
                                                // document, which is not written.
                                                for (int f = 0; f < docs.Count; f++)
                                                {
                                                    if (docs[f].DocTitle.ToLower().Equals(item.Document.Title.ToLower()))
                                                    {
                                                        isLinked = true;

                                                        break;

                                                    }
                                                }



                                            }

                                            if (!isLinked)
                                            {
                                                Parameter param = ParameterUtilsAc.GetParameter(item, col.Name);
                                                if (param != null)
                                                {
                                                    try
                                                    {


                                                        // Each element gets the same value from the chosen
                                                        // row, and a failure on one element does not stop
                                                        // the others.
                                                        SetParameterFromDataGridView(param, col.Name, selectedRow.Cells[col.Name].Value);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        MessageBox.Show(ex.Message+ "\n" + col.Name, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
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
                createdPArameters.Serialize();

                CreateProjectParametersRun = true;
            }
            catch (Exception ex)
            {
                success = false;
                MessageBox.Show(ex.ToString(), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Stores a dictionary of lower-cased column name to lower-cased cell value, for the
        /// visible non-Guid columns of the chosen row, in the selected file's createdParameters
        /// cell, then re-tints. A null cell value or two names equal apart from case throws, and
        /// the catch leaves nothing stored.
        /// </summary>
        private void SetCreatedParametersCellValue()
        {
            try
            {
                Dictionary<string, string> rowParameters = new Dictionary<string, string>();

                foreach (DataGridViewColumn col in dataReader.bidBrowser.dataGridView.Columns)
                {

                    if (!col.Name.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid.ToLower())
                       && col.Visible)
                    {

                        rowParameters.Add(col.Name.ToLower(), selectedRow.Cells[col.Name].Value.ToString().ToLower());
                    }
                }

                dataGridViewFileList.SelectedRows[0].Cells["createdParameters"].Value = rowParameters;

                ColorCreatedParameters();

            }
            catch
            {

            }
        }


        /// <summary>
        /// Writes one grid value into a parameter by matching the parameter's storage type with the
        /// DataTable column type. Read-only parameters and type mismatches are skipped without a
        /// message. When the document is not modifiable, the method calls itself once inside a
        /// transaction named after the form title.
        /// </summary>
        private void SetParameterFromDataGridView(Parameter param, string p, object value)
        {
            // The callers (the data grids' commands) hold no transaction open while the dialog is shown: the value is
            // written in one of its own then.
            if (!param.Element.Document.IsModifiable)
            {
                using (Transaction transaction = new Transaction(param.Element.Document, Text))
                {
                    transaction.Start();
                    SetParameterFromDataGridView(param, p, value);
                    transaction.Commit();
                }
                return;
            }

            // Doubles are converted to internal units with the column's unit type and the
            // document's settings, falling back to the display unit type; if both fail, the raw
            // number is written.
            if (!param.IsReadOnly && param.StorageType == StorageType.Double)
            {
                if (dataReader.bidBrowser.DataTable.Columns[p].DataType.Equals(typeof(double)))
                {

                    if (_dataReaderParameterInfo.ContainsKey(p))
                    {
                        if (_dataReaderParameterInfo.ContainsKey(p) && _dataReaderParameterInfo[p].displayUnitType != null)
                        {
                            try
                            {
                                double valueD = 0;
                                try
                                {
                                    valueD = MyUnit.CovertToAPI((double)(value), _document, (ForgeTypeId)_dataReaderParameterInfo[p].unitType);
                                }
                                catch
                                {

                                    valueD = MyUnit.CovertToAPI((double)(value), (ForgeTypeId)_dataReaderParameterInfo[p].displayUnitType);

                                }
                                value = valueD;
                            }
                            catch { }

                        }

                    }


                    param.Set((double)value);

                }
            }
            else if (!param.IsReadOnly && param.StorageType == StorageType.String)
            {

                // String parameters take a value only from a string column.
                if (dataReader.bidBrowser.DataTable.Columns[p].DataType.Equals(typeof(string)))
                {
                    param.Set((string)value);
                }
            }

            else if (!param.IsReadOnly && param.StorageType == StorageType.Integer)
            {

                // Integer parameters take an int column directly, or a bool column as 1 for true
                // and 0 for false.
                if (dataReader.bidBrowser.DataTable.Columns[p].DataType.Equals(typeof(int)))
                {
                    param.Set((int)value);
                }
                else if (dataReader.bidBrowser.DataTable.Columns[p].DataType.Equals(typeof(bool)))
                {
                    if ((bool)value)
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



        /// <summary>
        /// Mirrors SetParameterFromDataGridView but returns the converted value as text for
        /// comparison instead of writing it, for example a true bool cell gives "1". It returns ""
        /// for read-only parameters, other storage types and column type mismatches.
        /// </summary>
        private string GetParameterValueConverted(Parameter param, string name, object value)
        {

            if (!param.IsReadOnly && param.StorageType == StorageType.Double)
            {
                if (dataReader.bidBrowser.DataTable.Columns[name].DataType.Equals(typeof(double)))
                {

                    if (_dataReaderParameterInfo.ContainsKey(name))
                    {
                        if (_dataReaderParameterInfo.ContainsKey(name) && _dataReaderParameterInfo[name].displayUnitType != null)
                        {
                            try
                            {
                                double valueD = 0;

                                try
                                {
                                    valueD = MyUnit.CovertToAPI((double)(value), _document, (ForgeTypeId)_dataReaderParameterInfo[name].unitType);
                                }
                                catch
                                {

                                    valueD = MyUnit.CovertToAPI((double)(value), (ForgeTypeId)_dataReaderParameterInfo[name].displayUnitType);

                                }

                                value = valueD;
                            }
                            catch { }

                        }

                    }
                    return value.ToString();

                }
            }
            else if (!param.IsReadOnly && param.StorageType == StorageType.String)
            {

                if (dataReader.bidBrowser.DataTable.Columns[name].DataType.Equals(typeof(string)))
                {
                    return value.ToString();
                }
            }

            else if (!param.IsReadOnly && param.StorageType == StorageType.Integer)
            {

                if (dataReader.bidBrowser.DataTable.Columns[name].DataType.Equals(typeof(int)))
                {
                    return value.ToString();
                }
                else if (dataReader.bidBrowser.DataTable.Columns[name].DataType.Equals(typeof(bool)))
                {
                    if ((bool)value)
                    {
                        return 1.ToString();
                    }
                    else
                    {
                        return 0.ToString();
                    }

                }
            }


            return "";
        }

        /// <summary>
        /// Only sets the result; nothing already written to the model is undone.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Applies options set after construction: list enabling, file binding, window placement,
        /// button text and visibility, browser buttons and navigation buttons.
        /// </summary>
        private void DataReaderForm_Load(object sender, EventArgs e)
        {
            // AllowOneClick forces the list to start enabled; otherwise it is disabled unless the
            // caller set SelectionEnabled.
            if (AllowOneClick)
            {
                SelectionEnabled = true;
            }
            if (!SelectionEnabled)
            {
                dataGridViewFileList.Enabled = false;
            }
            if (DataTableFiles != null)
            {
                FillListBoxFiles(DataTableFiles);

            }

            if (CenterForm)
            {
                MyGUI.SetFormLocationByMouse(this);
            }
            else
            {
                SetPosition();
            }
            buttonCreateProjectParameters.Text = Localization.GetString("buttonCreateUpdateProjectParameters_OLD");
            buttonCreateProjectParameters.Visible = !HideCreateUpdateButton;

            if (DisableButtons)
            {
                DisableButtonsForForm();
            }

            // With fewer than two files there is nowhere to step to, so both navigation buttons
            // are turned off, overriding what selection handling set.
            if(dataGridViewFileList!=null && dataGridViewFileList.Rows.Count < 2)
            {
                buttonNext.Enabled = false;
                buttonPreviuos.Enabled = false;
                
            }
        }

        /// <summary>
        /// Binds the caller's file table to the left grid, hides the helper columns, and selects
        /// the first row, which opens the first file through SelectionChanged. The table must not
        /// already contain createdParameters; otherwise Add throws and the catch leaves the grid
        /// unbound.
        /// </summary>
        private void FillListBoxFiles(DataTable dataTableFiles)
        {

            try
            {
                if (dataGridViewFileList != null && dataTableFiles != null && dataTableFiles.Rows.Count > 0)
                {
                    // The column is added to the caller's table itself and holds the per-file
                    // dictionaries written by SetCreatedParametersCellValue.
                    DataTableFiles.Columns.Add("createdParameters", typeof(object));



                    dataGridViewFileList.DataSource = DataTableFiles;
                    // Set after binding, so selection events raised while binding are ignored.
                    _dataWasSet = true;
                    //Configuracio de columns
                    dataGridViewFileList.Columns["Files"].Visible = false;
                    dataGridViewFileList.Columns["FullPath"].Visible = false;
                    dataGridViewFileList.Columns["createdParameters"].Visible = false;

                    dataGridViewFileList.Columns["WizzardStep"].HeaderText = Localization.GetString("globalCaptionWizzardStep");

                    dataGridViewFileList.Columns["Files"].ReadOnly = true;
                    dataGridViewFileList.Columns["FullPath"].ReadOnly = true;
                    dataGridViewFileList.Columns["WizzardStep"].ReadOnly = true;

                    dataGridViewFileList.Columns["createdParameters"].ReadOnly = true;

                    // Sorting is off so that a grid row index always equals the DataTable row
                    // index used by OpenSelectedItemFromListBox.
                    dataGridViewFileList.Columns["Files"].SortMode = DataGridViewColumnSortMode.NotSortable;
                    dataGridViewFileList.Columns["FullPath"].SortMode = DataGridViewColumnSortMode.NotSortable;
                    dataGridViewFileList.Columns["WizzardStep"].SortMode = DataGridViewColumnSortMode.NotSortable;

                    dataGridViewFileList.Columns["createdParameters"].SortMode = DataGridViewColumnSortMode.NotSortable;

                    if (dataGridViewFileList != null && dataGridViewFileList.Rows.Count > 0)
                    {

                        // Selecting row 0 raises SelectionChanged, which opens the first file and
                        // sets the navigation buttons.
                        dataGridViewFileList.Rows[0].Selected = true;
                    }

                }
            }
            catch { }
        }

        private void DisableButtonsForForm()
        {
            dataReader.bidBrowser.buttonDrawTable.Enabled = false;
            dataReader.bidBrowser.buttonExportToExcel.Enabled = false;
            dataReader.bidBrowser.btGeneric.Enabled = false;

        }

        #region PosicionForm

        /// <summary>
        /// Static, so one remembered position and size is shared by every instance of this form in
        /// the process and survives between openings.
        /// </summary>
        static int locationX;
        static int locationY;
        static int height;
        static int width;

        /// <summary>
        /// Saves position and size on every close, whatever the dialog result.
        /// </summary>
        private void DataReaderForm_FormClosing(object sender, FormClosingEventArgs e)
        {

            locationX = Location.X;
            locationY = Location.Y;
            height = this.Height;
            width = this.Width;
        }

        /// <summary>
        /// A stored X of 0 counts as no saved position, so a form last closed at X 0 reopens at
        /// 100,100 with its default size.
        /// </summary>
        private void SetPosition()
        {

            if (locationX != 0)
            {
                Location = new Point(locationX, locationY);
                Size = new Size(width, height);
            }
            else
            {
                Location = new Point(100, 100);
            }
        }

        #endregion
        /// <summary>
        /// Shows the application's help when F1 is pressed.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            AppDomainUtils.ConfigAppDomain.ShowHelp();
        }


        #region FileList

        /// <summary>
        /// In hidden-button mode, it requires a chosen reader row, writes it, and only then moves
        /// on; with no row it stops after a message. It then selects the next file, locks the list
        /// against clicks, loads the file and re-tints.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {

            if (HideCreateUpdateButton && dataReader.bidBrowser.dataGridView.Rows.Count > 0)
            {




                selectedRow = null;
                if (dataReader.bidBrowser.dataGridView.SelectedRows.Count == 1)
                {
                    selectedRow = dataReader.bidBrowser.dataGridView.SelectedRows[0];
                }
                else
                     if (dataReader.bidBrowser.dataGridView.Rows.Count == 1 && dataReader.bidBrowser.dataGridView.SelectedCells.Count > 0)
                {
                    selectedRow = dataReader.bidBrowser.dataGridView.SelectedCells[0].OwningRow;
                }


                if (selectedRow == null)
                {
                    MessageBox.Show(
                               Localization.GetString("messagePleaseSelectOnlyOneRow"),
                              Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return;
                }

                CreateSelectedParametersFromGrid();

            }

            if (dataGridViewFileList != null && dataGridViewFileList.Rows.Count > 1)
            {
                // Once button navigation starts, the list can no longer be clicked, so the step
                // order is kept.
                DisableFileDataGridView();
                if (dataGridViewFileList.SelectedRows[0].Index < dataGridViewFileList.Rows.Count)
                {
                    dataGridViewFileList.Rows[dataGridViewFileList.SelectedRows[0].Index + 1].Selected = true;

                    OpenSelectedItemFromListBox();

                    ColorCreatedParameters();

                }

            }
        }

        private void DisableFileDataGridView()
        {
            if (SelectionEnabled && dataGridViewFileList.Enabled)
            {
                SelectionEnabled = false;
                dataGridViewFileList.Enabled = false;
            }
        }

        /// <summary>
        /// Loads the file at the selected row's FullPath into the reader, which raises
        /// DataSourceChanged and so SetColors. Failures are swallowed and the previous content
        /// stays.
        /// </summary>
        private void OpenSelectedItemFromListBox()
        {
            try
            {
                dataReader.OpenFileFromString(DataTableFiles.Rows[dataGridViewFileList.SelectedRows[0].Index]["FullPath"].ToString());

            }
            catch
            {

            }
        }

        /// <summary>
        /// Goes back one file without writing anything; in hidden-button mode it only clears the
        /// chosen row.
        /// </summary>
        private void buttonPreviuos_Click(object sender, EventArgs e)
        {

            if (HideCreateUpdateButton && dataReader.bidBrowser.dataGridView.Rows.Count > 0)
            {


                selectedRow = null;

            }

            if (dataGridViewFileList != null && dataGridViewFileList.Rows.Count > 1)
            {
                DisableFileDataGridView();
                if (dataGridViewFileList.SelectedRows[0].Index > 0)
                {
                    dataGridViewFileList.Rows[dataGridViewFileList.SelectedRows[0].Index - 1].Selected = true;

                    OpenSelectedItemFromListBox();
                    ColorCreatedParameters();
                }

            }
        }

        /// <summary>
        /// With AllowOneClick, the first click on the list disables it, so after one direct pick
        /// only Next and Previous move between files.
        /// </summary>
        private void dataGridViewFileList_Click(object sender, EventArgs e)
        {
            if (AllowOneClick)
            {
                SelectionEnabled = false;
                if (!SelectionEnabled)
                {
                    dataGridViewFileList.Enabled = false;
                }
            }


        }


        /// <summary>
        /// Empty handler kept wired by the designer code.
        /// </summary>
        private void dataGridViewFileList_CellClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void DataGridView_Sorted(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Opens the selected file and re-tints; any exception is swallowed so a selection change
        /// never fails.
        /// </summary>
        private void dataGridViewFileList_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                SelectionChanged();
                ColorCreatedParameters();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Tints the first reader row that matches, leaving group fields and the HVAC id column
        /// uncolored. A file with a stored dictionary is matched against it. A new
        /// createdParameters cell holds DBNull, which is not null and not a dictionary, so a file
        /// not yet written is matched against the current project information values.
        /// </summary>
        private void ColorCreatedParameters()
        {
            try
            {
                if (_dataWasSet)
                {

                    if (dataGridViewFileList.SelectedRows.Count > 0)
                    {
                        if (dataReader != null && dataReader.bidBrowser != null && dataReader.bidBrowser.dataGridView != null)
                        {

                            if (dataReader.bidBrowser.dataGridView.Rows.Count > 0)
                            {
                                if (dataGridViewFileList.SelectedRows[0].Cells["createdParameters"].Value != null)
                                {

                                    Dictionary<string, string> rowParameters = dataGridViewFileList.SelectedRows[0].Cells["createdParameters"].Value as Dictionary<string, string>;

                                    if (rowParameters != null)
                                    {
                                        foreach (DataGridViewRow row in dataReader.bidBrowser.dataGridView.Rows)
                                        {
                                            bool green = true;



                                            foreach (DataGridViewColumn item in dataReader.bidBrowser.dataGridView.Columns)
                                            {


                                                if (!item.Name.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid.ToLower())
                                                    && item.Visible
                                                    && rowParameters.Keys.Contains(item.Name.ToLower()))
                                                {
                                                    // Values are compared in lower case, for example a
                                                    // stored "lobby" matches a cell "Lobby"; the first
                                                    // differing column rules the row out.
                                                    if (!rowParameters[item.Name.ToLower()].Equals(row.Cells[item.Name].Value.ToString().ToLower()))
                                                    {

                                                        green = false;
                                                        break;
                                                    }
                                                }

                                            }
                                            if (green)
                                            {

                                                foreach (DataGridViewCell item in row.Cells)
                                                {
                                                    if (!dataReader.bidBrowser.GroupFields.Contains(item.OwningColumn.Name) && !item.OwningColumn.Name.ToLower().Equals(RoomSpaceGlobalParameters.parameterName_HVACId.ToLower()))
                                                    {

                                                        item.Style.BackColor = Color.FromArgb(255, 220, 231, 163);
                                                    }

                                                }

                                                // Only the first matching row is tinted.
                                                break;
                                            }
                                        }

                                    }
                                    else
                                    {

                                        // Collects the current project information value of each
                                        // visible non-group, non-Guid column; columns without such
                                        // a parameter are left out of the collection.
                                        Dictionary<string, string> gridValues = new Dictionary<string, string>();
                                        int totalcolumns = 0;
                                        foreach (DataGridViewColumn item in dataReader.bidBrowser.dataGridView.Columns)
                                        {

                                            if (!item.Name.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid.ToLower())
                                            && !dataReader.bidBrowser.GroupFields.Contains(item.Name)
                                                && item.Visible)
                                            {
                                                totalcolumns++;
                                                Parameter param = null;
                                                try
                                                {
                                                    param = ParameterUtilsAc.GetParameter(_uiApp.ActiveUIDocument.Document.ProjectInformation as Element, item.Name);
                                                }
                                                catch
                                                {
                                                    param = null;
                                                }
                                                if (param != null)
                                                {


                                                    object value = ParameterUtilsAc.GetParameterValue(param);

                                                    gridValues.Add(item.Name, value.ToString());
                                                }

                                            }

                                        }

                                        // COMPARAR

                                        if (totalcolumns == gridValues.Count)
                                        {

                                            foreach (DataGridViewRow row in dataReader.bidBrowser.dataGridView.Rows)
                                            {
                                                bool green = true;



                                                foreach (DataGridViewColumn item in dataReader.bidBrowser.dataGridView.Columns)
                                                {


                                                    if (!item.Name.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid.ToLower())
                                                     && !dataReader.bidBrowser.GroupFields.Contains(item.Name)
                                                        && item.Visible)
                                                    {

                                                        Parameter param = null;
                                                        try
                                                        {
                                                            param = ParameterUtilsAc.GetParameter(_uiApp.ActiveUIDocument.Document.ProjectInformation as Element, item.Name);
                                                        }
                                                        catch
                                                        {
                                                            param = null;
                                                        }
                                                        if (param != null)
                                                        {

                                                            // Cell values are converted the same way as for
                                                            // writing, and both sides are trimmed and compared
                                                            // without case, so " 20 " matches "20".
                                                            string nodeValue = GetParameterValueConverted(param, item.Name, row.Cells[item.Name].Value);
                                                            string paramValue = gridValues[item.Name];

                                                            nodeValue = nodeValue.Trim();
                                                            paramValue = paramValue.Trim();


                                                            if (!nodeValue.ToLower().Equals(paramValue.ToLower()))
                                                            {


                                                                green = false;
                                                                break;
                                                            }

                                                        }
                                                        else
                                                        {
                                                            green = false;
                                                            break;
                                                        }

                                                    }

                                                }
                                                if (green)
                                                {

                                                    foreach (DataGridViewCell item in row.Cells)
                                                    {
                                                        if (!dataReader.bidBrowser.GroupFields.Contains(item.OwningColumn.Name) && !item.OwningColumn.Name.ToLower().Equals(RoomSpaceGlobalParameters.parameterName_HVACId.ToLower()))
                                                        {

                                                            item.Style.BackColor = Color.FromArgb(255, 220, 231, 163);
                                                        }

                                                    }

                                                    break;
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
            catch
            {

            }

        }

        /// <summary>
        /// Widens the first selected cell to its whole row and turns Previous off on the first row
        /// and Next off on the last; with three files, picking index 2 enables Previous and
        /// disables Next. It then loads that file.
        /// </summary>
        private void SelectionChanged()
        {
            if (_dataWasSet && dataGridViewFileList.SelectedCells.Count > 0)
            {
                dataGridViewFileList.Rows[dataGridViewFileList.SelectedCells[0].OwningRow.Index].Selected = true;


                if (dataGridViewFileList.SelectedRows[0].Index == 0)
                {
                    buttonPreviuos.Enabled = false;
                }
                else
                {
                    buttonPreviuos.Enabled = true;
                }
                if (dataGridViewFileList.SelectedRows[0].Index == dataGridViewFileList.Rows.Count - 1)
                {
                    buttonNext.Enabled = false;
                }
                else
                {
                    buttonNext.Enabled = true;
                }


                OpenSelectedItemFromListBox();
            }
        }

        #endregion



    }
}
