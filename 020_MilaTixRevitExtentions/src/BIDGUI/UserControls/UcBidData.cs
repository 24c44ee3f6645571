/*
 * Displays element data from a BidDataHolder as a tree of groups beside a data grid, and keeps the
 * grid in step with the tree selection. When a node is selected, treeView_AfterSelect copies the
 * source rows mapped to that node and its descendants in TreeRows into the table from GetTmpTable,
 * then passes it to ShowTmpTable. _newOldRows links each displayed copy back to its source row.
 * When the grid's data source changes, columns are sized, hidden and given localized headers;
 * after each sort, ColorCells recolours cells by parameter kind and editability. DocumentHolder
 * must be set before InitializeCommandsManager or InitializeDynamicSectionBox, and GroupFields and
 * TreeRows before the grid is filled or a node is selected.
 */
using Ac.Mui;
using MilaTix.ElementExtentions;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.Global;
using MilaTix.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
using MilaTix.Revit.Extentions.BIDGUI.BidDataFormMultiConfiguration;
using MilaTix.Revit.Extentions.BIDGUI.BidDataTableBuilder;
using MilaTix.Revit.Extentions.BIDGUI.CommandManager;
using MilaTix.Revit.Extentions.BIDGUI.CommandsController;
using MilaTix.Revit.Extentions.BIDGUI.ElementViewController;
using MilaTix.Revit.Extentions.BIDGUI.Interfaces;
using MilaTix.Revit.Extentions.BIDGUI.TreeViewControllers;
using MilaTix.Utilities;
using MilaTix.Utilities.Comparers;
using MilaTix.Utilities.DataGridViewUtils;
using MilaTix.Utilities.Extensions;
using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ParameterInfo = MilaTix.ElementExtentions.ParameterInfo;
using SharedResourcesExtensions = MilaTix.Wpf.Controls.SharedResourcesExtensions;
using ThemeResourceKey = MilaTix.Wpf.Styles.ThemeResourceKey;

namespace MilaTix.Revit.Extentions.BIDGUI.UserControls
{
    /// <summary>
    /// BIDExtended the bid data user control
    /// Contains BidDataHolder Object and related Object from BIDExtended Project
    /// </summary>
    public partial class UcBidData : System.Windows.Forms.UserControl
    {
        #region events

        /// <summary>
        /// Of the events declared here, only TreeAfterSelect is raised by the code in this class,
        /// through InvokeTreeAfterSelectEventHandler.
        /// </summary>
        public event EventHandler OKClick;
        public event EventHandler RefreshClick;
        public event EventHandler CancelClick;
        public event EventHandler SelectCategoriesClick;
        public event EventHandler SelectParametersClick;
        public event EventHandler DrawTableClick;
        public event EventHandler Export2ExcelClick;
        public event EventHandler ImportFromExcelClick;
        public event EventHandler AfterSelectParameters;
        public event EventHandler RowCountChanged;
        public event EventHandler DataSourceChanged;
        public event EventHandler TreeAfterSelect;
        public event EventHandler ConfigureGroupingClick;
        /// <summary>
        /// These are public delegate fields, not events, so any holder can invoke them or assign
        /// them with "=", which replaces every handler already attached.
        /// </summary>
        public EventHandler BeforeConfigure;
        public EventHandler AfterConfigure;

        public EventHandler BeforeDelete;
        public EventHandler AfterDelete;
        public EventHandler AfterDeletedAllOfSelected;

        /// <summary>
        /// This is separate from dataGridView.CellBeginEdit, so handlers attached here are not
        /// attached to the grid itself.
        /// </summary>
        public new event System.Windows.Forms.DataGridViewCellCancelEventHandler CellBeginEdit;

        #endregion

        #region properties

        public string ModelessDomainName = string.Empty;
		/// <summary>
		/// The setter only replaces the field. The ColumnHeaderMouseClick sort handler wired in the
		/// constructor stays on the previous grid, and the new grid is not added to the control's
		/// layout.
		/// </summary>
		public System.Windows.Forms.DataGridView DGV
        {
            get
            {
                return this.dataGridView;
            }
            set
            {
                this.dataGridView = value;
            }
        }

        public bool ExecuteUpdater = true;

        public System.Windows.Forms.Button ButtonOK
        {
            get
            {
                return this.buttonOK;
            }
        }

