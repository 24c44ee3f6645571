/*
 * Loads shared-parameter text files into one DataTable, shows it in a BidBrowser grid, and returns
 * the rows the user ticks as ParameterInfoBase entries. Each file is parsed by
 * SharedParameterCreationManagerData and turned into a table by ToDataTable. Later files are
 * merged into the first only when every one of their columns already exists in it. InitParameters
 * then rebuilds the column lists, and bidBrowser.Init and FillGroupNames rebind the grid. Grid
 * events recolour rows and turn each ParameterGroup cell into a combo box. Column visibility
 * follows a list of parameter names kept in an XML file through ApplicationData. OK gathers the
 * ticked rows for GetSelectedParamasForCreation, and static fields carry the window position from
 * one instance to the next.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Utilities;
using MilaTix.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Color = System.Drawing.Color;
using Form = System.Windows.Forms.Form;
using HelperUtilities = MilaTix.Revit.UnitUtilities.HelperUtilities;

namespace MilaTix.Revit.Extentions.Forms.SharedParameterCreationManager
{
    /// <summary>
    /// Dialog for choosing shared parameters to create; F1 help is served by OpenHelp, which the
    /// designer wires to HelpRequested.
    /// </summary>
    public class SharedParameterCreationManagerForm : Form, IF1Help
    {
        #region Properties & Fields
        /// <summary>
        /// The event handlers added in the constructor stay on the instance that existed then, so
        /// replacing it through this setter does not move them.
        /// </summary>
        public BidBrowser BidBrowser
        {
            get { return bidBrowser; }
            set { bidBrowser = value; }
        }

        /// <summary>
        /// Working table bound to the grid; rows of every accepted file are appended to it, and OK
        /// collects its ticked rows.
        /// </summary>
        private DataTable dataTable;
        /// <summary>
        /// Snapshot copy taken after the first file loads and after each merge in miAdd_Click.
        /// </summary>
        private DataTable InitialDataTable = new DataTable();
        /// <summary>
        /// Column names whose cells ColorCells sets read-only on every row; null or empty skips
        /// that step.
        /// </summary>
        public List<string> ReadOnlyColumns;
        /// <summary>
        /// Handed to every SharedParameterCreationManagerData load, together with
        /// _returnOnlySelectedRows.
        /// </summary>
        public List<ForgeTypeId> ParameterTypesFilter;
        /// <summary>
        /// Stored only by the constructor that receives a ready-made table.
        /// </summary>
        private Dictionary<string, ColumnInfo> columnInfo;
        /// <summary>
        /// Parser for the file read most recently; each load replaces it, so it never describes
        /// more than one file.
        /// </summary>
        private SharedParameterCreationManagerData fd;
        private SharedParameterCreationManagerFormControler controler;
        private UIApplication uiApp;
        /// <summary>
        /// Names of the parameters whose columns are visible; DataGridView_DataSourceChanged hides
        /// every other column except group fields.
        /// </summary>
        private List<string> selectedParameters;
        /// <summary>
        /// Rebuilt empty by InitParameters and passed to SelectElementsForm alongside
        /// allParameters.
        /// </summary>
        private Dictionary<string, ParameterInfo> commonParameters;
        /// <summary>
        /// Keyed by the name GetColumnName returns, so two columns mapping to the same name would
        /// make Dictionary.Add throw in InitParameters.
        /// </summary>
        private Dictionary<string, ParameterInfo> allParameters;
        /// <summary>
        /// One entry per user-facing column of the current table; InitParameters writes these to
        /// the XML file as the new selection.
        /// </summary>
        private List<ParameterInfo> _defaultParameters = new List<ParameterInfo>();
        /// <summary>
        /// Rows whose ParameterName text equals the Name of any entry here get Selected set to true
        /// when a table is initialized.
        /// </summary>
        public List<ParameterInfo> InitialSelectedParameters
        {
            get { return _initialSelectedParameters; }
            set { _initialSelectedParameters = value; }
        }
        /// <summary>
        /// Paths merged into the current table; miAdd_Click refuses a path already here by exact
        /// string comparison, and miOpen_Click clears it.
        /// </summary>
        private List<string> _openFiles = new List<string>();
        /// <summary>
        /// ColorExistingParameters highlights rows whose ParameterName appears in this set.
        /// </summary>
        private HashSet<string> _existingParameters = new HashSet<string>();
        private List<ParameterInfo> _initialSelectedParameters = new List<ParameterInfo>();
        /// <summary>
        /// When false, ticking one row's Selected cell unticks every other row.
        /// </summary>
        public bool MultiSelect = true;
        /// <summary>
        /// Filled by FillSelectedRowsCollection when OK is pressed; before that it is null.
        /// </summary>
        private List<DataRow> _selectedRowsForCreation;
        /// <summary>
        /// Maps group names from StandartGroupeNames; FillGroupNames uses its keys as combo display
        /// text and its values as stored cell values.
        /// </summary>
        private Dictionary<string, string> _parameterGroupNames = new Dictionary<string, string>();
        /// <summary>
        /// Passed to each file load and, together with IncludeParameterUnitsAndValueColumns,
        /// decides in SetGridMultiLanguage whether the units and value headers are set.
        /// </summary>
        private bool _returnOnlySelectedRows;
        /// <summary>
        /// When true, the Shown handler opens the File menu and selects Open.
        /// </summary>
        public bool ShowFileOpenExpandedOnShown = false;
        /// <summary>
        /// Passed to ToDataTable so the loaded table carries the parameter units and value columns.
        /// </summary>
        public bool IncludeParameterUnitsAndValueColumns = false;
        public bool MarkAllRowsAsInstance = false;
        /// <summary>
        /// Returns the rows collected at OK; the DataRow objects still belong to dataTable.
        /// </summary>
        public List<DataRow> GetSelectedRowsForCreation
        {
            get { return _selectedRowsForCreation; }
        }
        /// <summary>
        /// GUIDs of the rows in the grid just before bidBrowser reconfigures; AfterConfigure
        /// filters back to exactly these rows.
        /// </summary>
        private HashSet<string> _currentDataGridRows = new HashSet<string>();
        public List<Category> CategoriesForParameterCreation;
        #endregion

        /// <summary>
        /// Plain file name; ApplicationData resolves it to the full path used for reading and
        /// writing the stored selection.
        /// </summary>
        private string _XmlSelectedParametersFile = "SharedParameterCreationSelectedParameters.xml";
        private List<string> _locations = new List<string>();
        /// <summary>
        /// Paths opened automatically on Load; order matters, because the first readable,
        /// well-formed file sets the table's columns.
        /// </summary>
        public List<string> InitialSharedParameterFiles
        {
            get { return _locations; }
            set { _locations = value; }
        }

        /// <summary>
        /// The group-name map is filled before InitializeComponent, so it is ready before any grid
        /// event can reach FillGroupNames. At this point _defaultParameters is still empty. When no
        /// XML file exists, LoadSelectedParameters therefore returns null and selectedParameters
        /// starts empty. InitParameters later writes the defaults.
        /// </summary>
        public SharedParameterCreationManagerForm(UIApplication uiApp, bool includeCellValidation)
        {
            this.uiApp = uiApp;
            FillParameterGroupNamesDictionary();
            InitializeComponent();
            Localization.SetControlsText(this);
            // BeforeConfigure records the visible row GUIDs and AfterConfigure reapplies them, so
            // a reconfigure keeps the same rows filtered.
            bidBrowser.BeforeConfigure += bidBrowser_BeforeConfigure;
            bidBrowser.AfterConfigure += bidBrowser_AfterConfigure;
            // Commits ParameterGroup combo edits at once, see
            // dataGridView_CurrentCellDirtyStateChanged.
            bidBrowser.dataGridView.CurrentCellDirtyStateChanged += dataGridView_CurrentCellDirtyStateChanged;
            bidBrowser.SortTreeView = true;
            bidBrowser.hideLastSeparator = true;
            bidBrowser.hideSearch = false;
            menuItemFile.Text = Localization.GetString("menuItemFile");
            menuItemOpen.Text = Localization.GetString("menuItemOpen");
            menuItemAdd.Text = Localization.GetString("menuItemAdd");

            controler = new SharedParameterCreationManagerFormControler();
            bidBrowser.DataGridView.DataSourceChanged += DataGridView_DataSourceChanged;
            bidBrowser.DataGridView.Sorted += DataGridView_Sorted;
            bidBrowser.DataGridView.CellValueChanged += DataGridView_CellValueChanged;
            if (includeCellValidation)
            {
                // Value checks against the document run only when the caller asks for them.
                bidBrowser.DataGridView.CellValidating += dataGridView_CellValidating;
            }

            bidBrowser.GenericButton.Text = Localization.GetString("buttonSelectParameters");
            bidBrowser.GenericButton.Click += GenericButton_Click;

            // Starts visibility from the stored selection; a missing or unreadable XML file leaves
            // the list empty.
            var _selectedParameters = LoadSelectedParameters();
            this._existingParameters = new HashSet<string>();
            if (_selectedParameters != null)
            {
                selectedParameters = new List<string>(_selectedParameters.Select(x => x.Name));
            }
            else
            {
                selectedParameters = new List<string>();
            }
        }

        /// <summary>
        /// Used when the caller already has a table: the File menu is hidden, so no file can be
        /// opened or added, and the table is bound directly.
        /// </summary>
        public SharedParameterCreationManagerForm(UIApplication uiApp, DataTable dataTable, Dictionary<string, ColumnInfo> columnInfom, 
            bool includeCellValidation)
            : this(uiApp, includeCellValidation)
        {
            menuStrip.Visible = false;
            this.dataTable = dataTable;
            bidBrowser.Init(uiApp, dataTable, controler);

            this.columnInfo = columnInfom;
            // Runs after bidBrowser.Init here, whereas the file-loading paths call InitParameters
            // before Init; either way it overwrites the stored selection with this table's
            // columns.
            InitParameters(dataTable);
        }

        /// <summary>
        /// Recolours every row on any cell change, then enforces single selection when MultiSelect
        /// is false. For example, ticking row 3 calls RemoveSelection(3). Each value it sets to
        /// false raises CellValueChanged again. That recolours the grid but stops there, because
        /// the new value is false.
        /// </summary>
        void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            ColorCells();

            try
            {
                if (!MultiSelect) //If only one selection is allowed
                {
                    // Header and row-header cells report negative indexes and are ignored.
                    if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    {
                        if (bidBrowser.dataGridView.Columns[e.ColumnIndex].Name == SharedCreationManagerConstants.column_Selected)
                        {
                            // An unset Selected cell holds DBNull, which would fail the bool cast
                            // below.
                            if (bidBrowser.dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != DBNull.Value)
                            {
                                if ((bool)bidBrowser.dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == true)
                                {
                                    RemoveSelection(e.RowIndex);
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Sets Selected to false on every other ticked row and whitens that cell at once; a
        /// failure on one row only skips that row.
        /// </summary>
        private void RemoveSelection(int rowIndex)
        {
            try
            {
                for (int i = 0; i < bidBrowser.dataGridView.Rows.Count; i++)
                {
                    try
                    {
                        if (i != rowIndex)
                        {
                            if (bidBrowser.dataGridView.Rows[i].Cells[SharedCreationManagerConstants.column_Selected].Value != DBNull.Value)
                            {
                                if ((bool)bidBrowser.dataGridView.Rows[i].Cells[SharedCreationManagerConstants.column_Selected].Value == true)
                                {
                                    bidBrowser.dataGridView.Rows[i].Cells[SharedCreationManagerConstants.column_Selected].Value = false;
                                    bidBrowser.dataGridView.Rows[i].Cells[SharedCreationManagerConstants.column_Selected].Style.BackColor = Color.White;
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Selected rows get the light green highlight and all others white, except in group-field
        /// columns, which BidBrowser owns. A DBNull Selected value makes the cast throw. The inner
        /// catch then skips the rest of that row, including its read-only step.
        /// </summary>
        private void ColorCells()
        {
            try
            {
                foreach (DataGridViewRow row in bidBrowser.DataGridView.Rows)
                {
                    try
                    {
                        foreach (DataGridViewCell cell in row.Cells)
                        {
                            if (!bidBrowser.GroupFields.Contains(cell.OwningColumn.Name))
                            {
                                if ((bool)row.Cells[SharedCreationManagerConstants.column_Selected].Value == true)
                                {
                                    cell.Style.BackColor = Color.FromArgb(255, 220, 231, 163);
                                }
                                else
                                {
                                    cell.Style.BackColor = Color.White;
                                }
                            }
                        }

                        // Read-only is applied per cell on each pass, so it also reaches rows
                        // added after the last call.
                        if (!ReadOnlyColumns.IsNullOrEmpty())
                        {
                            foreach (DataGridViewCell cell in row.Cells)
                            {
                                if (ReadOnlyColumns.Any(x => x == cell.OwningColumn.Name))
                                {
                                    cell.ReadOnly = true;
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Checks a typed parameter value only when exactly one cell is selected, the column holds
        /// strings, the text is not empty and the column is ParameterValue. The definition and
        /// storage type are read from the selected cell's row, not from e.RowIndex. A failed check
        /// sets Cancel, which keeps the cell in edit mode. Any exception, such as a failed cast or
        /// no active document, is swallowed, so the value is accepted.
        /// </summary>
        public void dataGridView_CellValidating(object sender,
        DataGridViewCellValidatingEventArgs e)
        {
            if (bidBrowser.dataGridView.SelectedCells != null)
            {
                if (bidBrowser.dataGridView.SelectedCells.Count == 1)
                {
                    if (bidBrowser.dataGridView.Columns[e.ColumnIndex].ValueType == typeof(string) && !string.IsNullOrEmpty(e.FormattedValue.ToString()))
                    {
                        if (bidBrowser.dataGridView.Columns[e.ColumnIndex].Name.Equals(SharedCreationManagerConstants.column_ParameterValue))
                        {
                            try
                            {
                                bool isInstance = false;
                                ExternalDefinition definition = (ExternalDefinition)bidBrowser.dataGridView.SelectedCells[0].OwningRow.
                                    Cells[SharedCreationManagerConstants.column_ParameterDefinition].Value;
                                StorageType storageType =
                                    (StorageType)bidBrowser.dataGridView.SelectedCells[0].OwningRow.
                                        Cells[SharedCreationManagerConstants.column_BuiltInStorageType].Value;
                                // isInstance ends up true only for Double storage; every other
                                // storage type validates as non-instance.
                                if (storageType != StorageType.None)
                                {
                                    if (storageType == StorageType.Double)
                                    {
                                        isInstance = true;
                                    }
                                }

                                if (!ParameterUtilsAc.ValidateValue(uiApp.ActiveUIDocument.Document, isInstance, storageType,
                                            definition.GetDataType(), e.FormattedValue.ToString()))
                                {
                                    e.Cancel = true;
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        private void FillParameterGroupNamesDictionary()
        {
            this._parameterGroupNames = HelperUtilities.UnitTypeEnumerator.StandartGroupeNames();
        }

        /// <summary>
        /// A combo edit normally reaches the data only when the cell is left; ending the edit on
        /// the first change makes CellValueChanged fire as soon as a group is picked. Only the
        /// ParameterGroup column is committed this way.
        /// </summary>
        void dataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            DataGridView grid = sender as DataGridView;
            if (grid != null && grid.SelectedCells.Count != 0 && grid.SelectedCells[0].OwningColumn.Name.Equals(SharedCreationManagerConstants.column_ParameterGroup))
            {
                bidBrowser.dataGridView.EndEdit();
             }
        }

        /// <summary>
        /// Sorting recreates row visuals, so the colours and group combo cells are rebuilt.
        /// ColorCells runs last, so its selected-or-white colouring is what remains on non-group
        /// cells.
        /// </summary>
        private void DataGridView_Sorted(object sender, EventArgs e)
        {
            ColorExistingParameters();
            FillGroupNames();
            ColorCells();
        }
        /// <summary>
        /// Disposes the BidBrowser generic button before anything is shown, so its Click handler
        /// can no longer be reached from this form. The saved position is then restored and the
        /// initial files are opened.
        /// </summary>
        private void SharedParameterCreationManagerForm_Load(object sender, EventArgs e)
        {
            if (bidBrowser.GenericButton != null)
            {
                try
                {
                    bidBrowser.GenericButton.Dispose();
                }
                catch { }
            }

            SetPosition();
            if (this.InitialSharedParameterFiles != null)
            {
                if (!this.InitialSharedParameterFiles.IsNullOrEmpty())
                {
                    OpenFilesInitialFileList();
                }
            }
        }

        private void SharedParameterCreationManagerForm_Shown(object sender, EventArgs e)
        {
            if (ShowFileOpenExpandedOnShown)
            {
                try
                {
                    this.menuItemFile.ShowDropDown();
                    menuItemOpen.Select();
                }
                catch { }
            }

            // Hides the progress display once the form is actually on screen.
            ProgressUtilities.Hide();
        }
        /// <summary>
        /// The first file that exists and parses becomes the base table. A missing or badly
        /// formatted file is skipped without a message. For example, with A missing, B badly
        /// formatted and C good, C becomes the base and later files merge into it.
        /// </summary>
        private void OpenFilesInitialFileList()
        {
            if (_locations != null)
            {
                if (!_locations.IsNullOrEmpty())
                {
                    bool firstFileAdded = false;
                    for (int i = 0; i < _locations.Count; i++)
                    {
                        if (File.Exists(_locations[i]))
                        {
                            // firstFileAdded is set only after a successful parse, so a bad first
                            // file lets the next good one become the base.
                            if (firstFileAdded == false)
                            {
                                fd = new SharedParameterCreationManagerData(uiApp, _locations[i], _returnOnlySelectedRows, this.ParameterTypesFilter, false);
                                if (fd.goodFormat == true)
                                {
                                    dataTable = fd.ToDataTable(this.IncludeParameterUnitsAndValueColumns, this.MarkAllRowsAsInstance);
                                    InitialDataTable = dataTable.Copy();
                                    _openFiles.Add(_locations[i]);
                                    firstFileAdded = true;
                                }
                            }
                            else
                            {
                                fd = new SharedParameterCreationManagerData(uiApp, _locations[i], _returnOnlySelectedRows, this.ParameterTypesFilter, false);
                                if (fd.goodFormat == true)
                                {
                                    DataTable dt = fd.ToDataTable(this.IncludeParameterUnitsAndValueColumns, this.MarkAllRowsAsInstance);

                                    // Merging needs every column of the incoming table to exist in
                                    // the base; one foreign column rejects the whole file with a
                                    // message.
                                    bool canMerge = true;
                                    foreach (DataColumn c in dt.Columns)
                                    {
                                        if (!dataTable.Columns.Contains(c.ColumnName))
                                        {
                                            canMerge = false;
                                        }
                                    }

                                    if (canMerge)
                                    {
                                        _openFiles.Add(_locations[i]);
                                        // Copying reads each base column from the incoming row, so
                                        // the incoming table is expected to carry all of the
                                        // base's columns.
                                        foreach (DataRow row in dt.Rows)
                                        {
                                            DataRow dr = dataTable.NewRow();
                                            foreach (DataColumn c in dataTable.Columns)
                                            {
                                                dr[c.ColumnName] = row[c.ColumnName];
                                            }
                                            dataTable.Rows.Add(dr);
                                        }
                                    }
                                    else
                                    {
                                        System.Windows.Forms.MessageBox.Show(string.Format(Localization.GetString("messageNotSameType"), _locations[i]), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                }
                            }
                        }
                    }
                    // The grid is bound only when at least one row was loaded; otherwise it keeps
                    // whatever it showed before.
                    if (dataTable != null)
                    {
                        if (dataTable.Rows.Count > 0)
                        {
                            InitParameters(dataTable);
                            bidBrowser.Init(uiApp, dataTable, controler);
                            FillGroupNames();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rows are matched by the "guid" column of their DataRow; when nothing was recorded, no
        /// filter is applied.
        /// </summary>
        void bidBrowser_AfterConfigure(object sender, EventArgs e)
        {
            if (_currentDataGridRows != null)
            {
                if (_currentDataGridRows.Count > 0)
                {
                    bidBrowser.FilterRows(a => _currentDataGridRows.Contains((string)((DataRow)a)["guid"]));
                }
            }
        }
        /// <summary>
        /// Records the GUID of every grid row before BidBrowser reconfigures, but only when the
        /// grid has a GUID column.
        /// </summary>
        void bidBrowser_BeforeConfigure(object sender, EventArgs e)
        {
            if (_currentDataGridRows == null)
            {
                _currentDataGridRows = new HashSet<string>();
            }
            if (_currentDataGridRows != null)
            {
                _currentDataGridRows.Clear();
            }

            foreach (DataGridViewRow deleteRow in bidBrowser.dataGridView.Rows)
            {
                if (bidBrowser.dataGridView.Columns.Contains(SharedCreationManagerConstants.column_GUID))
                {
                    _currentDataGridRows.Add((string)deleteRow.Cells[SharedCreationManagerConstants.column_GUID].Value);
                }
            }
        }

        /// <summary>
        /// Returns the stored list when the XML file exists. Otherwise, if defaults are known, it
        /// writes them, reads them back and updates selectedParameters as a side effect. With no
        /// defaults it returns null, and any exception also yields null.
        /// </summary>
        private List<ParameterInfo> LoadSelectedParameters()
        {
            try
            {
                if (File.Exists(ApplicationData.GetFilePath(_XmlSelectedParametersFile)))
                {
                    return (List<ParameterInfo>)
                        ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _XmlSelectedParametersFile);
                }
                else
                {
                    if (_defaultParameters != null)
                    {
                        if (_defaultParameters.Count > 0)
                        {
                            SaveSelectedParameters(_defaultParameters);
                            List<ParameterInfo> results = (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List
                                        <ParameterInfo>), _XmlSelectedParametersFile);
                            this.selectedParameters = new List<string>(results.Select(x => x.Name));
                            return results;
                        }
                    }
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A failed write is reported in a message box and not rethrown, so callers continue with
        /// whatever the file held before.
        /// </summary>
        private void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
        {
            try
            {
                ApplicationData.SerializeXml(selectedParameters, _XmlSelectedParametersFile);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the picker on all parameters, with the stored selection pre-set. On OK it saves
        /// the choice and reruns the data-source handler so column visibility follows at once.
        /// </summary>
        void GenericButton_Click(object sender, EventArgs e)
        {
            SelectElementsForm fm = new SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());
            fm.ShowDialog();
            if (fm.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                SaveSelectedParameters(fm.SelectedParameters);
                this.selectedParameters = new List<string>(fm.SelectedParameters.Select(x => x.Name));
                DataGridView_DataSourceChanged(bidBrowser.DataGridView, e);
            }
        }

        private void SetReadOnly(bool readOnly)
        {
        }

        /// <summary>
        /// Reapplies everything that depends on the bound columns. This covers column visibility,
        /// read-only units and type, the row-count label, localized headers, colours and group
        /// combos. A column is shown when its GetColumnName form is in selectedParameters, or when
        /// it is a BidBrowser group field.
        /// </summary>
        private void DataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            DataGridView _dataGridView = (DataGridView)sender;

            if (_dataGridView.Columns.Count > 0)
            {
                SetReadOnly(true);
            }
            foreach (DataGridViewColumn column in _dataGridView.Columns)
            {
                string colName = SharedCreationManagerConstants.GetColumnName(column.Name);
                column.Visible = (this.selectedParameters.Contains(colName) || (bidBrowser.GroupFields.Contains(column.Name)));
            }

            // Units and type come from the definition, so these columns are locked against
            // editing.
            if (_dataGridView.Columns.Contains(SharedCreationManagerConstants.column_ParameterUnits))
            {
                _dataGridView.Columns[SharedCreationManagerConstants.column_ParameterUnits].ReadOnly = true;
            }
            if (_dataGridView.Columns.Contains(SharedCreationManagerConstants.column_ParameterType))
            {
                _dataGridView.Columns[SharedCreationManagerConstants.column_ParameterType].ReadOnly = true;
            }

            labelNumberOfElements.Text = Localization.GetString("labelNumberOfElements") + _dataGridView.Rows.Count.ToString();
            SetGridMultiLanguage();
            ColorExistingParameters();
            FillGroupNames();
            ColorCells();
        }

        /// <summary>
        /// Highlights rows whose ParameterName text is in _existingParameters. A null ParameterName
        /// value throws from ToString. The single outer catch then stops the loop, leaving the
        /// remaining rows unpainted.
        /// </summary>
        private void ColorExistingParameters()
        {
            try
            {
                if (dataTable != null)
                {
                    if (bidBrowser.dataGridView != null)
                    {
                        if (bidBrowser.dataGridView.Rows.Count > 0)
                        {
                            if (!this._existingParameters.IsNullOrEmpty())
                            {
                                foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
                                {
                                    if (_existingParameters.Any(x => x == row.Cells[SharedCreationManagerConstants.column_ParameterName].Value.ToString()))
                                    {
                                        foreach (DataGridViewCell cell in row.Cells)
                                        {
                                            if (!bidBrowser.GroupFields.Contains(cell.OwningColumn.Name))
                                            {
                                                cell.Style.BackColor = Color.FromArgb(255, 220, 231, 163);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Marks the initial selections, then rebuilds _defaultParameters and allParameters from
        /// every column except the internal ones. Those are GUID, definition, file path, built-in
        /// units, type and storage type. The column name is lower-cased and compared with
        /// column_GUID as written, and with the other constants lower-cased.
        /// </summary>
        private void InitParameters(DataTable dataTable)
        {
            SetSelectedInitialParameters(dataTable);
            allParameters = new Dictionary<string, ParameterInfo>();
            _defaultParameters.Clear();

            foreach (DataColumn column in dataTable.Columns)
            {
                if (!column.ColumnName.ToLower().Equals(SharedCreationManagerConstants.column_GUID) &&
                    !column.ColumnName.ToLower().Equals(SharedCreationManagerConstants.column_ParameterDefinition.ToLower()) &&
                    !column.ColumnName.ToLower().Equals(SharedCreationManagerConstants.column_FilePath.ToLower()) &&
                    !column.ColumnName.ToLower().Equals(SharedCreationManagerConstants.column_BuiltInUnits.ToLower()) &&
                    !column.ColumnName.ToLower().Equals(SharedCreationManagerConstants.column_BuiltInType.ToLower()) &&
                    !column.ColumnName.ToLower().Equals(SharedCreationManagerConstants.column_BuiltInStorageType.ToLower()))
                {
                    string _colName = SharedCreationManagerConstants.GetColumnName(column.ColumnName);
                    string _globalCaption = SharedCreationManagerConstants.GetGlobalCaptionName(column.ColumnName);
                    // Every entry is created unselected under the "BID Grouping" category with the
                    // column's global caption.
                    _defaultParameters.Add(new ParameterInfo(_colName, false,
                        "BID Grouping", _globalCaption));
                    allParameters.Add(_colName, new ParameterInfo(_colName, false,
                        "BID Grouping", _globalCaption));
                }
            }
            // Overwrites the stored XML file with this table's columns, so the reload makes
            // selectedParameters exactly the current table's user-facing columns.
            SaveSelectedParameters(_defaultParameters);
            var _selectedParameters = LoadSelectedParameters();
            if (_selectedParameters != null)
            {
                this.selectedParameters = new List<string>(_selectedParameters.Select(x => x.Name));
            }
            commonParameters = new Dictionary<string, ParameterInfo>();
            // A table is now loaded, so the parameter picker button is shown.
            bidBrowser.GenericButton.Visible = true;
            // A table is open now, so further files can be added to it.
            menuItemAdd.Enabled = true;
        }

        /// <summary>
        /// Ticks Selected on rows whose ParameterName text matches an initial parameter's Name;
        /// null entries are skipped, and a failure on one row only skips that row.
        /// </summary>
        private void SetSelectedInitialParameters(DataTable dataTable)
        {
            try
            {
                if (!this._initialSelectedParameters.IsNullOrEmptyIList() && dataTable != null)
                {
                    if (dataTable.Columns.Contains(SharedCreationManagerConstants.column_ParameterName))
                    {
                        if (dataTable.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dataTable.Rows)
                            {
                                try
                                {
                                    if (_initialSelectedParameters.Any(x => x != null && x.Name == dr[SharedCreationManagerConstants.column_ParameterName].ToString()))
                                    {
                                        dr[SharedCreationManagerConstants.column_Selected] = true;
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Replaces the current table with the chosen files. The first name in FileNames becomes
        /// the base, and the rest merge under the same column rule as the initial list. _openFiles
        /// is cleared before the first file is checked. A badly formatted first file therefore
        /// leaves the old table bound and the open-file list empty.
        /// </summary>
        private void miOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog theDialog = new OpenFileDialog();
            theDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            theDialog.FilterIndex = 1;
            theDialog.RestoreDirectory = true;
            theDialog.Multiselect = true;

            if (theDialog.ShowDialog() == DialogResult.OK)
            {
                if (theDialog.FileNames != null)
                {
                    if (theDialog.FileNames.Count() > 0)
                    {
                        _openFiles.Clear();
                        fd = new SharedParameterCreationManagerData(uiApp, theDialog.FileNames[0], _returnOnlySelectedRows, this.ParameterTypesFilter, true);
                        if (fd.goodFormat == true)
                        {
                            dataTable = fd.ToDataTable(this.IncludeParameterUnitsAndValueColumns, this.MarkAllRowsAsInstance);
                            InitialDataTable = dataTable.Copy();
                            _openFiles.Add(theDialog.FileNames[0]);

                            for (int i = 1; i < theDialog.FileNames.Length; i++)
                            {
                                fd = new SharedParameterCreationManagerData(uiApp, theDialog.FileNames[i], _returnOnlySelectedRows, this.ParameterTypesFilter, true);
                                // A badly formatted extra file is skipped without a message.
                                if (fd.goodFormat != true) continue;
                                DataTable dt = fd.ToDataTable(this.IncludeParameterUnitsAndValueColumns, this.MarkAllRowsAsInstance);

                                bool canMerge = true;
                                foreach (DataColumn c in dt.Columns)
                                {
                                    if (!dataTable.Columns.Contains(c.ColumnName))
                                    {
                                        canMerge = false;
                                    }
                                }

                                if (canMerge)
                                {
                                    _openFiles.Add(theDialog.FileNames[i]);
                                    foreach (DataRow row in dt.Rows)
                                    {
                                        DataRow dr = dataTable.NewRow();
                                        foreach (DataColumn c in dataTable.Columns)
                                        {
                                            dr[c.ColumnName] = row[c.ColumnName];
                                        }
                                        dataTable.Rows.Add(dr);
                                    }
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show(string.Format(Localization.GetString("messageNotSameType"), theDialog.FileNames[i]), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }
                            // Rebuilds the parameter lists and stored selection before rebinding,
                            // so the data-source handler sees the new column names.
                            InitParameters(dataTable);
                            bidBrowser.Init(uiApp, dataTable, controler);
                            FillGroupNames();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one combo template and gives each row's ParameterGroup cell its own clone. A
        /// DBNull cell is set to the label of an empty ForgeTypeId, and a failure there is ignored.
        /// A filled cell keeps its text, which must match a stored combo value. Nothing happens
        /// when the grid has no rows.
        /// </summary>
        private void FillGroupNames()
        {
            DataTable listTable = new DataTable();
            listTable.Columns.Add("Key");
            listTable.Columns.Add("Value");

            foreach (var item in _parameterGroupNames)
            {
                // Columns are swapped on purpose. For an entry {k: v}, the row stores Key=v and
                // Value=k, so the combo shows k and writes v into the cell.
                listTable.Rows.Add(new object[] { item.Value, item.Key });
            }

            DataGridViewComboBoxCell comboBoxCell = new DataGridViewComboBoxCell();

            comboBoxCell.DataSource = new DataView(listTable);
            comboBoxCell.ValueMember = "Key";
            comboBoxCell.DisplayMember = "Value";

            if (bidBrowser.dataGridView != null)
            {
                if (bidBrowser.dataGridView.RowCount > 0)
                {
                    try
                    {
                        // A read-only column or cell would block the combo, so both are opened
                        // first; failures there are ignored.
                        if (bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_ParameterGroup].ReadOnly == true)
                        {
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_ParameterGroup].ReadOnly = false;
                        }
                    }
                    catch { }
                    foreach (DataGridViewRow eachRow in bidBrowser.dataGridView.Rows)
                    {
                        try
                        {
                            if (eachRow.Cells[SharedCreationManagerConstants.column_ParameterGroup].ReadOnly == true)
                            {
                                eachRow.Cells[SharedCreationManagerConstants.column_ParameterGroup].ReadOnly = false;
                            }
                        }
                        catch { }
                        if (eachRow.Cells[SharedCreationManagerConstants.column_ParameterGroup].Value == (System.DBNull.Value))
                        {
                            eachRow.Cells[SharedCreationManagerConstants.column_ParameterGroup] = (DataGridViewComboBoxCell)comboBoxCell.Clone();
                            try
                            {
                                eachRow.Cells[SharedCreationManagerConstants.column_ParameterGroup].Value = LabelUtils.GetLabelForGroup(new ForgeTypeId());
                            }
                            catch { }
                        }
                        else
                        {
                            string value = eachRow.Cells[SharedCreationManagerConstants.column_ParameterGroup].Value.ToString();
                            eachRow.Cells[SharedCreationManagerConstants.column_ParameterGroup] = (DataGridViewComboBoxCell)comboBoxCell.Clone();
                            eachRow.Cells[SharedCreationManagerConstants.column_ParameterGroup].Value = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends files to the open table; the menu item is enabled only after InitParameters has
        /// run. Rebinding depends only on the outcome of the last file examined. For example, if A
        /// merges and then B is already open, A's rows sit in dataTable but the grid is not
        /// rebound. Adding files does not rerun InitParameters, so the parameter lists stay as they
        /// were.
        /// </summary>
        private void miAdd_Click(object sender, EventArgs e)
        {
            OpenFileDialog theDialog = new OpenFileDialog();
            theDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            theDialog.FilterIndex = 1;
            theDialog.RestoreDirectory = true;
            theDialog.Multiselect = true;
            bool fileOpened = true;

            if (theDialog.ShowDialog() == DialogResult.OK)
            {
                for (int i = 0; i < theDialog.FileNames.Length; i++)
                {
                    // Paths are compared as exact strings, so the same file reached through a
                    // differently written path is treated as new.
                    if (!_openFiles.Contains(theDialog.FileNames[i]))
                    {
                        fd = new SharedParameterCreationManagerData(uiApp, theDialog.FileNames[i], _returnOnlySelectedRows, this.ParameterTypesFilter, true);
                        if (fd.goodFormat == true)
                        {
                            DataTable dt = fd.ToDataTable(this.IncludeParameterUnitsAndValueColumns, this.MarkAllRowsAsInstance);

                            bool canMerge = true;
                            foreach (DataColumn c in dt.Columns)
                            {
                                if (!dataTable.Columns.Contains(c.ColumnName))
                                {
                                    canMerge = false;
                                }
                            }

                            if (canMerge)
                            {
                                fileOpened = true;
                                _openFiles.Add(theDialog.FileNames[i]);
                                foreach (DataRow row in dt.Rows)
                                {
                                    DataRow dr = dataTable.NewRow();
                                    foreach (DataColumn c in dataTable.Columns)
                                    {
                                        dr[c.ColumnName] = row[c.ColumnName];
                                    }
                                    dataTable.Rows.Add(dr);
                                }
                                // The snapshot is refreshed after each merged file, so it always
                                // includes the latest rows.
                                InitialDataTable = dataTable.Copy();
                            }
                            else
                            {
                                fileOpened = false;
                                System.Windows.Forms.MessageBox.Show(string.Format(Localization.GetString("messageNotSameType"), theDialog.FileNames[i]), ConfigAppDomain.GetComponentDisplayName(),
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                    else
                    {
                        fileOpened = false;
                        System.Windows.Forms.MessageBox.Show(string.Format(Localization.GetString("messageAlreadyOpen"), theDialog.FileNames[i]), ConfigAppDomain.GetComponentDisplayName(),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

                if (fileOpened)
                {
                    bidBrowser.Init(uiApp, dataTable, controler);
                    FillGroupNames();
                }
            }
        }

        /// <summary>
        /// Sets localized headers on columns looked up by name. A missing column throws, and the
        /// catch then leaves every later header untranslated. The IsInstance and Selected columns
        /// are made sortable, which check-box columns are not by default.
        /// </summary>
        public void SetGridMultiLanguage()
        {
            try
            {
                if (bidBrowser != null)
                {
                    if (bidBrowser.dataGridView != null)
                    {
                        if (bidBrowser.dataGridView.Columns.Count > 0)
                        {
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_FileName].HeaderText = Localization.GetString("globalCaptionFileName");
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_Group].HeaderText = Localization.GetString("globalCaptionGroup");
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_ParameterName].HeaderText = Localization.GetString("globalCaptionParameterName");
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_ParameterType].HeaderText = Localization.GetString("globalCaptionParameterType");
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_ParameterGroup].HeaderText = Localization.GetString("globalCaptionParameterGroup");
                            // The non-short-circuit & still yields true only when both flags are
                            // true.
                            if (_returnOnlySelectedRows & IncludeParameterUnitsAndValueColumns)
                            {
                                bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_ParameterUnits].HeaderText = Localization.GetString("columnHeaderParameterUnits");
                                bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_ParameterValue].HeaderText = Localization.GetString("columnHeaderParameterValue");
                            }
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_IsInstance].HeaderText = Localization.GetString("globalCaptionIsInstance");
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_IsInstance].SortMode = DataGridViewColumnSortMode.Automatic;
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_Selected].HeaderText = Localization.GetString("globalCaptionSelected");
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_Selected].SortMode = DataGridViewColumnSortMode.Automatic;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Rows are collected before DialogResult is set, because setting it closes a modal form.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            FillSelectedRowsCollection();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Scans every row of dataTable, including rows the grid has filtered out; rows with a
        /// DBNull Selected value fail the cast and are skipped.
        /// </summary>
        private void FillSelectedRowsCollection()
        {
            _selectedRowsForCreation = new List<DataRow>();
            foreach (DataRow dr in dataTable.Rows)
            {
                try
                {
                    if ((bool)dr[SharedCreationManagerConstants.column_Selected] == true)
                    {
                        _selectedRowsForCreation.Add(dr);
                    }
                }
                catch { }
            }
        }
        private void btCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void checkBoxShowAllCategories_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Static, so every instance in the process shares the last closed position and size.
        /// </summary>
        static int locationX = 0, locationY = 0, height = 0, width = 0;
        private void SharedParameterCreationManagerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = this.Location.X;
            locationY = this.Location.Y;
            height = this.Height;
            width = this.Width;
        }

        /// <summary>
        /// locationX of 0 means nothing is saved. A form last closed at X=0 therefore reopens at
        /// (100, 100) with its designer size, not its saved size.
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

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        private void checkBoxShowAllCategories_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Turns each collected row into a ParameterInfoBase when its file path still exists and
        /// its definition cell holds an ExternalDefinition; other rows are dropped silently. The
        /// group comes from matching the ParameterGroup cell text against the standard groups, with
        /// GroupTypeId.IdentityData passed as well. Instance is read from the IsInstance cell.
        /// </summary>
        public List<ParameterInfoBase> GetSelectedParamasForCreation()
        {
            List<ParameterInfoBase> returnParameterList = new List<ParameterInfoBase>();

            if (!_selectedRowsForCreation.IsNullOrEmpty())
            {
                foreach (DataRow row in _selectedRowsForCreation)
                {
                    string filePath = (string)row[SharedCreationManagerConstants.column_FilePath];
                    ExternalDefinition definition = row[SharedCreationManagerConstants.column_ParameterDefinition] as ExternalDefinition;
                    if (InputOutputUtilities.FileExists(filePath) && definition != null)
                    {
                        ParameterInfoBase p = new ParameterInfoBase();
                        p.Name = definition.Name;
                        p.SharedGroupOwner = definition.OwnerGroup.Name;
                        p.SharedGUID = definition.GUID.ToString();
                        p.SharedParametersFilePath = filePath;
                        p.ParameterType = definition.GetDataType();
                        p.ParameterGroup = ParameterUtilsAc.FindParameterBuiltInGroup(ParameterUtilsAc.
                            GetListOfStandardGroupes(), row[SharedCreationManagerConstants.column_ParameterGroup].ToString(), GroupTypeId.IdentityData);
                        p.Instance = (bool)row[SharedCreationManagerConstants.column_IsInstance];
                        returnParameterList.Add(p);
                    }
                }
            }
            return returnParameterList;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Hosts the grid, search and tree; the designer also places the OK and Cancel panel inside
        /// its tableLayoutPanel4.
        /// </summary>
        private MilaTix.Revit.Extentions.Common.Controls.BidBrowser bidBrowser;
        private ToolStripMenuItem menuItemFile;
        private ToolStripMenuItem menuItemOpen;
        private ToolStripMenuItem menuItemAdd;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelNumberOfElements;
        private TableLayoutPanel tableLayoutPanel2;
        private SplitContainer splitContainer1;
        private CheckBox checkBoxShowAllCategories;
        private TableLayoutPanel tableLayoutPanelMain;
        private MenuStrip menuStrip;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer-created components, then lets the base form dispose its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelNumberOfElements = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.bidBrowser = new MilaTix.Revit.Extentions.Common.Controls.BidBrowser();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.checkBoxShowAllCategories = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanelMain.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuItemFile
            // 
            this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemOpen,
            this.menuItemAdd});
            this.menuItemFile.Name = "menuItemFile";
            this.menuItemFile.Size = new System.Drawing.Size(37, 20);
            this.menuItemFile.Text = "File";
            // 
            // menuItemOpen
            // 
            this.menuItemOpen.Name = "menuItemOpen";
            this.menuItemOpen.Size = new System.Drawing.Size(126, 22);
            this.menuItemOpen.Text = "Open...";
            this.menuItemOpen.Click += new System.EventHandler(this.miOpen_Click);
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Enabled = false;
            this.menuItemAdd.Name = "menuItemAdd";
            this.menuItemAdd.Size = new System.Drawing.Size(126, 22);
            this.menuItemAdd.Text = "Add File...";
            this.menuItemAdd.Click += new System.EventHandler(this.miAdd_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(129, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(215, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // labelNumberOfElements
            // 
            this.labelNumberOfElements.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelNumberOfElements.AutoSize = true;
            this.labelNumberOfElements.Location = new System.Drawing.Point(3, 5);
            this.labelNumberOfElements.Margin = new System.Windows.Forms.Padding(3);
            this.labelNumberOfElements.Name = "labelNumberOfElements";
            this.labelNumberOfElements.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.labelNumberOfElements.Size = new System.Drawing.Size(101, 16);
            this.labelNumberOfElements.TabIndex = 2;
            this.labelNumberOfElements.Text = "Number of elements";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.buttonCancel, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonOK, 0, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(332, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(298, 29);
            this.tableLayoutPanel2.TabIndex = 5;
            // 
            // bidBrowser
            // 
            this.bidBrowser.AutoSize = true;
            this.bidBrowser.DataTable = null;
            this.bidBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bidBrowser.Location = new System.Drawing.Point(8, 59);
            this.bidBrowser.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel2, 4, 0);
            this.bidBrowser.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.bidBrowser.Name = "bidBrowser";
            this.bidBrowser.Size = new System.Drawing.Size(820, 370);
            this.bidBrowser.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(8, 27);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.checkBoxShowAllCategories);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.labelNumberOfElements);
            this.splitContainer1.Size = new System.Drawing.Size(820, 26);
            this.splitContainer1.SplitterDistance = 176;
            this.splitContainer1.TabIndex = 6;
            // 
            // checkBoxShowAllCategories
            // 
            this.checkBoxShowAllCategories.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxShowAllCategories.AutoSize = true;
            this.checkBoxShowAllCategories.Checked = true;
            this.checkBoxShowAllCategories.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowAllCategories.Enabled = false;
            this.checkBoxShowAllCategories.Location = new System.Drawing.Point(3, 6);
            this.checkBoxShowAllCategories.Name = "checkBoxShowAllCategories";
            this.checkBoxShowAllCategories.Size = new System.Drawing.Size(120, 17);
            this.checkBoxShowAllCategories.TabIndex = 0;
            this.checkBoxShowAllCategories.Text = "Show All Categories";
            this.checkBoxShowAllCategories.UseVisualStyleBackColor = true;
            this.checkBoxShowAllCategories.Visible = false;
            this.checkBoxShowAllCategories.CheckedChanged += new System.EventHandler(this.checkBoxShowAllCategories_CheckedChanged);
            this.checkBoxShowAllCategories.Click += new System.EventHandler(this.checkBoxShowAllCategories_Click);
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Controls.Add(this.bidBrowser, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.splitContainer1, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.menuStrip, 0, 0);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 3;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(836, 432);
            this.tableLayoutPanelMain.TabIndex = 7;
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(836, 24);
            this.menuStrip.TabIndex = 7;
            this.menuStrip.Text = "menuStrip";
            // 
            // SharedParameterCreationManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(836, 432);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.MinimumSize = new System.Drawing.Size(215, 125);
            this.Name = "SharedParameterCreationManagerForm";
            this.ShowIcon = false;
            this.Text = "Create Shared Family Parameters";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SharedParameterCreationManagerForm_FormClosing);
            this.Load += new System.EventHandler(this.SharedParameterCreationManagerForm_Load);
            this.Shown += new System.EventHandler(this.SharedParameterCreationManagerForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OpenHelp);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
