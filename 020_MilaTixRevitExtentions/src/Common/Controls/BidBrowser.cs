/*
 * Shows a DataTable of element data as a grouping tree on the left and an editable grid on the
 * right. Init stores the table, the Revit application and a controller, reads the grouping fields
 * from the controller's filter and builds the tree. Selecting a node copies the source rows of
 * that node and its descendants into a fresh table, which ShowTmpTable binds to the grid;
 * _newOldRows maps each grid row back to its source row. Filtering, searching and sorting rebuild
 * the grid table from the rows it currently shows and carry that map along, so edits and deletes
 * still reach _dataTable. Reconfiguring the grouping snapshots the tree path, sort and current
 * cell with CollectUiData, rebuilds the tree, and then restores them in order with SetUiData.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using MilaTix.Revit.Extentions.Common.Interfaces;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;
using MilaTix.Revit.Extentions.DrawDataTable;
using MilaTix.Revit.Extentions.Utilities;

using MilaTix.Common.Model;
using MilaTix.CommonControls.UI.GetValueViews;
using MilaTix.Wpf.Extensions.Base;

using MilaTix.ElementExtentions;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.ElementUtils;

using MilaTix.ProgressBar;
using MilaTix.Utilities;
using StringUtils = MilaTix.Utilities.StringUtils;

using Ac.Mui;
using MilaTix.Revit.Extentions.Common.Controls.Modify2;
using MilaTix.Global;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using Window = System.Windows.Window;
using MilaTix.Common.Extensions;
using Category = Autodesk.Revit.DB.Category;
using Color = System.Drawing.Color;
using DataColumn = System.Data.DataColumn;
using DataRow = System.Data.DataRow;
using DataRowState = System.Data.DataRowState;
using View = Autodesk.Revit.DB.View;
using ElementFilter = MilaTix.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter;
using MilaTix.Revit.Extentions.Forms;
using FormConfgirueFilter = MilaTix.Revit.Extentions.Forms.FormConfgirueFilterModify2;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    public partial class BidBrowser : UserControl
    {
        #region Declaration
        #region Events

        /// <summary>
        /// Raised by ShowTmpTable after each rebind of the grid, with the grid as sender.
        /// </summary>
        public event EventHandler DataSourceChanged;
        /// <summary>
        /// Raised at the end of a node selection, after the grid has been filled. It is not raised
        /// for nodes tagged with TreeViewNodeCommands.
        /// </summary>
        public event EventHandler TreeAfterSelect;
        public event EventHandler DataUpdate;
        public event DataRowChangeEventHandler RowDeleted;
        /// <summary>
        /// Raised before the grouping dialog opens, whether or not the user confirms it.
        /// </summary>
        public event EventHandler BeforeConfigure;
        /// <summary>
        /// Raised only when the grouping dialog returns OK. At that point the tree has been
        /// rebuilt, but SetUiData has not yet restored the filters, sort and current cell.
        /// </summary>
        public event EventHandler AfterConfigure;
        /// <summary>
        /// Raised before miSelectColumn_Click changes the selection. AfterSelectColumns follows
        /// once every cell of the column is selected.
        /// </summary>
        public event EventHandler BeforeSelectColumns;
        public event EventHandler AfterSelectColumns;
        /// <summary>
        /// Raised before the selected rows are collected. AfterDelete is raised once after the last
        /// row is deleted, or from the catch block if any step throws.
        /// </summary>
        public event EventHandler BeforeDelete;
        public event EventHandler AfterDelete;
        /// <summary>
        /// Raised at the end of every node selection, right after TreeAfterSelect, and not by an
        /// insert.
        /// </summary>
        public event EventHandler AfterInsert;
        /// <summary>
        /// Raised by the Insert New Data Row menu item. The control itself adds no row; subscribers
        /// must do it.
        /// </summary>
        public event EventHandler InsertNewDataRow;
        /// <summary>
        /// When this has a subscriber, it replaces the built-in sort, both in SortDataGridView and
        /// after a column header click.
        /// </summary>
        public event SortDataEventHandler SortDataEvent;
        #endregion

        #region Data Field Declaration

       
        /// <summary>
        /// Exposes the live map rather than a copy, so subscribers and SortDataEvent handlers
        /// change the same dictionary the control uses.
        /// </summary>
        public Dictionary<DataRow, DataRow> NewOldRows
        {
            get { return _newOldRows; }
        }

        /// <summary>
        /// Returned so a host can add items to the menu. The Opening handler still decides which
        /// built-in items are enabled or visible.
        /// </summary>
        public ContextMenuStrip GridContextMenu
        {
            get { return cmGrid; }
        }

        public DataGridView DataGridView
        {
            get { return dataGridView; }
        }

        /// <summary>
        /// The setter only swaps the table. The tree and grid keep showing the old rows until
        /// UpdateTree runs.
        /// </summary>
        public DataTable DataTable
        {
            get { return _dataTable; }
            set { _dataTable = value; }
        }

        /// <summary>
        /// The fields in order: the first one gives the top level of the tree, and each later field
        /// gives the next level down.
        /// </summary>
        public List<string> GroupFields
        {
            get { return _groupFields; }
        }

        /// <summary>
        /// Holds the selection that was read from the controller most recently, by Init or the
        /// grouping dialog. GetNewlyAddedGroups compares against it.
        /// </summary>
        public ElementFilterSelected FilterSelected
        {
            get { return _filterSelected; }
        }

        /// <summary>
        /// A button that is hidden at design time; the host may show it and attach its own handler.
        /// </summary>
        public Button GenericButton
        {
            get { return btGeneric; }
        }

        public Button GenericButton1
        {
            get { return btGeneric1; }
        }

        public Button ConfigureGroupingButton
        {
            get { return buttonConfigureGrouping; }
        }

        /// <summary>
        /// Gives direct access to the tree. Node tags hold BidBrowserTreeViewTag objects, or
        /// TreeViewNodeCommands for nodes that a host form handles.
        /// </summary>
        public TreeView TreeView
        {
            get { return treeView; }
        }

        /// <summary>
        /// Each selected cell contributes its column, and duplicates are removed. The context menu
        /// enables Select Column, Search and Change Value only when exactly one column results.
        /// </summary>
        private List<DataGridViewColumn> GetSelectedColumns()
        {
            return dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn).Distinct().ToList();
        }

        /// <summary>
        /// The column names of the sort applied last. SetUiData reapplies them after a rebuild. A
        /// header click replaces them with a single column, and any sort error resets them to
        /// empty.
        /// </summary>
        public List<string> Sort = new List<string>();
        /// <summary>
        /// The tree path as pairs. ExpandNodes compares each Value with the node text one level at
        /// a time, starting below the root. A host form implementing IBidBrowserForm fills it on
        /// each node selection; otherwise it is cleared.
        /// </summary>
        public List<MilaTix.ElementExtentions.StorageClasses.KeyValue> RowFilter = new List<MilaTix.ElementExtentions.StorageClasses.KeyValue>();
        /// <summary>
        /// The column name and text value pairs of the grid filter applied last. SetUiData
        /// reapplies them after a rebuild. The next node selection clears them only when
        /// _resetRowFilterGrid is set.
        /// </summary>
        public List<MilaTix.ElementExtentions.StorageClasses.KeyValue> RowFilterGrid = new List<MilaTix.ElementExtentions.StorageClasses.KeyValue>();
        /// <summary>
        /// Together with RowIndex, this saves the current cell's position across a rebuild; -1 in
        /// either means no position. The cell is restored by index, not by record, so after a sort
        /// the same position can hold a different row.
        /// </summary>
        public int ColumnIndex = -1;
        public int RowIndex = -1;

        /// <summary>
        /// While true, SetData returns at once, and node selections do not refresh RowFilter. A
        /// mouse click on the tree and SetUiData set it back to false.
        /// </summary>
        public bool DataSettingsStarted;

        /// <summary>
        /// A one-shot switch. Setting it to false makes the next ShowTmpTable drop its table, leave
        /// the grid bound as it is, and set the switch back to true.
        /// </summary>
        public bool RefreshDataNeeded = true;
        /// <summary>
        /// Hold copies of Sort and RowFilter from CollectUiData until SetUiData applies them and
        /// empties the lists. They are copies because a tree rebuild and node selection replace or
        /// clear the originals.
        /// </summary>
        private List<string> _sortTmp = new List<string>();
        public List<MilaTix.ElementExtentions.StorageClasses.KeyValue> _rowFilterTmp = new List<MilaTix.ElementExtentions.StorageClasses.KeyValue>();

        #endregion
        #region ElementProperties
        /// <summary>
        /// The element list that FillMoreElementInfoIfNeeded passes back to RefillDataTable when
        /// new field groups are requested.
        /// </summary>
        public List<ElementInfoCS> _elements;
        #endregion
        #region Parameters
        public List<ParameterInfo> _allParameters;
        public List<ParameterInfo> _selectedParameter;
        #endregion

        #region Data
        /// <summary>
        /// The source table. Its DefaultView drives the tree, and grid edits and deletes reach it
        /// only through _newOldRows.
        /// </summary>
        public DataTable _dataTable;
        #endregion
        /// <summary>
        /// When true, UpdateTree sorts the source view by the grouping fields while building nodes,
        /// so siblings are created in sorted order. It then clears the view's sort again.
        /// </summary>
        public bool SortTreeView;
        #region SetBidGrid
       


        /// <summary>
        /// Reset to false each time the grouping dialog opens, and set to true only after an OK has
        /// rebuilt the tree, so subclasses can see whether the last configuration was applied.
        /// </summary>
        protected bool ConfigureGroupingOK;
        #endregion
        #region ArchSchedule
        #endregion
        #region Manage
      
        public UIApplication _uiApp;
        /// <summary>
        /// Supplies the ElementFilter and ElementFilterSelected pair. It is asked again each time
        /// grouping is configured, so it must return current settings.
        /// </summary>
        private BidBrowserControler _controler;

        /// <summary>
        /// Maps each tree node to the rows whose group path ends at that node. Only the final node
        /// of a path holds rows; its ancestors reach them through ViewGridRows.
        /// </summary>
        private Dictionary<TreeNode, List<DataRow>> _treeRows;
        private ElementFilter _filter;
        private ElementFilterSelected _filterSelected;
        private List<string> _groupFields;
        /// <summary>
        /// Maps each row of the table shown in the grid to its source row in _dataTable. Edits and
        /// deletes reach _dataTable only through this map, so every rebuild of the grid table must
        /// key it to the new rows. A built-in sort carries each row's source over to its copy.
        /// </summary>
        private Dictionary<DataRow, DataRow> _newOldRows;

        #endregion
        #region FilterByDataGrid

        /// <summary>
        /// Null means every non-group column of _dataTable is shown. Otherwise only the listed
        /// columns that exist appear, after the group columns.
        /// </summary>
        private List<string> _visibleColumns;
        private Document _document;
        private UIDocument _uidoc;
        /// <summary>
        /// Read when the context menu opens. A true value hides the item, and nothing in this
        /// control shows it again.
        /// </summary>
        public bool hideCopyRow = true;
        public bool hideInserRow = true;
        public bool hideSearch = true;
        private List<Document> _allDocuments;
        /// <summary>
        /// Stores the user's column widths by column name, so each rebind of the grid can restore
        /// them.
        /// </summary>
        private Dictionary<string, int> _columnsWidths;
        #endregion

        #region Modify
        /// <summary>
        /// Set by the grid's Sorted event and used once by the next column header click, which
        /// clears it.
        /// </summary>
        private bool sorted;
        /// <summary>
        /// When true, the next node selection clears RowFilterGrid and resets this flag.
        /// </summary>
        public bool _resetRowFilterGrid;
        /// <summary>
        /// When true, the last separator of the context menu is removed the next time the menu
        /// opens, and this flag is then cleared.
        /// </summary>
        public bool hideLastSeparator;
#endregion


        /// <summary>
        /// The cells chosen by the last Filter by Selected Data command.
        /// </summary>
        private List<DataGridViewCell> selected;



#endregion

        #region Constructor
        /// <summary>
        /// The maps and the disabled state are set up only outside the designer. The buttons and
        /// the context menu stay disabled until Init provides data.
        /// </summary>
        public BidBrowser()
        {
            InitializeComponent();
            try
            {
                // Hidden here; Init enables it but does not make it visible again.
                if (buttonDrawTable != null)
                {
                    buttonDrawTable.Visible = false;
                }
            }
            catch
            {
            }

            if (!DesignMode)
            {
                
                Localization.SetControlsText((Control)this);
                SetMenuItemsMultiLanguage();
                _treeRows = new Dictionary<TreeNode, List<DataRow>>();
                _newOldRows = new Dictionary<DataRow, DataRow>();
                _columnsWidths = new Dictionary<string, int>();
                buttonConfigureGrouping.Enabled = false;
                buttonExportToExcel.Enabled = false;
                buttonDrawTable.Enabled = false;


                cmGrid.Enabled = false;
            }
        }

        /// <summary>
        /// The localization keys equal the menu item names, and the resulting texts replace the
        /// designer captions.
        /// </summary>
        private void SetMenuItemsMultiLanguage()
        {
            menuItemDeleteRows.Text = Localization.GetString("menuItemDeleteRows");
            menuItemChangeValue.Text = Localization.GetString("menuItemChangeValue");
            menuItemSelectColumn.Text = Localization.GetString("menuItemSelectColumn");
            menuItemSort.Text = Localization.GetString("menuItemSort");
            menuItemFilterBySelectedData.Text = Localization.GetString("menuItemFilterBySelectedData");
            menuItemDistinctValues.Text = Localization.GetString("menuItemDistinctValues");
            menuItemRemoveFilter.Text = Localization.GetString("menuItemRemoveFilter");
            menuItemCopyToClipboard.Text = Localization.GetString("menuItemCopyToClipboard");
            menuItemCopyDataRow.Text = Localization.GetString("menuItemCopyDataRow");
            menuItemInsertNewDataRow.Text = Localization.GetString("menuItemInsertNewDataRow");
            menuItemSearch.Text = Localization.GetString("menuItemSearch");

        }
        #endregion

        #region Methods
        #region Init

        /// <summary>
        /// Requires the application to have an active UI document. The filter must be read before
        /// UpdateTree, because the tree levels come from its group fields. UpdateTree(null) selects
        /// the root, which raises AfterSelect and so fills the grid.
        /// </summary>
        public void Init(UIApplication uiApp, DataTable dataTable, BidBrowserControler controler)
        {
            _dataTable = dataTable;
            _uiApp = uiApp;
            _controler = controler;
            _document = uiApp.ActiveUIDocument.Document;
            _uidoc = new UIDocument(_document);
            _controler.GetFilter(out _filter, out _filterSelected);
            _groupFields = _filter.DeserializeSelected().Fields;
            
            UpdateTree(null);
            
            buttonConfigureGrouping.Enabled = true;
            buttonExportToExcel.Enabled = true;
            buttonDrawTable.Enabled = true;


            cmGrid.Enabled = true;
        }

        /// <summary>
        /// Stores the column list and the tree-sort flag before delegating, because the base Init
        /// builds the tree and grid, which read both values.
        /// </summary>
        public void Init(UIApplication uiApp, DataTable dataTable, List<string> visibleColumns, BidBrowserControler controler,bool sortTreeView = false)
        {
            _visibleColumns = visibleColumns;
            SortTreeView = sortTreeView;
            Init(uiApp, dataTable, controler);
        }

        /// <summary>
        /// Also stores the elements and documents that FillMoreElementInfoIfNeeded needs.
        /// SortTreeView is left at its current value.
        /// </summary>
        public void Init(UIApplication uiApp, DataTable dataTable, List<String> visibleColumns, BidBrowserControler controler, List<ElementInfoCS> elements, List<Document> allDocuments)
        {
            _allDocuments =  allDocuments;
            _elements = elements;
            _visibleColumns = visibleColumns;
            Init(uiApp, dataTable, controler);
        }
        #endregion
        #region EventHandlers

        /// <summary>
        /// Exports the grid as it is shown, so current filters and sort carry over.
        /// </summary>
        private void buttonExport2Excel_Click(object sender, EventArgs e)
        {
            MilaTix.Revit.Extentions.Export.Excel.ExportToExcel(dataGridView);
        }

        /// <summary>
        /// Turning off AllowUserToAddRows keeps the grid's blank new row out of the table the
        /// dialog receives. The button text becomes the dialog's caption.
        /// </summary>
        private void buttonDrawTable_Click(object sender, EventArgs e)
        {
            FindForm();
            dataGridView.AllowUserToAddRows = false;
            Autodesk.Revit.UI.UIApplication uiApp = _uiApp;
            TableDataFormatForm form = new TableDataFormatForm(dataGridView, uiApp, buttonDrawTable.Text, null);
            form.ShowDialog();
        }

        private void miCopyToClipboard_Click(object sender, EventArgs e)
        {
            // The clipboard is cleared first, so an empty selection leaves it empty instead of
            // holding older content.
            Clipboard.Clear();
            if (dataGridView.SelectedCells.Count > 0)
            {
                Clipboard.SetDataObject(dataGridView.GetClipboardContent());
            }
        }

        private void miSelectColumn_Click(object sender, EventArgs e)
        {
            if (BeforeSelectColumns != null)
            {
                BeforeSelectColumns(sender, e);
            }

            // Takes the first visible column found among the selected cells, in SelectedCells
            // order. Cells selected in other columns stay selected.
            DataGridViewColumn column = dataGridView.SelectedCells.Cast<DataGridViewCell>().Where(cell => cell.OwningColumn.Visible).Select(cell => cell.OwningColumn).Distinct().FirstOrDefault();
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
        /// Rebuilds the grid for the current node by running the selection handler again. Grid
        /// filters and any sort are not reapplied by this.
        /// </summary>
        public void Refresh()
        {
            TreeViewEventArgs eArgs = new TreeViewEventArgs(treeView.SelectedNode);
            treeView_AfterSelect(treeView, eArgs);
        }


        /// <summary>
        /// With the reset flag set, the replayed selection clears RowFilterGrid and shows all rows
        /// of the node again. Any sort applied to the grid is dropped as well.
        /// </summary>
        private void miRemoveFilter_Click(object sender, EventArgs e)
        {
            TreeViewEventArgs eArgs = new TreeViewEventArgs(treeView.SelectedNode);
            _resetRowFilterGrid = true;
            treeView_AfterSelect(sender, eArgs);
        }

        /// <summary>
        /// Asks the controller for the current filter and compares its groups with those in
        /// _filterSelected. If at least one group is new, it refills _dataTable with the added
        /// columns and rebuilds the tree.
        /// </summary>
        public void FillMoreElementInfoIfNeeded(object sender, EventArgs e)
        {
            ElementFilterSelected filterSelected;
            ElementFilter filter;
            _controler.GetFilter(out filter, out filterSelected);
            ElementFieldGroups newlyAddedGroups = GetNewlyAddedGroups(filterSelected.Groups);

            // A result of zero means no group was added, so the table and tree are left as they
            // are.
            if ((int)newlyAddedGroups !=0)
            {
                // The parameter dictionaries start empty and are passed by ref, so RefillDataTable
                // can fill them.
                ElementsToDataTable _elementsToDataTable = new ElementsToDataTable(false);
                Dictionary<string, ParameterInfo> parameters =
             new Dictionary<string, ParameterInfo>(); //Vsechny sloupce

                HashSet<string> parNames = new HashSet<string>(); //Vsechny sloupce
                Dictionary<string, ParameterInfo> selectedPar = new Dictionary<string, ParameterInfo>(parameters);
                List<ParameterInfo> cur_params = new List<ParameterInfo>();


                _dataTable = _elementsToDataTable.RefillDataTable(_elements, parNames,
                 ref parameters, ref selectedPar, _allDocuments,
                 true, _dataTable, newlyAddedGroups, _allDocuments);


                UpdateTree();
            }
        }

        /// <summary>
        /// Each group name from the list that is not already in _filterSelected.Groups is matched
        /// against five enum names and OR-ed into the result. For example, a list of Common and
        /// Cost with Common already stored gives Cost. Names outside those five add nothing.
        /// </summary>
        public ElementFieldGroups GetNewlyAddedGroups(List<string> groupList)
        {
            ElementFieldGroups newlyAddedGroups = 0;
            foreach (string group in groupList)
            {
                if (!_filterSelected.Groups.Contains(group))
                {
                    if (group == ElementFieldGroups.Architectural.ToString())
                    {
                        newlyAddedGroups = newlyAddedGroups | ElementFieldGroups.Architectural;
                    }
                    if (group == ElementFieldGroups.Common.ToString())
                    {
                        newlyAddedGroups = newlyAddedGroups | ElementFieldGroups.Common;
                    }
                    if (group == ElementFieldGroups.Host.ToString())
                    {
                        newlyAddedGroups = newlyAddedGroups | ElementFieldGroups.Host;
                    }
                    if (group == ElementFieldGroups.Mechanical.ToString())
                    {
                        newlyAddedGroups = newlyAddedGroups | ElementFieldGroups.Mechanical;
                    }
                    if (group == ElementFieldGroups.Cost.ToString())
                    {
                        newlyAddedGroups = newlyAddedGroups | ElementFieldGroups.Cost;
                    }
                }

            }
            return newlyAddedGroups;
        }
        /// <summary>
        /// Reads a fresh filter pair before opening the dialog, and uses the clicked button's text
        /// as its caption. On OK it snapshots the UI state before the rebuild wipes it, rebuilds
        /// the tree from the new fields, raises AfterConfigure, and then restores the state. Cancel
        /// leaves everything unchanged.
        /// </summary>
        protected virtual void buttonConfigureGrouping_Click(object sender, EventArgs e)
        {
            if (BeforeConfigure != null)
            {
                BeforeConfigure(sender, e);
            }
            ConfigureGroupingOK = false;
            
            _controler.GetFilter(out _filter, out _filterSelected);

            FormConfgirueFilter form = new FormConfgirueFilter(_filter, _filterSelected, ((Button)sender).Text);
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                CollectUiData();
                _groupFields = _filter.DeserializeSelected().Fields;
                UpdateTree();
                ConfigureGroupingOK = true;
                if (AfterConfigure != null)
                {
                    AfterConfigure(sender, e);
                }
                SetUiData();
            }
        }

        /// <summary>
        /// Saves copies of Sort and RowFilter and the position of the first selected cell. With no
        /// selection, SelectedCells[0] throws, and the catch records -1 for both indices.
        /// </summary>
        public void CollectUiData()
        {

            _sortTmp = StringUtils.Clone(Sort);

            _rowFilterTmp = MilaTix.ElementExtentions.StorageClasses.KeyValue.Clone(RowFilter);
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
        /// The steps run in a fixed order because each acts on the grid the previous one produced.
        /// The tree path is reselected, which refills the grid; then the grid filter, then the
        /// sort, then the current cell is restored. DataSettingsStarted is cleared first, because
        /// SetData returns at once while it is true.
        /// </summary>
        public void SetUiData()
        {
            try
            {
               
                if (_rowFilterTmp.Count > 0)
                {
                    RowFilter = MilaTix.ElementExtentions.StorageClasses.KeyValue.Clone(_rowFilterTmp);
                    DataSettingsStarted = false;
                    SetData();
                }

                try
                {
                    // RowFilterGrid is not part of the snapshot; its current value is applied on
                    // top of the rows that the tree path selected.
                    if (RowFilterGrid.Count > 0)
                    {
                        FilterByCells(RowFilterGrid);
                    }
                }
                catch
                {
                }
               

                if (_sortTmp.Count > 0)
                {
                    Sort = StringUtils.Clone(_sortTmp);
                    SortDataGridView(Sort);
                }
                // The snapshots are emptied so a later call does not reapply stale settings.
                _sortTmp = new List<string>();
                _rowFilterTmp = new List<MilaTix.ElementExtentions.StorageClasses.KeyValue > ();


                if (ColumnIndex >= 0 && RowIndex >= 0)
                {
                    try
                    {
                        // If the rebuilt grid has fewer rows or columns, the indexer throws and
                        // the cell simply stays where it is.
                        dataGridView.CurrentCell = dataGridView.Rows[RowIndex].Cells[ColumnIndex];
                    }
                    catch
                    {
                    }
                   
                   
                }
                ColumnIndex = -1;
                RowIndex = -1;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Each visible row of the source view descends from the root, one grouping field at a
        /// time, reusing the child whose tag value equals the row's value or adding a new one. For
        /// example, with fields [Level, Category], a row with L1 and Walls lands under root &gt; L1
        /// &gt; Walls. A field missing from the table is skipped as a level for every row.
        /// </summary>
        public void UpdateTree(TreeNode selectedNode=null)
        {
            // Clearing the old nodes also empties the map, so no stale node keeps rows.
            _treeRows.Clear();
            treeView.Nodes.Clear();
            treeView.BeginUpdate();

            TreeNode rootNode = null;
            if (_uidoc != null && _uidoc.Document != null && _uidoc.Document.ProjectInformation != null && !string.IsNullOrEmpty(_uidoc.Document.ProjectInformation.Name))
            {
                // The root is named after the project when the document has a non-empty project
                // name; otherwise it gets a localized caption.
                rootNode = treeView.Nodes.Add(_uidoc.Document.ProjectInformation.Name);
            }
            else
            {
                rootNode = treeView.Nodes.Add(Localization.GetString("globalCaptionDocument"));
            }

            if (SortTreeView)
            {
                try
                {
                    string sortString = DataSetUtilities.GetSortString4DataView(_groupFields);
                    _dataTable.DefaultView.Sort = sortString;
                }
                catch
                {
                }
            }
            // DefaultView normally hides deleted rows, so rows deleted through the grid drop out
            // of the tree at the next rebuild.
            foreach (DataRowView drv in _dataTable.DefaultView)
            {
                DataRow row = drv.Row;
                TreeNode parentNode = rootNode;
                foreach (string field in _groupFields)
                {
                    if (_dataTable.Columns.Contains(field))
                    {
                        object fieldValue = row[field];
                        TreeNode node = null;
                        foreach (TreeNode child in parentNode.Nodes)
                        {
                            BidBrowserTreeViewTag tag = child.Tag as BidBrowserTreeViewTag;
                            // Matches use the value's own Equals, so values of different types
                            // never share a node. Every DBNull row compares equal, so all such
                            // rows share one node.
                            if (fieldValue.Equals(tag.FieldValue))
                            {
                                node = child;
                                break;
                            }
                        }
                        if (node == null)
                        {
                            // A DBNull value prints as an empty string, so it also gets the
                            // localized empty caption.
                            if (fieldValue == null || string.IsNullOrEmpty(fieldValue.ToString()))
                            {
                                node = parentNode.Nodes.Add(TranslationUtilities.GetMessageText("globalCaptionEmptyPlus"));
                            }
                            else
                            {
                                node = parentNode.Nodes.Add(fieldValue.ToString());
                            }
                            // The tag keeps the raw value, not the caption text, so later rows are
                            // compared against the real value.
                            node.Tag = new BidBrowserTreeViewTag(field, fieldValue, null);
                        }
                        parentNode = node;
                    }
                }
                if (!_treeRows.ContainsKey(parentNode))
                {
                    _treeRows.Add(parentNode, new List<DataRow>());
                }
                _treeRows[parentNode].Add(row);
            }

            treeView.EndUpdate();
            rootNode.Expand();
            // A node passed in is matched only against the root's direct children, by Name when
            // both have one and otherwise by their string form. If no child matches, this method
            // selects nothing.
            if (selectedNode == null)
            {
                treeView.SelectedNode = rootNode;
            }
            else
            {
                try
                {
                    foreach (TreeNode rootNodeChild in rootNode.Nodes)
                    {
                        if ((!string.IsNullOrEmpty(rootNodeChild.Name) && !string.IsNullOrEmpty(selectedNode.Name) && rootNodeChild.Name.Equals(selectedNode.Name))
                            ||
                            (string.IsNullOrEmpty(rootNodeChild.Name) && string.IsNullOrEmpty(selectedNode.Name) && rootNodeChild.ToString().Equals(selectedNode.ToString())))
                        {
                            treeView.SelectedNode = rootNodeChild;
                            break;
                        }
                    }
                }
                catch
                {
                    treeView.SelectedNode = rootNode;
                }
            }
            if (SortTreeView)
            {
                // The sort is cleared so later readers of DefaultView see the table in its own
                // order.
                _dataTable.DefaultView.Sort = "";
            }
            
        }


        private void miFilterBySelectedData_Click(object sender, EventArgs e)
        {
            selected = new List<DataGridViewCell>();
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                selected.Add(cell);
               
            }
            // Stored as column-and-text pairs so SetUiData can apply the same filter again after
            // the grid is rebuilt.
            RowFilterGrid = GetDictionary(selected);
            FilterByCells(RowFilterGrid);
        }

        /// <summary>
        /// Produces one pair per cell. Two cells from the same column give two pairs with the same
        /// key, which FilterByCells treats as alternatives.
        /// </summary>
        private List<MilaTix.ElementExtentions.StorageClasses.KeyValue> GetDictionary(List<DataGridViewCell> cells)
        {
            List<MilaTix.ElementExtentions.StorageClasses.KeyValue> filterData = new List<MilaTix.ElementExtentions.StorageClasses.KeyValue>();
           
            foreach (DataGridViewCell cell in cells)
            {
                filterData.Add(new MilaTix.ElementExtentions.StorageClasses.KeyValue(cell.OwningColumn.Name, cell.Value.ToString()));
            }
            return filterData;
        }



        /// <summary>
        /// A row passes when, in every column that has chosen cells, its value equals at least one
        /// of them. For example, with cells Level=L1, Level=L2 and Category=Walls, a row L2/Walls
        /// passes and L3/Walls does not. Each row's entry in the map is taken out and, if the row
        /// passes, moved to its copy, so copies keep pointing at the source rows.
        /// </summary>
        private void FilterByCells(List<DataGridViewCell> cells)
        {
            DataTable tmp = GetTmpTable();
            Dictionary<int, bool> isOK = new Dictionary<int, bool>(cells.Count);
            foreach (DataGridViewRow dgRow in dataGridView.Rows)
            {
                isOK.Clear();
                foreach (DataGridViewCell dgCell in cells)
                {
                    if (!isOK.ContainsKey(dgCell.ColumnIndex))
                    {
                        isOK.Add(dgCell.ColumnIndex, false);
                    }
                    // Compares the raw values. The key/value overload compares their text instead.
                    if (dgRow.Cells[dgCell.ColumnIndex].Value.Equals(dgCell.Value))
                    {
                        isOK[dgCell.ColumnIndex] = true;
                    }
                }
                bool ok = true;
                foreach (bool b in isOK.Values)
                {
                    if (!b)
                    {
                        ok = false;
                        break;
                    }
                }
                DataRow oldRow = ((DataRowView)dgRow.DataBoundItem).Row;
                DataRow nOldRow = null;
                if (_newOldRows.ContainsKey(oldRow))
                {
                    nOldRow = _newOldRows[oldRow];
                    _newOldRows.Remove(oldRow);
                }
                else
                {
                    // A grid row with no entry in the map is treated as its own source.
                    nOldRow = oldRow;
                }
                if (ok)
                {
                    DataRow newRow = tmp.NewRow();
                    foreach (DataColumn column in tmp.Columns)
                    {
                        newRow[column.ColumnName] = oldRow[column.ColumnName];
                    }
                    tmp.Rows.Add(newRow);
                    _newOldRows.Add(newRow, nOldRow);
                }
            }
            ShowTmpTable(tmp);
        }

        /// <summary>
        /// The same AND-across-columns, OR-within-a-column rule, but each column is found by name
        /// and matched by the text of its value. This lets pairs saved in RowFilterGrid match rows
        /// of a rebuilt grid.
        /// </summary>
        public void FilterByCells(List<MilaTix.ElementExtentions.StorageClasses.KeyValue> filterData)
        {
            DataTable tmp = GetTmpTable();
            Dictionary<int, bool> isOK = new Dictionary<int, bool>(filterData.Count);
            foreach (DataGridViewRow dgRow in dataGridView.Rows)
            {
                isOK.Clear();
                foreach (MilaTix.ElementExtentions.StorageClasses.KeyValue data in filterData)
                {
                    DataGridViewColumn column = dataGridView.Columns[data.Key];
                    if (!isOK.ContainsKey(column.Index))
                    {
                        isOK.Add(column.Index, false);
                    }
                    if (dgRow.Cells[column.Index].Value.ToString() == data.Value)
                    {
                        isOK[column.Index] = true;
                    }
                }
                bool ok = true;
                foreach (bool b in isOK.Values)
                {
                    if (!b)
                    {
                        ok = false;
                        break;
                    }
                }
                DataRow oldRow = ((DataRowView)dgRow.DataBoundItem).Row;
                DataRow nOldRow = null;
                if (_newOldRows.ContainsKey(oldRow))
                {
                    nOldRow = _newOldRows[oldRow];
                    _newOldRows.Remove(oldRow);
                }
                else
                {
                    nOldRow = oldRow;
                }
                if (ok)
                {
                    DataRow newRow = tmp.NewRow();
                    foreach (DataColumn column in tmp.Columns)
                    {
                        newRow[column.ColumnName] = oldRow[column.ColumnName];
                    }
                    tmp.Rows.Add(newRow);
                    _newOldRows.Add(newRow, nOldRow);
                }
            }
            ShowTmpTable(tmp);
        }

        /// <summary>
        /// The predicate used by FilterRows. It receives the row of the current grid table, not the
        /// source row.
        /// </summary>
        public delegate bool ShowRow<T>(T x);

        /// <summary>
        /// Handlers get the unsorted grid table, an empty table with the grid's layout, the sort
        /// fields and the live row map. They must fill the empty table and the map.
        /// </summary>
        public delegate void SortDataEventHandler(object sender, BidBrowserSortDataEventArgs e);

        /// <summary>
        /// Keeps the grid rows that the predicate accepts and moves their map entries to the
        /// copies. A null predicate leaves the grid empty. Every grid row must already be in the
        /// map, because the lookup uses the indexer.
        /// </summary>
        public void FilterRows(ShowRow<object> showRow)
        {
            DataTable tmp = GetTmpTable();

            foreach (DataGridViewRow dgRow in dataGridView.Rows)
            {
                DataRow oldRow = ((DataRowView)dgRow.DataBoundItem).Row;
                DataRow nOldRow = _newOldRows[oldRow];
                _newOldRows.Remove(oldRow);
                if (showRow != null && showRow(oldRow))
                {
                    DataRow newRow = tmp.NewRow();
                    foreach (DataColumn column in tmp.Columns)
                    {
                        newRow[column.ColumnName] = oldRow[column.ColumnName];
                    }
                    tmp.Rows.Add(newRow);
                    _newOldRows.Add(newRow, nOldRow);
                }
            }
            ShowTmpTable(tmp);
        }

        /// <summary>
        /// Binds a freshly built table to the grid. Group columns get a light yellow background,
        /// and stored widths are reapplied.
        /// </summary>
        private void ShowTmpTable(DataTable t)
        {

            // When skipped, t is dropped and the grid keeps the table it already shows.
            if (RefreshDataNeeded == false)
            {
                RefreshDataNeeded = true;
                return;
            }
            // The data source is set to null first, so the grid drops its old columns before the
            // new table generates them.
            dataGridView.DataSource = null;
            GC.Collect();
            dataGridView.DataSource = t;
            foreach (string field in _groupFields)
            {
                if (_dataTable.Columns.Contains(field))
                {
                    // These columns exist because GetTmpTable adds every present grouping field.
                    dataGridView.Columns[field].DefaultCellStyle.BackColor = Color.FromArgb(255, 255, 255, 128);
                }
            }
            // The handler is detached while stored widths are applied, so it does not write into
            // _columnsWidths while its keys are being enumerated.
            dataGridView.ColumnWidthChanged -= dataGridView_ColumnWidthChanged;
            foreach (string key in _columnsWidths.Keys)
            {
                if (dataGridView.Columns.Contains(key))
                {
                    dataGridView.Columns[key].Width = _columnsWidths[key];
                }
            }
            dataGridView.ColumnWidthChanged += dataGridView_ColumnWidthChanged;
            if (DataSourceChanged != null)
            {
                DataSourceChanged(dataGridView, new EventArgs());
            }
        }

        /// <summary>
        /// Returns an empty table with the grid's column layout. The grouping fields come first, in
        /// grouping order and read-only except globalCaptionParameterGroup; then come the visible
        /// columns, or every other column. Read-only columns make their grid cells read-only, which
        /// disables Change Value for them.
        /// </summary>
        private DataTable GetTmpTable()
        {
            DataTable tmp = new DataTable();
            foreach (string field in _groupFields)
            {
                if (_dataTable.Columns.Contains(field))
                {
                    if (field == "globalCaptionParameterGroup")
                    {
                        tmp.Columns.Add(field,_dataTable.Columns[field].DataType).ReadOnly = false;
                    }
                    else
                    {
                       tmp.Columns.Add(field,_dataTable.Columns[field].DataType).ReadOnly = true; 
                    }
                }
            }
            if (_visibleColumns != null)
            {
                foreach (string field in _visibleColumns)
                {
                    // Visible columns that are also grouping fields are already present and are
                    // not added twice.
                    if (_dataTable.Columns.Contains(field) && !_groupFields.Contains(field))
                    {
                        tmp.Columns.Add(field, _dataTable.Columns[field].DataType);
                    }
                }
            }
            else
            {
                foreach (DataColumn column in _dataTable.Columns)
                {
                    if (!_groupFields.Contains(column.ColumnName))
                    {
                        tmp.Columns.Add(column.ColumnName, column.DataType);
                    }
                } 
                 
            }

           

            return tmp;
        }

        /// <summary>
        /// Nodes tagged with TreeViewNodeCommands are handed to a host form implementing
        /// ITreeViewNodeCommandsProceeder, which fills the grid itself. Any other node rebuilds the
        /// grid from its own rows and those of its descendants, with a fresh map.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode selectedNode = e.Node;
            if (selectedNode.Tag is TreeViewNodeCommands)
            {
                ITreeViewNodeCommandsProceeder proceeder = FindForm() as ITreeViewNodeCommandsProceeder;
                if (proceeder != null)
                {
                    proceeder.AfterSelect(ref dataGridView, selectedNode);
                }
                return;
            }

            _newOldRows.Clear();
            DataTable t = GetTmpTable();
            // While a saved path is being restored, RowFilter must keep the restored values, so it
            // is not refreshed from the node.
            if (!DataSettingsStarted)
            {
               SetRowFilter(selectedNode);

                if (_resetRowFilterGrid)
                {
                    RowFilterGrid = new List<MilaTix.ElementExtentions.StorageClasses.KeyValue>();
                    _resetRowFilterGrid = false;
                }
            }
            ViewGridRows(t, selectedNode);
            ShowTmpTable(t);
            if (TreeAfterSelect != null)
            {
                TreeAfterSelect(sender, e);
            }
            if (AfterInsert != null)
            {
                AfterInsert(sender, e);
            }
        }

        /// <summary>
        /// Children are visited before the node's own rows, so the whole subtree is collected;
        /// selecting the root shows every row. Deleted or detached source rows are skipped, and
        /// each copy is added to the map against its source.
        /// </summary>
        private void ViewGridRows(DataTable t, TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                ViewGridRows(t, child);
            }
            if (_treeRows.ContainsKey(node))
            {
                foreach (DataRow row in _treeRows[node])
                {

                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    {
                        DataRow copy = t.NewRow();
                        foreach (DataColumn col in t.Columns)
                        {
                            copy[col.ColumnName] = row[col.ColumnName];
                        }

                        _newOldRows.Add(copy, row);
                        t.Rows.Add(copy);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a table with one column for each selected visible column and fills each column
        /// from the top, independently of the others. Row i holds the i-th distinct value of each
        /// column, so a row is not a record. For example, Level values L1, L2, L3 and the single
        /// Category value Walls give rows L1/Walls, L2/empty and L3/empty.
        /// </summary>
        private void miDistinctValues_Click(object sender, EventArgs e)
        {
            IEnumerable<DataGridViewColumn> columns = dataGridView.SelectedCells.Cast<DataGridViewCell>().Where(cell => cell.OwningColumn.Visible).Select(cell => cell.OwningColumn).Distinct();
            DataTable tmp = new DataTable();
            Dictionary<string, string> columnHeaders = new Dictionary<string, string>();
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                if (columns.Contains(column))
                {
                   
                    tmp.Columns.Add(column.Name, column.ValueType);
                    columnHeaders.Add(column.Name, column.HeaderText);
                }
             
            }

            foreach (DataGridViewColumn column in columns)
            {
                // Only visible rows with non-DBNull values are used. The values are sorted before
                // duplicates are removed, so the dialog lists them in ascending order.
                IEnumerable<object> values = dataGridView.Rows.Cast<DataGridViewRow>().Where(row => row.Visible && !(row.Cells[column.Index].Value == DBNull.Value)).OrderBy(row => row.Cells[column.Index].Value).Select(row => row.Cells[column.Index].Value).Distinct();
                int i = 0;
                foreach (object value in values)
                {
                    DataRow newDataRow;
                    if (i < tmp.Rows.Count)
                    {
                        newDataRow = tmp.Rows[i];
                    }
                    else
                    {
                        newDataRow = tmp.NewRow();
                        tmp.Rows.Add(newDataRow);
                    }
                    newDataRow[column.Name] = value;
                    i++;
                }
            }

            DistinctValuesForm form = new DistinctValuesForm(tmp, columnHeaders);
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                // Each value picked in the dialog is replaced by the first grid cell in the same
                // column holding an equal value. The filter then compares values, so one
                // representative cell per value is enough.
                List<DataGridViewCell> cells = new List<DataGridViewCell>();
                foreach (DataGridViewCell cell in form.SelectedCells)
                {
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        if (cell.Value.Equals(row.Cells[cell.OwningColumn.Name].Value))
                        {
                            cells.Add(row.Cells[cell.OwningColumn.Name]);
                            break;
                        }
                    }
                }

                RowFilterGrid = GetDictionary(cells);
                

                FilterByCells(cells);
                
            }
        }

        private void menuItemSearch_Click(object sender, EventArgs e)
        {
            InitializeSearchInSelectedColumn(dataGridView);

        }



        /// <summary>
        /// Offers eight match types, each using its localized caption as both value and label, and
        /// preselects Begins With. On OK it searches the column of the first selected cell. Each
        /// hit becomes the first grid cell holding the same value, and the grid is filtered to
        /// those values. Any exception here is swallowed.
        /// </summary>
        private void InitializeSearchInSelectedColumn(DataGridView currentDataGridView)
        {
            try
            {
                List<DisplayModel<string>> displayModelsSearchTypes = new List<DisplayModel<string>>()
                    {
                        Localization.GetString("comboBoxItemSearchEquals").ToDisplayModel(Localization.GetString("comboBoxItemSearchEquals")),
                        Localization.GetString("comboBoxItemSearchDoesNotEqual").ToDisplayModel(Localization.GetString("comboBoxItemSearchDoesNotEqual")),
                        Localization.GetString("comboBoxItemSearchContains").ToDisplayModel(Localization.GetString("comboBoxItemSearchContains")),
                        Localization.GetString("comboBoxItemSearchDoesNotContain").ToDisplayModel(Localization.GetString("comboBoxItemSearchDoesNotContain")),
                        Localization.GetString("comboBoxItemSearchBeginsWith").ToDisplayModel(Localization.GetString("comboBoxItemSearchBeginsWith")),
                        Localization.GetString("comboBoxItemSearchDoesNotBeginWith").ToDisplayModel(Localization.GetString("comboBoxItemSearchDoesNotBeginWith")),
                        Localization.GetString("comboBoxItemSearchEndsWith").ToDisplayModel(Localization.GetString("comboBoxItemSearchEndsWith")),
                        Localization.GetString("comboBoxItemSearchDoesNotEndWith").ToDisplayModel(Localization.GetString("comboBoxItemSearchDoesNotEndWith"))
                    };
                DisplayModel<string> selectedAction = displayModelsSearchTypes.Find(x => x.Value == Localization.GetString("comboBoxItemSearchBeginsWith"));
                GetValueComboboxWithTextViewModel<string, string> comboboxWithTextViewModel = GetValueBySelection<string>.Create(displayModelsSearchTypes, selectedAction);
                comboboxWithTextViewModel.ComboboxLabel = Localization.GetString("labelSearchType") + ":";

                Window dialogBox = (Window)GetValueComboboxWithText.Create(comboboxWithTextViewModel);
                dialogBox.Title = Localization.GetString("menuItemSearch");
                if (dialogBox.ShowDialog().GetValueOrDefault())
                {
                    string searchType = comboboxWithTextViewModel.SelectedItem.Value;
                    string searchValue = comboboxWithTextViewModel.TextValue;
                    List<DataGridViewRow> listDataGridViewRow = Search(searchType, searchValue, currentDataGridView);
                    if (listDataGridViewRow != null && listDataGridViewRow.Count > 0)
                    {
                        List<DataGridViewCell> selected = new List<DataGridViewCell>();
                        foreach (DataGridViewRow dataGridViewRow in listDataGridViewRow)
                        {
                            foreach (DataGridViewRow dgRow in currentDataGridView.Rows)
                            {
                                // Matches by value within the searched column, so several hits
                                // with the same value all lead to one cell.
                                if (dgRow.Cells[currentDataGridView.SelectedCells[0].OwningColumn.Name].Value.Equals(dataGridViewRow.Cells[currentDataGridView.SelectedCells[0].OwningColumn.Name].Value))
                                {
                                    selected.Add(dgRow.Cells[currentDataGridView.SelectedCells[0].OwningColumn.Name]);
                                    break;
                                }
                            }
                        }

                        RowFilterGrid = GetDictionary(selected);
                        FilterByCells(selected);
                    }
                    else
                    {
                        // Shown for no hits and also when Search returns null for an unknown type
                        // or an error.
                        MessageBoxUtilities.ShowMessage("messageSearchYieldedNoResults", MessageBoxIcon.Information);
                    }
                }
            }
            catch
            {


            }
        }

        /// <summary>
        /// Chooses the comparison by matching searchType against the same localized captions the
        /// dialog offered. Only visible rows with a non-null, non-DBNull value in the first
        /// selected cell's column are considered, including for the negated types. Equals and
        /// Contains compare ordinally; StartsWith and EndsWith use the current culture. All are
        /// case-sensitive.
        /// </summary>
        private List<DataGridViewRow> Search(string searchType, string searchValue, DataGridView searchDatagridView)
        {
            try
            {
                if (searchType.Equals(Localization.GetString("comboBoxItemSearchEquals")))
                {
                    return
                        searchDatagridView.Rows.Cast<DataGridViewRow>().Where(
                            row =>
                            row.Visible &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().Equals(
                                searchValue)).ToList();
                }
                if (searchType.Equals(Localization.GetString("comboBoxItemSearchDoesNotEqual")))
                {
                    return
                        searchDatagridView.Rows.Cast<DataGridViewRow>().Where(
                            row =>
                            row.Visible &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null &&
                            !row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().Equals(
                                searchValue)).ToList();
                }
                if (searchType.Equals(Localization.GetString("comboBoxItemSearchContains")))
                {
                    return
                        searchDatagridView.Rows.Cast<DataGridViewRow>().Where(
                            row =>
                            row.Visible &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().Contains(
                                searchValue)).ToList();
                }
                if (searchType.Equals(Localization.GetString("comboBoxItemSearchDoesNotContain")))
                {
                    return
                        searchDatagridView.Rows.Cast<DataGridViewRow>().Where(
                            row =>
                            row.Visible &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null &&
                            !row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().Contains(
                                searchValue)).ToList();
                }
                if (searchType.Equals(Localization.GetString("comboBoxItemSearchBeginsWith")))
                {
                    return
                        searchDatagridView.Rows.Cast<DataGridViewRow>().Where(
                            row =>
                            row.Visible &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().StartsWith(
                                searchValue)).ToList();
                }
                if (searchType.Equals(Localization.GetString("comboBoxItemSearchDoesNotBeginWith")))
                {
                    return
                        searchDatagridView.Rows.Cast<DataGridViewRow>().Where(
                            row =>
                            row.Visible &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null &&
                            !row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().StartsWith(
                                searchValue)).ToList();
                }
                if (searchType.Equals(Localization.GetString("comboBoxItemSearchEndsWith")))
                {
                    return
                        searchDatagridView.Rows.Cast<DataGridViewRow>().Where(
                            row =>
                            row.Visible &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().EndsWith(
                                searchValue)).ToList();
                }
                if (searchType.Equals(Localization.GetString("comboBoxItemSearchDoesNotEndWith")))
                {
                    return
                        searchDatagridView.Rows.Cast<DataGridViewRow>().Where(
                            row =>
                            row.Visible &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value &&
                            row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null &&
                            !row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().EndsWith(
                                searchValue)).ToList();
                }
               

            }
            catch
            {
                return null;
            }
            return null;
        }
        /// <summary>
        /// With a handler attached, the grid shows no default error dialog, and conversion errors
        /// are ignored here.
        /// </summary>
        private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            
        }
        /// <summary>
        /// Copies every column of the edited grid row into its source row, not just the changed
        /// cell. A column that cannot be written, such as one missing from the source, is skipped
        /// on its own. Rows without an entry in the map are not written back.
        /// </summary>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                DataRow row = ((DataRowView) dataGridView.Rows[e.RowIndex].DataBoundItem).Row;
                if (_newOldRows.ContainsKey(row))
                {
                    DataRow oldRow = _newOldRows[row];
                    foreach (DataColumn column in row.Table.Columns)
                    {
                        try
                        {
                            oldRow[column.ColumnName] = row[column.ColumnName];
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the hide flags, and the one-time separator removal, each time the menu opens.
        /// Change Value needs exactly one selected column, not read-only, and no read-only selected
        /// cell. Search needs one column, and every selected cell must be a text-box cell of string
        /// type. Delete needs whole rows selected.
        /// </summary>
        private void cmGrid_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

            if (hideCopyRow == true)
            {
                menuItemCopyDataRow.Visible = false;

            }
            if (hideInserRow == true)
            {
                menuItemInsertNewDataRow.Visible = false;
            }
            if (hideSearch && menuItemSearch != null)
            {
                menuItemSearch.Visible = false;
                
            }

            if (hideLastSeparator)
            {
                try
                {
                    // The flag is cleared only after a successful removal. If the removal throws,
                    // it is tried again on the next opening.
                    int lastMenuSeparatorIndex = GuiControlUtils.GetLastMenuSeparatorIndex(cmGrid.Items);
                    cmGrid.Items.RemoveAt(lastMenuSeparatorIndex);
                    hideLastSeparator = false;
                }
                catch
                {

                }

            }

            List<DataGridViewColumn> columns = GetSelectedColumns();
            menuItemChangeValue.Enabled = false;
			 menuItemSelectColumn.Enabled = false;
            if (menuItemSearch != null)
            {
                menuItemSearch.Enabled = false;
            }
            if (columns.Count == 1)
            {
                menuItemSelectColumn.Enabled = true;
                if (menuItemSearch != null)
                {
                    menuItemSearch.Enabled = true;
                }
                    if (columns[0].ReadOnly == false)
                    {
                        menuItemChangeValue.Enabled = true;
                        
                    }
                
            }
            
            if (dataGridView.SelectedRows.Count == 0)
            {
                menuItemDeleteRows.Enabled = false;
            }
            else
            {
                menuItemDeleteRows.Enabled = true;
            }
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                if (cell.ReadOnly == true)
                {
                    menuItemChangeValue.Enabled = false;
                    break;
                }
            }
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                if (cell.ValueType != typeof(string) || !(cell is DataGridViewTextBoxCell))
                {
                    menuItemSearch.Enabled = false;
                    
                    return;
                }
            }

        }

        /// <summary>
        /// The discipline column is recognised by the grid having an ZALTEZAElementHid column and the
        /// selected column's name equalling the VIEW_DISCIPLINE label. In that column, a value that
        /// doesn't parse as ViewDiscipline opens no dialog.
        /// </summary>
        protected virtual void miChangeValue_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedCells.Count > 0)
            {
                // The first selected cell decides the branch, even when the selection spans
                // several columns.
                if (dataGridView.Columns.Contains("ZALTEZAElementHid") && dataGridView.SelectedCells[0].OwningColumn.Name == GetDisciplineParameterName())
                {
					object selectedVal = dataGridView.SelectedCells[0].Value;
                    string v = selectedVal.ToString();
                    ViewDiscipline initialDiscipline = ViewDiscipline.Architectural; //default istar value and overwrite if enum parse is succesful
                    // Enum.TryParse is case-sensitive and also accepts numeric text, so a digit
                    // string can select a discipline here.
                    if (Enum.TryParse(v, out initialDiscipline))
                    {
                        InvokeChangeValueForDiscipline(initialDiscipline);
                        return;
                    }
                  
                }
                else
                {
                    // The dialog is built from the first selected cell. The value it returns is
                    // written to every writable selected cell.
                    FormGetValue form = new FormGetValue(Localization.GetString("menuItemChangeValue"), dataGridView.SelectedCells[0]);
                   
                   
                    form.ShowDialog();



                    if (form.DialogResult == DialogResult.OK)
                    {
                        //addition for modifying sorting after the values change
                        string ColumnName = "";
                        List<Tuple<DataRow, string>> RowsList = new List<Tuple<DataRow, string>>();
                        // The before/after pair brackets the cell writes. ColumnName and RowsList
                        // carry state from the first call to the second.
                        BidBrowserModify2.IfColumnSortedBeforeChange(dataGridView, out ColumnName, out RowsList);

                        foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                        {
                            if (cell.ReadOnly == false)
                            {
                                // Each write raises CellValueChanged, which copies the row back to
                                // its source.
                                cell.Value = form.ReturnValue;
                            }
                        }

                        //addition for modifying sorting after the values changed
                        BidBrowserModify2.IfColumnSortedAfterChange(dataGridView, ColumnName, RowsList);
                        buttonExportToExcel.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Lists six disciplines labelled with their enum names and preselects the current one. If
        /// that value is not among the six, Find returns null and no item is preselected. The
        /// chosen discipline is written as its name into every writable selected cell, with the
        /// same sort bracketing as the generic path.
        /// </summary>
        internal void InvokeChangeValueForDiscipline(ViewDiscipline initialDiscipline)
        {
            List<DisplayModel<ViewDiscipline>> displayModelsSearchTypes = new List<DisplayModel<ViewDiscipline>>()
                    {
                        ViewDiscipline.Architectural.ToDisplayModel(Enum.GetName(typeof(ViewDiscipline), ViewDiscipline.Architectural.ToString())),
                        ViewDiscipline.Coordination.ToDisplayModel(Enum.GetName(typeof(ViewDiscipline), ViewDiscipline.Coordination.ToString())),
                        ViewDiscipline.Electrical.ToDisplayModel(Enum.GetName(typeof(ViewDiscipline), ViewDiscipline.Electrical.ToString())),
                        ViewDiscipline.Mechanical.ToDisplayModel(Enum.GetName(typeof(ViewDiscipline), ViewDiscipline.Mechanical.ToString())),
                        ViewDiscipline.Plumbing.ToDisplayModel(Enum.GetName(typeof(ViewDiscipline), ViewDiscipline.Plumbing.ToString())),
                        ViewDiscipline.Structural.ToDisplayModel(Enum.GetName(typeof(ViewDiscipline), ViewDiscipline.Structural.ToString()))
                    };

           
            DisplayModel<ViewDiscipline> selectedAction = displayModelsSearchTypes.Find(x => x.Value == initialDiscipline);
            GetValueComboboxWithTextViewModel<ViewDiscipline, ViewDiscipline> comboboxWithTextViewModel = GetValueBySelection<ViewDiscipline>.Create(displayModelsSearchTypes, selectedAction);
            comboboxWithTextViewModel.ComboboxLabel = Localization.GetString("globalElevationCalculationPosition") + ":";

            Window diaglogBox = (Window)GetValueComboboxWithText.Create(comboboxWithTextViewModel);
            diaglogBox.Title = Localization.GetString("ChangeValueForm");
            if (diaglogBox.ShowDialog().GetValueOrDefault())
            {
                ViewDiscipline value = comboboxWithTextViewModel.SelectedItem.Value;


                //addition for modifying sorting after the values change
                string ColumnName = "";
                List<Tuple<DataRow, string>> RowsList = new List<Tuple<DataRow, string>>();
                BidBrowserModify2.IfColumnSortedBeforeChange(dataGridView, out ColumnName, out RowsList);

                foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                {
                    if (cell.ReadOnly == false)
                    {
                        cell.Value = Enum.GetName(typeof(ViewDiscipline), value);
                    }
                }

                //addition for modifying sorting after the values changed
                BidBrowserModify2.IfColumnSortedAfterChange(dataGridView, ColumnName, RowsList);
            }
        }

        /// <summary>
        /// Returns the label Revit uses for the discipline parameter. If the lookup throws, it
        /// returns an empty string.
        /// </summary>
        internal string GetDisciplineParameterName()
        {
            string disciplineParameterName = string.Empty;
            try
            {
                disciplineParameterName = LabelUtils.GetLabelFor(BuiltInParameter.VIEW_DISCIPLINE);
            }
            catch
            {
            }
            return disciplineParameterName;
            
        }


        /// <summary>
        /// Works only on whole selected rows. Elements are collected, and the model changed, only
        /// when RowDeleted has subscribers. A row whose ZALTEZAElementHid cell holds neither an Element
        /// nor an ElementInfoCS with an element is removed from the tables only.
        /// </summary>
        private void miDeleteRows_Click(object sender, EventArgs e)
        {
            // Nothing happens unless at least one whole row is selected.
            if (dataGridView.SelectedRows.Count > 0)
            {
                try
                {
                    

                    if (BeforeDelete != null)
                    {
                        BeforeDelete(sender, e);
                    }

                    List<DataRow> rows = new List<DataRow>(dataGridView.SelectedRows.Count);

                    ElementSet elementSetForDelete = new ElementSet();
                    foreach (DataGridViewRow r in dataGridView.SelectedRows)
                    {
                        // The row belongs to the grid table; its source row is looked up in the
                        // map during the deletion loop.
                        rows.Add(((DataRowView) r.DataBoundItem).Row);
                        if (RowDeleted != null)
                        {
                            if (r.DataGridView.Columns.Contains("ZALTEZAElementHid"))
                            {
                                if (r.Cells["ZALTEZAElementHid"].Value is Element)
                                {
                                    Element element = (r.Cells["ZALTEZAElementHid"].Value as Element);
                                    if (e != null)
                                    {
                                        try
                                        {
                                            elementSetForDelete.Insert(element);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                if (r.Cells["ZALTEZAElementHid"].Value is ElementInfoCS)
                                {
                                    ElementInfoCS elementInfoCs = (r.Cells["ZALTEZAElementHid"].Value as ElementInfoCS);
                                    if (elementInfoCs != null && elementInfoCs.Element != null)
                                    {
                                        try
                                        {
                                            elementSetForDelete.Insert(elementInfoCs.Element);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }

                    DataTable t = (DataTable) dataGridView.DataSource;
                    // A progress window with a marquee stays up while rows are deleted, and the
                    // comment shows the current row number and the total.
                    Progress.Show(Localization.GetString("messageBoxCaptionDeletingElements"), true, false);
                    Progress.ProgressMargue();
                    int count = rows.Count;
                    for (int i = 0; i < rows.Count; i++)
                    {
                        Progress.SetComment(string.Format(Localization.GetString("messageDeletingElement"),
                            (i + 1).ToString(), count));

                        // The source row is marked deleted, so DefaultView and ViewGridRows skip
                        // it. The grid row was added to its table, so Delete removes it from that
                        // table outright.
                        DataRow oldRow = _newOldRows[rows[i]];
                        _newOldRows.Remove(rows[i]);
                        oldRow.Delete();
                        
                        rows[i].Delete();
                        // Fires once, after the last row. The catch path raises AfterDelete
                        // instead when an error occurs.
                        if ((count - 1 == i) && AfterDelete != null)
                        {
                            if (AfterDelete != null)
                            {
                                AfterDelete(sender, e);
                            }
                        }
                    }

                    if (RowDeleted != null)
                    {
                        // Elements are removed from the model only after all table rows are
                        // deleted.
                        DeleteElements(elementSetForDelete);
                    }


                    Progress.Hide();
                    // The tree is rebuilt without a node to keep, so the root is selected and the
                    // grid shows every remaining row.
                    UpdateTree();
                }
                catch (Exception exc)
                {
                    Progress.Hide();
                    if (AfterDelete != null)
                    {
                        AfterDelete(sender, e);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the collected elements from the active document. Nothing is done for an empty
        /// set or a missing application, and errors are swallowed.
        /// </summary>
        private void DeleteElements(ElementSet elementSetForDelete)
        {

            try
            {
                if (elementSetForDelete != null && elementSetForDelete.Size > 0 && _uiApp != null)
                {
                    DocumentUtils.DeleteElement(_uiApp.ActiveUIDocument.Document, elementSetForDelete);
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// When the grid is shorter than the tree, the difference is added as bottom margin under
        /// the grouping button. For example, a tree of 330 and a grid of 300 give a margin of 30.
        /// </summary>
        private void BidBrowser_Load(object sender, EventArgs e)
        {
            try
            {
                if (dataGridView.Height != treeView.Height && dataGridView.Height < treeView.Height)
                {
                    

                    buttonConfigureGrouping.Margin = new Padding(buttonConfigureGrouping.Margin.Left, buttonConfigureGrouping.Margin.Top, buttonConfigureGrouping.Margin.Right, treeView.Height - dataGridView.Height);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region Auxiliary
        /// <summary>
        /// Stores the new width by column name; ShowTmpTable reapplies it after each rebind.
        /// </summary>
        private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            _columnsWidths[e.Column.Name] = e.Column.Width;
        }



        /// <summary>
        /// Only replaces the source table. Call UpdateTree afterwards for the tree and grid to show
        /// it.
        /// </summary>
        public void SetDataTable(DataTable dataTable)
        {
            _dataTable = dataTable;
        }
        
        #region Sort

        /// <summary>
        /// Opens the filter dialog over the grid's columns to choose sort fields, then sorts by
        /// them. Afterwards the current cell is restored to its old row and column index. The saved
        /// indices are reset whether or not the dialog was confirmed.
        /// </summary>
        private void miSort_Click(object sender, EventArgs e)
        {
            BidBrowserSortControler controler = new BidBrowserSortControler(dataGridView);
            
            ElementFilter filter = null;
            ElementFilterSelected filterSelected = null;
            controler.GetFilter(out filter, out filterSelected);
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
            
            FormConfgirueFilter form = new FormConfgirueFilter(filter, filterSelected, Localization.GetString("message052"));
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                try
                {
                   
                    List<string> fields = filter.DeserializeSelected().Fields;
                    SortDataGridView(fields);
                    

                    if (ColumnIndex >= 0 && RowIndex >= 0)
                    {
                        try
                        {
                            dataGridView.CurrentCell = dataGridView.Rows[RowIndex].Cells[ColumnIndex];
                        }
                        catch
                        {
                        }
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
        /// Without a SortDataEvent handler, the current grid table is sorted and copied into a
        /// fresh table, with each copy mapped to the source row of the row it copies. With a handler, the handler must fill the
        /// given table and _newOldRows. Sort is updated only in the built-in branch and is reset to
        /// empty on any error.
        /// </summary>
        public void SortDataGridView(List<string> fields)
        {
            try
            {
                DataTable t = dataGridView.DataSource as DataTable;
                
                // The map is copied before being cleared, because each sorted copy has to look up
                // the source of the row it replaces.
                Dictionary<DataRow, DataRow> oldMap = new Dictionary<DataRow, DataRow>(_newOldRows);
                _newOldRows.Clear();
                if (t != null)
                {
                    DataTable tmp = GetTmpTable();
                    if (SortDataEvent == null)
                    {
                        DataView view = t.DefaultView;
                        // The sort string comes from the field list; an invalid column name throws
                        // and lands in the catch.
                        view.Sort = DataSetUtilities.GetSortString4DataView(fields);
                        Sort = fields;
                        foreach (DataRowView row in view)
                        {
                            DataRow moved = tmp.NewRow();
                            foreach (DataColumn col in t.Columns)
                            {
                                // Only columns that the grid layout has are copied.
                                if (tmp.Columns.Contains(col.ColumnName))
                                {
                                    moved[col.ColumnName] = row[col.ColumnName];
                                }
                            }
                            tmp.Rows.Add(moved);
                            // For example, if grid row g1 maps to source s1, its sorted copy maps
                            // to s1 as well. A row that had no entry maps to itself.
                            _newOldRows.Add(moved, oldMap.TryGetValue(row.Row, out var source) ? source : row.Row);
                        }
                    }
                    else
                    {
                        BidBrowserSortDataEventArgs args = new BidBrowserSortDataEventArgs(t, tmp, fields, _newOldRows);
                        SortDataEvent(this, args);
                    }
                    // Both branches show tmp, so a SortDataEvent handler has to fill that table.
                    ShowTmpTable(tmp);
                }
            }
            catch (Exception)
            {
                Sort = new List<string>();
            }
        }
        #endregion

        #region
        /// <summary>
        /// Runs once until DataSettingsStarted is cleared, and only when the tree has a single
        /// root. It follows RowFilter down the tree and selects the node where the path ends. If
        /// any step is missing, it clears RowFilter and selects the root instead.
        /// </summary>
        public void SetData()
        {
            if (DataSettingsStarted)
            {
                return;
            }
            DataSettingsStarted = true;

            if (treeView.Nodes == null)
            {
                return;
            }
            if (treeView.Nodes.Count !=1)
            {
                return;
            }

            bool allNodesFound=false;

            int index = 0;

            // Because DataSettingsStarted is already true, the selections made while following the
            // path leave RowFilter unchanged.
            ExpandNodes(treeView.Nodes[0], ref index, ref allNodesFound);

            if (allNodesFound == false)
            {
                try
                {
                    RowFilter = new List<MilaTix.ElementExtentions.StorageClasses.KeyValue>();
                    treeView.SelectedNode = treeView.Nodes[0];
                    treeView.Focus();
                }
                catch
                {
                    
                    
                }
                
            }

           

        }

        /// <summary>
        /// At each depth it looks for the child whose text equals RowFilter[index].Value, expands
        /// it and goes one level deeper. For example, with [L1, Walls] it selects root &gt; L1 &gt;
        /// Walls. If Walls is missing under L1, L1 is left expanded, nothing is selected here, and
        /// the flag ends up false.
        /// </summary>
        private  void ExpandNodes(TreeNode node, ref int index, ref bool allNodesFound)
        {

            // When every entry has been matched, the node reached is selected. With an empty
            // RowFilter this is the root, and the flag stays false.
            if (RowFilter.Count <= index)
            {
                treeView.SelectedNode = node;
                treeView.Focus();
                return;
            }

            bool foundNode = false;
            foreach (TreeNode nod in node.Nodes)
            {
                if (nod.Text == RowFilter[index].Value)
                {
                    nod.Expand();
                    index++;
                    allNodesFound = true;
                    foundNode = true;
                    ExpandNodes(nod, ref index, ref allNodesFound);
                    break;
                }
            }
            // A failed deeper level resets the flag set by shallower matches, so only a complete
            // path leaves it true.
            if (foundNode == false || allNodesFound == false)
            {
                allNodesFound = false;
            }

        }


        /// <summary>
        /// A host form implementing IBidBrowserForm decides the row filter for the selected node;
        /// otherwise the filter is cleared.
        /// </summary>
        private void SetRowFilter(TreeNode node)
        {
            IBidBrowserForm browserForm = FindForm() as IBidBrowserForm;
            if (browserForm != null)
            {
                browserForm.SetRowFilter(node);
                return;
            }
            RowFilter.Clear();
        }

        /// <summary>
        /// Collects the tags from the given node up to, but not including, the root, with the
        /// deepest tag first.
        /// </summary>
        private void SetRowFilter(TreeNode node, ref List<BidBrowserTreeViewTag> fields)
        {
            if (node.Parent != null)
            {
                fields.Add(node.Tag as BidBrowserTreeViewTag);
                SetRowFilter(node.Parent, ref fields);
            }
        }
        #endregion 
        #region Modify
       
       

        /// <summary>
        /// The grid's own column sort reorders the bound rows without replacing them, so the map
        /// stays valid. Only the flag and the current cell position are recorded here.
        /// </summary>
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
        /// Acts only after a sort has been flagged. It makes the clicked column the only sort field
        /// and, when SortDataEvent is subscribed, lets the handler rebuild the table. The cell
        /// position saved by the Sorted handler is then restored.
        /// </summary>
        private void dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (sorted)
            {
                
                Sort = new List<string>();
                try
                {
                    Sort.Add(dataGridView.Columns[e.ColumnIndex].Name);

                    if (SortDataEvent != null)
                    {
                        DataTable t = dataGridView.DataSource as DataTable;

                       
                        // The map is cleared before the handler runs, so the handler has to add an
                        // entry for every row it puts into the temporary table.
                        _newOldRows.Clear();
                        if (t != null)
                        {
                            DataTable tmp = GetTmpTable();
                            BidBrowserSortDataEventArgs args = new BidBrowserSortDataEventArgs(t, tmp, Sort, _newOldRows);
                            SortDataEvent(this, args);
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
                GC.Collect();
                sorted = false;
            }


        }
        /// <summary>
        /// Restores the saved position by index. Both indices are reset to -1 afterwards, even if
        /// the cell could not be set.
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
                {
                }
                finally
                {
                    RowIndex = -1;
                    ColumnIndex = -1;
                }

            }
        }
        #endregion

        #endregion
        #endregion

        /// <summary>
        /// Any mouse click on the tree lets the next selection refresh RowFilter and clear the grid
        /// filter.
        /// </summary>
        private void treeView_MouseClick(object sender, MouseEventArgs e)
        {
            DataSettingsStarted = false;
            _resetRowFilterGrid = true;
        }

       

        /// <summary>
        /// Returns copies of the rows under the node and its descendants, laid out like the grid.
        /// ViewGridRows also adds each copy to _newOldRows.
        /// </summary>
        public DataTable GetNodeData(TreeNode node)
        {
            DataTable tmp = GetTmpTable();
            ViewGridRows(tmp, node);
            return tmp;
        }

       

        


        #region Copy DataRow
        /// <summary>
        /// Duplicates one row into _dataTable and rebuilds the tree. It needs exactly one selected
        /// row, or a cell in a grid that shows a single row. The new row goes right after its
        /// source: by grid index when the grid shows as many rows as the table, otherwise after the
        /// row with the same guid. If no guid column is available, it goes after the grid index.
        /// </summary>
        private void menuItemCopyDataRow_Click(object sender, EventArgs e)
        {
            try
            {
                if (dataGridView.DataSource is DataTable)
                {
                    DataGridViewRow selectedDataGridViewRow = null;
                    
                    if (dataGridView.SelectedRows.Count == 1)
                    {
                        selectedDataGridViewRow = dataGridView.SelectedRows[0];
                    }
                    else if (dataGridView.Rows.Count == 1 && dataGridView.SelectedCells.Count > 0)
                    {
                        selectedDataGridViewRow = dataGridView.SelectedCells[0].OwningRow;
                    }
                    if (selectedDataGridViewRow == null)
                    {
                        System.Windows.Forms.MessageBox.Show(Ac.Mui.Localization.GetString("messagePleaseSelectOnlyOneRow"), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                   // The node is read before the rebuild so it can be selected again afterwards.
                   // The root is not looked up again, since UpdateTree selects it by default.
                   TreeNode node = treeView.SelectedNode; 
                   DataRow newDataRow = _dataTable.NewRow();
                   newDataRow = CloneWithValues(selectedDataGridViewRow, newDataRow);
                   if (dataGridView.Rows.Count == _dataTable.Rows.Count)
                   {
                   _dataTable.Rows.InsertAt(newDataRow, selectedDataGridViewRow.Index + 1);
                   }
                   else
                   {
                       int index = selectedDataGridViewRow.Index; // if for eny reason there will be somethin wrong , items will be inserted  after selectet data row
                       if (_dataTable.Columns.Contains("guid"))
                       {
                           for (int i = 0; i < _dataTable.Rows.Count; i++)
                           {
                               // The selected grid row must have a guid cell. If it has none, the
                               // lookup throws, the outer catch ends the command, and nothing is
                               // inserted.
                               if (_dataTable.Rows[i]["guid"].ToString().Equals(selectedDataGridViewRow.Cells["guid"].Value.ToString()))
                               {
                                   index = i + 1;
                                   break;
                               }
                           }
                         
                       } 
                       _dataTable.Rows.InsertAt(newDataRow, index);
                   }

                   if (node.Parent != null)
                   {
                       UpdateTree(node);
                   }
                   else
                   {
                       UpdateTree();
                   }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Copies by column name, so each grid column must name a _dataTable column. The
        /// guid column gets a new Guid so the copy can be told apart from its source.
        /// </summary>
        private DataRow CloneWithValues(DataGridViewRow rowFrom, DataRow rowTo)
        {
            for (int i=0; i < rowFrom.Cells.Count; i ++)
            {
                if (rowFrom.Cells[i].OwningColumn.Name.ToLower().Equals("guid"))
                {
                    rowTo[rowFrom.Cells[i].OwningColumn.Name] = Guid.NewGuid().ToString();
                }
                else
                {
                    // The cell values are copied as they are, DBNull included. The column name
                    // check above ignores case.
                    rowTo[rowFrom.Cells[i].OwningColumn.Name] = rowFrom.Cells[i].Value;
                }
               
            }
           
             return rowTo;
        }

        /// <summary>
        /// Only forwards the request to subscribers; no row is created here.
        /// </summary>
        private void menuItemInsertNewDataRow_Click(object sender, EventArgs e)
        {
            if (InsertNewDataRow != null)
            {
                InsertNewDataRow(sender, e);
            }

        }



        #endregion

        /// <summary>
        /// An empty hook for subclasses, wired to the grid's CellDoubleClick event.
        /// </summary>
        protected virtual void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// An empty hook for subclasses. They can cancel an edit through e.Cancel before it starts.
        /// </summary>
        protected virtual void dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {

        }

        /// <summary>
        /// An empty hook for subclasses, wired to the grid's CurrentCellDirtyStateChanged event.
        /// </summary>
        protected virtual void dataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {

        }
    }
}