        public System.Windows.Forms.Button ButtonCancel
        {
            get
            {
                return this.buttonCancel;
            }
        }

        public System.Windows.Forms.Button ButtonConfigureGrouping
        {
            get { return buttonConfigureGrouping; }
        }

        public System.Windows.Forms.Button ButtonDrawTable
        {
            get
            {
                return this.buttonDrawTable;
            }
        }

        public System.Windows.Forms.Button ButtonExport2Excel
        {
            get
            {
                return this.buttonExporttoExcel;
            }
        }

        public System.Windows.Forms.Button ButtonSelectParameters
        {
            get
            {
                return this.buttonSelectElementParameters;
            }
        }

        public System.Windows.Forms.Button ButtonSelectCategories
        {
            get
            {
                return this.buttonSelectCategories;
            }
        }

        public System.Windows.Forms.Label LabelSelectedItems
        {
            get
            {
                return this.labelSelectedItems;
            }
        }

        public string TreeViewRootName
        {
            get;
            set;
        }

        protected bool AllowCellValueChanged = false;
        /// <summary>
        /// While this is false, treeView_AfterSelect does nothing: the grid keeps its rows,
        /// SelectedElements is not cleared and TreeAfterSelect is not raised.
        /// </summary>
        public bool ProceedTreeAfterSelect = true;

        /// <summary>
        /// When true, each non-null data source change auto-sizes the columns before the hidden
        /// columns are hidden.
        /// </summary>
        public bool SetColumnsAutoWidth = false;

        //Dictionary controls node on treeView and row on grid
        private Dictionary<System.Windows.Forms.TreeNode, List<System.Data.DataRow>> _treeRows = null;
        /// <summary>
        /// Maps each tree node to the source rows shown when that node or one of its ancestors is
        /// selected. ViewGridRows reads it without a null check, so while it is null a selection
        /// throws inside treeView_AfterSelect's catch and the grid is left unchanged.
        /// </summary>
        public Dictionary<System.Windows.Forms.TreeNode, List<System.Data.DataRow>> TreeRows
        {
            get
            {
                return this._treeRows;
            }
            set
            {
                _treeRows = value;
            }
        }

        /// <summary>
        /// Maps each row copy in the displayed table (key) to the source row it was copied from
        /// (value). It is cleared on every handled selection, so it only describes the table
        /// currently being built or shown.
        /// </summary>
        public Dictionary<System.Data.DataRow, System.Data.DataRow> _newOldRows = new Dictionary<System.Data.DataRow, System.Data.DataRow>();

        List<string> _groupFields;
        /// <summary>
        /// ColorCells calls Any on this list without a null check. While it is null, the exception
        /// is caught per row and that row's remaining cells stay uncoloured.
        /// </summary>
        public List<string> GroupFields
        {
            get
            {
                return _groupFields;
            }
            set
            {
                _groupFields = value;
            }
        }

        public string LibraryLocation;

        /// <summary>
        /// Controller for TreeView.
        /// </summary>
        public ITreeViewController ITreeViewController
        {
            get; set;
        }

        DocumentContainer _docHolder;
        public DocumentContainer DocumentHolder
        {
            get
            {
                return _docHolder;
            }
            set
            {
                _docHolder = value;
            }
        }

        /// <summary>
        /// The getter creates an empty holder on first read, or after null has been assigned, so
        /// reading the property never yields null.
        /// </summary>
        BidDataHolder _bidDataHolder;
        public BidDataHolder BidDataHolder
        {
            get
            {
                if (_bidDataHolder == null)
                    _bidDataHolder = new BidDataHolder();
                return _bidDataHolder;
            }

            set
            {
                this._bidDataHolder = value;
            }
        }

        bool _allowMultiCategory = true;
        /// <summary>
        /// Setting false hides the category button. Setting true does not show it again, and the
        /// field's initial value does not run the setter.
        /// </summary>
        public bool AllowMultiCategory
        {
            get
            {
                return _allowMultiCategory;
            }

            set
            {
                _allowMultiCategory = value;
                if (!_allowMultiCategory)
                    buttonSelectCategories.Visible = _allowMultiCategory;
            }
        }

