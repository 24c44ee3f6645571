/*
 * Shows a Revit-derived DataTable as a grouping tree beside a grid and lets the user filter, sort,
 * edit and delete its rows. Init stores the source table and the filter controller, reads the
 * group fields and calls UpdateTree, which records in _treeRows the source rows that hang under
 * each tree node. Selecting a node builds a fresh table of copied rows (GetTmpTable, ViewGridRows)
 * and binds it through ShowTmpTable. _newOldRows maps every displayed copy back to its source row,
 * so cell edits, deletions, grid filters and sorts each rebuild or read that map and must keep it
 * in step with the bound table. InitIntersection is a second setup path that hands tree building
 * and display to pluggable controllers, while CreateTree groups related-element dictionaries by
 * spatial element and category. Model changes run in Revit transactions: deletion starts one only
 * for modeless forms, and assembly creation always starts one.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Common.Interfaces;
using MilaTix.Common.Excecutors.AppDomainBasedStatic;
using MilaTix.ElementExtentions;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.ElementUtils;
using MilaTix.Revit.Extentions.CalculateValue;
using MilaTix.Revit.Extentions.Export;
using MilaTix.Revit.Extentions.Forms;
using Definition = Autodesk.Revit.DB.Definition;
using FormConfgirueFilter = MilaTix.Revit.Extentions.Forms.FormConfgirueFilterModify2;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Utilities;
using MilaTix.Utilities.Extensions;
using MilaTix.Global;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;
using MilaTix.Revit.Extentions.DrawDataTable;
using MilaTix.Revit.Extentions.Utilities.InterferenceCheckInterferenceRun;
using MilaTix.Revit.Extentions.UniformatClasificationReader;
using MilaTix.Revit.Extentions.UniformatClasificationReader.Controls;
using MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using MilaTix.Revit.Extentions.Common;
using MilaTix.Revit.Extentions.Common.Controls.Modify3.Interfaces;
using MilaTix.DataAnalytics.GoogleAnalytics;
using MilaTix.ProgressBar;
using Ac.Mui;
namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Nearly all state sits in public or protected fields, so hosting forms and controllers read
    /// and replace the table, filters, maps and child controls directly instead of going through
    /// methods.
    /// </summary>
    public class BidBrowserModify2 : UserControl
    {
        /// <summary>
        /// InitializeComponent has to run first because every later statement touches the child
        /// controls. Outside design mode the menu texts are localized, the three lookup
        /// dictionaries are created and the action buttons and grid menu stay disabled until an
        /// Init overload has supplied a table and a controller. Any exception is swallowed, so a
        /// failed localization leaves the control usable but partly untranslated.
        /// </summary>
        public BidBrowserModify2()
        {
            InitializeComponent();
            try
            {
                // The Draw Table button is hidden here in every mode; Init later enables it but
                // never makes it visible again, so a host has to show it explicitly.
                if (this.buttonDrawTable != null)
                {
                    this.buttonDrawTable.Visible = false;
                }
                if (!DesignMode)
                {
                    Localization.SetControlsText(this);
                    SetMenuItemsMultiLanguage();
                    // The maps are created only at run time, so code that reaches _treeRows,
                    // _newOldRows or _columnsWidths in the designer finds them null.
                    _treeRows = new Dictionary<TreeNode, List<DataRow>>();
                    _newOldRows = new Dictionary<DataRow, DataRow>();
                    _columnsWidths = new Dictionary<string, int>();
                    // These stay disabled until Init or InitIntersection has set _dataTable and
                    // _controler, so no click handler can run against missing data.
                    buttonConfigureGrouping.Enabled = false;
                    buttonExport2Excel.Enabled = false;
                    buttonDrawTable.Enabled = false;
                    cmGrid.Enabled = false;
                }
            }
            catch
            { }
        }
        #region Localization
        /// <summary>
        /// Each context-menu item gets its text from a localization key that equals the item's
        /// field name.
        /// </summary>
        void SetMenuItemsMultiLanguage()
        {
            menuItemDeleteRows.Text = Localization.GetString("menuItemDeleteRows");
            menuItemChangeValue.Text = Localization.GetString("menuItemChangeValue");
            menuItemSelectColumn.Text = Localization.GetString("menuItemSelectColumn");
            menuItemSort.Text = Localization.GetString("menuItemSort");
            menuItemFilterBySelectedData.Text = Localization.GetString("menuItemFilterBySelectedData");
            menuItemDistinctValues.Text = Localization.GetString("menuItemDistinctValues");
            menuItemRemoveFilter.Text = Localization.GetString("menuItemRemoveFilter");
            menuItemCopyToClipboard.Text = Localization.GetString("menuItemCopyToClipboard");
        }
        #endregion
        /// <summary>
        /// Keyed by element id converted with IntOrLong; filled from the keys of ElementsDictionary
        /// by the long Init overload and by InitIntersection, and the first element seen for an id
        /// is kept.
        /// </summary>
        public Dictionary<long, Element> mainInterferenceCheckElements = new Dictionary<long, Element>();

        #region DataMembers

        #region Controllers
        /// <summary>
        /// When set, ShowTmpTable and GetTmpTable defer to it, and ViewGridRows adds a node's own
        /// rows before those of its children.
        /// </summary>
        public IDislapayDataTable _displayDTController;
        /// <summary>
        /// When set, UpdateTree hands the whole tree build to it and skips both local tree
        /// builders.
        /// </summary>
        public ITreeViewController treeViewController;
        #endregion

        #region Document
        /// <summary>
        /// Passed twice to RefillDataTable by FillMoreElementInfoIfNeeded; it stays null unless one
        /// of the longer Init overloads supplied it.
        /// </summary>
        private List<Document> _allDocuments;
        #endregion Document
        #region Elements
        /// <summary>
        /// Element list that FillMoreElementInfoIfNeeded refills the table from when new field
        /// groups are selected.
        /// </summary>
        public List<ElementInfoCS> _elements;
        #endregion Elements
        #region Parameters
        public List<ParameterInfo> _allParameters;
        public List<ParameterInfo> _selectedParameter;
        /// <summary>
        /// Maps each key element to a list of related elements. A non-empty dictionary switches
        /// UpdateTree from the grouping tree to the space and category tree built by CreateTree.
        /// </summary>
        public Dictionary<Element, List<Element>> ElementsDictionary;
        /// <summary>
        /// Maps an element id to the id of a spatial element; where an entry exists it overrides
        /// the spatial element found from the element itself when the trees are grouped.
        /// </summary>
        public Dictionary<long, long> elementSpaceDictionary;
        #endregion Parameters
        #region Interference Check Interator Method
        public IInterferenceRun InterferenceRunManager;
        public MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable.IInterferenceRun InterferenceRunManagerTable;
        #endregion
        #endregion DataMembers

        #region Parameter data Members
        /// <summary>
        /// After each bind ShowTmpTable lets it set tooltips on the grid; null skips the step.
        /// </summary>
        public ParameterDataManager ParameterData;
        #endregion Parameter data Members

        #region Parameter data Form Problematic
        /// <summary>
        /// The full source table. The grid never binds to it directly; it shows copies of its rows,
        /// linked back through _newOldRows.
        /// </summary>
        public System.Data.DataTable _dataTable;
        /// <summary>
        /// One-shot guard for SetData and a switch for treeView_AfterSelect: while true, node
        /// selection keeps the current RowFilter instead of asking the form for a new one.
        /// treeView_MouseClick and SetUiData reset it.
        /// </summary>
        public bool DataSettingsStarted = false;
        /// <summary>
        /// When true, UpdateTree sorts the source view by the group fields while building the tree,
        /// so sibling nodes appear in sorted order, then clears the sort again.
        /// </summary>
        public bool SortTreeView = false;
        /// <summary>
        /// Plain delegate fields rather than events; buttonConfigureGrouping_Click calls
        /// BeforeConfigure before the dialog and the other two only after OK, with
        /// AfterConfigureQuantity receiving _dataTable as its sender.
        /// </summary>
        public EventHandler BeforeConfigure;
        public EventHandler AfterConfigure;
        public EventHandler AfterConfigureQuantity;
        /// <summary>
        /// Optional hook that may replace the set of elements collected for deletion before they
        /// are removed from the model.
        /// </summary>
        public Func<ElementSet, ElementSet> FilterElementsForDelete;

        /// <summary>
        /// When true, every tree selection ends by selecting all grid rows through SelectAllRows.
        /// </summary>
        public bool SelectAllRowsAfterTreeViewSelectionChanged = false;

        public bool initTransaction4Modless = false;
        #endregion


        public bool UniformatReader = false;
        public List<UniformatEntry> UniformatEntries;
        public List<CCSSEntry> CCSSEntries;
        public TreeSearchText treeSearch;


        /// <summary>
        /// False from the moment the grouping dialog opens, and true only after it closed with OK
        /// and the tree was rebuilt; hosts can read it after the click.
        /// </summary>
        protected bool ConfigureGroupingOK = false;

        #region DocHandlerClass
        /// <summary>
        /// Created by Init and InitIntersection from the UIApplication; supplies the document for
        /// transactions, element lookups and the root node caption.
        /// </summary>
        protected DocumentContainer _docH;
        public DocumentContainer DocH
        {
            get { return _docH; }
            set { _docH = value; }
        }
        #endregion DocHandlerClass

        #region Properties
        /// <summary>
        /// Source of the grouping filter pair; Init, InitIntersection, the grouping dialog and the
        /// group-name helpers all read it through GetFilter.
        /// </summary>
        public BidBrowserControler _controler;
        /// <summary>
        /// Tree node to the source rows attached to it. UpdateTree and CreateTree clear and rebuild
        /// it, AddNewDataRowentryToTreeView extends it, and ViewGridRows reads it to fill the grid.
        /// </summary>
        public Dictionary<TreeNode, List<DataRow>> _treeRows;
        public DataSerializations.ElementFilter _filter;
        public DataSerializations.ElementFilterSelected _filterSelected;
        /// <summary>
        /// Column names used as tree levels, in order; GetTmpTable also puts them first as
        /// read-only columns and ShowTmpTable tints them.
        /// </summary>
        public List<string> _groupFields;
        /// <summary>
        /// Displayed copy row to source row. It is cleared on every tree selection and sort and
        /// rebuilt row by row, and is read when a cell changes (to write back) and when rows are
        /// deleted (to delete the source).
        /// </summary>
        private Dictionary<DataRow, DataRow> _newOldRows;
        public Dictionary<DataRow, DataRow> NewOldRows
        {
            get { return _newOldRows; }
        }
        /// <summary>
        /// Columns copied into the displayed table after the group fields; null means every column
        /// of the source table.
        /// </summary>
        public List<string> _visibleColumns;
        /// <summary>
        /// Only handed on to the display controller; the local display path does not use it.
        /// </summary>
        public Dictionary<string, int> _columnsWidths;

        public ContextMenuStrip GridContextMenu
        {
            get { return cmGrid;}
        }
        public DataGridView DataGridView
        {
            get { return dataGridView; }
        }
        public DataTable DataTable
        {
            get { return _dataTable; }
            set{ _dataTable = value;}
        }
        public List<string> GroupFields
        { get { return _groupFields; } }
        public ElementFilterSelected FilterSelected
        { get { return _filterSelected; } }
        public Button GenericButton
        { get { return btGeneric; } }
        public Button GenericButton1
        { get { return btGeneric1; } }
        public Button ConfigureGroupingButton
        { get { return buttonConfigureGrouping; } }
        public TreeView TreeView
        { get { return treeView; } }
        /// <summary>
        /// When set, replaces the project name as the caption of the root node in the grouping
        /// tree.
        /// </summary>
        public string TreeViewRootName { get; set; }
        #endregion Properties

        #region Additional methods

        /// <summary>
        /// Returns columns of the selected cells
        /// </summary>
        /// <returns></returns>
        public List<DataGridViewColumn> GetSelectedColumns()
        {
            // Each column appears once however many of its cells are selected; cmGrid_Opening uses
            // the count to decide which menu items apply.
            return (from c in dataGridView.SelectedCells.Cast<DataGridViewCell>()
                    select c.OwningColumn).Distinct().ToList();
        }
        #endregion
        #region Sorting

        /// <summary>
        /// Column names of the last sort; CollectUiData snapshots it and SetUiData reapplies it
        /// after the grid is rebuilt.
        /// </summary>
        public List<string> Sort = new List<string>();
        /// <summary>
        /// Ordered field and value pairs for a tree path, root level first. ExpandNodes walks it to
        /// reselect a node, and CheckRowFilter tests rows against it.
        /// </summary>
        public List<KeyValue> RowFilter = new List<KeyValue>();
        /// <summary>
        /// Column and value pairs from the grid filter menus; SetUiData reapplies them after a
        /// rebuild, and a tree click followed by selection clears them.
        /// </summary>
        public List<KeyValue> RowFilterGrid = new List<KeyValue>();

        /// <summary>
        /// Remembered current cell, -1 meaning none; set before an operation that rebinds the grid
        /// and used afterwards to put the current cell back by position.
        /// </summary>
        public int ColumnIndex = -1;
        public int RowIndex = -1;

        /// <summary>
        /// When false, the next local ShowTmpTable call binds nothing, only sets it back to true,
        /// so a caller can suppress exactly one rebind.
        /// </summary>
        public bool RefreshDataNeeded = true;
        public bool isFlat = true;

        /// <summary>
        /// Snapshots of Sort and RowFilter taken by CollectUiData and consumed, then emptied, by
        /// SetUiData.
        /// </summary>
        List<string> _sortTmp = new List<string>();
        public List<KeyValue> _rowFilterTmp = new List<KeyValue>();
        #endregion sorting
        /// <summary>
        /// Column that GetDataRowByUniformatCode compares codes against.
        /// </summary>
        public string Column_Code = UniformatClasificationReader.GlobalParameters.Column_Code;
        /// <summary>
        /// Sentinel spatial key for elements with no spatial element; CreateTree turns it into a
        /// node with the empty caption instead of looking up an element.
        /// </summary>
        private int emptySpatialElementId = -1234567890;

        /// <summary>
        /// One-shot flag: the next treeView_AfterSelect that sets a row filter also empties
        /// RowFilterGrid and clears the flag.
        /// </summary>
        public bool _resetRowFilterGrid;
        /// <summary>
        /// True only while SelectAllRows runs dataGridView.SelectAll, so selection handlers can
        /// tell a bulk selection from a user one.
        /// </summary>
        public bool SelectingAllRows;
        /// <summary>
        /// When set, the Change Value menu item calls it with the grid instead of opening the
        /// built-in value dialog.
        /// </summary>
        public Func<DataGridView, bool> changeValueCustom;

        #region Events
        /// <summary>
        /// Raised by the local ShowTmpTable path after each bind, with the grid as sender.
        /// </summary>
        public event EventHandler DataSourceChanged;
        public event EventHandler TreeAfterSelect;
        public event EventHandler DataUpdate;
        /// <summary>Raised for each source row Delete rows deletes; while it has a subscriber, the rows' elements are deleted from the model too.</summary>
        public event DataRowChangeEventHandler RowDeleted;
        public event EventHandler BeforeSelectColumns;
        public event EventHandler AfterSelectColumns;
        /// <summary>
        /// Raised with the grid's row count boxed as the sender and null event args, after tree
        /// selections and grid filters.
        /// </summary>
        public event EventHandler RowCountChanged;
        public event EventHandler AfterDeletedAllOfSelected;
        public event EventHandler BeforeDelete;
        public event EventHandler AfterDelete;
        /// <summary>
        /// Raised by SetRowFilter when neither the form nor its sort filter controller handles the
        /// row filter; the single list item is the selected tree node.
        /// </summary>
        public event BidBrowserModify2.ListOfObjectsEventHandler SetRowFilterEvent;
        /// <summary>
        /// When subscribed, sorting rebuilds the displayed table through the handler instead of
        /// through the source view's Sort property.
        /// </summary>
        public event BidBrowserModify2.SortDataEventHandler SortDataEvent;

        public delegate void ListOfObjectsEventHandler(object sender, ListOfObjectsEventArgs e);
        public delegate void SortDataEventHandler(object sender, BidBrowserSortDataEventArgs e);
        #endregion Events


        #region methods BidBrowserModify2


        public void setRowCount() { }



        /// <summary>
        /// Core setup that the other overloads end in. It stores the table and controller, opens a
        /// DocumentContainer, reads the grouping fields, builds the tree and enables the buttons.
        /// UpdateTree selects the root node, which fills the grid, so the grid holds data before
        /// the buttons become usable.
        /// </summary>
        public virtual void Init(UIApplication uiApp, System.Data.DataTable dataTable, BidBrowserControler controler)
        {
            _dataTable = dataTable;
            _controler = controler;

            _docH = new DocumentContainer(uiApp, false, true);

            try
            {
                // Inside a try: if the controller fails, _filter and _groupFields keep whatever
                // they held before the call.
                _controler.GetFilter(out _filter, out _filterSelected);
                _groupFields = _filter.DeserializeSelected().Fields;
            }
            catch
            { }

            UpdateTree();

            buttonConfigureGrouping.Enabled = true;
            buttonExport2Excel.Enabled = true;
            buttonDrawTable.Enabled = true;
            cmGrid.Enabled = true;
        }

        /// <summary>
        /// Sets the visible columns before Init so the first GetTmpTable already restricts the grid
        /// to them.
        /// </summary>
        public void Init(UIApplication uiApp, System.Data.DataTable dataTable, List<string> visibleColumns, BidBrowserControler controler)
        {
            _visibleColumns = visibleColumns;
            Init(uiApp, dataTable, controler);
        }

        /// <summary>
        /// Stores the element list and documents that FillMoreElementInfoIfNeeded needs for later
        /// refills, then runs the basic Init.
        /// </summary>
        public void Init(UIApplication uiApp, System.Data.DataTable dataTable, List<string> visibleColumns, BidBrowserControler controler, List<ElementInfoCS> elements, List<Document> allDocuments)
        {
            _allDocuments = allDocuments;
            _elements = elements;
            _visibleColumns = visibleColumns;
            Init(uiApp, dataTable, controler);
        }
        /// <summary>
        /// Extends the element overload with the related-element dictionary, the element to space
        /// map and the interference manager. The dictionary is stored before Init, so UpdateTree
        /// inside Init already builds the space and category tree instead of the grouping tree.
        /// </summary>
        public void Init(UIApplication uiApp, System.Data.DataTable dataTable, List<string> visibleColumns, BidBrowserControler controler, List<ElementInfoCS> elements, Dictionary<Element, List<Element>> elementsDictionary, List<Document> allDocuments, Dictionary<long, long> elementSpaceDictionary, IInterferenceRun InterferenceRunManager)
        {
            _allDocuments = allDocuments;
            _elements = elements;
            ElementsDictionary = elementsDictionary;
            this.elementSpaceDictionary = elementSpaceDictionary;
            this.InterferenceRunManager = InterferenceRunManager;
            if (ElementsDictionary != null && ElementsDictionary.Count > 0)
            {
                if (mainInterferenceCheckElements == null)
                {
                    mainInterferenceCheckElements = new Dictionary<long, Element>();
                }
                foreach (KeyValuePair<Element, List<Element>> sed in ElementsDictionary)
                {
                    try
                    {
                        // Each key sits in its own try, so one element whose id cannot be read
                        // does not stop the remaining keys from being registered.
                        if (sed.Key.Id != null && mainInterferenceCheckElements.ContainsKey(sed.Key.Id.IntOrLong()) == false)
                        {
                            mainInterferenceCheckElements.Add(sed.Key.Id.IntOrLong(), sed.Key);
                        }
                    }
                    catch { }
                }
            }

            _visibleColumns = visibleColumns;
            Init(uiApp, dataTable, controler);
        
        }

        /// <summary>
        /// Exports exactly what the grid shows, the filtered copy table, and does nothing when the
        /// grid has not been bound yet.
        /// </summary>
        public virtual void buttonExport2Excel_Click(object sender, EventArgs e)
        {
            if (dataGridView != null)
            {
                if (dataGridView.DataSource != null)
                {
                    Excel.ExportToExcel(dataGridView);
                }
            }
        }

        public virtual void buttonImportFromExcel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A form that is not modal counts as modeless; only then is a task executor looked up by
        /// name and handed to the table form so its model work can run through it, while a modal
        /// form passes null.
        /// </summary>
        public virtual void buttonDrawTable_Click(object sender, EventArgs e)
        {
            bool modless = false;
            System.Windows.Forms.Form f = FindForm();
            if (f != null)
            {
                if (!f.Modal)
                {
                    modless = true;
                }
            }
            Action<Action> executeAction = null;
            if (modless)
            {
                executeAction = TaskExecutor.GetModellesTaskExecutor("MilaTix.Revit.Extentions.Modeless_Task_Executor");
            }

            // Turned off before the grid is handed to the table form, so no empty new-row line is
            // taken as data.
            dataGridView.AllowUserToAddRows = false;

            new MilaTix.Revit.Extentions.DrawDataTable.TableDataFormatForm(dataGridView, _docH.UiApp, executeAction) { initTransaction4Modless = modless }.ShowDialog();
        }

        #region additional methods for buttons

        /// <summary>
        /// From a modeless form the deletion is queued through the named task executor instead of
        /// running on the click, and if no executor is found the click does nothing. A modal form
        /// runs the deletion directly.
        /// </summary>
        private void miDeleteRows_Click(object sender, EventArgs e)
        {
            if (FindForm().Modal==false)
            {
                Action<Action> executeAction = TaskExecutor.GetModellesTaskExecutor("MilaTix.Revit.Extentions.Modeless_Task_Executor");
                if (executeAction != null)
                {
                    executeAction(() => { miDeleteRows_ClickTask(sender, e); });
                }
            }
            else
            {
                miDeleteRows_ClickTask(sender, e);
            }
        }

        /// <summary>
        /// Acts only on fully selected rows. The order matters: BeforeDelete, then collect
        /// displayed copies and their elements, then for each copy delete its source and the copy,
        /// then remove elements from the model, AfterDeletedAllOfSelected, hide progress, rebuild
        /// the tree and commit. Any exception rolls back the transaction, hides progress and raises
        /// AfterDelete.
        /// </summary>
        private void miDeleteRows_ClickTask(object sender, EventArgs e)
        {
            if (dataGridView.SelectedRows.Count > 0)
            {
                Transaction transactionForDelete = null;
                try
                {
                    System.Windows.Forms.Form f = this.FindForm();
                    // A transaction is opened here only for modeless forms; a modal form runs
                    // without one being started by this method.
                    if (!f.Modal)
                    {
                        transactionForDelete = TransactionUtilities.Start(_docH.Doc, f.Text);
                    }
                    if (BeforeDelete != null)
                    {
                        BeforeDelete(sender, e);
                    }
                    // Holds the displayed copies; their source rows are found later through
                    // _newOldRows.
                    List<DataRow> delete = new List<DataRow>(dataGridView.SelectedRows.Count);
                    ElementSet elementsForDelete = new ElementSet();
                    foreach (DataGridViewRow row in dataGridView.SelectedRows)
                    {
                        delete.Add(((DataRowView)row.DataBoundItem).Row);
                        // Elements are collected only when RowDeleted has a subscriber and the
                        // grid has an ZALTEZAElementHid column. The cell may hold either an Element or
                        // an ElementInfoCS.
                        if (RowDeleted != null && row.DataGridView.Columns.Contains("ZALTEZAElementHid"))
                        {
                            if (row.Cells["ZALTEZAElementHid"].Value is Element)
                            {
                                Element deleteElement = row.Cells["ZALTEZAElementHid"].Value as Element;
                                if (e != null)
                                {
                                    try
                                    {
                                        elementsForDelete.Insert(deleteElement);
                                    }
                                    catch
                                    { }
                                }
                            }
                            if (row.Cells["ZALTEZAElementHid"].Value is ElementInfoCS)
                            {
                                ElementInfoCS deleteElementInEppForm = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                                if (deleteElementInEppForm != null && deleteElementInEppForm.Element != null)
                                {
                                    try
                                    {
                                        elementsForDelete.Insert(deleteElementInEppForm.Element);
                                    }
                                    catch
                                    { }
                                }

                            }
                        }
                    }
                    DataTable dt = (DataTable)dataGridView.DataSource;

                    Progress.Show(Localization.GetString("messageBoxCaptionDeletingElements"), true, false);
                    Progress.ProgressMargue();

                    // Both counters hold the selection size: x feeds the progress message and top
                    // marks the last pass. With three rows the message gets (1, 3), (2, 3), (3, 3)
                    // and AfterDelete fires when i is 2.
                    int top = delete.Count;
                    int x = delete.Count;

                    for (int i = 0; i < delete.Count; i++)
                    {
                        Progress.SetComment(String.Format(Localization.GetString("messageDeletingElement"), (i + 1).ToString(), x));
                        // The indexer throws for a copy missing from the map, which sends control
                        // to the catch and rolls the whole deletion back.
                        DataRow drOld = _newOldRows[delete[i]];
                        _newOldRows.Remove(delete[i]);
                        RowDeleted?.Invoke(this, new DataRowChangeEventArgs(drOld, DataRowAction.Delete));
                        // The source row is deleted so later tree rebuilds, which walk the default
                        // view, and ViewGridRows, which skips deleted and detached rows, both
                        // leave it out.
                        drOld.Delete();
                        delete[i].Delete();
                        if (top - 1 == i)
                        {
                            if (AfterDelete != null)
                            {
                                if (AfterDelete != null)
                                {
                                    AfterDelete(sender, e);
                                }
                            }
                        }
                    }
                    // Model elements are removed only while RowDeleted has a subscriber; otherwise
                    // only the table rows go.
                    if (RowDeleted != null)
                    {
                        if (FilterElementsForDelete != null)
                        {
                            elementsForDelete = FilterElementsForDelete(elementsForDelete);
                        }
                        DeleteElements(elementsForDelete);
                    }

                    if (AfterDeletedAllOfSelected != null)
                    {
                        AfterDeletedAllOfSelected(sender, e);
                    }

                    Progress.Hide();
                    // The tree is rebuilt before commit, so the grid is refilled from the updated
                    // table while the transaction is still open.
                    UpdateTree();
                    if (transactionForDelete != null)
                    {
                        TransactionUtilities.Commit(transactionForDelete);
                    }
                }
                catch (Exception)
                {
                    TransactionUtilities.RollBack(transactionForDelete);
                    Progress.Hide();
                    if (AfterDelete != null)
                    {
                        AfterDelete(sender, e);
                    }
                }
            }
        }

        /// <summary>
        /// The clipboard is emptied even when nothing is selected, so the old content is gone
        /// either way.
        /// </summary>
        private void miCopyToClipboard_Click(object sender, EventArgs e)
        {
            Clipboard.Clear();
            if (dataGridView.SelectedCells.Count > 0)
            {
                Clipboard.SetDataObject(dataGridView.GetClipboardContent());
            }
        }

        /// <summary>
        /// Only the first visible column among the selected cells is used; every cell of that
        /// column is added to the current selection, which is not cleared first.
        /// </summary>
        private void miSelectColumn_Click(object sender, EventArgs e)
        {
            if (BeforeSelectColumns != null)
            {
                BeforeSelectColumns(sender, e);
            }

            DataGridViewColumn column =
                (from cell in dataGridView.SelectedCells.Cast<DataGridViewCell>()
                 where cell.OwningColumn.Visible
                 select cell.OwningColumn).Distinct().FirstOrDefault();
            if (column != null)
            {
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    row.Cells[column.Index].Selected = true;
                }
            }

            if (AfterSelectColumns != null)
            {
                AfterSelectColumns(sender, e);
            }
        }

        /// <summary>
        /// Rebuilds the grid for the current node by re-running the selection handler. The member
        /// hides Control.Refresh rather than overriding it, so a call through a Control reference
        /// reaches the base repaint and not this rebuild.
        /// </summary>
        public void Refresh()
        {
            TreeViewEventArgs tva = new TreeViewEventArgs(treeView.SelectedNode);
            treeView_AfterSelect(treeView, tva);
        }
        /// <summary>
        /// Sets the reset flag so the rerun selection handler empties the grid filter, then reports
        /// the new row count. The menu item, not the tree, is passed as sender.
        /// </summary>
        private void miRemoveFilter_Click(object sender, EventArgs e)
        {
            TreeViewEventArgs tva = new TreeViewEventArgs(treeView.SelectedNode);
            _resetRowFilterGrid = true;
            treeView_AfterSelect(sender, tva);
            if (RowCountChanged != null)
            {
                RowCountChanged(dataGridView.Rows.Count, null);
            }
        }
        #endregion

        #region Group Methods

        /// <summary>
        /// Новая выбранная группа полей
        /// </summary>
        public ElementFieldGroups GetSelectedGrouping()
        {
            // Compares the filter just read from the controller against the _filterSelected
            // snapshot, so only groups added since the snapshot count.
            DataSerializations.ElementFilterSelected fs;
            DataSerializations.ElementFilter f;
            _controler.GetFilter(out f, out fs);
            return GetNewlyAddedGroups(fs.Groups);
        }
        /// <summary>
        /// Все выбранная группа полей
        /// </summary>
        public ElementFieldGroups GetSelectedGroups()
        {
            // Reads the current filter from the controller and converts every selected group name
            // into flags.
            DataSerializations.ElementFilterSelected fs;
            DataSerializations.ElementFilter f;
            _controler.GetFilter(out f, out fs);
            return GetAllGroups(fs.Groups);
        }

        /// <summary>
        /// When field groups were added, refills the source table with just those groups for the
        /// stored elements and documents, then rebuilds the tree. The two parameter dictionaries
        /// and the id set start empty on every call.
        /// </summary>
        public void FillMoreElementInfoIfNeeded(object sender, EventArgs e)
        {
            DataSerializations.ElementFilterSelected fs;
            DataSerializations.ElementFilter f;
            _controler.GetFilter(out f, out fs);
            ElementFieldGroups newly = GetNewlyAddedGroups(fs.Groups);
            if (newly != ElementFieldGroups.None)
            {
                ElementsToDataTable convertor = new ElementsToDataTable(false);
                Dictionary<string, ParameterInfo> typeParametersDictionary = new Dictionary<string, ParameterInfo>();
                HashSet<string> changingParameterIds = new HashSet<string>();
                Dictionary<string, ParameterInfo> oldInstanceParametersDictionary = new Dictionary<string, ParameterInfo>(typeParametersDictionary);
                List<ParameterInfo> allParameters = new List<ParameterInfo>();
                _dataTable = convertor.RefillDataTable(_elements, changingParameterIds, ref typeParametersDictionary, ref oldInstanceParametersDictionary, _allDocuments, true, _dataTable, newly, _allDocuments);
                UpdateTree();
            }
        }
        /// <summary>
        /// Only names missing from _filterSelected.Groups are converted; unknown names add nothing
        /// and matching is case-sensitive. For ["Common", "Costs"] against a snapshot holding
        /// "Common" the result is Costs; an empty or fully known list gives None.
        /// </summary>
        public ElementFieldGroups GetNewlyAddedGroups(List<string> groupList)
        {
            ElementFieldGroups result = ElementFieldGroups.None;
            foreach (string groupName in groupList)
            {
                if (!_filterSelected.Groups.Contains(groupName))
                {
                    if (groupName == "Architectural")
                    {
                        result = result | ElementFieldGroups.Architectural;
                    }
                    if (groupName == "Common")
                    {
                        result = result | ElementFieldGroups.Common;
                    }
                    if (groupName == "Host")
                    {
                        result = result | ElementFieldGroups.Host;
                    }
                    if (groupName == "Mechanical")
                    {
                        result = result | ElementFieldGroups.Mechanical;
                    }
                    if (groupName == "Costs")
                    {
                        result = result | ElementFieldGroups.Costs;
                    }
                    if (groupName == "Assembly")
                    {
                        result = result | ElementFieldGroups.Assembly;
                    }
                }

            }
            return result;
        }
        /// <summary>
        /// Every known name adds its flag and unknown names are ignored. ["Host", "Assembly",
        /// "Other"] gives Host | Assembly; an empty list gives None.
        /// </summary>
        public ElementFieldGroups GetAllGroups(List<string> groupList)
        {
            ElementFieldGroups result = ElementFieldGroups.None;
            foreach (string groupName in groupList)
            {
                if (groupName == "Architectural")
                {
                    result = result | ElementFieldGroups.Architectural;
                }
                if (groupName == "Common")
                {
                    result = result | ElementFieldGroups.Common;
                }
                if (groupName == "Host")
                {
                    result = result | ElementFieldGroups.Host;
                }
                if (groupName == "Mechanical")
                {
                    result = result | ElementFieldGroups.Mechanical;
                }
                if (groupName == "Costs")
                {
                    result = result | ElementFieldGroups.Costs;
                }
                if (groupName == "Assembly")
                {
                    result = result | ElementFieldGroups.Assembly;
                }

            }
            return result;
        }
        #endregion
        #region ConfigureDialogs

        /// <summary>
        /// Opens the grouping dialog on a fresh filter from the controller, titled with the clicked
        /// button's text, so the sender has to be a Button. On OK it snapshots the UI, reloads the
        /// group fields, rebuilds the tree, raises the after hooks and restores the snapshot; on
        /// cancel only BeforeConfigure has run.
        /// </summary>
        protected virtual void buttonConfigureGrouping_Click(object sender, EventArgs e)
        {
            if (BeforeConfigure != null) BeforeConfigure(sender, e);
            
            
            ConfigureGroupingOK = false;

             _controler.GetFilter(out _filter, out _filterSelected);

                FormConfgirueFilterModify2 form = new FormConfgirueFilterModify2(_filter, _filterSelected, ((Button)sender).Text);
                form.ShowDialog();

            if (form.DialogResult == DialogResult.OK)
            {
                
                // The snapshot has to come before UpdateTree: selecting the new root runs the
                // selection handler, which replaces the grid and may clear RowFilter.
                CollectUiData();
                _groupFields = _filter.DeserializeSelected().Fields;
                UpdateTree();
               
                ConfigureGroupingOK = true;

                if (AfterConfigure != null) AfterConfigure(sender, e);
                if (AfterConfigureQuantity != null) AfterConfigureQuantity(_dataTable, e);
                SetUiData();
            }
        }
        #endregion 

        #region Обновлени всего контрола. Обновляет все что есть в контроле.
        /// <summary>
        /// Collects additional information about UI data that will refer to the last values
        /// </summary>
        public void CollectUiData()
        {
            // Copies are taken so that later changes to Sort and RowFilter do not alter the
            // snapshot.
            _sortTmp = StringUtils.Clone(Sort);
            _rowFilterTmp = KeyValue.Clone(RowFilter);
            try
            {
                // With no selected cell the index access throws and both positions fall back to
                // -1.
                ColumnIndex = dataGridView.SelectedCells[0].ColumnIndex;
                RowIndex = dataGridView.SelectedCells[0].RowIndex;
            }
            catch (Exception)
            {
                ColumnIndex = -1;
                RowIndex = -1;
            }
        }
        /// <summary>
        /// Prepares additional UI data that will refer to last selected values
        /// </summary>
        public void SetUiData()
        {
            // Restores in dependency order: tree path first (SetData rebuilds the grid), then the
            // grid filter on top of it, then the sort, then the current cell. Each step is
            // guarded, so one failure does not stop the later ones, and the snapshots are emptied
            // afterwards.
            try
            {
                if (_rowFilterTmp.Count > 0)
                {
                    RowFilter = KeyValue.Clone(_rowFilterTmp);
                    // The guard is lowered so SetData runs; SetData raises it again, so the
                    // selections it triggers keep the restored RowFilter instead of asking the
                    // form for a new one.
                    DataSettingsStarted = false;
                    SetData();
                }
                try
                {
                    if (RowFilterGrid.Count > 0)
                    {
                        // Uses the stored column and value pairs, because the cell objects of the
                        // earlier grid no longer exist after the rebind.
                        FilterByCells(RowFilterGrid);
                    }
                }
                catch
                { }

                if (_sortTmp.Count > 0)
                {
                    Sort = StringUtils.Clone(_sortTmp);
                    SortDataGridView(Sort);
                }

                _sortTmp = new List<string>();
                _rowFilterTmp = new List<KeyValue>();

                if (ColumnIndex >= 0 && RowIndex >= 0)
                {
                    try
                    {
                        // The row is found by position only, so after a regroup or sort the
                        // restored cell may sit on a different record.
                        dataGridView.CurrentCell = dataGridView.Rows[RowIndex].Cells[ColumnIndex];
                    }
                    catch
                    { }
                }
                ColumnIndex = -1;
                RowIndex = -1;
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Fills TreeView with GroupFields structure
        /// </summary>
        public virtual void UpdateTree()
        {
            // Three modes: a tree controller builds everything; an empty related-element
            // dictionary gives the field grouping tree; otherwise the space and category tree is
            // built, but only when the tree is still empty.
            if (treeViewController == null)
            {
                if (ElementsDictionary == null || (ElementsDictionary != null && ElementsDictionary.Count == 0))
                {
                    // _treeRows is cleared together with the nodes so no key keeps pointing at a
                    // node that no longer exists.
                    _treeRows.Clear();
                    treeView.Nodes.Clear();
                    treeView.BeginUpdate();
                    TreeNode projectRootNode = null;
                    // Root caption precedence: TreeViewRootName, then the project name, then a
                    // localized default.
                    if (string.IsNullOrEmpty(TreeViewRootName))
                    {
                        if (_docH != null && _docH.Doc != null && _docH.Doc.ProjectInformation != null && !String.IsNullOrEmpty(_docH.Doc.ProjectInformation.Name))
                        {
                            projectRootNode = treeView.Nodes.Add(_docH.Doc.ProjectInformation.Name);
                        }
                        else
                        {
                            projectRootNode = treeView.Nodes.Add(Localization.GetString("globalCaptionDocument"));
                        }
                    }
                    else
                    {
                        projectRootNode = treeView.Nodes.Add(TreeViewRootName);
                    }

                    if (SortTreeView == true)
                    {
                        try
                        {
                            string sort = DataSetUtilities.GetSortString4DataView(_groupFields);
                            _dataTable.DefaultView.Sort = sort;
                        }
                        catch { }
                    }

                    // Walks the default view, so a set row filter or sort on it applies and rows
                    // already deleted are skipped.
                    var query = _dataTable.DefaultView.Cast<DataRowView>();
                    foreach (DataRowView drv in query)
                    {
                        DataRow dr = drv.Row;
                        TreeNode currentNode = projectRootNode;
                        // For each group field the row follows, or creates, the child whose tag
                        // value equals its own. With fields [Category, Level], a row (Walls, L1)
                        // goes to root > Walls > L1, and a later (Walls, L2) reuses Walls and adds
                        // L2. Fields missing from the table are skipped, so their rows sit one
                        // level higher.
                        foreach (string s in _groupFields)
                        {
                            if (_dataTable.Columns.Contains(s))
                            {
                                object o = dr[s];
                                TreeNode tn = null;
                                foreach (TreeNode n in currentNode.Nodes)
                                {
                                    BidBrowserTreeViewTag t = n.Tag as BidBrowserTreeViewTag;
                                    // Matching is on the raw value through Equals, not on the
                                    // caption text, so all DBNull values share one node but a
                                    // string "1" and a number 1 would not.
                                    if (o.Equals(t.FieldValue))
                                    {
                                        tn = n;
                                        break;
                                    }
                                }
                                if (tn == null)
                                {
                                    // Empty strings and DBNull get the localized empty caption,
                                    // while the tag keeps the real value for later matching.
                                    if (o == null || string.IsNullOrEmpty(o.ToString()))
                                    {
                                        tn = currentNode.Nodes.Add(TranslationUtilities.GetMessageText("globalCaptionEmptyPlus"));
                                    }
                                    else
                                    {
                                        tn = currentNode.Nodes.Add(o.ToString());
                                    }
                                    tn.Tag = new BidBrowserTreeViewTag(s, o, null);
                                }
                                currentNode = tn;
                            }

                        }
                        // Rows are attached only to the deepest node they reach; ancestors collect
                        // them at display time through ViewGridRows recursion.
                        if (!_treeRows.ContainsKey(currentNode))
                        {
                            _treeRows.Add(currentNode, new List<DataRow>());
                        }
                        _treeRows[currentNode].Add(dr);
                    }
                    treeView.EndUpdate();
                    projectRootNode.Expand();
                    // Setting the selection raises treeView_AfterSelect on the new root, which
                    // fills the grid with every row of the tree.
                    treeView.SelectedNode = projectRootNode;

                    if (SortTreeView == true)
                    {
                        // Clears the temporary sort so later views of the source are unsorted
                        // again.
                        _dataTable.DefaultView.Sort = "";
                    }
                }
                else
                {
                    // The space and category tree ignores grouping, so the fields are emptied; the
                    // displayed table then has no read-only group columns and no tinted ones.
                    if (_groupFields != null)
                    {
                        _groupFields.Clear();
                    }


                    //Process Element dependence
                    if (treeView.Nodes.Count == 0)
                    {
                        // Without the switch the tree groups key elements; with it checked the
                        // tree is inverted to group related elements and list the key elements
                        // under them.
                        if (_checkBoxInverseTreeDependence == null)
                        {
                            CreateTreeByDocumentCategoryElementDependence();
                        }
                        else if (this._checkBoxInverseTreeDependence.Checked)
                        {
                            CreateTreeByDocumentCategoryClashElementElement();
                        }
                        else
                        {
                            CreateTreeByDocumentCategoryElementDependence();
                        }
                    }

                    treeView.EndUpdate();

                    // A freshly built tree gets its root selected; an existing selection is only
                    // expanded and the grid is not refilled here.
                    if (treeView.Nodes.Count > 0 && treeView.SelectedNode == null)
                    {
                        treeView.SelectedNode = treeView.Nodes[0];
                    }
                    else if (treeView.SelectedNode != null)
                        treeView.SelectedNode.Expand();
                    if (SortTreeView == true)
                    {
                        _dataTable.DefaultView.Sort = "";
                    }
                }
            }
            else
            {
                treeViewController.UpdateTree(_groupFields);
            }
        }

        /// <summary>
        /// Returns the first row of the default view whose code equals the argument through Equals,
        /// so the stored value must have the same type as the string. A missing column throws
        /// inside the per-row try and ends as null.
        /// </summary>
        public System.Data.DataRow GetDataRowByUniformatCode(string code)
        {
            System.Data.DataRow drResult = null;
            foreach (DataRowView drv in _dataTable.DefaultView)
            {
                System.Data.DataRow dr = drv.Row;
                try
                {
                    if (dr[Column_Code].Equals(code))
                    {
                        return dr;
                    }
                }
                catch
                { }
            }
            return drResult;
        }

        /// <summary>
        /// Nodes tagged with TreeViewNodeCommands go to the hosting form and nothing else happens.
        /// Otherwise the map is emptied, a new empty table is built, the row filter is taken from
        /// the form unless a restore is in progress, the node's rows are copied in and bound, and
        /// the events follow. Any exception is swallowed, which can leave the grid half built.
        /// </summary>
        public virtual void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node.Tag is TreeViewNodeCommands)
                {
                   ITreeViewNodeCommandsProceeder controller = this.FindForm() as ITreeViewNodeCommandsProceeder;
                    if (controller != null)
                    {
                        controller.AfterSelect(ref dataGridView, e.Node);
                    }
                    return;
                }
                // Cleared first because ViewGridRows adds a pair for every copy it makes, so the
                // map holds only copies of the table about to be shown.
                _newOldRows.Clear();
                DataTable t = GetTmpTable();
                if (!DataSettingsStarted)
                {
                    SetRowFilter(e.Node);
                    if (_resetRowFilterGrid)
                    {
                        RowFilterGrid = new List<KeyValue>();
                        _resetRowFilterGrid = false;
                    }
                }
                ViewGridRows(t, e.Node);
                ShowTmpTable(t);
                if (TreeAfterSelect != null)
                {
                    TreeAfterSelect(sender, e);
                }
                if (RowCountChanged != null)
                {
                    RowCountChanged(dataGridView.Rows.Count, null);
                }
                if (SelectAllRowsAfterTreeViewSelectionChanged && dataGridView != null && dataGridView.Rows.Count > 0)
                {
                    SelectAllRows(sender, e);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Removes rows whose Id is in the set from the source table, accepts the change, then
        /// removes the matching rows from the grid. _treeRows is not touched; its removed rows
        /// become detached and ViewGridRows skips them on the next selection.
        /// </summary>
        public void RemoveElementsFromDataTableTreeView(HashSet<long> ElementIdsForRemove)
        {
            if (ElementIdsForRemove != null && ElementIdsForRemove.Count > 0)
            {
                HashSet<DataRow> rowsForRemove = new HashSet<DataRow>();
                // The Id column has to hold boxed Int32 values; the unboxing cast throws for any
                // other type and this loop has no catch.
                foreach (DataRow dr in _dataTable.Rows)
                {
                    if (ElementIdsForRemove.Contains((int)dr["Id"]))
                    {
                        if (!rowsForRemove.Contains(dr))
                        {
                            rowsForRemove.Add(dr);
                        }
                    }
                }

                if (rowsForRemove != null && rowsForRemove.Count > 0)
                {
                    foreach (DataRow drr in rowsForRemove)
                    {
                        _dataTable.Rows.Remove(drr);
                    }
                    _dataTable.AcceptChanges();
                }

                //treeview rows
                try
                {
                    // A copy of the row list is walked because rows are removed from the grid
                    // during the loop.
                    foreach (DataGridViewRow dgvr in dataGridView.Rows.Cast<DataGridViewRow>().ToList())
                    {
                        HashSet<DataGridViewRow> rowsForRemoveTv = new HashSet<DataGridViewRow>();

                        if (ElementIdsForRemove.Contains((int)dgvr.Cells["Id"].Value))
                        {
                            if (!rowsForRemoveTv.Contains(dgvr))
                            {
                                rowsForRemoveTv.Add(dgvr);
                            }
                        }

                        if (rowsForRemoveTv != null && rowsForRemoveTv.Count > 0)
                        {
                            foreach (DataGridViewRow dgRow in rowsForRemoveTv)
                            {
                                dataGridView.Rows.Remove(dgRow);
                            }
                        }
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Adds tree nodes for rows that are not attached yet, reusing the first root or creating
        /// one in an empty tree; existing nodes stay, so it grows the tree without the full rebuild
        /// of UpdateTree. The grid is not refreshed.
        /// </summary>
        public void AddNewDataRowentryToTreeView()
        {
            treeView.BeginUpdate();
            TreeNode projectRootNode = null;
            if (treeView.Nodes == null || (treeView.Nodes != null && treeView.Nodes.Count == 0))
            {
                if (_docH != null && _docH.Doc != null && _docH.Doc.ProjectInformation != null && !String.IsNullOrEmpty(_docH.Doc.ProjectInformation.Name))
                {
                    projectRootNode = treeView.Nodes.Add(_docH.Doc.ProjectInformation.Name);
                }
                else
                {
                    projectRootNode = treeView.Nodes.Add(Localization.GetString("globalCaptionDocument"));
                }
            }
            else
            {
                projectRootNode = treeView.Nodes[0];
            }

            foreach (DataRow dr in _dataTable.Rows)
            {
                TreeNode currentNode = projectRootNode;
                // Follows the same field-by-field path as UpdateTree, so a new row joins the node
                // of any existing row with the same values.
                foreach (string s in _groupFields)
                {
                    if (_dataTable.Columns.Contains(s))
                    {
                        object o = dr[s];
                        TreeNode tn = null;
                        foreach (TreeNode n in currentNode.Nodes)
                        {
                            BidBrowserTreeViewTag t = n.Tag as BidBrowserTreeViewTag;
                            if (o.Equals(t.FieldValue))
                            {
                                tn = n;
                                break;
                            }
                        }
                        if (tn == null)
                        {
                            if (o == null || string.IsNullOrEmpty(o.ToString()))
                            {
                                tn = currentNode.Nodes.Add(TranslationUtilities.GetMessageText("globalCaptionEmptyPlus"));
                            }
                            else
                            {
                                tn = currentNode.Nodes.Add(o.ToString());
                            }
                            tn.Tag = new BidBrowserTreeViewTag(s, o, null);
                        }
                        currentNode = tn;
                    }
                }
                if (!_treeRows.ContainsKey(currentNode))
                {
                    _treeRows.Add(currentNode, new List<DataRow>());
                }
                // The membership check keeps rows that are already attached from being listed
                // twice under the same node.
                if (!_treeRows[currentNode].Contains(dr))
                {
                    _treeRows[currentNode].Add(dr);
                }
            }
            treeView.EndUpdate();
        }
        /// <summary>
        /// Matches the Id of the ElementInfoCS in ZALTEZAElementHid, searching DefaultView only.
        /// Returns null when absent.
        /// </summary>
        public DataRow GetDataRowByElementId(long elementId)
        {
            DataRow drResult = null;
            foreach (DataRowView drv in _dataTable.DefaultView)
            {
                DataRow dr = drv.Row;
                try
                {
                    // Rows whose hidden cell holds something other than ElementInfoCS, such as a
                    // plain Element, give null here and are skipped.
                    ElementInfoCS eis = dr["ZALTEZAElementHid"] as ElementInfoCS;
                    if (eis != null)
                    {
                        if (eis.Id == elementId)
                        {
                            return dr;
                        }
                    }
                    
                }
                catch
                { }
            }
            return drResult;
        }

        /// <summary>
        /// Same scan as GetDataRowByElementId but compares the id of the wrapped Revit Element; a
        /// row with no Element throws inside the try and is skipped.
        /// </summary>
        public DataRow GetDataRowByElementIdEPP(int elementId)
        {
            DataRow drResult = null;
            foreach (DataRowView drv in _dataTable.DefaultView)
            {
                DataRow dr = drv.Row;
                try
                {
                    ElementInfoCS eis = dr["ZALTEZAElementHid"] as ElementInfoCS;
                    if (eis != null)
                    {
                        if (eis.Element.Id.IntOrLong() == elementId)
                        {
                            return dr;
                        }
                    }

                }
                catch
                { }
            }
            return drResult;
        }

        private void miFilterBySelectedData_Click(object sender, EventArgs e)
        {
            // The selected cells go into the shared field, the pairs built from them become
            // RowFilterGrid, and only the rows now on display are filtered, so repeated use
            // narrows further.
            selected = new List<DataGridViewCell>();
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                selected.Add(cell);
            }
            RowFilterGrid = GetDictionary(selected);
            FilterByCells(RowFilterGrid);
            if (RowCountChanged != null)
            {
                RowCountChanged(dataGridView.Rows.Count, null);
            }

        }

        /// <summary>
        /// One pair per cell with the column name and the value text, duplicates kept; a cell whose
        /// Value is null makes ToString throw.
        /// </summary>
        private List<KeyValue> GetDictionary(List<DataGridViewCell> cells)
        {
            List<KeyValue> dict = new List<KeyValue>();
            foreach (DataGridViewCell cell in cells)
            {
                dict.Add(new KeyValue(cell.OwningColumn.Name, cell.Value.ToString()));
            }
            return dict;
        }

        /// <summary>
        /// Keeps a row when, for every column that has a selected cell, the row matches at least
        /// one selected value in that column: OR within a column, AND across columns. With Level =
        /// L1 or L2 and Type = A selected, (L2, A) stays and (L3, A) goes. Comparison uses Equals
        /// on the cell values.
        /// </summary>
        private void FilterByCells(List<DataGridViewCell> cells)
        {
            DataTable temp = GetTmpTable();
            Dictionary<int, bool> cellStatus = new Dictionary<int, bool>(cells.Count);
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                cellStatus.Clear();
                foreach (DataGridViewCell cell in cells)
                {
                    if (!cellStatus.ContainsKey(cell.ColumnIndex))
                        cellStatus.Add(cell.ColumnIndex, false);
                    if (row.Cells[cell.ColumnIndex].Value.Equals(cell.Value))
                    {
                        cellStatus[cell.ColumnIndex] = true;
                    }
                }
                bool show = true;

                foreach (bool s in cellStatus.Values)
                {
                    if (!s)
                    {
                        show = false;
                        break;
                    }
                }

                DataRow dr = ((DataRowView)row.DataBoundItem).Row;
                DataRow drTmp = null;
                // A displayed row that is a copy passes its mapped source on to the new copy; a
                // row without an entry is used as its own source. Rows that are filtered out lose
                // their map entry.
                if (_newOldRows.ContainsKey(dr))
                {
                    drTmp = _newOldRows[dr];
                    _newOldRows.Remove(dr);
                }
                else
                {
                    drTmp = dr;
                }

                if (show)
                {
                    DataRow d = temp.NewRow();
                    foreach (DataColumn dc in temp.Columns)
                    {
                        d[dc.ColumnName] = dr[dc.ColumnName];
                    }
                    temp.Rows.Add(d);
                    _newOldRows.Add(d, drTmp);
                }

            }
            ShowTmpTable(temp);
        }

        /// <summary>
        /// Same OR-within-column, AND-across-columns rule, but values are compared as text, which
        /// lets it reapply a stored filter after the grid was rebuilt. A key that names no grid
        /// column gives a null column and throws to the caller.
        /// </summary>
        public void FilterByCells(List<KeyValue> filterData)
        {
            DataTable temp = GetTmpTable();
            Dictionary<int, bool> cellStatus = new Dictionary<int, bool>(filterData.Count);
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                cellStatus.Clear();
                foreach (KeyValue kont in filterData)
                {
                    DataGridViewColumn f = dataGridView.Columns[kont.Key];
                    if (!cellStatus.ContainsKey(f.Index))
                        cellStatus.Add(f.Index, false);
                    // ToString of DBNull is an empty string, so a stored empty value matches empty
                    // cells.
                    if (row.Cells[f.Index].Value.ToString() == kont.Value)
                    {
                        cellStatus[f.Index] = true;
                    }
                }
                bool show = true;

                foreach (bool s in cellStatus.Values)
                {
                    if (!s)
                    {
                        show = false;
                        break;
                    }
                }

                DataRow dr = ((DataRowView)row.DataBoundItem).Row;
                DataRow drTmp = null;
                if (_newOldRows.ContainsKey(dr))
                {
                    drTmp = _newOldRows[dr];
                    _newOldRows.Remove(dr);
                }
                else
                {
                    drTmp = dr;
                }

                if (show)
                {
                    DataRow d = temp.NewRow();
                    foreach (DataColumn dc in temp.Columns)
                    {
                        d[dc.ColumnName] = dr[dc.ColumnName];
                    }
                    temp.Rows.Add(d);
                    _newOldRows.Add(d, drTmp);
                }

            }
            ShowTmpTable(temp);
        }

        public delegate bool ShowRow<T>(T x);
        /// <summary>
        /// The predicate receives each displayed copy; kept rows are copied into a new table with
        /// their source carried over. The map lookup throws when a displayed row has no entry, and
        /// a null predicate keeps no row, so the grid ends up empty.
        /// </summary>
        public void FilterRows(BidBrowserModify2.ShowRow<object> showRow)
        {
            DataTable temp = GetTmpTable();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                DataRow dr = ((DataRowView)row.DataBoundItem).Row;
                DataRow drTmp = _newOldRows[dr];
                _newOldRows.Remove(dr);
                if (showRow != null)
                    if (showRow(dr))
                    {
                        DataRow d = temp.NewRow();
                        foreach (DataColumn dc in temp.Columns)
                        {
                            try
                            { d[dc.ColumnName] = dr[dc.ColumnName]; }
                            catch
                            { }
                        }
                        temp.Rows.Add(d);
                        _newOldRows.Add(d, drTmp);
                    }

            }
            ShowTmpTable(temp);
        }

        /// <summary>
        /// Shows temporary table in DataGridView
        /// </summary>
        /// <param name="t">DataTable to display</param>
        public virtual void ShowTmpTable(DataTable t)
        {
            // The local path binds through a null DataSource first, so the grid drops its old
            // binding before taking the new table, then adds tooltips, tints the group columns and
            // raises DataSourceChanged. The display controller path hands all of this over,
            // passing the refresh flag along.
            if (_displayDTController == null)
            {
                // The skip consumes the flag, so only one call is suppressed and the column widths
                // are left unchanged for it.
                if (!RefreshDataNeeded)
                {
                    RefreshDataNeeded = true;
                    return;
                }
                dataGridView.DataSource = null;
                System.GC.Collect();
                dataGridView.DataSource = t;


                if (ParameterData != null) ParameterData.SetToolTips(ref dataGridView);

                foreach (string s in _groupFields)
                {
                    if (_dataTable.Columns.Contains(s))
                    {
                        // Group columns get a background color from the shared theme resources so
                        // they stand apart from the editable columns.
                        dataGridView.Columns[s].DefaultCellStyle.BackColor = MilaTix.Wpf.Controls.SharedResourcesExtensions.GetColor((MilaTix.Wpf.Styles.ThemeResourceKey)246);
                    }
                }
                if (DataSourceChanged != null)
                {
                    DataSourceChanged(dataGridView, new EventArgs());
                }
            }
            else
            {
                this._displayDTController.ShowTmpTable(t, RefreshDataNeeded, dataGridView, _groupFields, _dataTable, ParameterData, DataSourceChanged, _columnsWidths);
            }
            // Column widths are recalculated after every bind that was not skipped, on both paths.
            DgvUtils.SetAutoColumnWidths(dataGridView, null, 25, true);
        }

        /// <summary>
        /// Temporary dataTable
        /// </summary>
        /// <returns></returns>
        public virtual DataTable GetTmpTable()
        {
            // Group fields come first as read-only columns, then the visible columns, or all
            // source columns when none are set, each only once. With group [Level] and visible
            // [Type, Level, Mark] the table gets Level (read-only), Type, Mark. Read-only group
            // columns also keep Change Value disabled on them.
            if (_displayDTController == null)
            {
                DataTable t = new DataTable();
                foreach (string f in _groupFields)
                {
                    if (_dataTable.Columns.Contains(f))
                    {
                        if (!t.Columns.Contains(f))
                        {
                            t.Columns.Add(f, _dataTable.Columns[f].DataType).ReadOnly = true;
                        }
                    }
                }
                if (_visibleColumns != null)
                {
                    foreach (string v in _visibleColumns)
                    {
                        if (_dataTable.Columns.Contains(v, true) && !_groupFields.Contains(v) && !t.Columns.Contains(v, true))
                        {
                            t.Columns.Add(v, _dataTable.Columns[v].DataType);
                        }
                    }
                }
                else
                {
                    foreach (DataColumn c in _dataTable.Columns)
                    {
                        if (!_groupFields.Contains(c.ColumnName)&&!t.Columns.Contains(c.ColumnName))
                        {
                            t.Columns.Add(c.ColumnName, c.DataType);
                        }
                    }
                }
                return t;
            }
            else
            {
              return   _displayDTController.GetTmpTable(_dataTable,_groupFields,_visibleColumns);
            }
        }

        public void SelectAllRows(object sender, TreeViewEventArgs e)
        {
            // Repeats the caller's conditions so the method can be called directly; the column
            // selection events wrap the bulk selection so listeners treat it like Select Column.
            if (SelectAllRowsAfterTreeViewSelectionChanged && dataGridView != null && dataGridView.Rows.Count > 0)
            {
                try
                {

                    if (BeforeSelectColumns != null)
                    {
                        BeforeSelectColumns(sender, e);
                    }
                    SelectingAllRows = true;
                    dataGridView.SelectAll();
                    SelectingAllRows = false;
                    if (AfterSelectColumns != null)
                    {
                        AfterSelectColumns(sender, e);
                    }

                }
                catch
                { }
            }

        }
        /// <summary>
        /// Adds the rows of the node and of its child nodes to the temporary table
        /// </summary>
        /// <param name="t">Temporary DataTable</param>
        /// <param name="node">Current selected node</param>
        public virtual void ViewGridRows(System.Data.DataTable t, TreeNode node)
        {
            // Collects the rows of a node and all its descendants into the table. By default
            // children come first, then the node's own rows; with a display controller the node's
            // rows come first. For root R with row r0 and child A with row a1 that gives a1, r0 or
            // r0, a1. A row attached to several nodes is copied once per node.
            bool loadParentFirst = true;
            try
            {
                if (_displayDTController != null)
                {
                    loadParentFirst = false;
                }
            }
            catch
            { }
            if (loadParentFirst)
            {
                foreach (TreeNode n in node.Nodes)
                {
                    ViewGridRows(t, n);
                }
                if (_treeRows.ContainsKey(node))
                {
                    foreach (DataRow dr in _treeRows[node])
                    {
                        // Rows deleted or removed from the source since the tree was built are
                        // left out.
                        if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                        {
                            DataRow d = t.NewRow();
                            foreach (DataColumn dc in t.Columns)
                            {
                                d[dc.ColumnName] = dr[dc.ColumnName];
                            }
                            // Every copy is registered so edits and deletions in the grid can
                            // reach the source row.
                            _newOldRows.Add(d, dr);
                            t.Rows.Add(d);
                        }
                    }
                }
            }
            else
            {
                if (_treeRows.ContainsKey(node))
                {
                    foreach (DataRow dr in _treeRows[node])
                    {
                        if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                        {
                            DataRow d = t.NewRow();
                            foreach (DataColumn dc in t.Columns)
                            {
                                d[dc.ColumnName] = dr[dc.ColumnName];
                            }
                            _newOldRows.Add(d, dr);
                            t.Rows.Add(d);
                        }
                    }
                }

                foreach (TreeNode n in node.Nodes)
                {
                    ViewGridRows(t, n);
                }
            }
        }


        #region FilterBySelectedData
        List<DataGridViewCell> selected;

        /// <summary>
        /// Builds a table with one column per selected visible column, in grid order, each filled
        /// independently with the sorted distinct non-empty values of visible rows; rows are shared
        /// by index, so shorter columns leave blanks. With Level values L1, L2, L2 and Type value A
        /// the rows are (L1, A) and (L2, blank). On OK the picked values filter the grid.
        /// </summary>
        private void miDistinctValues_Click(object sender, EventArgs e)
        {
            IEnumerable<DataGridViewColumn> selectedColumns =
                (from cell in this.dataGridView.SelectedCells.Cast<DataGridViewCell>()
                 where cell.OwningColumn.Visible
                 select cell.OwningColumn).Distinct();

            DataTable distinctValues = new System.Data.DataTable();

            Dictionary<string, string> columnValues = new Dictionary<string, string>();
            foreach (DataGridViewColumn column in this.dataGridView.Columns)
            {
                if (selectedColumns.Contains(column)
                    && !distinctValues.Columns.Contains(column.Name, true))
                {
                    distinctValues.Columns.Add(column.Name, column.ValueType);
                    columnValues.Add(column.Name, column.HeaderText);
                }
            }


            foreach (DataGridViewColumn column in selectedColumns)
            {
                // DBNull cells are left out, and sorting happens before Distinct, so each column
                // lists its values in ascending order.
                IEnumerable<object> cellValues = (from row in this.dataGridView.Rows.Cast<DataGridViewRow>()
                                                  where row.Visible && row.Cells[column.Index].Value != DBNull.Value
                                                  orderby row.Cells[column.Index].Value
                                                  select row.Cells[column.Index].Value).Distinct();
                int index = 0;
                foreach (object item in cellValues)
                {
                    DataRow row;
                    if (index < distinctValues.Rows.Count)
                        row = distinctValues.Rows[index];
                    else
                    {
                        row = distinctValues.NewRow();
                        distinctValues.Rows.Add(row);
                    }
                    row[column.Name] = item;
                    ++index;
                }
            }

            DistinctValuesForm dvf = new DistinctValuesForm(distinctValues, columnValues);
            // Each column is given 120 pixels, used only between 300 and the control width: four
            // columns give 480 if the control is wider; two columns give 240, which is not above
            // 300, so the dialog keeps its own width.
            double tableWidth = distinctValues.Columns.Count * 120;
            if (tableWidth < this.Width && tableWidth > 300)
            {
                dvf.Width = (int)tableWidth;
            }
            dvf.ShowDialog();
            if (dvf.DialogResult == DialogResult.OK)
            {
                List<DataGridViewCell> selected = new List<DataGridViewCell>();
                foreach (DataGridViewCell cell in dvf.SelectedCells)
                {
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        // Each picked value is turned into the first grid cell holding it, so the
                        // cell overload of FilterByCells can compare real cells.
                        if (cell.Value.Equals(row.Cells[cell.OwningColumn.Name].Value))
                        {
                            selected.Add(row.Cells[cell.OwningColumn.Name]);
                            break;
                        }
                    }
                }
                RowFilterGrid = GetDictionary(selected);
                FilterByCells(selected);
            }

            if (RowCountChanged != null)
            {
                RowCountChanged(dataGridView.Rows.Count, null);
            }
        }
        #endregion

        #endregion 

        #region

        /// <summary>
        /// Resolves problems of incorrect editing of data in DataGridView
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        { }

        /// <summary>
        /// Updates DataRows passed to DataGridView for changed DataRows
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Writes every column of the edited copy back to its source row, so the source follows
            // grid edits. Only copies present in the map are written; a column missing from the
            // source or refusing the value is skipped by its own try, and header events with row
            // index -1 are ignored.
            if (e.RowIndex >= 0)
            {
                DataRow dr = ((DataRowView)dataGridView.Rows[e.RowIndex].DataBoundItem).Row;
                if (_newOldRows.ContainsKey(dr))
                {
                    DataRow drTmp = _newOldRows[dr];
                    foreach (DataColumn dc in dr.Table.Columns)
                    {
                        try
                        {
                            drTmp[dc.ColumnName] = dr[dc.ColumnName];
                        }
                        catch
                        { }
                    }
                }
            }
        }
        #endregion

        #region Context Menu Before opening

        /// <summary>
        /// Change Value and Select Column start disabled and are enabled only when the selected
        /// cells lie in exactly one column; Change Value also needs that column writable and no
        /// selected cell read-only. Cells in two columns leave both disabled.
        /// </summary>
        private void cmGrid_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            List<DataGridViewColumn> columns = GetSelectedColumns();
            menuItemChangeValue.Enabled = false;
            menuItemSelectColumn.Enabled = false;
            if (columns.Count == 1)
            {
                menuItemSelectColumn.Enabled = true;
                if (!columns[0].ReadOnly)
                {
                    menuItemChangeValue.Enabled = true;
                }
            }
            if (menuItemDeleteRows != null && menuItemDeleteRows.Visible)
            {
                // The helper decides from the grid and the application whether the delete item is
                // enabled.
                ElementInfoControler.EnableElementDeleteMenu(ref this.menuItemDeleteRows, this.dataGridView, _docH.UiApp);
            }

            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                if (cell.ReadOnly)
                {
                    menuItemChangeValue.Enabled = false;
                    break;
                }
            }
        }
        #endregion 

        #region additional methods
        /// <summary>
        /// Opens the value dialog on the first selected cell and writes the result into every
        /// writable selected cell; each write fires CellValueChanged, which copies it to the source
        /// row. A custom handler replaces the whole dialog path. The analytics event is sent on
        /// every click, cancel included.
        /// </summary>
        public virtual void miChangeValue_Click(object sender, EventArgs e)
        {
            if (this.changeValueCustom == null)
            {
                if (dataGridView.SelectedCells.Count > 0)
                {
                    FormGetValue form = new FormGetValue(Localization.GetString("menuItemChangeValue"), dataGridView.SelectedCells[0]);
                    form.ShowDialog();
                    if (form.DialogResult == DialogResult.OK)
                    {
                        string sort = "";
                        List<Tuple<DataRow, string>> selectedPrior = new List<Tuple<DataRow, string>>();
                        // When the grid is sorted by the edited column, the sort is lifted first
                        // so rows do not move while the loop writes, and put back afterwards.
                        IfColumnSortedBeforeChange(dataGridView, out sort, out selectedPrior);
                        foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                        {
                            if (!cell.ReadOnly)
                            {
                                cell.Value = form.ReturnValue;
                            }
                        }
                        IfColumnSortedAfterChange(dataGridView, sort, selectedPrior);
                        buttonExport2Excel.Focus();
                    }
                }
            }
            else
            {
                changeValueCustom(dataGridView);
            }
            Ga4Helper.SendSuccessEventToGa("ModifyFamiliesFormChangeValueClick", "None"); 
        }

        private void ChangeFamilyTypeEPP()
        {
        }

        /// <summary>
        /// Does nothing without a document or with an empty or null set. Exceptions are swallowed,
        /// so a failed model deletion still lets the calling delete commit its table changes.
        /// </summary>
        private void DeleteElements(ElementSet elementSetForDelete)
        {
            try
            {
                if (elementSetForDelete != null && elementSetForDelete.Size > 0 && _docH != null)
                {

                    DocumentUtils.DeleteElement(_docH.Doc, elementSetForDelete);

                }
            }
            catch
            { }
        }

        #endregion 
        #region Events
        /// <summary>
        /// When the grid is shorter than the tree, the difference becomes the bottom margin of the
        /// grouping button so both sides line up: tree 330 and grid 300 give a margin of 30.
        /// </summary>
        private void BidBrowser_Load(object sender, EventArgs e)
        {
            try
            {
                if (dataGridView.Height != treeView.Height)
                {
                    if (dataGridView.Height < treeView.Height)
                    {
                        buttonConfigureGrouping.Margin = new System.Windows.Forms.Padding(buttonConfigureGrouping.Margin.Left, buttonConfigureGrouping.Margin.Top, buttonConfigureGrouping.Margin.Right, treeView.Height - dataGridView.Height);
                    }
                }
                
            }
            catch
            { }
        }

        private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {

        }
        #endregion 

        #region Async Delegates
        #region Sort Methods
        /// <summary>
        /// Sets DataTable with newly reqested data for current column
        /// </summary>
        /// <param name="dataTable"></param>
        public void SetDataTable(DataTable dataTable)
        {
            _dataTable = dataTable;
        }
        /// <summary>
        /// Opens the sort dialog on a filter built from the grid columns and remembers the current
        /// cell first. On OK the chosen fields sort the displayed rows and the cell is restored by
        /// position. Both positions are reset in every case.
        /// </summary>
        private void miSort_Click(object sender, EventArgs e)
        {
            BidBrowserSortControler c = new BidBrowserSortControler(dataGridView);
            DataSerializations.ElementFilter f = null;
            ElementFilterSelected fs = null;
            c.GetFilter(out f, out fs);

            try
            {
                ColumnIndex = dataGridView.SelectedCells[0].ColumnIndex;
                RowIndex = dataGridView.SelectedCells[0].RowIndex;
            }
            catch
            {
                ColumnIndex = -1;
                RowIndex = -1;
            }

            FormConfgirueFilter form = new FormConfgirueFilter(f, fs, Localization.GetString("message052"));
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                try
                {
                    List<string> list = f.DeserializeSelected().Fields;
                    SortDataGridView(list);
                    if (ColumnIndex >= 0 && RowIndex >= 0)
                    {
                        try
                        {
                            dataGridView.CurrentCell = dataGridView.Rows[RowIndex].Cells[ColumnIndex];
                        }
                        catch
                        { }
                    }
                }
                catch (Exception)
                {
                }
            }
            ColumnIndex = -1;
            RowIndex = -1;
        }

        /// <summary>
        /// Without a SortDataEvent handler, the bound table's default view is sorted and copied row
        /// by row into a new table, in the new order, which is then bound. Sort only changes on
        /// this path. Any exception empties Sort and leaves the grid as it was.
        /// </summary>
        public void SortDataGridView(List<string> fields)
        {
            try
            {
                System.Data.DataTable table = dataGridView.DataSource as System.Data.DataTable;
                // The old map is copied before clearing because the bound rows are themselves
                // copies whose sources live only in it.
                Dictionary<DataRow, DataRow> previousRows = new Dictionary<DataRow, DataRow>(_newOldRows);
                _newOldRows.Clear();
                if (table != null)
                {
                    DataTable temporary = GetTmpTable();

                    DataRow drt;
                    if (SortDataEvent == null)
                    {

                        DataView view = table.DefaultView;
                        view.Sort = DataSetUtilities.GetSortString4DataView(fields);
                        Sort = fields;
                       
                        foreach (DataRowView dvr in view)
                        {
                            drt = temporary.NewRow();
                            foreach (DataColumn dc in table.Columns)
                            {
                                if (temporary.Columns.Contains(dc.ColumnName))
                                {
                                    drt[dc.ColumnName] = dvr[dc.ColumnName];
                                }
                            }
                            temporary.Rows.Add(drt);
                            // Sources are carried through: if copy c1 mapped to source s1, the new
                            // copy made from c1 maps to s1 too, so later edits still reach the
                            // source table.
                            _newOldRows.Add(drt, previousRows.TryGetValue(dvr.Row, out var source) ? source : dvr.Row);
                        }
                    }
                    else
                    {
                        // The handler gets the bound table, the empty table, the fields and the
                        // emptied map, and has to fill both itself; this path does not pass the
                        // previous mapping.
                        BidBrowserSortDataEventArgs args = new BidBrowserSortDataEventArgs(table, temporary, fields, _newOldRows);
                        this.SortDataEvent(this, args);
                      
                    }

                    ShowTmpTable(temporary);
                }
            }
            catch (Exception)
            {
                Sort = new List<string>();
            }
        }
        #endregion sortmethods
        #region Tree Methods


        /// <summary>
        /// Selects nodes according to pairs of RowFilter like folders structure: A to B
        /// or if not full path provided, selects first root node
        /// </summary>
        public void SetData()
        {
            // Runs once until the guard is lowered again, and only on a tree with a single root.
            // When the RowFilter path cannot be followed to the end, the filter is cleared and the
            // root is selected instead.
            if (DataSettingsStarted) return;
            DataSettingsStarted = true;
            if (treeView.Nodes == null) return;
            if (treeView.Nodes.Count != 1) return;
            bool allNodesFound = false;
            int index = 0;
            ExpandNodes(treeView.Nodes[0], ref index, ref allNodesFound);
            if (!allNodesFound)//select first root node (remove selection)
            {
                try
                {
                    RowFilter = new List<KeyValue>();
                    treeView.SelectedNode = treeView.Nodes[0];
                    treeView.Focus();
                }
                catch
                { }
            }

        }
        /// <summary>
        /// Descends one RowFilter pair per level, matching node text against the pair's value only;
        /// the key is not compared. With [(Category, Walls), (Level, L1)] it expands Walls, then
        /// L1, and selects L1 once the index reaches 2. If L1 is missing under Walls the inner call
        /// clears the found flag, so SetData falls back to the root.
        /// </summary>
        private void ExpandNodes(TreeNode node, ref int index, ref bool allNodesFound)
        {

            if (RowFilter.Count <= index)//all nodes found
            {
                treeView.SelectedNode = node;
                treeView.Focus();
                return;
            }
            bool nodeFound = false;
            foreach (TreeNode n in node.Nodes)
            {
                // And binds tighter than or: a node also matches when it shows the empty caption
                // and the filter value is empty.
                if (n.Text == RowFilter[index].Value.ToString() || n.Text == TranslationUtilities.GetMessageText("globalCaptionEmptyPlus") && string.IsNullOrEmpty(RowFilter[index].Value.ToString()))
                {
                    n.Expand();
                    index += 1;
                    allNodesFound = true;
                    nodeFound = true;
                    ExpandNodes(n, ref index, ref allNodesFound);
                    break;
                }
            }
            if (!(nodeFound && allNodesFound))//node not found
            {
                allNodesFound = false;
            }

        }


        /// <summary>
        /// Whoever is asked first fills the row filter: a form implementing IBidBrowserForm, else
        /// the form's sort filter controller, else SetRowFilterEvent. With none of them RowFilter
        /// is emptied, so the grid filter is what remains.
        /// </summary>
        private void SetRowFilter(TreeNode node)
        {
            System.Windows.Forms.Form f = this.FindForm();
            IBidBrowserForm bidBrowserForm = f as IBidBrowserForm;
            if (bidBrowserForm != null)
            {
                bidBrowserForm.SetRowFilter(node);
            }
            else
            {
                IBidBrowserSortFilter2 sortFilterController = f as IBidBrowserSortFilter2;
                if (sortFilterController != null && sortFilterController.SortFilterController != null)
                {
                    sortFilterController.SortFilterController.SetRowFilter(this, node);
                }
                else
                {
                    if (SetRowFilterEvent != null)
                    {
                        ListOfObjectsEventArgs args = new ListOfObjectsEventArgs(new List<object>() { node });
                        SetRowFilterEvent(this, args);
                    }
                    else
                    {
                        RowFilter.Clear();
                    }
                }

            }
        }
        /// <summary>
        /// Recursive method for obtaining tree RowFilter structure
        /// </summary>
        /// <param name="node"></param>
        /// <param name="fields"></param>
        private void SetRowFilter(TreeNode node, ref List<BidBrowserTreeViewTag> fields)
        {
            if (node.Parent != null)
            {
                fields.Add(node.Tag as BidBrowserTreeViewTag);
                SetRowFilter(node.Parent, ref fields);
            }
        }

        #endregion Tree Methods

        #region

        /// <summary>
        /// Set by the grid's Sorted event and consumed by the next column header click, so that
        /// handler acts only after a built-in sort.
        /// </summary>
        bool sorted = false;
        private void dataGridView_Sorted(object sender, EventArgs e)
        {
            sorted = true;
            try
            {
                ColumnIndex = dataGridView.SelectedCells[0].ColumnIndex;
                RowIndex = dataGridView.SelectedCells[0].RowIndex;
            }
            catch (Exception)
            {
                ColumnIndex = -1;
                RowIndex = -1;
            }
        }

        /// <summary>
        /// Records the clicked column as the only sort field. With a SortDataEvent handler the
        /// displayed table is rebuilt through it and its Temporary table bound; without one, the
        /// grid's own sort stands and the map stays valid because the bound rows do not change. The
        /// cell remembered at Sorted is then restored.
        /// </summary>
        private void dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (sorted)
            {
                Sort = new List<string>();
                try
                {
                    Sort.Add(dataGridView.Columns[e.ColumnIndex].Name);
                    if (this.SortDataEvent != null)
                    {
                        System.Data.DataTable table = dataGridView.DataSource as System.Data.DataTable;
                        _newOldRows.Clear();

                        if (table != null)
                        {
                            DataTable temporary = GetTmpTable();
                            BidBrowserSortDataEventArgs args = new BidBrowserSortDataEventArgs(table, temporary, Sort, _newOldRows);
                            this.SortDataEvent(this, args);
                            ShowTmpTable(args.Temporary);
                        }
                    }
                    SetCurrentCell();
                }
                catch (Exception)
                {
                }
                ColumnIndex = -1;
                RowIndex = -1;
                System.GC.Collect();
                sorted = false;
            }

        }

        /// <summary>
        /// Positions are reset in finally only when both were valid, so a failed restore does not
        /// leave stale indexes behind.
        /// </summary>
        private void SetCurrentCell()
        {
            if (ColumnIndex >= 0 && RowIndex >= 0)
            {
                try
                {
                    dataGridView.CurrentCell = dataGridView.Rows[RowIndex].Cells[ColumnIndex];
                }
                catch
                { }
                finally
                {
                    RowIndex = -1;
                    ColumnIndex = -1;
                }
            }
        }

        /// <summary>
        /// Lowers the restore guard and asks for the grid filter to be reset, so the next selection
        /// handler takes a fresh row filter from the form and drops RowFilterGrid.
        /// </summary>
        private void treeView_MouseClick(object sender, MouseEventArgs e)
        {
            
            DataSettingsStarted = false;
            _resetRowFilterGrid = true;
        }
        #endregion Custom

        #region

        /// <summary>
        /// The item is hidden by default. When the selection is one row, one cell or several cells
        /// on one row, the elements of every grid row are used; otherwise those of the selected
        /// rows plus the rows of other selected cells. Three cells on row 5 give all rows; cells on
        /// rows 2 and 4 give just those two.
        /// </summary>
        public void menuItemCreateAssembly_Click(object sender, EventArgs e)
        {
            string nameTemplate = "";
            if (dataGridView.SelectedRows.Count == 1 || dataGridView.SelectedCells.Count == 1 || IsSelectedCellsOnSameRow(dataGridView.SelectedCells))
            {
                List<ElementInfoCS> elementsForAssemblies = new List<ElementInfoCS>();

                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    elementsForAssemblies.Add(row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS);
                }

                GroupByHostIdAndCreateAssemblystFromElementInfo(elementsForAssemblies, nameTemplate);
            }
            else if (dataGridView.SelectedRows.Count > 1 || !IsSelectedCellsOnSameRow(dataGridView.SelectedCells))
            {
                List<ElementInfoCS> elementsForAssemblies = new List<ElementInfoCS>();
                List<int> rowIndicies = new List<int>();
                foreach (DataGridViewRow row in dataGridView.SelectedRows)
                {
                    elementsForAssemblies.Add(row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS);
                    rowIndicies.Add(row.Index);
                }

                foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                {
                    if (!rowIndicies.Contains(cell.RowIndex))
                    {
                        elementsForAssemblies.Add(cell.OwningRow.Cells["ZALTEZAElementHid"].Value as ElementInfoCS);
                    }
                }
                GroupByHostIdAndCreateAssemblystFromElementInfo(elementsForAssemblies, nameTemplate);

            }

        }

        /// <summary>
        /// True as soon as all cells share one row index, which includes an empty selection and a
        /// single cell.
        /// </summary>
        private bool IsSelectedCellsOnSameRow(DataGridViewSelectedCellCollection dataGridViewSelectedCellCollection)
        {
            int rowIndex = -1;
            foreach (DataGridViewCell cell in dataGridViewSelectedCellCollection)
            {
                if (rowIndex != -1)
                {
                    if (cell.RowIndex != rowIndex)
                    {
                        return false;
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    rowIndex = cell.RowIndex;
                }
            }
            return true;
        }

        /// <summary>
        /// Groups the elements by host id, asks the user once for a host parameter, then creates
        /// one assembly per host group in a first transaction and renames the assembly types in a
        /// second. Cancelling the parameter choice ends the method before any transaction starts.
        /// </summary>
        private void GroupByHostIdAndCreateAssemblystFromElementInfo(List<ElementInfoCS> elementsForAssemblies, string nameTemplate)
        {
            AssemblyCreationController acController = new AssemblyCreationController();

            // Groups are ordered by the host id string, so "10" sorts before "9".
            var sublists = from row in elementsForAssemblies
                           select new { row, fs = row }
                               into a
                               group a.fs by a.fs.HostID into g
                               orderby g.Key
                               select g;

            int i = 1;
            Definition hostIDPar = FindHostElementsParameters(elementsForAssemblies);
            if (hostIDPar == null)
            {
                return;
            }

            int count = 0;

            Dictionary<AssemblyInstance, string> validAssemblyTypeNames = new Dictionary<AssemblyInstance, string>();
            // The failure preprocessor and clear-after-rollback setting apply to every assembly
            // created in this transaction.
            Transaction at = new Transaction(_docH.Doc);
            at.SetName("Create Assembly Instance");
            FailureHandlingOptions failureHandlingOptions = at.GetFailureHandlingOptions();
            failureHandlingOptions.SetFailuresPreprocessor(new NewAssemblyCreatedMessageSwallower());
            failureHandlingOptions.SetClearAfterRollback(true);
            at.SetFailureHandlingOptions(failureHandlingOptions);
            at.Start();
            try
            {
            foreach (var subList in sublists)
            {
                ElementId eId4Category = null;

                List<ElementId> elementIds = new List<ElementId>();
                int iHostId = -1;
                // A host id that is not a number gives a group with no host element, no category
                // and an empty assembly name; only its member ids are passed on.
                bool p = int.TryParse(subList.Key, out iHostId);
                string assemblyName = "";
                if (p)
                {
                    ElementId elemId = ElementIdWrapper.Create(iHostId);
                    Element e = CollectorUtils.GetElement(_docH.Doc, elemId);

                    #region
                    if (hostIDPar != null)
                    {
                        // The assembly name is the host's value of the chosen parameter. If the
                        // host has no such parameter, the exception reaches the catch below, which
                        // rolls back every assembly and rethrows.
                        Parameter p1 = ParameterUtilsAc.GetParameter(e, hostIDPar);

                        switch (p1.StorageType)
                        {
                            case StorageType.Double:
                                assemblyName = MilaTix.Revit.UnitUtilities.MyUnit.CovertFromApiWithRounding(p1, false).ToString();
                                break;
                            case StorageType.String:
                                assemblyName = p1.AsString();
                                break;
                            case StorageType.Integer:
                                // Yes/No parameters are stored as integers; any positive value
                                // gives "true", so 1 becomes "true" and 0 "false".
                                if (p1.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                                {
                                    assemblyName = p1.AsInteger() > 0 ? "true" : "false";
                                }
                                else
                                {
                                    assemblyName = p1.AsInteger().ToString();
                                }
                                break;
                            case StorageType.ElementId:
                                ElementId eid = p1.AsElementId();
                                // An element reference gives the name of the referenced element; a
                                // negative id gives an empty name.
                                if (eid != null && eid.IntOrLong() >= 0)
                                {
                                    assemblyName = CollectorUtils.GetElement(_docH.Doc, eid).Name;
                                }
                                else
                                {
                                    assemblyName = "";
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    #endregion

                    if (e != null && e.Category != null)
                    {
                        eId4Category = e.Category.Id;
                    }
                    // A host id that parses to -1 skips the whole group, members included, because
                    // continue ends this pass of the outer loop.
                    if (elemId == null || elemId.IntOrLong() == -1)
                    {
                        continue;
                    }
                    elementIds.Add(elemId);
                }
                // Member ids come from ElementInfoCS.Id; one that cannot be read, or equals -1, is
                // left out.
                foreach (ElementInfoCS row in subList)
                {
                    long iId = -1;
                    try
                    {
                        iId = row.Id;
                    }
                    catch
                    { continue; }
                    ElementId elemId = ElementIdWrapper.Create(iId);

                    if (elemId != null && elemId.IntOrLong() != -1)
                    {
                        elementIds.Add(elemId);
                    }

                }
                // The controller receives the running index and the name dictionary by reference
                // and records each created instance with its wanted type name for the rename pass.
                if (acController.CreateAssembly(elementIds, eId4Category, _docH.Doc, assemblyName, ref i, ref validAssemblyTypeNames))
                {
                    count++;
                }
            }
            // Reached only when every group went through; otherwise the catch rolls back, disposes
            // the transaction and rethrows, so the rename pass never runs.
            at.Commit();
            }
            catch
            {
                if (at.HasStarted())
                    at.RollBack();
                at.Dispose();
                throw;
            }


            // The same transaction object, with its failure options, is started again for the
            // rename pass.
            at.Start();

            int count2 = 1;
            foreach (KeyValuePair<AssemblyInstance, string> pair in validAssemblyTypeNames)
            {
                string name = pair.Value;
                int j = 1;
                if (count2 > 1)
                    j = count2;
                // A name the host refuses as invalid keeps the type name given at creation; any other
                // rejected name is retried with a counter, e.g. "Pipe", then "Pipe1", "Pipe2".
                // count2 is never changed here, so j always starts at 1.
                while (true)
                {
                    try
                    {
                        // A blank wanted name leaves the type name given at creation.
                        if (!string.IsNullOrWhiteSpace(name))
                            pair.Key.AssemblyTypeName = name;
                        break;
                    }
                    catch (Exception)
                    {
                        if (!NamingUtils.IsValidName(name))
                            break;
                        name = pair.Value + j.ToString();
                        j++;
                    }
                }
            }

            at.Commit();

            // Nothing is reported when no assembly was created.
            if (count != 0)
            {
                System.Windows.Forms.MessageBox.Show(count.ToString() + " assembly(-s) created.", Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Uses only the first element's host, so the parameter list comes from that one host.
        /// Parameter names are sorted and offered in a dialog; the chosen index gives a name, and
        /// the first parameter with that name returns its definition. Cancel, no choice or an index
        /// out of range return null, which stops assembly creation.
        /// </summary>
        private Autodesk.Revit.DB.Definition FindHostElementsParameters(List<ElementInfoCS> elementsForAssemblies)
        {
            int hostId;
            if (elementsForAssemblies.First().HostID != null && int.TryParse(elementsForAssemblies.First().HostID, out hostId))
            {
                ElementId hId = ElementIdWrapper.Create(hostId);
                Element hostElement = CollectorUtils.GetElement(_docH.Doc, hId);

                List<string> allParamsOfHost = new List<string>();

                foreach (Parameter par in ParameterUtilsAc.ParametersSet(hostElement))
                {
                    if (par != null && par.Definition != null)
                    {
                        allParamsOfHost.Add(par.Definition.Name);
                    }
                }
                allParamsOfHost.Sort();
                SelectParameterListForm2 form = new SelectParameterListForm2(allParamsOfHost, String.Format(Localization.GetString("globalCaptionSelectParameterForCategory"), hostElement.Category.Name));
                if (form.ShowDialog() == DialogResult.OK)
                {
                    if (form.SelectedId >= 0)
                    {
                        string selParName = "";
                        try
                        {
                            selParName = allParamsOfHost[form.SelectedId];
                        }
                        catch (Exception)
                        {

                        }
                        foreach (Parameter par in ParameterUtilsAc.ParametersSet(hostElement))
                        {
                            if (par != null && par.Definition != null)
                            {
                                if (par.Definition.Name == selParName)
                                {
                                    return par.Definition;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }


        private void GroubByHostIdAndCreateAssemblies(System.Data.DataTable dt, string nameTemplate)
        {
            AssemblyCreationController acController = new AssemblyCreationController();

            var sublists = from row in dt.AsEnumerable()
                           select new { row, fs = row }
                               into a
                               group a.fs by a.fs.Field<string>("Host ID") into g
                               orderby g.Key
                               select g;

            int i = 1;
            Definition hostIDPar = FindHostElementsParameters(dt);
            if (hostIDPar == null)
            {
                return;
            }

            int count = 0;

            Dictionary<AssemblyInstance, string> validAssemblyTypeNames = new Dictionary<AssemblyInstance, string>();
            Transaction at = new Transaction(_docH.Doc);
            at.SetName("Create Assembly Instance");
            FailureHandlingOptions failureHandlingOptions = at.GetFailureHandlingOptions();
            failureHandlingOptions.SetFailuresPreprocessor(new NewAssemblyCreatedMessageSwallower());
            failureHandlingOptions.SetClearAfterRollback(true);
            at.SetFailureHandlingOptions(failureHandlingOptions);
            at.Start();
            foreach (var subList in sublists)
            {
                ElementId eId4Category = null;

                List<ElementId> elementIds = new List<ElementId>();
                int iHostId = -1;
                bool p = int.TryParse(subList.Key, out iHostId);
                string assemblyName = "";
                if (p)
                {
                    ElementId elemId = ElementIdWrapper.Create(iHostId);
                    Element e = CollectorUtils.GetElement(_docH.Doc, elemId);

                    #region
                    if (hostIDPar != null)
                    {
                        Parameter p1 = ParameterUtilsAc.GetParameter(e, hostIDPar);

                        switch (p1.StorageType)
                        {
                            case StorageType.Double:
                                assemblyName = MilaTix.Revit.UnitUtilities.MyUnit.CovertFromApiWithRounding(p1, false).ToString();
                                break;
                            case StorageType.String:
                                assemblyName = p1.AsString();
                                break;
                            case StorageType.Integer:
                                if (p1.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                                {
                                    assemblyName = p1.AsInteger() > 0 ? "true" : "false";
                                }
                                else
                                {
                                    assemblyName = p1.AsInteger().ToString();
                                }
                                break;
                            case StorageType.ElementId:
                                ElementId eid = p1.AsElementId();
                                if (eid != null && eid.IntOrLong() >= 0)
                                {
                                    assemblyName = CollectorUtils.GetElement(_docH.Doc, eid).Name;
                                }
                                else
                                {
                                    assemblyName = "";
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    #endregion

                    if (e != null && e.Category != null)
                    {
                        eId4Category = e.Category.Id;
                    }
                    if (elemId == null || elemId.IntOrLong() == -1)
                    {
                        continue;
                    }
                    elementIds.Add(elemId);
                }
                foreach (DataRow row in subList)
                {
                    object obr = row["Id"];
                    int iId = -1;
                    try
                    {
                        iId = (int)obr;
                    }
                    catch
                    { continue; }
                    ElementId elemId = ElementIdWrapper.Create(iId);

                    if (elemId != null && elemId.IntOrLong() != -1)
                    {
                        elementIds.Add(elemId);
                    }

                }
                if (acController.CreateAssembly(elementIds, eId4Category, _docH.Doc, assemblyName, ref i, ref validAssemblyTypeNames))
                {
                    count++;
                }
            }
            at.Commit();


            at.Start();

            int count2 = 1;
            foreach (KeyValuePair<AssemblyInstance, string> pair in validAssemblyTypeNames)
            {
                string name = pair.Value;
                int j = 1;
                if (count2 > 1)
                    j = count2;
                while (true)
                {
                    try
                    {
                        if (!AssemblyCreationController.IsAssemblyTypeNameStartingWithString(pair.Key.AssemblyTypeName, name))
                            pair.Key.AssemblyTypeName = name;
                        break;
                    }
                    catch (Exception)
                    {
                        name = pair.Value + j.ToString();
                        j++;
                    }
                }
            }

            at.Commit();

            if (count != 0)
            {
                System.Windows.Forms.MessageBox.Show(count.ToString() + " assembly(-s) created.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private Autodesk.Revit.DB.Definition FindHostElementsParameters(System.Data.DataTable dt)
        {
            var sublists = from row in dt.AsEnumerable()
                           select new { row, fs = row }
                               into a
                               group a.fs by a.fs.Field<string>("Host ID") into g
                               orderby g.Key
                               select g;
            foreach (var subList in sublists)
            {
                int hostId;
                if (int.TryParse(subList.Key, out hostId))
                {
                    ElementId hId = ElementIdWrapper.Create(hostId);
                    Element hostElement = CollectorUtils.GetElement(_docH.Doc, hId);

                    List<string> allParamsOfHost = new List<string>();

                    foreach (Parameter par in ParameterUtilsAc.ParametersSet(hostElement))
                    {
                        if (par != null && par.Definition != null)
                        {
                            allParamsOfHost.Add(par.Definition.Name);
                        }
                    }
                    allParamsOfHost.Sort();
                    SelectParameterListForm2 form = new SelectParameterListForm2(allParamsOfHost, "Select " + hostElement.Category.Name + " Parameter");
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        if (form.SelectedId >= 0)
                        {
                            string selParName = "";
                            try
                            {
                                selParName = allParamsOfHost[form.SelectedId];
                            }
                            catch (Exception)
                            {

                            }
                            foreach (Parameter par in ParameterUtilsAc.ParametersSet(hostElement))
                            {
                                if (par != null && par.Definition != null)
                                {
                                    if (par.Definition.Name == selParName)
                                    {
                                        return par.Definition;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }
        #endregion Custom

        #region

        /// <summary>
        /// True only when the grid is bound to a DataTable and the row passes both the tree row
        /// filter and the grid filter; any exception counts as a failed check.
        /// </summary>
        internal bool CheckRowFilter(DataRow row)
        {
            try
            {
                System.Data.DataTable t = dataGridView.DataSource as System.Data.DataTable;
                if (t == null) return false;
                if (!CheckRowFilter(RowFilter, t, row)) return false;
                if (!CheckRowFilter(RowFilterGrid, t, row)) return false;

                return true;
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// Every pair must name a column of the bound table and match the row's value as text; a
        /// null list passes. With [(Level, "L1")] a row with L1 passes, and a pair whose column is
        /// missing fails the row.
        /// </summary>
        private bool CheckRowFilter(List<KeyValue> list, DataTable dt, DataRow row)
        {
            try
            {
                if (list != null)
                {
                    foreach (KeyValue kv in list)
                    {
                        if (!dt.Columns.Contains(kv.Key)) return false;
                        if (row[kv.Key].ToString() != kv.Value) return false;
                    }
                }
                return true;
            }
            catch (Exception)
            { }
            return false;
        }
        #endregion 
        /// <summary>
        /// Rows cannot be removed with the Delete key; deletion goes only through the menu, which
        /// keeps the map, the source table and the model in step.
        /// </summary>
        private void dataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            e.Cancel = true;
        }

        public void SelectFirstCellOfGrid()
        {
            try
            {
                if (dataGridView != null)
                {
                    if (dataGridView.Rows != null)
                    {
                        if (dataGridView.Rows.Count > 0)
                        {
                            // The selection is cleared first, so exactly the first cell of the
                            // first row ends up selected.
                            this.dataGridView.ClearSelection();
                            this.dataGridView.Rows[0].Cells[0].Selected = true;
                        }
                    }
                }
            }
            catch
            { }
        }

        public DataGridView GetDataGridView()
        {
            return dataGridView;
        }




        /// <summary>
        /// Acts only when the grid is sorted by the column of the first selected cell. It records
        /// the source rows of the selected cells with that column name, stores and clears the
        /// view's sort, then reselects the same rows in the unsorted order. A grid not sorted that
        /// way returns an empty sort string and changes nothing.
        /// </summary>
        public static void IfColumnSortedBeforeChange(DataGridView dataGridView, out String sort, out List<Tuple<DataRow, string>> selectedPrior)
        {
            //if column has the sort, save it,remove sort,remove selctions, save rowStates 
            sort = "";
            selectedPrior = new List<Tuple<DataRow, string>>();
            try
            {
                if (dataGridView.SortedColumn != null && dataGridView.SortedColumn.Name == dataGridView.SelectedCells[0].OwningColumn.Name)
                {
                    foreach (DataGridViewCell itemForEdit in dataGridView.SelectedCells)
                    {
                        selectedPrior.Add(new Tuple<DataRow, string>(((DataRowView)itemForEdit.OwningRow.DataBoundItem).Row, dataGridView.SelectedCells[0].OwningColumn.Name));
                    }
                    sort = (dataGridView.DataSource as DataTable).DefaultView.Sort;
                    (dataGridView.DataSource as DataTable).DefaultView.Sort = "";
                    dataGridView.Refresh();
                    dataGridView.ClearSelection();
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        // DataRowComparer compares rows by their values, so two rows with
                        // identical values are both reselected.
                        Tuple<DataRow, string> tuple = selectedPrior.Find(x =>
                   DataRowComparer.Default.Equals(((DataRowView)row.DataBoundItem).Row, x.Item1));
                        if (tuple != null)
                        {
                            row.Cells[tuple.Item2].Selected = true;
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Reapplies the stored sort and reselects the recorded rows; an empty sort string leaves
        /// the grid alone.
        /// </summary>
        public static void IfColumnSortedAfterChange(DataGridView dataGridView, string sort, List<Tuple<DataRow, string>> selectedPrior)
        {
            //if column has the sort, again sort by the same, reselect previously selcited cells; 
            try
            {
                if (sort != "")
                {
                    (dataGridView.DataSource as DataTable).DefaultView.Sort = sort;
                    try
                    {
                        (dataGridView.DataSource as DataTable).DefaultView.Table.AcceptChanges();
                    }
                    catch
                    {
                    }
                    dataGridView.Refresh();
                    dataGridView.ClearSelection();
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        Tuple<DataRow, string> tuple = selectedPrior.Find(x =>
                   DataRowComparer.Default.Equals(((DataRowView)row.DataBoundItem).Row, x.Item1));
                        if (tuple != null)
                        {
                            row.Cells[tuple.Item2].Selected = true;
                        }
                    }
                }
            }
            catch
            { }
        }


        #endregion

        #endregion

        #region 27.02.2020 - Intersection

        public Dictionary<DataGridViewRow, List<DataRow>> GridRows = new Dictionary<DataGridViewRow, List<DataRow>>();
        /// <summary>
        /// Relation table read with ElementID and JoinsToElementID columns; the lookups below
        /// search it in either direction.
        /// </summary>
        public DataTable ElementRelations;
        /// <summary>
        /// Per-element table read with UNIQUE_ID and SpatialElementId columns.
        /// </summary>
        public DataTable AdditionalInfo;

        public List<DocumentInfo> SelectedLinkedDocumentInformationData;
        /// <summary>
        /// Null until CreateSwitchForInterferenceCheckTreeManagement adds it; its state picks
        /// between the two space and category trees.
        /// </summary>
        private CheckBox _checkBoxInverseTreeDependence;
        /// <summary>
        /// Static, so the stored switch state per component is shared by every instance in the app
        /// domain and lasts for the session.
        /// </summary>
        private static Dictionary<string, bool> _selectedClashDepenedence;

        /// <summary>
        /// Метод для инициализации контрола для пересечений
        /// </summary>
        public void InitIntersection(UIApplication uiApp, System.Data.DataTable dataTable, List<string> visibleColumns, BidBrowserControler controler, Document currentDocument, List<DocumentInfo> SelectedLinkedDocumentInformationData, Dictionary<Element, List<Element>> elementsDictionary, Dictionary<long,long> elementSpaceDictionary, MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable.IInterferenceRun InterferenceRunManager,  ITreeViewController treeViewController=null)
        {
            this.SelectedLinkedDocumentInformationData = SelectedLinkedDocumentInformationData;

            _visibleColumns = visibleColumns;
            _dataTable = dataTable;


            _docH = new DocumentContainer(uiApp, false, true);

            _controler = controler;
            ElementsDictionary = elementsDictionary;
            this.elementSpaceDictionary = elementSpaceDictionary;
            this.InterferenceRunManagerTable = InterferenceRunManager;
            if (ElementsDictionary != null && ElementsDictionary.Count > 0)
            {
                if (mainInterferenceCheckElements == null)
                {
                    mainInterferenceCheckElements = new Dictionary<long, Element>();
                }
                foreach (KeyValuePair<Element, List<Element>> sed in ElementsDictionary)
                {
                    try
                    {
                        if (sed.Key.Id != null && mainInterferenceCheckElements.ContainsKey(sed.Key.Id.IntOrLong()) == false)
                        {
                            mainInterferenceCheckElements.Add(sed.Key.Id.IntOrLong(), sed.Key);

                        }
                    }
                    catch { }
                }
            }
        
            _controler.GetFilter(out _filter, out _filterSelected);
            _groupFields = _filter.DeserializeSelected().Fields;

            
            buttonConfigureGrouping.Enabled = true;
            buttonExport2Excel.Enabled = true;
            buttonDrawTable.Enabled = true;
            cmGrid.Enabled = true;

            // No controller gives the default one; a default-type controller is reused; any other
            // is cast to the reverse-space type.
            if (treeViewController == null)
            {
                MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable.SprinklerSystemIntersectTreeViewController sp = new MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable.SprinklerSystemIntersectTreeViewController();
                sp.bidBrowser = this;
                this.treeViewController = sp;
            }
            else
            {
                try
                {
                    if (treeViewController is MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable.SprinklerSystemIntersectTreeViewController)
                    {
                        MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable.SprinklerSystemIntersectTreeViewController sp = treeViewController as MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable.SprinklerSystemIntersectTreeViewController;
                        sp.bidBrowser = this;
                        this.treeViewController = sp;
                    }
                    else
                    {
                        // For a controller of neither type the cast gives null, setting bidBrowser
                        // throws and the catch installs the default controller instead.
                        MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable.SprinklerSystemIntersectTreeView_ReverseSpace_Controller sp = treeViewController as MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable.SprinklerSystemIntersectTreeView_ReverseSpace_Controller;
                        sp.bidBrowser = this;
                        this.treeViewController = sp;
                    }


                }
                catch
                {

                    MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable.SprinklerSystemIntersectTreeViewController sp = new MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable.SprinklerSystemIntersectTreeViewController();
                    sp.bidBrowser = this;
                    this.treeViewController = sp;
                }
            }
            var displayDTController = new ShowDataTableOpenings();
            this._displayDTController = displayDTController;

            UpdateTree();
        }

      

        /// <summary>
        /// Stops at the first relation row for the id and returns the rows of the given table whose
        /// UNIQUE_ID equals that row's JoinsToElementID; with no relation it returns an empty list.
        /// </summary>
        public List<DataRow> GetRelatedRows(string UniqueId, DataTable dt) 
        {
            List<DataRow> list = new List<DataRow>();
            foreach (DataRow drRel in this.ElementRelations.Rows)
            {
                if (UniqueId == drRel["ElementID"].ToString())
                {
                    return dt.AsEnumerable().Where(
                            myRow => myRow.Field<string>("UNIQUE_ID") == drRel["JoinsToElementID"].ToString()
                       ).ToList();

                }
            }

            return list;
        }

        /// <summary>
        /// Linear scan returning the first row whose UNIQUE_ID text matches, or null; a table
        /// without that column makes every row fail the try.
        /// </summary>
        public DataRow GetDataRowUniqueID(DataTable dt,string UniqueId)
        {
            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    if (dr["UNIQUE_ID"].ToString() == UniqueId)
                        return dr;
                }
                catch { }
            }

            return null;
        }

        public CheckBox CheckBoxInverseTreeDependence { get { return _checkBoxInverseTreeDependence; } set { _checkBoxInverseTreeDependence = value; } }
        /// <summary>
        /// Created on first access, so readers never see null.
        /// </summary>
        public static Dictionary<string, bool> SelectedClashDepenedence { 
            get 
            { 
                if(_selectedClashDepenedence == null)
                {
                    _selectedClashDepenedence = new Dictionary<string, bool>();
                }
                return _selectedClashDepenedence; 
            } 
        }
        /// <summary>
        /// With no stored value for the current component, or on failure, the answer is true, so a
        /// new switch starts checked.
        /// </summary>
        public bool GetClashDepenedenceSessionValue()
        {
            try
            {
                string component = MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName();
                if (SelectedClashDepenedence.ContainsKey(component))
                {
                    return SelectedClashDepenedence[component];
                }
            }
            catch
            { }
            return true;
        }

        /// <summary>
        /// Stores the switch state under the current component name, replacing any earlier value.
        /// </summary>
        public void SetClashDepenedenceSessionValue()
        {
            try
            {
                string component = MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName();
                if (SelectedClashDepenedence.ContainsKey(component))
                {
                    SelectedClashDepenedence[component] = _checkBoxInverseTreeDependence.Checked;
                }
                else
                {
                    SelectedClashDepenedence.Add(component, _checkBoxInverseTreeDependence.Checked);
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Each call adds a new checkbox to the grouping panel. Checked is set before the handler
        /// is attached, so the stored initial state does not trigger a tree rebuild.
        /// </summary>
        public void CreateSwitchForInterferenceCheckTreeManagement()
        {
            try
            {
                _checkBoxInverseTreeDependence = new CheckBox();
                _checkBoxInverseTreeDependence.Name = "checkBoxInverseTreeDependence";
                _checkBoxInverseTreeDependence.Text = Localization.GetString("checkBoxClashDepenedence");
                _checkBoxInverseTreeDependence.Checked = GetClashDepenedenceSessionValue();
                _checkBoxInverseTreeDependence.AutoSize = true;
                _checkBoxInverseTreeDependence.CheckedChanged += checkBoxInverseTreeDependence_CheckedChanged;
                this.tableLayoutPanelGrouping.AutoSize = true;
                this.tableLayoutPanelGrouping.Controls.Add(_checkBoxInverseTreeDependence);
            }
            catch
            { }
        }

        /// <summary>
        /// Rebuilds the tree directly without UpdateTree, so the tree is rebuilt even when it
        /// already has nodes, and the stored session value is not updated here.
        /// </summary>
        private void checkBoxInverseTreeDependence_CheckedChanged(object sender, EventArgs e)
        {
            if (_checkBoxInverseTreeDependence != null )
            {
                if (_checkBoxInverseTreeDependence.Checked)
                {
                    CreateTreeByDocumentCategoryClashElementElement();
                }
                else
                {
                    CreateTreeByDocumentCategoryElementDependence();
                }
            }
        }


        /// <summary>
        /// With no usable result the current tree is left as it was.
        /// </summary>
        private void CreateTreeByDocumentCategoryClashElementElement()
        {
            Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>> ElementsDictionaryCategory = FillElementsDictionaryWithSpatialeCategoryClashDependence();
            if (ElementsDictionaryCategory != null && ElementsDictionaryCategory.Count > 0)
            {
                CreateTree(ElementsDictionaryCategory);
            }
        }

        /// <summary>
        /// Inverts the related-element dictionary per spatial element: every related element lists
        /// the key elements that point to it. Key K1 in space S with related P1 and P2, and K2 in S
        /// with related P1, give S: {P1: [K1, K2], P2: [K1]}. Keys with an empty list are ignored,
        /// and unlike the dependence tree, keys with no spatial element are left out rather than
        /// put under the sentinel.
        /// </summary>
        private Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>> FillElementsDictionaryWithSpatialeCategoryClashDependence()
        {
            // Id to element lookup for both sides, needed later to turn the stored ids back into
            // elements.
            Dictionary<long, Element> idElementDict = new Dictionary<long, Element>();
            foreach (KeyValuePair<Element, List<Element>> pair in this.ElementsDictionary)
            {
                try
                {
                    if (pair.Key.Id != null && pair.Value != null && pair.Value.Count > 0)
                    {
                        if (!idElementDict.ContainsKey(pair.Key.Id.IntOrLong()))
                        {
                            idElementDict.Add(pair.Key.Id.IntOrLong(), pair.Key);
                        }
                        foreach (Element it in pair.Value)
                        {
                            try
                            { if (!idElementDict.ContainsKey(it.Id.IntOrLong()))
                                {
                                    idElementDict.Add(it.Id.IntOrLong(), it);
                                }
                            }
                            catch
                            { }

                        }
                    }
                }
                catch
                { }
            }

            Dictionary<long, List<long>> elementElementsDependence = new Dictionary<long, List<long>>();
            foreach (KeyValuePair<Element, List<Element>> pair in this.ElementsDictionary)
            {
                try
                {
                    if (pair.Key.Id != null && pair.Value != null && pair.Value.Count > 0)
                    {
                        foreach (Element it in pair.Value)
                        {
                            try
                            {
                                if (!elementElementsDependence.ContainsKey(it.Id.IntOrLong()))
                                {
                                    elementElementsDependence.Add(it.Id.IntOrLong(), new List<long>() { pair.Key.Id.IntOrLong() });
                                }
                                else
                                {
                                    elementElementsDependence[it.Id.IntOrLong()].Add(pair.Key.Id.IntOrLong());
                                }
                            }
                            catch
                            { }

                        }
                    }
                }
                catch
                { }
            }

            Dictionary<long, Dictionary<long, List<long>>> spaceElementElements = new Dictionary<long, Dictionary<long, List<long>>>();

            foreach (KeyValuePair<Element, List<Element>> pair in this.ElementsDictionary)
            {
                try
                {
                    if (pair.Key.Id != null && pair.Value != null && pair.Value.Count > 0)
                    {
                        // The spatial element found from the key element is overridden by
                        // elementSpaceDictionary when it has an entry for that key.
                        SpatialElement se = ElementInfoCS.GetSpatialElement(pair.Key, false);
                        if (elementSpaceDictionary != null)
                        {
                            if (elementSpaceDictionary.Count > 0)
                            {
                                if (elementSpaceDictionary.ContainsKey(pair.Key.Id.IntOrLong()))
                                {
                                    try
                                    {
                                        se = CollectorUtils.GetElement(pair.Key.Document, elementSpaceDictionary[pair.Key.Id.IntOrLong()]) as SpatialElement;
                                    }
                                    catch
                                    { }
                                }
                            }
                        }
                        if (se != null)
                        {
                            long spatialElementIdInt = se.Id.IntOrLong();
                            foreach (Element it in pair.Value)
                            {
                                try
                                {
                                    if (!spaceElementElements.ContainsKey(spatialElementIdInt))
                                    {
                                        spaceElementElements.Add(spatialElementIdInt, new Dictionary<long, List<long>>());
                                    }
                                    if (!spaceElementElements[spatialElementIdInt].ContainsKey(it.Id.IntOrLong()))
                                    {
                                        spaceElementElements[spatialElementIdInt].Add(it.Id.IntOrLong(), new List<long>() { pair.Key.Id.IntOrLong() });
                                    }
                                    else
                                    {
                                        spaceElementElements[spatialElementIdInt][it.Id.IntOrLong()].Add(pair.Key.Id.IntOrLong());
                                    }
                                }
                                catch
                                { }

                            }
                        }
                    }
                }
                catch
                { }
            }
            // Returns null when no key element could be placed in a space, which makes the caller
            // keep the current tree.
            if (spaceElementElements != null && spaceElementElements.Count > 0)
            {

                return FillElementsDictionaryWithSpatialeCategoryDependence(spaceElementElements, idElementDict);
            }
            return null;
        }

        /// <summary>
        /// Turns the id structure into elements grouped by space, then by the category of the
        /// related element, then related element to its key elements. Continuing the example, S
        /// gives {category of P1: {P1: [K1, K2]}, category of P2: {P2: [K1]}}. An id missing from
        /// the lookup throws and only that entry is skipped.
        /// </summary>
        private Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>> FillElementsDictionaryWithSpatialeCategoryDependence(Dictionary<long, Dictionary<long, List<long>>> spaceElementElements, Dictionary<long, Element> idElementDict)
        {
            Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>> ElementsDictionaryCategory = new Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>>();

            if (spaceElementElements != null && spaceElementElements.Count > 0 && idElementDict != null && idElementDict.Count > 0)
            {
                foreach (KeyValuePair<long, Dictionary<long, List<long>>> pair in spaceElementElements)
                {
                    try
                    {
                        if (pair.Value != null && pair.Value.Count > 0)
                        {
                            long spatialKey = pair.Key;
                            if (!ElementsDictionaryCategory.ContainsKey(spatialKey))
                            {
                                ElementsDictionaryCategory.Add(spatialKey, new Dictionary<long, Dictionary<Element, List<Element>>>());
                            }

                            foreach (KeyValuePair<long, List<long>> sPair in pair.Value)
                            {
                                try
                                {
                                    if (sPair.Value != null && sPair.Value.Count > 0)
                                    {
                                        // Grouping is by the category of the related element,
                                        // since in this inverted tree the related element is the
                                        // one shown at the upper level.
                                        long spElKey = idElementDict[sPair.Key].Category.Id.IntOrLong();
                                        if (!ElementsDictionaryCategory[spatialKey].ContainsKey(spElKey))
                                        {
                                            ElementsDictionaryCategory[spatialKey].Add(spElKey, new Dictionary<Element, List<Element>>());
                                        }
                                        List<Element> clashList = new List<Element>();
                                        foreach (long i in sPair.Value)
                                        {
                                            clashList.Add(idElementDict[i]);
                                        }
                                        if (!ElementsDictionaryCategory[spatialKey][spElKey].ContainsKey(idElementDict[sPair.Key]))
                                        {
                                            ElementsDictionaryCategory[spatialKey][spElKey].Add(idElementDict[sPair.Key], clashList);
                                        }
                                        else
                                        {
                                            // Seeing the same related element twice under one
                                            // space appends the second set of key elements to the
                                            // first.
                                            ElementsDictionaryCategory[spatialKey][spElKey][idElementDict[sPair.Key]].AddRange(clashList);
                                        }
                                    }
                                }
                                catch
                                { }

                            }
                        }
                    }
                    catch
                    { }
                }
            }

            return ElementsDictionaryCategory;
        }
        private void CreateTreeByDocumentCategoryElementDependence()
        {
            Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>> ElementsDictionaryCategory = FillElementsDictionaryWithSpatialeCategoryDependence(ElementsDictionary);
            if (ElementsDictionaryCategory != null && ElementsDictionaryCategory.Count > 0)
            {
                CreateTree(ElementsDictionaryCategory);
            }
        }

        /// <summary>
        /// Groups key elements by spatial key, then by their own category, keeping each related
        /// list. Elements without a spatial element use the sentinel key, elementSpaceDictionary
        /// overrides both, and elements without a category are skipped. A key met twice keeps its
        /// first list.
        /// </summary>
        private Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>> FillElementsDictionaryWithSpatialeCategoryDependence(Dictionary<Element, List<Element>> elementsDictionary)
        {
            Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>> ElementsDictionaryCategory = new Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>>();
            if (elementsDictionary != null && elementsDictionary.Count > 0)
            {
                foreach (KeyValuePair<Element, List<Element>> pair in elementsDictionary)
                {
                    try
                    {
                        if (pair.Key.Id != null && pair.Key.Category != null && pair.Key.Category.Id != null)
                        {
                            SpatialElement se = ElementInfoCS.GetSpatialElement(pair.Key, false);
                            long spatialKey = emptySpatialElementId;
                            if (se != null)
                            {
                                spatialKey= se.Id.IntOrLong();
                            }
                            if (elementSpaceDictionary != null)
                            {
                                if (elementSpaceDictionary.Count > 0)
                                {
                                    if (elementSpaceDictionary.ContainsKey(pair.Key.Id.IntOrLong()))
                                    {
                                        try
                                        {
                                            spatialKey = elementSpaceDictionary[pair.Key.Id.IntOrLong()];
                                        }
                                        catch
                                        { }
                                    }
                                }
                            }
                            long cKey = pair.Key.Category.Id.IntOrLong();
                            if (!ElementsDictionaryCategory.ContainsKey(spatialKey))
                            {
                                ElementsDictionaryCategory.Add(spatialKey, new Dictionary<long, Dictionary<Element, List<Element>>>());
                            }
                            if (!ElementsDictionaryCategory[spatialKey].ContainsKey(cKey))
                            {
                                ElementsDictionaryCategory[spatialKey].Add(cKey, new Dictionary<Element, List<Element>>());
                            }
                            if (!ElementsDictionaryCategory[spatialKey][cKey].ContainsKey(pair.Key))
                            {
                                ElementsDictionaryCategory[spatialKey][cKey].Add(pair.Key, pair.Value);
                            }
                        }
                    }
                    catch
                    { }
                }


            }
            return ElementsDictionaryCategory;
        }
        private void CreateTreeByElementDependence()
        {
            foreach (KeyValuePair<Element, List<Element>> pair in ElementsDictionary)
            {
                if (pair.Key != null && pair.Key.Id != null)
                {
                    DataRow drSlot = GetDataRowByElementId(pair.Key.Id.IntOrLong());
                    if (drSlot != null)
                    {
                        string eSlotFamily = string.Empty;
                        string eSlotType = string.Empty;
                        string eSlotName = string.Empty;
                        Autodesk.Revit.DB.Mechanical.Space space = null;
                        ElementInfoUtils.GetFamilyAndTypeInfo(pair.Key, ref eSlotFamily, ref eSlotType, ref eSlotName, ref space, false);

                        TreeNode treeNodeSlot = treeView.Nodes.Add(eSlotName + ";  ID : " + pair.Key.Id.IntOrLong().ToString());
                        if (!_treeRows.ContainsKey(treeNodeSlot))
                        {
                            _treeRows.Add(treeNodeSlot, new List<DataRow>());
                        }
                        _treeRows[treeNodeSlot].Add(drSlot);
                        if (pair.Value != null && pair.Value.Count > 0)
                        {
                            treeNodeSlot.ForeColor = System.Drawing.Color.Red;
                            foreach (Element pipeElement in pair.Value)
                            {
                                if (pipeElement != null && pipeElement.Id != null)
                                {
                                    if (pair.Key.Id.IntOrLong() != pipeElement.Id.IntOrLong())
                                    {
                                        drSlot = GetDataRowByElementId(pipeElement.Id.IntOrLong());
                                        if (drSlot != null)
                                        {
                                            string ePipeFamily = string.Empty;
                                            string ePipeType = string.Empty;
                                            string ePipeName = string.Empty;
                                            ElementInfoUtils.GetFamilyAndTypeInfo(pipeElement, ref ePipeFamily, ref ePipeType, ref ePipeName, ref space, false);

                                            TreeNode treeNodePipe = new TreeNode(ePipeName + ";  ID : " + pipeElement.Id.IntOrLong().ToString());
                                            treeNodeSlot.Nodes.Add(treeNodePipe);
                                            if (!_treeRows.ContainsKey(treeNodePipe))
                                            {
                                                _treeRows.Add(treeNodePipe, new List<DataRow>());
                                            }
                                            _treeRows[treeNodePipe].Add(drSlot);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree as root &gt; space &gt; category &gt; key element &gt; related
        /// element, attaching each element's row to its own node. Only elements with a row in the
        /// default view get nodes; a category node is kept only with children and a space node only
        /// when some element under it was found. The first three levels are expanded and the root
        /// selected, which fills the grid.
        /// </summary>
        private void CreateTree(Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>> ElementsDictionaryCategory)
        {
            _treeRows.Clear();
            treeView.Nodes.Clear();
            TreeNode roodNode = null;
            if (_docH != null && _docH.Doc != null && _docH.Doc.ProjectInformation != null && !String.IsNullOrEmpty(_docH.Doc.ProjectInformation.Name))
            {
                roodNode = treeView.Nodes.Add(_docH.Doc.ProjectInformation.Name);
            }
            else
            {
                roodNode = treeView.Nodes.Add(Localization.GetString("globalCaptionDocument"));
            }
            Categories cats = _docH.Doc.Settings.Categories;
            foreach (KeyValuePair<long, Dictionary<long, Dictionary<Element, List<Element>>>> eKeyValuePair in ElementsDictionaryCategory)
            {
                SpatialElement se = CollectorUtils.GetElement(_docH.Doc, eKeyValuePair.Key) as SpatialElement;
                // Keys that resolve to no spatial element are skipped, except the sentinel, which
                // is shown under the empty caption.
                if (se != null || eKeyValuePair.Key == emptySpatialElementId)
                {
                    bool hasSpatialElementTreeCaptionVariables = false;
                    TreeNode spatialElementTreeCaption = null;
                    if (se != null)
                    {
                        string saptialName = Localization.GetString("globalCaptionEmptyPlus");
                        // The space caption is category name, parameter name and room number, with
                        // the empty caption when the number is missing or blank.
                        Parameter SaptialParameter = ParameterUtilsAc.GetParameter(se, BuiltInParameter.ROOM_NUMBER);
                        if (SaptialParameter != null && SaptialParameter.HasValue)
                        {
                            string saptialparName = SaptialParameter.AsString();
                            if (!string.IsNullOrEmpty(saptialparName))
                            {
                                saptialName = saptialparName;
                            }
                        }
                        spatialElementTreeCaption = new TreeNode(se.Category.Name + " " + SaptialParameter.Definition.Name + " : " + saptialName);
                    }
                    else
                    {
                        spatialElementTreeCaption = new TreeNode(Localization.GetString("globalCaptionEmptyPlus"));
                    }
                    TreeNode CategoryTreeCaption = null;
                    foreach (KeyValuePair<long, Dictionary<Element, List<Element>>> pair2 in eKeyValuePair.Value)
                    {
                        // Category ids are looked up as built-in categories; when the lookup gives
                        // null the whole category is skipped.
                        Category category = cats.get_Item((BuiltInCategory)pair2.Key);
                        if (category != null)
                        {
                            string name = Localization.GetString("globalCaptionEmptyPlus");
                            if (!string.IsNullOrEmpty(category.Name))
                            {
                                name = category.Name;
                            }
                            CategoryTreeCaption = new TreeNode(name);
                            foreach (KeyValuePair<Element, List<Element>> pair in pair2.Value)
                            {
                                if (pair.Key != null && pair.Key.Id != null)
                                {
                                    DataRow drSlot = GetDataRowByElementId(pair.Key.Id.IntOrLong());
                                    if (drSlot != null)
                                    {
                                        hasSpatialElementTreeCaptionVariables = true;

                                        string eSlotFamily = string.Empty;
                                        string eSlotType = string.Empty;
                                        string eSlotName = string.Empty;
                                        Autodesk.Revit.DB.Mechanical.Space space = null;
                                        ElementInfoUtils.GetFamilyAndTypeInfo(pair.Key, ref eSlotFamily, ref eSlotType, ref eSlotName, ref space, false);

                                        // Node text is the element name followed by its id, and
                                        // each node owns exactly the row of its element.
                                        TreeNode treeNodeSlot = new TreeNode(eSlotName + ";  ID : " + pair.Key.Id.IntOrLong().ToString());
                                        CategoryTreeCaption.Nodes.Add(treeNodeSlot);
                                        if (!_treeRows.ContainsKey(treeNodeSlot))
                                        {
                                            _treeRows.Add(treeNodeSlot, new List<DataRow>());
                                        }
                                        _treeRows[treeNodeSlot].Add(drSlot);
                                        // Key elements with related elements are drawn in red, and
                                        // each related element with a row gets a child node.
                                        if (pair.Value != null && pair.Value.Count > 0)
                                        {
                                            treeNodeSlot.ForeColor = System.Drawing.Color.Red;
                                            foreach (Element pipeElement in pair.Value)
                                            {
                                                if (pipeElement != null && pipeElement.Id != null)
                                                {
                                                    // An element listed as related to itself gets no
                                                    // child node.
                                                    if (pair.Key.Id.IntOrLong() != pipeElement.Id.IntOrLong())
                                                    {
                                                        drSlot = GetDataRowByElementId(pipeElement.Id.IntOrLong());
                                                        if (drSlot != null)
                                                        {
                                                            string ePipeFamily = string.Empty;
                                                            string ePipeType = string.Empty;
                                                            string ePipeName = string.Empty;
                                                            ElementInfoUtils.GetFamilyAndTypeInfo(pipeElement, ref ePipeFamily, ref ePipeType, ref ePipeName, ref space, false);

                                                            TreeNode treeNodePipe = new TreeNode(ePipeName + ";  ID : " + pipeElement.Id.IntOrLong().ToString());
                                                            treeNodeSlot.Nodes.Add(treeNodePipe);
                                                            if (!_treeRows.ContainsKey(treeNodePipe))
                                                            {
                                                                _treeRows.Add(treeNodePipe, new List<DataRow>());
                                                            }
                                                            _treeRows[treeNodePipe].Add(drSlot);
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (CategoryTreeCaption != null && CategoryTreeCaption.Parent == null && CategoryTreeCaption.Nodes.Count > 0)
                        {
                            spatialElementTreeCaption.Nodes.Add(CategoryTreeCaption);
                        }
                    }
                    if (hasSpatialElementTreeCaptionVariables)
                    {
                        roodNode.Nodes.Add(spatialElementTreeCaption);
                    }

                }
            }
            if (treeView.Nodes != null && treeView.Nodes.Count > 0)
            {
                treeView.Nodes[0].Expand();
                if (treeView.Nodes[0].Nodes != null && treeView.Nodes[0].Nodes.Count > 0)
                {
                    foreach (TreeNode tN in treeView.Nodes[0].Nodes)
                    {
                        tN.Expand();
                        if (tN.Nodes != null && tN.Nodes.Count > 0)
                        {
                            foreach (TreeNode tn2 in tN.Nodes)
                            {
                                tn2.Expand();
                            }
                        }
                    }
                }
                treeView.SelectedNode = treeView.Nodes[0];
            }
        }
        #endregion
        #region

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted DataTable.Select literal:
        /// O'Neil becomes O''Neil. Null stays null and then adds nothing to the expression.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Unlike GetRelatedRows, every relation row for the id is followed, and each contributes
        /// all rows of the table whose UNIQUE_ID equals its JoinsToElementID, duplicates included.
        /// </summary>
        public List<DataRow> GetRelatedRowsInterference(string UniqueId, ref DataTable dt)
        {
            List<DataRow> list = new List<DataRow>();

            string expression = "[ElementID] = '" + EscapeFilterValue(UniqueId) + "'";
            DataRow[] foundRows;
          

            foundRows = ElementRelations.Select(expression);
            for (int i = 0; i < foundRows.Length; i++)
            {
                DataRow drRel = foundRows[i];

                var rows = dt.AsEnumerable().Where(
                        myRow => myRow.Field<string>("UNIQUE_ID") == drRel["JoinsToElementID"].ToString());
                if (rows != null)
                {
                    foreach (DataRow dr in rows)
                    {
                        list.Add(dr);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// For each id, removes the relation rows where it is the ElementID and its rows in
        /// AdditionalInfo. Relation rows where it is only the JoinsToElementID stay. Each table has
        /// its own try, so a missing table only skips its part.
        /// </summary>
        public void RemoveRowsFromRelatedElement(HashSet<string> ElementsID)
        {
            
            foreach (string UniqueId in ElementsID)
            {
                string expression = "[ElementID] = '" + EscapeFilterValue(UniqueId) + "'";
                DataRow[] foundRows = null;
                try
                {
                    foundRows = this.ElementRelations.Select(expression);
                    if (foundRows != null && foundRows.Count() > 0)
                    {
                        foreach (DataRow row in foundRows)
                        {
                            try
                            {
                                this.ElementRelations.Rows.Remove(row);
                            }
                            catch { }
                        }
                    }
                }
                catch { }

                try
                {
                    expression = "[UNIQUE_ID] = '" + EscapeFilterValue(UniqueId) + "'";
                    foundRows = null;
                    foundRows = this.AdditionalInfo.Select(expression);
                    if (foundRows != null && foundRows.Count() > 0)
                    {
                        foreach (DataRow row in foundRows)
                        {
                            try
                            {
                                this.AdditionalInfo.Rows.Remove(row);
                            }
                            catch { }
                        }
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// Mirror of GetRelatedRowsInterference: finds relations pointing to the id and returns
        /// rows whose UNIQUE_ID equals their ElementID.
        /// </summary>
        public List<DataRow> GetRelatedRowsInterferenceReverse(string UniqueId, ref DataTable dt)
        {
            
            List<DataRow> list = new List<DataRow>();
            string expression = "[JoinsToElementID] = '" + EscapeFilterValue(UniqueId) + "'";
            DataRow[] foundRows;
          
            foundRows = ElementRelations.Select(expression);
            for (int i = 0; i < foundRows.Length; i++)
            {
                DataRow drRel = foundRows[i];

                var rows = dt.AsEnumerable().Where(
                    myRow => myRow.Field<string>("UNIQUE_ID") == drRel["ElementID"].ToString());

                if (rows != null)
                {
                    foreach (DataRow dr in rows)
                    {
                        list.Add(dr);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// First row with a matching UNIQUE_ID or null; a UNIQUE_ID column that is not text makes
        /// Field&lt;string&gt; throw, which also gives null.
        /// </summary>
        public DataRow GetRowByUNIQUEID(string UniqueId, ref DataTable dt) 
        {
            try
            {
                DataRow rw = null;

                var rows = dt.AsEnumerable().Where(
                             myRow => myRow.Field<string>("UNIQUE_ID") == UniqueId);
                if (rows != null)
                {
                    foreach (DataRow dr in rows)
                    {
                        rw = dr;
                        break;
                    }
                }
                return rw;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the spatial element related to the element through the relations table
        /// </summary>
        /// <param name="uid">Unique id of the element</param>
        /// <returns>Related spatial element or null</returns>
        public Autodesk.Revit.DB.SpatialElement GetSpatialElementFromReletions(string uid) 
        {

            try
            {
                List<DataRow> list = new List<DataRow>();

                string expression = "[ElementID] = '" + EscapeFilterValue(uid) + "'";
                DataRow[] foundRows;
               

                foundRows = ElementRelations.Select(expression);

                if (foundRows == null || (foundRows != null && foundRows.Count() == 0))
                {
                    expression = "[JoinsToElementID] = '" + EscapeFilterValue(uid) + "'";
                    foundRows = null;
                  
                    foundRows = ElementRelations.Select(expression);
                }

                if (foundRows == null || (foundRows != null && foundRows.Count() == 0))
                {
                    return null;
                }

                expression = "[UNIQUE_ID] = '" + EscapeFilterValue(foundRows[0]["ElementID"]?.ToString()) + "'";
                DataRow[] infoRows = AdditionalInfo.Select(expression);
                if (infoRows == null || (infoRows != null && infoRows.Count() == 0))
                {
                    return null;
                }
                // SpatialElementId has to hold a boxed Int32; any other type throws and the method
                // returns null.
                return CollectorUtils.GetElement(_docH.Doc, (int)infoRows[0]["SpatialElementId"]) as SpatialElement;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Получение SpatialElement по Id
        /// </summary>
        /// <param name="spatialId"></param>
        /// <returns></returns>
        public SpatialElement GetSpatialElement(long spatialId) 
        {

            try
            {
                return CollectorUtils.GetElement(_docH.Doc, spatialId) as SpatialElement;
            }
            catch
            {
                return null;
            }

        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Owns the context menu and the image list, which were created with it, so Dispose
        /// releases them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The child controls are public so hosting forms and controllers can reach the tree, grid,
        /// buttons and menu directly.
        /// </summary>
        public System.Windows.Forms.TreeView treeView;
        public System.Windows.Forms.DataGridView dataGridView;
        public System.Windows.Forms.ContextMenuStrip cmGrid;
        public System.Windows.Forms.Button btGeneric;
        public System.Windows.Forms.Button btGeneric1;
        public System.Windows.Forms.Button buttonExport2Excel;
        public System.Windows.Forms.Button buttonImportFromExcel;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        public System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStripMenuItem menuItemCopyToClipboard;
        public System.Windows.Forms.ToolStripMenuItem menuItemSelectColumn;
        private System.Windows.Forms.ToolStripMenuItem menuItemFilterBySelectedData;
        private System.Windows.Forms.ToolStripMenuItem menuItemRemoveFilter;
        private System.Windows.Forms.ToolStripMenuItem menuItemDistinctValues;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        public System.Windows.Forms.Button buttonDrawTable;
        public System.Windows.Forms.Button buttonConfigureGrouping;
        private System.Windows.Forms.ToolStripMenuItem menuItemSort;
        private System.Windows.Forms.ToolStripMenuItem menuItemCreateAssembly;
        public System.Windows.Forms.ImageList imageList;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelGrouping;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelButtons;
        public System.Windows.Forms.ToolStripMenuItem menuItemChangeValue;
        public System.Windows.Forms.ToolStripMenuItem menuItemDeleteRows;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelLeftSide;

        /// <summary>
        /// Disposes the components container only for an explicit dispose, then lets the base
        /// control release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a split container whose left panel, fixed in width when the control resizes,
        /// holds the tree above the grouping button and whose right panel holds the grid above a
        /// row of buttons. Every grid, tree and menu handler in this class is wired here. The
        /// grid's context menu lists the edit, filter, sort, copy and assembly items; assembly
        /// creation and both generic buttons start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BidBrowserModify2));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelGrouping = new System.Windows.Forms.TableLayoutPanel();
            this.buttonConfigureGrouping = new System.Windows.Forms.Button();
            this.treeView = new System.Windows.Forms.TreeView();
            this.tableLayoutPanelLeftSide = new System.Windows.Forms.TableLayoutPanel();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.cmGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemChangeValue = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDeleteRows = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemSelectColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFilterBySelectedData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDistinctValues = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRemoveFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSort = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemCreateAssembly = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.buttonImportFromExcel = new System.Windows.Forms.Button();
            this.buttonExport2Excel = new System.Windows.Forms.Button();
            this.buttonDrawTable = new System.Windows.Forms.Button();
            this.btGeneric = new System.Windows.Forms.Button();
            this.btGeneric1 = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanelGrouping.SuspendLayout();
            this.tableLayoutPanelLeftSide.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.cmGrid.SuspendLayout();
            this.tableLayoutPanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanelLeftSide);
            this.splitContainer1.Size = new System.Drawing.Size(774, 371);
            this.splitContainer1.SplitterDistance = 177;
            this.splitContainer1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanelGrouping, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.treeView, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(177, 371);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanelGrouping
            // 
            this.tableLayoutPanelGrouping.AutoSize = true;
            this.tableLayoutPanelGrouping.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelGrouping.ColumnCount = 1;
            this.tableLayoutPanelGrouping.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGrouping.Controls.Add(this.buttonConfigureGrouping, 0, 0);
            this.tableLayoutPanelGrouping.Location = new System.Drawing.Point(3, 339);
            this.tableLayoutPanelGrouping.Name = "tableLayoutPanelGrouping";
            this.tableLayoutPanelGrouping.RowCount = 1;
            this.tableLayoutPanelGrouping.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGrouping.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanelGrouping.Size = new System.Drawing.Size(114, 29);
            this.tableLayoutPanelGrouping.TabIndex = 0;
            // 
            // buttonConfigureGrouping
            // 
            this.buttonConfigureGrouping.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonConfigureGrouping.AutoSize = true;
            this.buttonConfigureGrouping.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonConfigureGrouping.Location = new System.Drawing.Point(3, 3);
            this.buttonConfigureGrouping.Name = "buttonConfigureGrouping";
            this.buttonConfigureGrouping.Size = new System.Drawing.Size(108, 23);
            this.buttonConfigureGrouping.TabIndex = 0;
            this.buttonConfigureGrouping.Text = "Configure Grouping";
            this.buttonConfigureGrouping.UseVisualStyleBackColor = true;
            this.buttonConfigureGrouping.Click += new System.EventHandler(this.buttonConfigureGrouping_Click);
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.Location = new System.Drawing.Point(3, 3);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(171, 330);
            this.treeView.TabIndex = 1;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseClick);
            // 
            // tableLayoutPanelLeftSide
            // 
            this.tableLayoutPanelLeftSide.ColumnCount = 2;
            this.tableLayoutPanelLeftSide.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelLeftSide.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelLeftSide.Controls.Add(this.dataGridView, 0, 0);
            this.tableLayoutPanelLeftSide.Controls.Add(this.tableLayoutPanelButtons, 0, 1);
            this.tableLayoutPanelLeftSide.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelLeftSide.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelLeftSide.Name = "tableLayoutPanelLeftSide";
            this.tableLayoutPanelLeftSide.RowCount = 2;
            this.tableLayoutPanelLeftSide.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelLeftSide.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelLeftSide.Size = new System.Drawing.Size(593, 371);
            this.tableLayoutPanelLeftSide.TabIndex = 0;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tableLayoutPanelLeftSide.SetColumnSpan(this.dataGridView, 2);
            this.dataGridView.ContextMenuStrip = this.cmGrid;
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(3, 3);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.Size = new System.Drawing.Size(587, 330);
            this.dataGridView.TabIndex = 1;
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
            this.dataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseClick);
            this.dataGridView.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView_ColumnWidthChanged);
            this.dataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView_DataError);
            this.dataGridView.Sorted += new System.EventHandler(this.dataGridView_Sorted);
            this.dataGridView.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dataGridView_UserDeletingRow);
            // 
            // cmGrid
            // 
            this.cmGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemChangeValue,
            this.menuItemDeleteRows,
            this.toolStripSeparator1,
            this.menuItemSelectColumn,
            this.menuItemFilterBySelectedData,
            this.menuItemDistinctValues,
            this.menuItemRemoveFilter,
            this.menuItemSort,
            this.toolStripSeparator2,
            this.menuItemCopyToClipboard,
            this.toolStripSeparator3,
            this.menuItemCreateAssembly});
            this.cmGrid.Name = "cmGrid";
            this.cmGrid.Size = new System.Drawing.Size(210, 220);
            this.cmGrid.Opening += new System.ComponentModel.CancelEventHandler(this.cmGrid_Opening);
            // 
            // menuItemChangeValue
            // 
            this.menuItemChangeValue.Name = "menuItemChangeValue";
            this.menuItemChangeValue.Size = new System.Drawing.Size(209, 22);
            this.menuItemChangeValue.Text = "Change Value";
            this.menuItemChangeValue.Click += new System.EventHandler(this.miChangeValue_Click);
            // 
            // menuItemDeleteRows
            // 
            this.menuItemDeleteRows.Name = "menuItemDeleteRows";
            this.menuItemDeleteRows.Size = new System.Drawing.Size(209, 22);
            this.menuItemDeleteRows.Text = "Delete Selected Elements";
            this.menuItemDeleteRows.Click += new System.EventHandler(this.miDeleteRows_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(206, 6);
            // 
            // menuItemSelectColumn
            // 
            this.menuItemSelectColumn.Name = "menuItemSelectColumn";
            this.menuItemSelectColumn.Size = new System.Drawing.Size(209, 22);
            this.menuItemSelectColumn.Text = "Select Column";
            this.menuItemSelectColumn.Click += new System.EventHandler(this.miSelectColumn_Click);
            // 
            // menuItemFilterBySelectedData
            // 
            this.menuItemFilterBySelectedData.Name = "menuItemFilterBySelectedData";
            this.menuItemFilterBySelectedData.Size = new System.Drawing.Size(209, 22);
            this.menuItemFilterBySelectedData.Text = "Filter by Selected Data";
            this.menuItemFilterBySelectedData.Click += new System.EventHandler(this.miFilterBySelectedData_Click);
            // 
            // menuItemDistinctValues
            // 
            this.menuItemDistinctValues.Name = "menuItemDistinctValues";
            this.menuItemDistinctValues.Size = new System.Drawing.Size(209, 22);
            this.menuItemDistinctValues.Text = "Distinct Values in Column";
            this.menuItemDistinctValues.Click += new System.EventHandler(this.miDistinctValues_Click);
            // 
            // menuItemRemoveFilter
            // 
            this.menuItemRemoveFilter.Name = "menuItemRemoveFilter";
            this.menuItemRemoveFilter.Size = new System.Drawing.Size(209, 22);
            this.menuItemRemoveFilter.Text = "Remove All Filters";
            this.menuItemRemoveFilter.Click += new System.EventHandler(this.miRemoveFilter_Click);
            // 
            // menuItemSort
            // 
            this.menuItemSort.Name = "menuItemSort";
            this.menuItemSort.Size = new System.Drawing.Size(209, 22);
            this.menuItemSort.Text = "Sort";
            this.menuItemSort.Click += new System.EventHandler(this.miSort_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(206, 6);
            // 
            // menuItemCopyToClipboard
            // 
            this.menuItemCopyToClipboard.Name = "menuItemCopyToClipboard";
            this.menuItemCopyToClipboard.Size = new System.Drawing.Size(209, 22);
            this.menuItemCopyToClipboard.Text = "Copy to Clipboard";
            this.menuItemCopyToClipboard.Click += new System.EventHandler(this.miCopyToClipboard_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(206, 6);
            // 
            // menuItemCreateAssembly
            // 
            this.menuItemCreateAssembly.Name = "menuItemCreateAssembly";
            this.menuItemCreateAssembly.Size = new System.Drawing.Size(209, 22);
            this.menuItemCreateAssembly.Text = "Create Assembly";
            this.menuItemCreateAssembly.Visible = false;
            this.menuItemCreateAssembly.Click += new System.EventHandler(this.menuItemCreateAssembly_Click);
            // 
            // tableLayoutPanelButtons
            // 
            this.tableLayoutPanelButtons.AutoSize = true;
            this.tableLayoutPanelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelButtons.ColumnCount = 5;
            this.tableLayoutPanelLeftSide.SetColumnSpan(this.tableLayoutPanelButtons, 2);
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.Controls.Add(this.buttonImportFromExcel, 0, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonExport2Excel, 0, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonDrawTable, 1, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.btGeneric, 2, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.btGeneric1, 3, 0);
            this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelButtons.Location = new System.Drawing.Point(3, 339);
            this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
            this.tableLayoutPanelButtons.RowCount = 1;
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.Size = new System.Drawing.Size(587, 29);
            this.tableLayoutPanelButtons.TabIndex = 0;
            // 
            // buttonImportFromExcel
            // 
            this.buttonImportFromExcel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonImportFromExcel.AutoSize = true;
            this.buttonImportFromExcel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonImportFromExcel.Location = new System.Drawing.Point(97, 3);
            this.buttonImportFromExcel.Name = "buttonImportFromExcel";
            this.buttonImportFromExcel.Size = new System.Drawing.Size(98, 23);
            this.buttonImportFromExcel.TabIndex = 2;
            this.buttonImportFromExcel.Text = "Import from Excel";
            this.buttonImportFromExcel.UseVisualStyleBackColor = true;
            this.buttonImportFromExcel.Click += new System.EventHandler(this.buttonImportFromExcel_Click);
            // 
            // buttonExport2Excel
            // 
            this.buttonExport2Excel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonExport2Excel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonExport2Excel.Location = new System.Drawing.Point(3, 3);
            this.buttonExport2Excel.Name = "buttonExport2Excel";
            this.buttonExport2Excel.Size = new System.Drawing.Size(88, 23);
            this.buttonExport2Excel.TabIndex = 0;
            this.buttonExport2Excel.Text = "Export to Excel";
            this.buttonExport2Excel.UseVisualStyleBackColor = true;
            this.buttonExport2Excel.Click += new System.EventHandler(this.buttonExport2Excel_Click);
            // 
            // buttonDrawTable
            // 
            this.buttonDrawTable.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonDrawTable.AutoSize = true;
            this.buttonDrawTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonDrawTable.Location = new System.Drawing.Point(201, 3);
            this.buttonDrawTable.Name = "buttonDrawTable";
            this.buttonDrawTable.Size = new System.Drawing.Size(72, 23);
            this.buttonDrawTable.TabIndex = 0;
            this.buttonDrawTable.Text = "Draw Table";
            this.buttonDrawTable.UseVisualStyleBackColor = true;
            this.buttonDrawTable.Click += new System.EventHandler(this.buttonDrawTable_Click);
            // 
            // btGeneric
            // 
            this.btGeneric.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btGeneric.AutoSize = true;
            this.btGeneric.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btGeneric.Location = new System.Drawing.Point(279, 3);
            this.btGeneric.Name = "btGeneric";
            this.btGeneric.Size = new System.Drawing.Size(54, 23);
            this.btGeneric.TabIndex = 1;
            this.btGeneric.Text = "Generic";
            this.btGeneric.UseVisualStyleBackColor = true;
            this.btGeneric.Visible = false;
            // 
            // btGeneric1
            // 
            this.btGeneric1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btGeneric1.AutoSize = true;
            this.btGeneric1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btGeneric1.Location = new System.Drawing.Point(339, 3);
            this.btGeneric1.Name = "btGeneric1";
            this.btGeneric1.Size = new System.Drawing.Size(60, 23);
            this.btGeneric1.TabIndex = 1;
            this.btGeneric1.Text = "Generic1";
            this.btGeneric1.UseVisualStyleBackColor = true;
            this.btGeneric1.Visible = false;
            // 
            // BidBrowserModify2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "BidBrowserModify2";
            this.Size = new System.Drawing.Size(774, 371);
            this.Load += new System.EventHandler(this.BidBrowser_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanelGrouping.ResumeLayout(false);
            this.tableLayoutPanelGrouping.PerformLayout();
            this.tableLayoutPanelLeftSide.ResumeLayout(false);
            this.tableLayoutPanelLeftSide.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.cmGrid.ResumeLayout(false);
            this.tableLayoutPanelButtons.ResumeLayout(false);
            this.tableLayoutPanelButtons.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