        bool _workOnlyWithSelectedElements = true;
        /// <summary>
        /// Setting true hides the category button. Setting false does not make it visible again.
        /// </summary>
        public bool WorkOnlyWithSelectedElements
        {
            get
            {
                return _workOnlyWithSelectedElements;
            }

            set
            {
                _workOnlyWithSelectedElements = value;
                if (_workOnlyWithSelectedElements)
                {
                    this.buttonSelectCategories.Visible = false;
                }
            }
        }

        public bool CategoryMultiSelect = true;

        /// <summary>
        /// This relies on FindForm, which gives null while the control is not on a form, so the
        /// property then throws a NullReferenceException.
        /// </summary>
        public bool IsModeless
        {
            get
            {
                if (this.FindForm().Modal)
                    return false;
                return true;
            }
        }

        //UserControls

        public InternalFilterAndSortControl FilterAndSortControl;

        public ElementInfoBidDataController FormContentController;

        public MultiConfigurationController FormMultiConfigurationController;

        public ElementViewControl _elementViewControl;

        public DynamicSectionBoxCreator _dynamicSectionBoxCreator;

        public BidDataCommandsController CommandsController;

        public Common.ParameterDataManager ParameterData;

        public bool performColoring = true;

        private List<System.Windows.Forms.DataGridViewCell> selected;
        private List<object> cellValues;

        #endregion

        #region controls

        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.TreeView treeView;
        public System.Windows.Forms.DataGridView dataGridView;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelTree;
        public System.Windows.Forms.SplitContainer splitContainerTreeAndDataGridView;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelGrouping;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelButtons;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelLeftSide;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelBottomStrip;
        private System.Windows.Forms.Label labelSelectedItems;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelOKCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSelectElementParameters;
        private System.Windows.Forms.Button buttonSelectCategories;
        private System.Windows.Forms.Button buttonExporttoExcel;
        private System.Windows.Forms.Button buttonDrawTable;
        private System.Windows.Forms.Button buttonConfigureGrouping;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelMainControl;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelDynamic;
        private System.Windows.Forms.Button buttonImportFromExcel;

        #endregion

        #region constructor & destructor

        /// <summary>
        /// The sort helper is referenced only by the grid's header click handler and by its own
        /// DataSortChanged subscription. Each sort it performs therefore ends in
        /// dataGridView_Sorted and a full recolour.
        /// </summary>
        public UcBidData()
        {
            InitializeComponent();

            DataGridSort dataGridSort = new DataGridSort();
            dataGridSort.DataSortChanged += dataGridView_Sorted;

            this.dataGridView.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(dataGridSort.SortHandlerFormsWithSortGlyphDirection);

            // The draw-table button starts hidden, and any exception from hiding it is ignored.
            try
            {
                if (this.buttonDrawTable != null)
                    this.buttonDrawTable.Visible = false;
            }
            catch { }

            // The filter and sort helper is created here, and treeView_MouseClick and
            // treeView_AfterSelect dereference it. When this block is skipped,
            // InitializeFilterAndSortControl must be called before the tree is used.
            if (!this.DesignMode)
            {
                InitializeFilterAndSortControl();

                Localization.SetControlsText(this);

                // TreeViewNodeSorter takes a non-generic IComparer, so the generic TreeNode
                // comparer is wrapped in NonGenericComparer.
                treeView.TreeViewNodeSorter = new NonGenericComparer<TreeNode>(new AlphanumComparatorIvariantCultureInfo<TreeNode>());
            }
        }
        #endregion

        /// <summary>
        /// Extracted ElementsExtractResults created exclusively with BidDataGrouping knowledge.
        /// </summary>
        /// <returns></returns>
        public virtual ElementsExtractResult ExtractDataFromModel(bool addUserGroups = false)
        {
            // Derived controls can override this to supply their own extraction. The base version
            // passes the flag straight to the holder.
            return BidDataHolder.ExtractDataFromModel(addUserGroups);
        }

        #region common methods

        public void InitializeFilterAndSortControl()
        {
            FilterAndSortControl = new InternalFilterAndSortControl(this);
        }

        /// <summary>
        /// Creates the tree and content controllers only if none were assigned beforehand, so
        /// preassigned controllers are kept. Defaults are copied from the holder, parameter and
        /// grouping files are resolved, and the selected parameters are loaded into the holder. The
        /// multi-configuration controller is never created here, so that part runs only if the
        /// caller set FormMultiConfigurationController first.
        /// </summary>
        public void InitializeContentControllers(bool initCheckForScheduleColumns, bool initFormulaRecalculateCheckBox, bool initFormMultiConfigurationControllerFull = true, string selectedParametersFileName = "", string selectedGroupingFileName = "", string defaultConfigName = "")
        {
            if (ITreeViewController == null)
                ITreeViewController = new BidDataTreeViewController(this);

            if (FormContentController == null)
                FormContentController = new ElementInfoBidDataController();

            FormContentController.FormDefaultGrouping = this.BidDataHolder.FormDefaultGrouping;
            FormContentController.FormDefaultParameters = this.BidDataHolder.FormDefaultParameters;

            // The lookup by category runs only when both names are blank. For example, "a.xml"
            // with "" skips the lookup, and Init receives "a.xml" and "". With "" and "", both
            // names come back through the ref parameters.
            if (string.IsNullOrWhiteSpace(selectedParametersFileName)
                && string.IsNullOrWhiteSpace(selectedGroupingFileName))
                FormContentController.GetCategorySelectedParameterXmlFile(BidDataHolder.Categories, ref selectedParametersFileName, ref selectedGroupingFileName);

            // Init must run before InitializeFilters and LoadSelectedParameters, because those
            // follow the file names passed here.
            FormContentController.Init(selectedParametersFileName, selectedGroupingFileName);
            FormContentController.InitializeFilters();
            this.BidDataHolder.SelectedParameters = FormContentController.LoadSelectedParameters();

            if (FormMultiConfigurationController != null)
            {
                if (initCheckForScheduleColumns)
                {
                    // The colour controller is created, and its refresh callback assigned to the
                    // configuration controller, before InitController runs.
                    this.BidDataHolder.ScheduleColorController = new SchedulableFieldColorController(OnSchedulableFieldColorCheckBoxChanged);
                    FormMultiConfigurationController._addSheduleControls = this.BidDataHolder.ScheduleColorController.RefreshControlsBidData;
                }

                FormMultiConfigurationController.InitController(this, initFormMultiConfigurationControllerFull, initFormulaRecalculateCheckBox, defaultConfigName);

                // A failure to open the formulas is ignored, so the control still initializes
                // without formulas.
                try
                {
                    if (initFormulaRecalculateCheckBox)
                        FormMultiConfigurationController.OpenFormulasByCurrentSelectedParametersFile();
                }
                catch { }
            }
        }

        /// <summary>
        /// Returns true only when every link in the chain is non-null, at least one formula exists
        /// and automatic recalculation on load is set. Any null link gives false instead of an
        /// exception.
        /// </summary>
        public bool RecalculateAvailable()
        {
            if (FormMultiConfigurationController != null)
                if (FormMultiConfigurationController._formulasController != null)
                    if (FormMultiConfigurationController._formulasController.AvailableFormulasForParameters != null)
                        if (FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas != null)
                            if (FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas.Count > 0)
                                if (FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.automaticRecalculateOnLoad)
                                    return true;
            return false;
        }

        /// <summary>
        /// With null, a BidDataCommandsController_Elements bound to this control is used. The call
        /// order matters: the placeholders and context menu come first, then executor registration
        /// and command registration, then the context menu items that the menu strip items are
        /// later copied from.
        /// </summary>
        public virtual void InitializeCommandsManager(BidDataCommandsController predefinedCommandsController)
        {
            if (predefinedCommandsController == null)
            {
                CommandsController = new BidDataCommandsController_Elements(this);
            }
            else
            {
                CommandsController = predefinedCommandsController;
            }
            CommandsController.CreateSideMenuPlaceHolder();
            CommandsController.CreateContextMenu();

            CommandsController.RegisterExecutors(new List<CommandExecutor>() { new ToolStripMenuItemCommandExecutor() });
            CommandsController.AddCommandsToCommandManager();

            // Context menu items must exist before the UI instances are assigned and before
            // CreateMenuStripItemsFromContexMenuItems copies them into menu strip items.
            CommandsController.CreateContextMenuItems();

            //ElementViewController
            _elementViewControl = new ElementViewControl(this, "ZALTEZAElementHid", _docHolder);
            // The view control built above uses the "ZALTEZAElementHid" column and the document holder
            // field, so DocumentHolder must be set before this method runs.
            _elementViewControl.InitializeConroller();

            #region pravljenje MenuStripItems
            CommandsController.AssignMenuStripItemInstancesToCommandUiInstances();
            // The context menu and the menu strip each take their item order from a separate
            // GlobalConstants ordering. The menu strip ordering includes the element view
            // control's commands.
            CommandsController.InsertToolStripItemsToContextMenu(CommandsController.contextMenuStrip, MilaTix.BimTreeCore.GlobalConstants.GetMainElementContextMenuCommandsOrder(true));
            CommandsController.CreateMenuStripItemsFromContexMenuItems();

            CommandsController.AssignMenuStripInstancesToCommandUiInstances();
            CommandsController.InsertMenuStripItemsToMenuStripControl(MilaTix.BimTreeCore.GlobalConstants.GetMainElementCommandsOrderWithElementViewControl());
            #endregion

            // Commands are hidden only after every item has been placed in both menus, so the
            // hiding reaches the final item instances.
            CommandsController.HideCommands();
        }

        /// <summary>
        /// Any exception is swallowed. If the creator's constructor fails,
        /// _dynamicSectionBoxCreator stays as it was; if only CreateDynamicSectionBoxControl fails,
        /// the new creator is kept without its control.
        /// </summary>
        public void InitializeDynamicSectionBox(string modellesDomainName = "", Boolean setSectionBoxOnRowSelection = false)
        {
            try
            {
                //Create Section
                _dynamicSectionBoxCreator = new DynamicSectionBoxCreator(this, _docHolder, modellesDomainName, setSectionBoxOnRowSelection);
                _dynamicSectionBoxCreator.CreateDynamicSectionBoxControl();
            }
            catch { }
        }

        /// <summary>
        /// This needs ITreeViewController, which InitializeContentControllers creates when it is
        /// missing.
        /// </summary>
        public virtual void UpdateTree()
        {
            this.ITreeViewController.UpdateTree();
        }

        #endregion

        #region events reactions

        /// <summary>
        /// A user click sets the flags that the next treeView_AfterSelect reads: the node's row
        /// filter is applied and the grid-level filter list is reset once.
        /// </summary>
        private void treeView_MouseClick(object sender, MouseEventArgs e)
        {
            //reaguje na click na cvor
            FilterAndSortControl.DataSettingsStarted = false;
            FilterAndSortControl._resetRowFilterGrid = true;
        }

        /// <summary>
        /// Catches every exception, so a failed refresh leaves the previous table on screen, keeps
        /// SelectedElements and does not raise TreeAfterSelect.
        /// </summary>
        protected void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                //reaguje na selekciju noda
                if (ProceedTreeAfterSelect)
                {
                    if (_newOldRows != null)
                        _newOldRows.Clear();
                    else
                        _newOldRows = new Dictionary<System.Data.DataRow, System.Data.DataRow>();

                    //Before Row Filter
                    if (!FilterAndSortControl.DataSettingsStarted)
                    {
                        // When DataSettingsStarted is true, for example when no click has reset
                        // it, the node's row filter and the grid filter list are left as they are.
                        FilterAndSortControl.SetRowFilter(e.Node);

                        // RowFilterGrid is reset only on the first selection after a click, and
                        // the flag is cleared so that later selections keep the list.
                        if (FilterAndSortControl._resetRowFilterGrid)
                        {
                            FilterAndSortControl.RowFilterGrid = new List<KeyValue>();
                            FilterAndSortControl._resetRowFilterGrid = false;
                        }
                    }

                    // The rows are built into a separate table and shown in one step, so the grid
                    // never displays a partly filled table.
                    DataTable t = GetTmpTable();
                    ViewGridRows(t, e.Node, BidDataHolder.SelectedElements);

                    // SelectedElements is the same list that ViewGridRows just used to restrict
                    // the rows, so it must be cleared after that call. The restriction therefore
                    // applies to one refresh only; the next selection shows every row of its node.
                    if (BidDataHolder.SelectedElements != null && BidDataHolder.SelectedElements.Count > 0)
                    {
                        BidDataHolder.SelectedElements.Clear();
                    }

                    ShowTmpTable(t);

                    InvokeTreeAfterSelectEventHandler(sender, e);
                }
            }
            catch { }
        }

        public void InvokeTreeAfterSelectEventHandler(object sender, TreeViewEventArgs e)
        {
            if (TreeAfterSelect != null)
                TreeAfterSelect(sender, e);
        }

        /// <summary>
        /// Runs only for a non-null source. Columns are sized, then hidden, then the predefined
        /// parameters are set, and headers are localized last so that they use the list just
        /// assigned.
        /// </summary>
        private void dataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            if (dataGridView.DataSource != null)
            {
                if (SetColumnsAutoWidth)
                    DgvUtils.SetAutoColumnWidths(dataGridView, this.BidDataHolder.HiddenColumns, 25, false);

                HideHiddenColumns();

                try
                {
                    // This is true only in derived controls, which replace the predefined
                    // parameter list on every data source change. The base control keeps its list,
                    // and SetGridMultiLanguage fills it when it is null.
                    if (this.GetType() != typeof(UcBidData))
                        BidDataHolder.BidDataPredefinedParameters = BidDataBidGroupingConstants.GetInfiniBimParameters(BidDataHolder.AddBidGoupingParameters);
                }
                catch { }

                SetGridMultiLanguage();
            }
        }

        /// <summary>
        /// Event je izazvan svaki put kada se desi rezortiranje u grid-u.
        /// Svrha mu je da oboji celije grida nakon sortiranja.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void dataGridView_Sorted(object sender, EventArgs e)
        {
            // Coloring is re-enabled before the call, so a sort recolours the grid even if
            // performColoring had been set false.
            performColoring = true;
            ColorCells();
        }

        /// <summary>
        /// Colours every cell by parameter kind and editability. Rows whose "ParameterInfoList" or
        /// "ZALTEZAElementHid" cell does not hold the expected type are left as they are, and an
        /// exception in one row abandons only that row. This method only ever sets ReadOnly to
        /// true; no branch here makes a cell editable again.
        /// </summary>
        public virtual void ColorCells()
        {
            // An empty grid or a grid with no columns is skipped, and so is every call while
            // performColoring is false.
            if (performColoring && dataGridView.Rows != null && dataGridView.Rows.Count > 0 && dataGridView.Columns != null && dataGridView.Columns.Count > 0)
            {
                //Color cells 
                foreach (DataGridViewRow r in dataGridView.Rows)
                {
                    try
                    {
                        // Both cells are read by name, so a grid without either column throws for
                        // every row and no row is coloured.
                        List<ParameterInfo> parameterInfoList = r.Cells["ParameterInfoList"].Value as List<ParameterInfo>;
                        ElementInfoCS elementInfoHid = r.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                        if (parameterInfoList != null && elementInfoHid != null)
                        {

                            foreach (DataGridViewColumn dgvColumn in dataGridView.Columns)
                            {
                                // Programmatic mode stops the grid's built-in sorting on header
                                // clicks, which are still handled by the DataGridSort handler
                                // wired in the constructor. The mode is set again for each row.
                                dgvColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
                                // Visible non-group columns get the base colour and may then be
                                // overridden. Group columns are handled by the two later branches,
                                // and hidden columns are left untouched.
                                if (!BidDataHolder.HiddenColumns.Any(hC => hC == dgvColumn.Name) && !_groupFields.Any(gF => gF == dgvColumn.Name))
                                {
                                    r.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.Theme9_ControlBrushKey);

                                    // A column that is not one of this element's parameters is
                                    // made read-only. It is coloured Theme7 if it is a bid
                                    // grouping parameter and Theme8 otherwise.
                                    if (!parameterInfoList.Any(pI => pI.Name == dgvColumn.Name))
                                    {
                                        if (GlobalConstantsBid.BidGroupingParameters.Contains(dgvColumn.Name))
                                        {
                                            r.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.Theme7_ControlBrushKey);
                                            r.Cells[dgvColumn.Name].ReadOnly = true;
                                        }
                                        else
                                        {
                                            r.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.Theme8_ControlBrushKey);
                                            r.Cells[dgvColumn.Name].ReadOnly = true;
                                        }
                                    }
                                    else
                                    {
                                        // For an element marked read-only, every cell of its own
                                        // parameters is locked with the Theme7 colour, whatever
                                        // the parameter's own flags.
                                        if (elementInfoHid.ReadOnly)
                                        {
                                            r.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.Theme7_ControlBrushKey);
                                            r.Cells[dgvColumn.Name].ReadOnly = true;
                                        }
                                        else
                                        {
                                            ParameterInfo paramInfo = parameterInfoList.Where(pIQ => pIQ.Name == dgvColumn.Name).FirstOrDefault();
                                            // Checks run in order, and only the first match sets
                                            // the colour: read-only, global caption or
                                            // type-element parameter locks the cell; otherwise
                                            // shared gives Theme10; otherwise a type parameter
                                            // gives Theme11. A shared type parameter therefore
                                            // gets Theme10, not Theme11.
                                            if (paramInfo != null)
                                            {
                                                //If read-only, global caption or element type parameter
                                                if (paramInfo.IsReadOnly || paramInfo.mlCode == "globalCaptionType" || (long)paramInfo.BuiltinParam == (long)BuiltInParameter.ELEM_TYPE_PARAM)
                                                {
                                                    r.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.Theme7_ControlBrushKey);
                                                    r.Cells[dgvColumn.Name].ReadOnly = true;
                                                }
                                                //Else If Shared Paramater
                                                else if (paramInfo.IsShared)
                                                {
                                                    r.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.Theme10_ControlBrushKey);
                                                }
                                                //Else If Type Parameter
                                                else if (!paramInfo.Instance)
                                                {
                                                    r.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.Theme11_ControlBrushKey);
                                                }

                                                // This runs after the colours above and overrides
                                                // them with Theme15 when schedule colouring is on
                                                // and no valid schedulable field has this
                                                // parameter's id. _isChecked is static, so the
                                                // switch is shared by every instance.
                                                if (BidDataHolder.ScheduleColorController != null && SchedulableFieldColorController._isChecked)
                                                    if (BidDataHolder.ScheduleColorController.SchedulableFields != null && !BidDataHolder.ScheduleColorController.SchedulableFields.Any(x => x.ParameterId != ElementId.InvalidElementId && x.ParameterId.IntOrLong() == paramInfo.ParameterId))
                                                        r.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.Theme15_ControlBrushKey);

                                            }

                                        }
                                    }
                                }
                                //ScheduleColorController
                                else if (BidDataHolder.ScheduleColorController != null && SchedulableFieldColorController._isChecked
                                    && BidDataHolder.ScheduleColorController.SchedulableFields != null && _groupFields.Any(gF => gF == dgvColumn.Name))
                                {
                                    // When the predefined list is still null, it is filled with
                                    // the grouping parameter infos, the same list
                                    // SetGridMultiLanguage would create.
                                    if (BidDataHolder.BidDataPredefinedParameters == null)
                                        BidDataHolder.BidDataPredefinedParameters = BidDataBidGroupingConstants.GetBidGroupingParameterInfos(BidDataHolder.AddBidGoupingParameters);

                                    ParameterInfo paramInfo = BidDataHolder.BidDataPredefinedParameters.Where(pIQ => pIQ.Name == dgvColumn.Name).FirstOrDefault();
                                    if (paramInfo != null)
                                    {
                                        // For example, a group column with no matching schedulable
                                        // field gets Theme15. A matching field whose id is in
                                        // ScheduleNoFiltersparameters gets Theme14. Otherwise the
                                        // column gets Theme44, because this branch is entered only
                                        // for group columns. A group column missing from the
                                        // predefined list keeps its current colour.
                                        if (!BidDataHolder.ScheduleColorController.SchedulableFields.Any(x => x.ParameterId != ElementId.InvalidElementId && x.ParameterId.IntOrLong() == paramInfo.ParameterId))
                                        {
                                            r.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.Theme15_ControlBrushKey);
                                        }
                                        else if (GlobalConstantsBid.ScheduleNoFiltersparameters.Contains(paramInfo.ParameterId))
                                        {
                                            r.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.Theme14_ControlBrushKey);
                                        }
                                        else if (_groupFields.Any(gF => gF == dgvColumn.Name))
                                        {
                                            r.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.Theme44_ControlBrushKey);
                                        }
                                    }
                                }
                                else if (_groupFields.Any(gF => gF == dgvColumn.Name))//GridGroupColumns
                                {
                                    // Group columns get Theme44 here when schedule colouring is
                                    // off or no schedulable fields are available.
                                    r.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.Theme44_ControlBrushKey);
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Hides only the listed columns that the grid contains. Names not in the grid are ignored,
        /// and no column is made visible again.
        /// </summary>
        private void HideHiddenColumns()
        {
            if (this.BidDataHolder.HiddenColumns != null && this.BidDataHolder.HiddenColumns.Count > 0)
            {
                foreach (string dgvColumnHeaderName in this.BidDataHolder.HiddenColumns)
                {
                    if (dataGridView.Columns.Contains(dgvColumnHeaderName))
                    {
                        dataGridView.Columns[dgvColumnHeaderName].Visible = false;
                    }
                }
            }
        }

        #endregion

        #region new DataGrid row refresh method

        /// <summary>
        /// Walks depth-first and adds every descendant's rows before the node's own, so selecting a
        /// parent with children A and B lists A's subtree, then B's, then the parent's rows. A
        /// source row listed under several visited nodes is copied once per node.
        /// </summary>
        public virtual void ViewGridRows(DataTable t, TreeNode node, List<ElementInfoCS> viewOnlyElements)
        {
            //Iterating though childs
            foreach (TreeNode child in node.Nodes)
            {
                ViewGridRows(t, child, viewOnlyElements);
            }

            //Adding root item
            if (_treeRows.ContainsKey(node))
            {
                foreach (DataRow row in _treeRows[node])
                {
                    // Deleted and detached source rows are skipped, because their current values
                    // cannot be read. A null or empty viewOnlyElements list keeps every remaining
                    // row.
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        if (CollectionUtils.IsNullOrEmpty(viewOnlyElements) || !CheckIfRowShouldBeOmmited(row, viewOnlyElements))
                        {
                            // Values are copied by the target table's column names, so every
                            // source row must have each of those columns; otherwise the indexer
                            // throws and the whole refresh stops in treeView_AfterSelect.
                            DataRow t1 = t.NewRow();
                            foreach (DataColumn c1 in t.Columns)
                            {
                                t1[c1.ColumnName] = row[c1.ColumnName];
                            }
                            _newOldRows.Add(t1, row);
                            t.Rows.Add(t1);
                        }
                }
            }
        }

        /// <summary>
        /// Returns true, meaning omit the row, when the row's element is not in the list, compared
        /// with List.Contains. A row whose cell is not an ElementInfoCS is looked up as null and is
        /// omitted unless the list holds null.
        /// </summary>
        protected virtual bool CheckIfRowShouldBeOmmited(DataRow row, List<ElementInfoCS> viewOnlyElements)
        {
            try
            {
                if (!viewOnlyElements.Contains(row["ZALTEZAElementHid"] as ElementInfoCS))
                    return true;
            }
            catch { }
            // Any exception, such as a missing element column, keeps the row rather than dropping
            // it.
            return false;
        }

        #endregion

        #region Globalization

        /// <summary>
        /// An empty selected-parameter list is reloaded from the content controller, and a null
        /// predefined list is filled with the grouping parameter infos. Headers are then replaced
        /// with localized strings for each parameter that has an mlCode and a matching grid column.
        /// </summary>
        public virtual void SetGridMultiLanguage()
        {
            if (BidDataHolder.SelectedParameters.Count == 0)
                BidDataHolder.SelectedParameters = FormContentController.LoadSelectedParameters();

            if (BidDataHolder.BidDataPredefinedParameters == null)
                BidDataHolder.BidDataPredefinedParameters = BidDataBidGroupingConstants.GetBidGroupingParameterInfos(BidDataHolder.AddBidGoupingParameters);

            if (BidDataHolder.SelectedParameters != null)
                foreach (ParameterInfo pI in BidDataHolder.SelectedParameters)
                {
                    if (!string.IsNullOrEmpty(pI.mlCode))
                        if (dataGridView.Columns.Contains(pI.Name))
                            dataGridView.Columns[pI.Name].HeaderText = Localization.GetString(pI.mlCode);
                }

            // Predefined parameters are applied after the selected ones, so when both name the
            // same column, the predefined mlCode sets the final header.
            if (BidDataHolder.BidDataPredefinedParameters != null && BidDataHolder.BidDataPredefinedParameters.Count > 0)
            {
                foreach (ParameterInfo pI in BidDataHolder.BidDataPredefinedParameters)
                {
                    if (pI != null)
                        if (!string.IsNullOrEmpty(pI.mlCode))
                            if (dataGridView.Columns.Contains(pI.Name))
                                dataGridView.Columns[pI.Name].HeaderText = Localization.GetString(pI.mlCode);
                }
            }
        }

        #endregion
    }
}
