using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Common.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.Utilities;
using Autodesk.Revit.DB.Plumbing;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.Utilities.AppDomainUtils;
using MilaTix.Revit.Extentions.Export;
using Ac.Mui;
using MilaTix.Revit.UnitUtilities;
using MilaTix.Revit.Extentions.DrawDataTable;
using MilaTix.Revit.Extentions.MEP.BalancingSystem;
using MilaTix.CollectionExtensions;
using MilaTix.ProgressBar;
using MilaTix.Utilities;
using MilaTix.Utilities.Extensions;
using Color = System.Drawing.Color;

namespace MilaTix.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public partial class SystemElementsForm : System.Windows.Forms.Form, IF1Help
    {
        /// <summary>
        /// The Revit application whose active document supplies the selection, the unit conversions
        /// for captions and the element lookups; only the active document is ever used.
        /// </summary>
        private UIApplication uiApp;
        /// <summary>
        /// Maps the element id of each pipe (pipe curve category) in the tree to that tree
        /// element's fixture information, the first entry for an id winning; Init and
        /// FillPipeFixtureInformationDictionary fill it and the qvz calculation reads it.
        /// </summary>
        private Dictionary<long, PipeFixtureInformation> pipeFixtureInformationDictionary = new Dictionary<long, PipeFixtureInformation>();
        /// <summary>
        /// Master table holding one row per collected element, built once by Init; the grid never
        /// binds it directly but shows copies, so rows removed by a filter still exist here and
        /// come back when the node is reselected. It stays null after InitOnlyTree, which switches
        /// node selection to model selection.
        /// </summary>
        private DataTable _dataTable;
        /// <summary>
        /// Ids of fittings already marked as design points by CheckLeaves; a fitting found here
        /// again is skipped, and nothing in this class clears the list, so later runs on the same
        /// form do not add it a second time.
        /// </summary>
        public List<ElementId> setPointElements = new List<ElementId>();
        /// <summary>
        /// Document list handed to ElementsToDataTable.BuildTable; the constructor puts the active
        /// document in it and nothing adds others.
        /// </summary>
        private List<Document> allDocuments;
        /// <summary>
        /// Links each node built by Init or BuildTree to the master rows of its element, one row
        /// per node as built here; ViewGridRows walks it to gather a subtree's rows. Elements
        /// without a master row get no node at all.
        /// </summary>
        public Dictionary<TreeNode, List<DataRow>> _treeRows;
        /// <summary>
        /// Column names the table builder marks as hidden; dataGridView_DataSourceChanged keeps
        /// these invisible even when they are among the selected parameters.
        /// </summary>
        private HashSet<string> hiddenColumns;
        /// <summary>
        /// Every parameter reported by BuildTable, keyed by name; offered in the parameter picker
        /// together with commonParameters.
        /// </summary>
        private Dictionary<string, ParameterInfo> allParameters;
        /// <summary>
        /// Parameters BuildTable reports through its ref argument; Init starts it as an empty copy
        /// of the just created, empty allParameters.
        /// </summary>
        private Dictionary<string, ParameterInfo> commonParameters;
        /// <summary>
        /// Widths the user gave to columns, keyed by column name, so ShowTmpTable can restore them
        /// each time the grid is rebound; it lives as long as the form.
        /// </summary>
        private Dictionary<string, int> columnsWidths;
        /// <summary>
        /// Ordered names of the columns the grid should show; GetTmpTable takes its column order
        /// from this list and AddSpecialColumns keeps the two element columns in it.
        /// </summary>
        private List<string> selectedParameters;
        /// <summary>
        /// Root tree element passed to Init, kept after the tree is built.
        /// </summary>
        private SystemTreeElement _mainPlumbingTreeElement;

        public bool DesignPointMode = false;
        public bool CompleteSystemInvestigationMode = false;
        public bool UseNearestConnectorToLookFrom = true;
        /// <summary>
        /// Lets CheckLeaves report a missing design point parameter once per SetDesignPoints run:
        /// it becomes false after the first marked fitting is checked, whether the parameter was
        /// found or the message was shown.
        /// </summary>
        private bool showDesignPointParameterMissing = true;
        /// <summary>
        /// Set by InitOnlyTree when the root is a range pipe; BuildTreeOnly then uses the range
        /// fitting caption without the range number. Nothing resets it, so it stays on for later
        /// trees built on the same form.
        /// </summary>
        private bool _doNotShowRangeNumber = false;
        /// <summary>
        /// Window bounds saved on closing and shared by every instance through static fields, so
        /// the next form opens where the last one closed; a saved X of 0 counts as nothing saved,
        /// and the form then opens at (100, 100) with its designer size.
        /// </summary>
        static int locationX = 0;
        static int locationY;
        static int height;
        static int width;

        #region Radiators Grid Elements

        /// <summary>
        /// Binds a table to the grid and restores saved widths by column name, skipping columns
        /// absent from the new table. The width handler is detached while binding and restoring, so
        /// widths set by the rebind itself are not recorded as user choices. Each DataSource
        /// assignment raises DataSourceChanged, whose handler sets column visibility for the new
        /// columns.
        /// </summary>
        private void ShowTmpTable(DataTable dt)
        {
            dataGridView.ColumnWidthChanged -= dataGridView_ColumnWidthChanged;
            dataGridView.DataSource = null;
            dataGridView.DataSource = dt;
            foreach (string s in columnsWidths.Keys)
            {
                if (dataGridView.Columns.Contains(s))
                {
                    dataGridView.Columns[s].Width = columnsWidths[s];
                }
            }
            dataGridView.ColumnWidthChanged += dataGridView_ColumnWidthChanged;
        }

        /// <summary>
        /// Builds a table with the columns of selectedParameters that exist in the source, in
        /// selectedParameters order and with the source column types. With withData false the
        /// result is an empty table with that schema, which the filters fill; with true every
        /// source row is copied. Example: selectedParameters of "Mark", "Size" and the two element
        /// columns over a source lacking "Size" gives three columns.
        /// </summary>
        private DataTable GetTmpTable(DataTable table, bool withData)
        {
            DataTable tmpTable = new DataTable();
            foreach (string parameterName in selectedParameters)
            {
                if (table.Columns.Contains(parameterName))
                {
                    tmpTable.Columns.Add(parameterName, table.Columns[parameterName].DataType);
                }
            }
            if (withData)
            {
                foreach (DataRow row in table.Rows)
                {
                    DataRow newRow = tmpTable.NewRow();
                    foreach (DataColumn col in tmpTable.Columns)
                    {
                        newRow[col] = row[col.ColumnName];
                    }
                    tmpTable.Rows.Add(newRow);
                }
            }
            
            return tmpTable;
        }

        /// <summary>
        /// Keeps the two element columns in every projected table, because selection mirroring,
        /// edit checks and filters read their cell values by name; whether they show is decided by
        /// dataGridView_DataSourceChanged. Each is appended only when absent, so it appears once.
        /// </summary>
        private void AddSpecialColumns()
        {
            if (!selectedParameters.Contains(SystemGlobalParameters.ZALTEZAElementHid_ParameterName))
                selectedParameters.Add(SystemGlobalParameters.ZALTEZAElementHid_ParameterName);
            if (!selectedParameters.Contains(SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName))
                selectedParameters.Add(SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName);
        }

        /// <summary>
        /// Collects the tree's elements depth first, parent before children; tree elements without
        /// an Element, such as invisible points, add nothing but their children are still visited.
        /// An element reached twice is added twice.
        /// </summary>
        private void CollectElements(List<ElementInfoCS> elements, SystemTreeElement e)
        {
            if (e.Element != null)
                elements.Add(new ElementInfoCS(e.Element, true));
            foreach (SystemTreeElement te in e.Childs)
            {
                CollectElements(elements, te);
            }
        }

        /// <summary>
        /// A column is visible only if it is not hidden and its name is among the selected
        /// parameters; runs after each rebind in ShowTmpTable.
        /// </summary>
        private void dataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            DataGridView gridView = (DataGridView)sender;
            foreach (DataGridViewColumn column in gridView.Columns)
            {
                column.Visible = !hiddenColumns.Contains(column.Name) && selectedParameters.Contains(column.Name);
            }
        }

        /// <summary>
        /// Mirrors the grid selection into the Revit selection: each row with at least one selected
        /// cell contributes the element in its element column, once per row. The Revit selection is
        /// cleared first, so an empty grid selection leaves nothing selected in the model; any
        /// exception during collection or selection is swallowed and the view is refreshed
        /// regardless.
        /// </summary>
        private void dataGridView_SelectionChanged(object sender, System.EventArgs e)
        {
            // Distinct collapses several selected cells of one row into that row.
            IEnumerable<DataGridViewRow> distinctRows = dataGridView.SelectedCells
                .Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct();
            UIDocument uidoc = this.uiApp.ActiveUIDocument;
            SelectionUtils.ClearSelection(uidoc);
            try
            {
                List<Element> elements = new List<Element>();
                foreach (DataGridViewRow r in distinctRows)
                {
                    ElementInfoCS elementInfo = (ElementInfoCS)r.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
                    if (elementInfo != null)
                    {
                        if (elementInfo.Element != null)
                        {
                            elements.Add(elementInfo.Element);
                        }
                    }
                }
                if (!CollectionUtils.IsNullOrEmptyIList(elements))
                {
                    SelectionUtils.SelectElementsInDocument<Element>(uidoc, elements);
                }

            }
            catch
            {

            }
            uidoc.RefreshActiveView();
        }

        /// <summary>
        /// Reads the saved column choice; any failure, including a missing or unreadable file,
        /// returns null, which Init takes as the signal to fall back to the default columns.
        /// </summary>
        private List<ParameterInfo> LoadSelectedParameters()
        {
            try
            {
                return (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), SystemGlobalParameters.SelectedParametersRadiatorsDataFile);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the column choice to the same file LoadSelectedParameters reads; a failure is
        /// shown in a message box and the caller continues as if it had succeeded.
        /// </summary>
        private void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
        {
            try
            {
                ApplicationData.SerializeXml(selectedParameters, SystemGlobalParameters.SelectedParametersRadiatorsDataFile);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Lets the user pick columns, saves the choice and rebuilds the grid without losing the
        /// current filter. Before rebuilding it records the element of every row now shown;
        /// re-running node selection restores all rows of the node with the new columns, and
        /// FilterRows then keeps only the rows whose element was recorded. Example: a node with 10
        /// rows filtered down to 3 still shows those 3 rows after new columns are chosen.
        /// </summary>
        private void btSelectParameters_Click(object sender, EventArgs e)
        {
            SelectElementsForm form;
            form = new SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());
            DialogResult dr = form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                // Saved before applying, so the next Init starts from this choice too.
                SaveSelectedParameters(form.SelectedParameters);
                selectedParameters = new List<string>(form.SelectedParameters.Select(x => x.Name));

                // Needed again because the picked list replaces selectedParameters and may lack
                // the element columns.
                AddSpecialColumns();

                if (this.treeViewIn.SelectedNode != null)
                {
                    HashSet<ElementInfoCS> selectedElementsFromCurrentGridView = new HashSet<ElementInfoCS>();
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        // Without an element column in the current grid no rows are recorded, and
                        // the filter below then leaves the grid empty.
                        if (dataGridView.Columns.Contains(SystemGlobalParameters.ZALTEZAElementHid_ParameterName))
                        {
                            ElementInfoCS elementInfo = (ElementInfoCS)row.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
                            selectedElementsFromCurrentGridView.Add(elementInfo);
                        }
                    }
                    // The node handler is called directly so the grid is rebuilt from the master
                    // table with the new column list; with no master table it selects the node's
                    // element in the model instead.
                    treeViewIn_AfterSelect(this.treeViewIn, new TreeViewEventArgs(this.treeViewIn.SelectedNode));
                    // The predicate receives the DataRow behind each grid row and tests its
                    // element against the recorded set.
                    FilterRows(row => selectedElementsFromCurrentGridView.Contains((ElementInfoCS)((DataRow)row)[SystemGlobalParameters.ZALTEZAElementHid_ParameterName]));
                };
            }
            form.Dispose();
        }

        

        /// <summary>
        /// Row predicate used by FilterRows; the argument is the row's DataRow typed as object.
        /// </summary>
        private delegate bool ShowRow<T>(T x);
      
        /// <summary>
        /// Replaces the grid contents with the rows that pass showRow, using the current grid rows
        /// as input so successive filters narrow the set further. The new table has the projected
        /// schema of the current source and each kept row copies only those columns; a null
        /// predicate keeps no rows.
        /// </summary>
        private void FilterRows(ShowRow<object> showRow)
        {
            DataTable t = GetTmpTable((DataTable)dataGridView.DataSource, false);

            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                DataRow dr = ((DataRowView)row.DataBoundItem).Row;
                if (showRow != null)
                    if (showRow(dr))
                    {
                        DataRow tmpRow = t.NewRow();
                        foreach (DataColumn col in t.Columns)
                        {
                            tmpRow[col.ColumnName] = dr[col.ColumnName];
                        }
                        t.Rows.Add(tmpRow);
                    }
            }
            ShowTmpTable(t);
        }

        /// <summary>
        /// Closes the form with an OK result.
        /// </summary>
        private void btOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Hands the grid itself to the Excel export helper.
        /// </summary>
        private void btExcel_Click(object sender, EventArgs e)
        {
            Excel.ExportToExcel(dataGridView);
        }

        /// <summary>
        /// Opens the table-drawing dialog on the grid; adding rows is turned off first so the grid
        /// has no placeholder new row when the dialog reads it. The constructor hides this button.
        /// </summary>
        private void btDrawTable_Click(object sender, EventArgs e)
        {
            this.FindForm();
            dataGridView.AllowUserToAddRows = false;
            TableDataFormatForm form = new TableDataFormatForm(dataGridView, uiApp, null);
            form.ShowDialog();
        }

        /// <summary>
        /// Clears the clipboard before copying, so with no cell selected the clipboard ends up
        /// empty rather than keeping older content.
        /// </summary>
        private void copyToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Clipboard.Clear();
            if (dataGridView.SelectedCells.Count > 0)
            {
                Clipboard.SetDataObject(dataGridView.GetClipboardContent());
            }
        }

        /// <summary>
        /// Selects every cell of one column, the first visible column among the selected cells. The
        /// Revit selection handler is detached while cells are selected one by one, so the model
        /// selection is not rebuilt per cell; it is not re-run afterwards either, leaving the model
        /// selection as it was before the command.
        /// </summary>
        private void selectColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewColumn column = dataGridView.SelectedCells
                                .Cast<DataGridViewCell>().Where(cell => cell.OwningColumn.Visible)
                                .Select(cell => cell.OwningColumn).Distinct().FirstOrDefault();
            if (column != null)
            {
                dataGridView.SelectionChanged -= dataGridView_SelectionChanged;
                foreach (DataGridViewRow r in dataGridView.Rows)
                {
                    r.Cells[column.Index].Selected = true;
                }
                dataGridView.SelectionChanged += dataGridView_SelectionChanged;
            }

        }

        /// <summary>
        /// Asks for one value, seeded from the first selected cell, and writes it into every
        /// selected cell that is not read-only. On an editable grid each assignment raises
        /// CellValueChanged, which writes the value to the element's Revit parameter and to the
        /// master row.
        /// </summary>
        private void changeValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedCells.Count > 0)
            {
                FormGetValue form = new FormGetValue(Localization.GetString("globalCaptionChangeValue"), dataGridView.SelectedCells[0]);
                form.ShowDialog();
                if (form.DialogResult == DialogResult.OK)
                {
                    foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                    {
                        if(!cell.ReadOnly)
                            cell.Value = form.ReturnValue;
                    }
                    this.buttonExcel.Focus();

                }
            }
        }

        /// <summary>
        /// Filters the grid to rows matching the selected cells; FilterByCells holds the matching
        /// rule.
        /// </summary>
        private void filterBySelectedDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<DataGridViewCell> cells = new List<DataGridViewCell>();
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                cells.Add(cell);
            }
            FilterByCells(cells);
        }

        /// <summary>
        /// Keeps the grid rows that match the given cells: within one column a row matches if its
        /// value equals any selected value there, and it must match in every column that has a
        /// selected cell. Example: selected cells A=1, A=2 and B="x" keep rows with A equal to 1 or
        /// 2 and B equal to "x". Values are compared with Equals, so a boxed int 1 does not match a
        /// double 1.0; an empty cell list keeps every row.
        /// </summary>
        private void FilterByCells(List<DataGridViewCell> cells)
        {
            DataTable t = GetTmpTable((DataTable)dataGridView.DataSource, false);

            Dictionary<int, bool> columnsXexist = new Dictionary<int, bool>(cells.Count);
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                // columnsXexist maps each column that has a selected cell to whether this row
                // matched one of its values; it is reset for each row.
                columnsXexist.Clear();
                foreach (DataGridViewCell cell in cells)
                {
                    if (!columnsXexist.ContainsKey(cell.ColumnIndex))
                    {
                        columnsXexist.Add(cell.ColumnIndex, false);
                    }
                    if (row.Cells[cell.ColumnIndex].Value.Equals(cell.Value))
                    {
                        columnsXexist[cell.ColumnIndex] = true;
                    }
                }
                bool retVal = true;
                foreach (bool r in columnsXexist.Values)
                {
                    if (!r)
                    {
                        retVal = false;
                        break;
                    }
                }
                DataRow dr = ((DataRowView)row.DataBoundItem).Row;
                if (retVal)
                {
                    DataRow tmpRow = t.NewRow();
                    foreach (DataColumn col in t.Columns)
                    {
                        tmpRow[col.ColumnName] = dr[col.ColumnName];
                    }
                    t.Rows.Add(tmpRow);
                }
            }
            ShowTmpTable(t);
        }

        /// <summary>
        /// Undoes every filter by running the node handler again, which rebuilds the full set of
        /// rows for the selected node from the master table.
        /// </summary>
        private void removeAllFiltersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeViewEventArgs a = new TreeViewEventArgs(this.treeViewIn.SelectedNode);
            treeViewIn_AfterSelect(sender, a);
        }

        /// <summary>
        /// Shows the sorted distinct values of each selected visible column and filters the grid by
        /// the values picked there. The dialog's table has one column per selected column in grid
        /// order, and each column is filled from the top independently, so a dialog row does not
        /// correspond to a grid row. Example: column A with values 1, 2, 3 and column B with "x"
        /// give rows (1, "x"), (2, empty), (3, empty).
        /// </summary>
        private void distinctValuesInColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IEnumerable<System.Windows.Forms.DataGridViewColumn> columns = dataGridView.SelectedCells
                                .Cast<DataGridViewCell>().Where(cell => cell.OwningColumn.Visible)
                                .Select(cell => cell.OwningColumn).Distinct();

            DataTable dt = new DataTable();
            foreach (System.Windows.Forms.DataGridViewColumn column in dataGridView.Columns)
            {
                if (columns.Contains(column))
                {
                    dt.Columns.Add(column.Name, column.ValueType);
                }
            }
            foreach (System.Windows.Forms.DataGridViewColumn column in columns)
            {
                // Only visible rows with a non-DBNull value take part; values are sorted, then
                // duplicates removed.
                var tmp   = dataGridView.Rows
                                .Cast<DataGridViewRow>().Where(row => row.Visible == true && row.Cells[column.Index].Value != System.DBNull.Value)
                                .OrderBy(row => row.Cells[column.Index].Value)
                                .Select(row => row.Cells[column.Index].Value).Distinct();

                int index = 0;
                foreach (var v in tmp)
                {
                    DataRow dr;
                    // Reuses rows already created by an earlier column and adds new ones only when
                    // this column has more values.
                    if (index < dt.Rows.Count)
                        dr = dt.Rows[index];
                    else
                    {
                        dr = dt.NewRow();
                        dt.Rows.Add(dr);
                    }
                    dr[column.Name] = v;
                    index++;
                }
            }

            DistinctValuesForm form = new DistinctValuesForm(dt);

            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                // Each value picked in the dialog is translated to the first grid cell holding
                // that value in the column of the same name, because FilterByCells works with grid
                // column indexes, not dialog ones. A value found in no grid row is dropped.
                List<DataGridViewCell> s = new List<DataGridViewCell>();
                foreach (DataGridViewCell cell in form.SelectedCells)
                {
                    foreach (DataGridViewRow row in dataGridView.Rows)
                        if (cell.Value.Equals(row.Cells[cell.OwningColumn.Name].Value))
                        {
                            s.Add(row.Cells[cell.OwningColumn.Name]);
                            break;
                        }
                }
                FilterByCells(s);
            }
        }

        /// <summary>
        /// Enables Select Column only when the selection spans exactly one column, and Change Value
        /// only when that column is editable and no selected cell is read-only; Delete Rows stays
        /// as the designer set it. The menu always opens.
        /// </summary>
        private void cmGrid_Opening(object sender, CancelEventArgs e)
        {
            List<DataGridViewColumn> columns = GetSelectedColumns();
            menuItemChangeValue.Enabled = false;
            menuItemSelectColumn.Enabled = false;
            if (columns.Count == 1)
            {
                menuItemSelectColumn.Enabled = true;
                if (!columns[0].ReadOnly)
                    menuItemChangeValue.Enabled = true;
            }

            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                if(cell.ReadOnly)
                {
                    menuItemChangeValue.Enabled = false;
                    break;
                }
            }

            return;
        }

        /// <summary>
        /// Distinct columns of the selected cells, hidden ones included, in the order the cells are
        /// enumerated.
        /// </summary>
        private List<DataGridViewColumn> GetSelectedColumns()
        {
            IEnumerable<DataGridViewColumn> columns = dataGridView.SelectedCells
                                .Cast<DataGridViewCell>().Select(c => c.OwningColumn).Distinct();
            return columns.ToList();
        }
        #endregion Grid Elements

        /// <summary>
        /// Records the new width under the column name so ShowTmpTable can reapply it after the
        /// next rebind.
        /// </summary>
        private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            this.columnsWidths[e.Column.Name] = e.Column.Width;
        }

        /// <summary>
        /// Returns a new list holding only the Mark parameter; the argument is ignored.
        /// </summary>
        private List<ParameterInfo> DefaultColumnsInitialization(List<ParameterInfo> list)
        {
            list = new List<ParameterInfo>();            
            list.Add(ParameterInfo.GetMarkParameterInfo());
            return list;
        }

        /// <summary>
        /// Sets up the form; readOnly decides whether grid edits can reach the model, and a
        /// non-empty text replaces the caption. On an editable grid three handlers work together:
        /// CellBeginEdit refuses edits outside the row's editable parameters, CellFormatting greys
        /// and locks those cells, and CellValueChanged writes accepted edits to Revit. Init or
        /// InitOnlyTree must be called afterwards to fill the tree.
        /// </summary>
        public SystemElementsForm(UIApplication uiApp, bool readOnly, string text)
        {
            columnsWidths = new Dictionary<string, int>();
            InitializeComponent();

            try
            {
                if (this.buttonDrawTable != null)
                {
                    this.buttonDrawTable.Visible = false;
                }
            }
            catch
            {
                // if button doesn't exists nothing should be done
            }
            // Localizes the form's controls, then each context menu item by a key equal to its
            // name.
            Ac.Mui.Localization.SetControlsText(this);
            this.menuItemChangeValue.Text = Ac.Mui.Localization.GetString("menuItemChangeValue");
            this.menuItemDeleteRows.Text = Ac.Mui.Localization.GetString("menuItemDeleteRows");
            this.menuItemSelectColumn.Text = Ac.Mui.Localization.GetString("menuItemSelectColumn");
            this.menuItemfilterBySelectedData.Text = Ac.Mui.Localization.GetString("menuItemfilterBySelectedData");
            this.menuItemdistinctValuesInColumn.Text = Ac.Mui.Localization.GetString("menuItemdistinctValuesInColumn");
            this.menuItemRemoveAllFilters.Text = Ac.Mui.Localization.GetString("menuItemRemoveAllFilters");
            this.menuItemCopyToClipboard.Text = Ac.Mui.Localization.GetString("menuItemCopyToClipboard");

            

            if (!String.IsNullOrEmpty(text))
            {
                Text = text;
            }
            this.uiApp = uiApp;
            allDocuments = new List<Document>();
            allDocuments.Add(uiApp.ActiveUIDocument.Document);
            if (readOnly)
            {
                dataGridView.ReadOnly = true;
            }
            else
            {
                dataGridView.CellValueChanged += new DataGridViewCellEventHandler(DataGridView_CellValueChanged);
                dataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);
                dataGridView.CellBeginEdit += new DataGridViewCellCancelEventHandler(DataGridView_CellBeginEdit);
            }
        }

        /// <summary>
        /// Writes an edited cell to the element's parameter of the same name, then mirrors it into
        /// the master row. Doubles are converted by Parameter_DUT_ToApi before Set, Yes/No integers
        /// are stored as 1 or 0 from the bool cell, other integers as int, strings as they are; an
        /// empty cell for a double or a non-Yes/No integer returns before anything is written, the
        /// master row included. Revit accepts Parameter.Set only inside an open transaction, and
        /// none is started here.
        /// </summary>
        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {            
            DataGridViewRow row = dataGridView.Rows[e.RowIndex];

            ElementInfoCS elementInfoCS = (ElementInfoCS)row.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
            // Rows of read-only elements are left untouched in the model and in the master row.
            if (elementInfoCS.ReadOnly)
                return;
            Element modifiedElement = elementInfoCS.Element;
            string PropName = dataGridView.Columns[e.ColumnIndex].Name;
            Parameter param = modifiedElement.GetParameter(PropName);
            // For storage types other than the three handled nothing is written to Revit, but the
            // master row below is still updated when the parameter exists.
            if(param != null)
            switch(param.StorageType)
            {
                    case StorageType.Double:
                        if (row.Cells[e.ColumnIndex].Value == DBNull.Value)
                            return;
                        double convertedDUTValue = ((double)row.Cells[e.ColumnIndex].Value).Parameter_DUT_ToApi(param);
                        param.Set(convertedDUTValue);
                        break;
                    case StorageType.Integer:
                        if (param.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                        {
                            param.Set(((bool)row.Cells[e.ColumnIndex].Value == true) ? 1 : 0);
                        }
                        else
                        {
                            if (row.Cells[e.ColumnIndex].Value == DBNull.Value)
                                return;
                            param.Set((int)row.Cells[e.ColumnIndex].Value);
                        }
                        break;
                    case StorageType.String:
                        param.Set((string)row.Cells[e.ColumnIndex].Value);                        
                        break;
           }
            // The grid shows a copy of the element's row, so the value also goes to the row the tree shows again.
            DataRow elementRow = GetDataRowByElementId(elementInfoCS.Id);
            if (param != null && elementRow != null)
                elementRow[PropName] = row.Cells[e.ColumnIndex].Value;
        }

        /// <summary>
        /// Cancels the edit unless the column is among the parameters the row lists as editable and
        /// the element is not read-only; the editable set comes from the row's element-parameters
        /// column.
        /// </summary>
        private void DataGridView_CellBeginEdit(Object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            HashSet<string> editableParameters = (HashSet<string>)dgv.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName].Value;
            ElementInfoCS elementInfoCS = (ElementInfoCS)dgv.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
            if (!editableParameters.Contains(dgv.Columns[e.ColumnIndex].Name) || elementInfoCS.ReadOnly)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Greys and locks cells that the row does not allow to be edited, but only in columns that
        /// are not already read-only; read-only columns keep their look. The cell flag is set as
        /// cells are formatted for display, and cmGrid_Opening reads it to disable Change Value.
        /// </summary>
        private void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            HashSet<string> editableParameters = (HashSet<string>)dgv.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName].Value;
            ElementInfoCS elementInfoCS = (ElementInfoCS)dgv.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
            if (!editableParameters.Contains(dgv.Columns[e.ColumnIndex].Name) || elementInfoCS.ReadOnly)
            {
                if (!dgv.Columns[e.ColumnIndex].ReadOnly)
                {
                    e.CellStyle.BackColor = Color.LightGray;
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
                }
                else
                {
                    // Не міняємо колір
                }
            }
        }

        /// <summary>
        /// Fills the tree from a SystemTreeElement without building the master table, so selecting
        /// a node afterwards selects its element in the model. The root caption is the category
        /// name or the invisible point text, followed by the sprinkler count, the pipe assigned
        /// type and, for fittings or invisible points with extra info, the range connection side;
        /// an unknown side paints the root red. BeginUpdate and EndUpdate keep the tree from
        /// repainting per node, and the whole tree is expanded at the end.
        /// </summary>
        public void InitOnlyTree(SystemTreeElement te)
        {
            this.treeViewIn.BeginUpdate();
            // A range pipe as root turns off range numbers in all descendant captions built by
            // BuildTreeOnly.
            if (te.Element != null)
            {
                if (te.Element is MEPCurve)
                {
                    if (SystemManager.IsRangePipe(te.Element))
                    {
                        _doNotShowRangeNumber = true;
                    }
                }
            }
            string mainCaption = string.Empty;
            if (te.InvisiblePoint)
            {
                mainCaption = Localization.GetString("globalCaptionInvisiblePoint");
            }
            else
            {
                if (te.Element != null)
                {
                    mainCaption = te.Element.Category.Name;
                }
            }
            if (te.PipeFixtureInformation != null)
            {
                mainCaption += ": " + string.Format(Localization.GetString("globalCaptionNumberofSprinklers"), te.PipeFixtureInformation.SK.ToString());
            }
            if (te.SystemTreeElementAdditionalInfo != null)
            {
                if (te.SystemTreeElementAdditionalInfo.PipeAssignedType == PipeAssignedType.Range)
                {
                    mainCaption += "; " + Localization.GetString("globalCaptionRangePipe");
                }
            }

            if (te.SystemTreeElementAdditionalInfo != null)
            {
                if (te.SystemTreeElementAdditionalInfo.PipeAssignedType == PipeAssignedType.Distribution)
                {
                    mainCaption += "; " + Localization.GetString("globalCaptionDistibutionPipe");
                }
            }

            bool shownRangeProblemWarning = false;
            if (te.SystemTreeElementAdditionalInfo != null)
            {
                // && binds tighter than ||, so this reads as (element is a FamilyInstance) or
                // (invisible point).
                if (te.Element != null && te.Element is FamilyInstance || te.InvisiblePoint)
                {
                    string side = Localization.GetString("globalCaptionUnknown");
                    if (te.SystemTreeElementAdditionalInfo.RangeConnectionType == RangeConnectionType.Centerd)
                    {
                        side = Localization.GetString("globalCaptionCenter");
                    }
                    else if (te.SystemTreeElementAdditionalInfo.RangeConnectionType == RangeConnectionType.Sided)
                    {
                        side = Localization.GetString("globalCaptionSide");
                    }
                    mainCaption += "; " + string.Format(Localization.GetString("globalCaptionDistributionFittingDescriptionWithoutNumber"), side);
                    if (te.SystemTreeElementAdditionalInfo.RangeConnectionType == RangeConnectionType.Unknown)
                    {
                        shownRangeProblemWarning = true;
                    }
                }
            }

            TreeNode rootNode = this.treeViewIn.Nodes.Add(mainCaption);
            if(shownRangeProblemWarning)
            {
                rootNode.ForeColor = Color.Red;

            }
            rootNode.Tag = te;
            BuildTreeOnly(rootNode, te);
            this.treeViewIn.EndUpdate();

            if (this.treeViewIn.Nodes != null && this.treeViewIn.Nodes.Count > 0)
                this.treeViewIn.ExpandAll();
        }

        /// <summary>
        /// Adds a node per child, depth first, with a caption built like the root's plus design
        /// point and fitting details. Range fittings show the connection side and, unless the root
        /// was a range pipe, the range number; other fittings, when a FamilyInstance or invisible
        /// point, show their fitting type. Unknown range connections paint the node red, and design
        /// points paint it blue unless it is already red. Every child gets a node, even one with no
        /// element and so an empty category part.
        /// </summary>
        private void BuildTreeOnly(TreeNode rootNode, SystemTreeElement e)
        {
            foreach (SystemTreeElement te in e.Childs)
            {
                TreeNode newNode = null;
                string mainCaption = string.Empty;
                if (te.InvisiblePoint)
                {
                    mainCaption = Localization.GetString("globalCaptionInvisiblePoint");
                }
                else
                {
                    if (te.Element != null)
                    {
                        mainCaption = te.Element.Category.Name;
                    }
                }
                // Once the design point text has taken ": ", the sprinkler count is joined with ";
                // " instead, giving "<category>: <design point>; <sprinklers>" rather than
                // "<category>: <sprinklers>".
                string marker = ": ";
                bool designPointMark = false;
                if (te.DesignPoint)
                {
                    marker = "; ";
                    mainCaption += ": " + Localization.GetString("globalCaptionDesignPoint");
                    designPointMark = true;
                }
                if(te.PipeFixtureInformation != null)
                {
                    mainCaption += marker + string.Format(Localization.GetString("globalCaptionNumberofSprinklers"), te.PipeFixtureInformation.SK.ToString());
                }
                if (te.SystemTreeElementAdditionalInfo != null)
                {
                    if (te.SystemTreeElementAdditionalInfo.PipeAssignedType == PipeAssignedType.Range)
                    {
                        mainCaption += "; " + Localization.GetString("globalCaptionRangePipe");
                    }
                }

                if (te.SystemTreeElementAdditionalInfo != null)
                {
                    if (te.SystemTreeElementAdditionalInfo.PipeAssignedType == PipeAssignedType.Distribution)
                    {
                        mainCaption += "; " + Localization.GetString("globalCaptionDistibutionPipe");
                    }
                }

                bool shownRangeProblemWarning = false;
                if (te.SystemTreeElementAdditionalInfo != null && te.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range)
                {
                    string side = Localization.GetString("globalCaptionUnknown");
                    if (te.SystemTreeElementAdditionalInfo.RangeConnectionType == RangeConnectionType.Centerd)
                    {
                        side = Localization.GetString("globalCaptionCenter");
                    }
                    else if (te.SystemTreeElementAdditionalInfo.RangeConnectionType == RangeConnectionType.Sided)
                    {
                        side = Localization.GetString("globalCaptionSide");
                    }
                    if (!_doNotShowRangeNumber)
                    {
                        mainCaption += "; " + string.Format(Localization.GetString("globalCaptionDistributionFittingDescription"), side, te.SystemTreeElementAdditionalInfo.RangeNumber.ToString());
                    }
                    else
                    {
                        mainCaption += "; " + string.Format(Localization.GetString("globalCaptionDistributionFittingDescriptionWithoutNumber"), side);
                    }
                    if (te.SystemTreeElementAdditionalInfo.RangeConnectionType == RangeConnectionType.Unknown)
                    {
                        shownRangeProblemWarning = true;
                    }
                }
                else
                {
                    if (te.SystemTreeElementAdditionalInfo != null)
                    {
                        if (te.Element != null && te.Element is FamilyInstance || te.InvisiblePoint)
                        {
                            if (te.SystemTreeElementAdditionalInfo.FittingType == FittingType.Sprinkler)
                            {
                                mainCaption += "; " + Localization.GetString("globalCaptionSprinklerFitting");
                            }
                            else if (te.SystemTreeElementAdditionalInfo.FittingType == FittingType.Distribution)
                            {
                                mainCaption += "; " + Localization.GetString("globalCaptionDistributionFitting");
                            }
                            else if (te.SystemTreeElementAdditionalInfo.FittingType == FittingType.OnRange)
                            {
                                mainCaption += "; " + Localization.GetString("globalCaptionRangeFitting");
                            }
                        }
                    }
                }

                newNode = rootNode.Nodes.Add(mainCaption);
                if (shownRangeProblemWarning)
                {
                    newNode.ForeColor = Color.Red;
                }
                if (designPointMark && !shownRangeProblemWarning)
                {
                    newNode.ForeColor = Color.Blue;
                }
                newNode.Tag = te;
                BuildTreeOnly(newNode, te);
            }
        }

        /// <summary>
        /// Builds the master table and the full tree from te; a null te does nothing. Order
        /// matters: columns are chosen first (saved list or the default Mark column, plus the two
        /// element columns), BuildTable then fills _dataTable and the parameter dictionaries, and
        /// only then can BuildTree look up rows by element id. Each caption shows PD and LPD
        /// rounded to three decimals in document units and NPF, the fixture count, computed on
        /// first need and stored on the tree element. Design points are painted red and get design
        /// parameter 1 in the model.
        /// </summary>
        public void Init(SystemTreeElement te)
        {
            if (te != null)
            {
                List<ParameterInfo> list = LoadSelectedParameters();
                if (list != null)
                {
                    selectedParameters = new List<string>(list.Select(x => x.Name));
                }
                else
                {
                    list = DefaultColumnsInitialization(list);
                    // The default list is saved at once, so later opens load it instead of falling
                    // back again.
                    SaveSelectedParameters(list);
                    selectedParameters = new List<string>(list.Select(x => x.Name));
                }

                AddSpecialColumns();

                ElementsToDataTable convertor = new ElementsToDataTable(false);

                allParameters = new Dictionary<string, ParameterInfo>();
                hiddenColumns = new HashSet<string>();
                // Starts empty, since allParameters was just created empty; BuildTable fills both
                // through ref.
                commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

                List<ElementInfoCS> elementInfoCS = new List<ElementInfoCS>();
                CollectElements(elementInfoCS, te);

                _dataTable = convertor.BuildTable(elementInfoCS, hiddenColumns, ref allParameters, ref commonParameters, allDocuments);

                // Example: a pressure drop that converts to 0.12345 in document units shows as
                // PD=0.123; ToString uses the current culture, so the decimal separator follows
                // it.
                double pd = Math.Round(te.PressureDrop.Document_Pressure_DUT_FromApi(this.uiApp.ActiveUIDocument.Document), 3);
                double lpd = Math.Round(te.TotalLineDrop.Document_Pressure_DUT_FromApi(this.uiApp.ActiveUIDocument.Document), 3);

                TreeNode rootNode = null;
                // Both maps are recreated, dropping links from any earlier Init.
                this.pipeFixtureInformationDictionary = new Dictionary<long, PipeFixtureInformation>();
                _treeRows = new Dictionary<TreeNode, List<DataRow>>();
                if (te.Element != null)
                {
                    // A root with an element is shown with its master row; a root without an
                    // element becomes a plain parent node with a fixed name.
                    DataRow element = GetDataRowByElementId(te.Element.Id.IntOrLong());
                    if (element != null)
                    {
                        if (te.PipeFixtureInformation == null)
                        {
                            PipeFixtureInformation pipeFixtureInformation = new PipeFixtureInformation();
                            pipeFixtureInformation = CalculateTreeFixtures(te, pipeFixtureInformation);
                            te.PipeFixtureInformation = pipeFixtureInformation;
                        }

                        // Fill quvz dictionary whith pipes
                        if (!pipeFixtureInformationDictionary.ContainsKey(te.Element.Id.IntOrLong()) 
                            && te.Element.Category != null && te.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeCurves)
                        {
                            pipeFixtureInformationDictionary.Add(te.Element.Id.IntOrLong(), te.PipeFixtureInformation);
                        }
                        // Example caption: "<category>: PD=0.123;  LPD=1.5; NPF=4;", prefixed with
                        // the design point text when te is one and followed by " PT : Range;" when
                        // the pipe assigned type is known.
                        string newCaption = te.Element.Category.Name + ": PD=" + pd.ToString() + ";  LPD=" + lpd.ToString() + "; NPF=" + te.PipeFixtureInformation.SK.ToString() + ";";
                        if (te.DesignPoint)
                        {
                            newCaption = Localization.GetString("globalCaptionDesingPoint") + " - " + newCaption;
                        }
                        if (te.SystemTreeElementAdditionalInfo != null)
                        {
                            if (te.SystemTreeElementAdditionalInfo.PipeAssignedType != PipeAssignedType.Unknown)
                            {
                                newCaption = newCaption + " PT : " + te.SystemTreeElementAdditionalInfo.PipeAssignedType.ToString() + ";";
                            }
                        }
                        rootNode = this.treeViewIn.Nodes.Add(newCaption);

                        if (te.DesignPoint)
                        {
                            rootNode.ForeColor = Color.Red;
                            SystemGlobalParameters.SetDesignParameterForElement(te.Element, 1);
                        }

                        if (!_treeRows.ContainsKey(rootNode))
                            _treeRows.Add(rootNode, new List<DataRow>());

                        _treeRows[rootNode].Add(element);
                    }
                }
                else
                {
                    rootNode = this.treeViewIn.Nodes.Add(SystemGlobalParameters.treeParentNodeName);
                }
                rootNode.Tag = te;
                BuildTree(rootNode, te);

                _mainPlumbingTreeElement = te;

                FillPipeFixtureInformationDictionary(te);
                // Selecting the root raises AfterSelect, which fills the grid from the master
                // table. The selection handler is attached only after that, so the first binding
                // does not push a selection into Revit. ShowTmpTable has already attached the
                // width handler, so it is removed before being added again to keep a single
                // subscription.
                this.treeViewIn.SelectedNode = rootNode;
                dataGridView.SelectionChanged += new EventHandler(dataGridView_SelectionChanged);
                dataGridView.ColumnWidthChanged -= new DataGridViewColumnEventHandler(dataGridView_ColumnWidthChanged);
                dataGridView.ColumnWidthChanged += new DataGridViewColumnEventHandler(dataGridView_ColumnWidthChanged);
            }
        }

        /// <summary>
        /// Adds a node under rootNode for each child that has a master row, depth first; a child
        /// without a row is skipped together with its whole subtree. Every child must have an
        /// Element, since its id is read without a check. Each node is linked to its row in
        /// _treeRows, and fixture information missing on a child is computed from its subtree and
        /// stored on it.
        /// </summary>
        private void BuildTree(TreeNode rootNode, SystemTreeElement e)
        {
            foreach (SystemTreeElement te in e.Childs)
            {
                DataRow element = GetDataRowByElementId(te.Element.Id.IntOrLong());
                if (element != null)
                {
                    double pd = Math.Round(te.PressureDrop.Document_Pressure_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
                    double lpd = Math.Round(te.TotalLineDrop.Document_Pressure_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);

                    if (te.PipeFixtureInformation == null)
                    {
                        PipeFixtureInformation pipeFixtureInformation = new PipeFixtureInformation();
                        pipeFixtureInformation = CalculateTreeFixtures(te, pipeFixtureInformation);
                        te.PipeFixtureInformation = pipeFixtureInformation;
                    }

                    TreeNode newNode = null;
                    string newCaption = te.Element.Category.Name + ": PD=" + pd.ToString() + ";  LPD=" + lpd.ToString() + "; NPF=" + te.PipeFixtureInformation.SK.ToString() + ";";
                    if (te.DesignPoint)
                    {
                        newCaption = Localization.GetString("globalCaptionDesingPoint") + " - " + newCaption;
                    }
                    // Example for a range fitting with no known pipe type, connection Sided,
                    // counted range number 3 and 2 range sprinklers: the caption ends with " DF;
                    // RCT : Sided; RN : 3; RSC : 2;".
                    if (te.SystemTreeElementAdditionalInfo != null && te.SystemTreeElementAdditionalInfo.PipeAssignedType != PipeAssignedType.Unknown)
                    {
                        newCaption = newCaption + " PT : " + te.SystemTreeElementAdditionalInfo.PipeAssignedType.ToString() + ";";
                    }
                    else
                    {
                        if (te.SystemTreeElementAdditionalInfo != null)
                        {
                            if (te.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range)
                            {
                                newCaption = newCaption + " DF;";
                            }
                        }
                    }
                    if (te.SystemTreeElementAdditionalInfo != null)
                    {
                        if (te.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range && te.SystemTreeElementAdditionalInfo.RangeConnectionType != RangeConnectionType.Unknown)
                        {
                            newCaption = newCaption + " RCT : " + te.SystemTreeElementAdditionalInfo.RangeConnectionType.ToString() + ";";
                        }
                    }
                    if (te.SystemTreeElementAdditionalInfo != null)
                    {
                        if (te.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range)
                        {
                            if (te.SystemTreeElementAdditionalInfo.RNCounted)
                            {
                                newCaption = newCaption + " RN : " + te.SystemTreeElementAdditionalInfo.RangeNumber.ToString() + ";";
                            }
                        }
                    }
                    if (te.SystemTreeElementAdditionalInfo != null)
                    {
                        if (te.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range)
                        {
                            if(te.SystemTreeElementAdditionalInfo.RangeSprinklerCount > 0)
                            {
                                newCaption = newCaption + " RSC : " + te.SystemTreeElementAdditionalInfo.RangeSprinklerCount.ToString() + ";";
                            }
                        }
                    }
                    newNode = rootNode.Nodes.Add(newCaption);
                    if (te.DesignPoint)
                    {
                        newNode.ForeColor = Color.Red;
                        SystemGlobalParameters.SetDesignParameterForElement(te.Element, 1);
                    }
                    newNode.Tag = te;

                    // For a node just created the key is always new, so each node's list holds one
                    // row.
                    if (!_treeRows.ContainsKey(newNode))
                        _treeRows.Add(newNode, new List<DataRow>());

                    _treeRows[newNode].Add(element);
                    BuildTree(newNode, te);
                }
            }
        }

        /// <summary>
        /// Recomputes fixture information for every descendant of e, overwriting what each stored,
        /// records it in the dictionary under the tree element's Id (first entry wins) and resets
        /// the design parameter to 0 on every pipe fitting, root included. Each node counts its
        /// whole subtree, so the work grows with tree size times depth. e itself gets no new
        /// fixture information here.
        /// </summary>
        public void CalculateFixtureElements(SystemTreeElement e, ref Dictionary<long, PipeFixtureInformation> dictionaryOfElementsAndPipeFixtureInformation)
        {
            // A failure while resetting the root is ignored; failures on descendants are not
            // caught here.
            try
            {
                if (e.Element != null)
                {
                    if (e.Element.Category != null)
                    {
                        if (e.Element.Category.Id != null)
                        {
                            if (e.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                            { 
                               SystemGlobalParameters.SetDesignParameterForElement(e.Element, 0); // Reset all previous resuts
                            }
                        }
                    }
                }
            }
            catch
            { }

            foreach (SystemTreeElement te in e.Childs)
            {
                var pipeFixtureInformation = new PipeFixtureInformation();
                pipeFixtureInformation = CalculateTreeFixtures(te, pipeFixtureInformation);
                te.PipeFixtureInformation = pipeFixtureInformation;
                // Keyed by the tree element's Id, whereas pipeFixtureInformationDictionary is
                // keyed by the element's id.
                if (!dictionaryOfElementsAndPipeFixtureInformation.ContainsKey(te.Id.IntOrLong()))
                {
                    dictionaryOfElementsAndPipeFixtureInformation.Add(te.Id.IntOrLong(), pipeFixtureInformation);
                }
                if (te.Element != null)
                {
                    if (te.Element.Category != null)
                    {
                        if (te.Element.Category.Id != null)
                        {
                            if (te.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                            {
                                SystemGlobalParameters.SetDesignParameterForElement(te.Element, 0); // Reset all previous resuts
                            }
                        }
                    }
                }
                CalculateFixtureElements(te, ref dictionaryOfElementsAndPipeFixtureInformation);
            }
        }

        /// <summary>
        /// Marks design points below each pipe fitting whose fixture count exceeds
        /// FireRatingMaxValue, searching that fitting's subtree with CheckLeaves, then continues
        /// into every child whatever was found. Every tree element visited must already carry
        /// fixture information. Marked elements are appended to setElements, created when null and
        /// handed back through ref; setPointElements keeps an element from being added twice.
        /// </summary>
        public void SetDesignPoints(SystemTreeElement e, ref List<Element> setElements, bool outermostCall = true)
        {
            // Resetting the flag on the outermost call lets each new run warn once about the
            // missing design point parameter.
            if (outermostCall)
                showDesignPointParameterMissing = true;
            if (setElements == null)
                setElements = new List<Element>();
            foreach (SystemTreeElement te in e.Childs)
            {                
                if (te.Element != null)
                {
                    if (te.Element.Category != null)
                    {
                        if (te.Element.Category.Id != null)
                        {
                            if (te.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                            {
                                // Only fittings strictly above the maximum start a search; a
                                // fitting exactly at it can only be marked from a search started
                                // above it.
                                if (te.PipeFixtureInformation.SK > AdditionalDataManager.FireRatingMaxValue)
                                {
                                    CheckLeaves(te, ref setElements);
                                }
                            }
                        }
                    }
                }
                SetDesignPoints(te, ref setElements, false);
            }
        }

        /// <summary>
        /// Looks among e's children for pipe fittings at or above FireRatingMaxValue where the
        /// count stops: a fitting qualifies if its count equals the maximum or none of its direct
        /// children reaches it. A qualifying fitting is marked, its design parameter set to 1, and
        /// the loop over its siblings ends; children at or above the maximum that do not qualify
        /// are searched further down. Example with maximum 5: a child fitting at 7 whose only child
        /// is a fitting at 6 with children below 5 is passed over, and the one at 6 is marked.
        /// </summary>
        private void CheckLeaves(SystemTreeElement e, ref List<Element> setElements)
        {
            foreach (SystemTreeElement te in e.Childs)
            {
                // Children below the maximum are skipped, their subtrees included.
                if (te.PipeFixtureInformation.SK >= AdditionalDataManager.FireRatingMaxValue)
                {
                    if (te.Element != null)
                    {
                        if (te.Element.Category != null)
                        {
                            if (te.Element.Category.Id != null)
                            {
                                if (te.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                                {
                                    bool condidion = true;
                                    // Only the fitting's direct children are checked here, not
                                    // deeper descendants.
                                    foreach (var comp in te.Childs)
                                    {
                                        if (comp.PipeFixtureInformation.SK >= AdditionalDataManager.FireRatingMaxValue)
                                        {
                                            // Умова така, що якщо поточний концевий елемент має більший ніж
                                            // потрібно розрох то встановлюємо признак певного конкретно
                                            // умовного кампонента
                                            condidion = false;
                                        }
                                    }
                                    // The first test holds only when the count equals the maximum,
                                    // since lower counts never reach here; the non-short-circuit |
                                    // evaluates both sides.
                                    if (te.PipeFixtureInformation.SK <= AdditionalDataManager.FireRatingMaxValue | condidion)
                                    {
                                        te.DesignPoint = true;
                                        if (te.Element == null)
                                            break;

                                        // The parameter is checked on the first marked fitting
                                        // only; if it is missing, the progress window is hidden
                                        // while the message is shown and shown again afterwards.
                                        // If the category name cannot be read, the message uses
                                        // the fixed English name instead.
                                        if (showDesignPointParameterMissing)
                                        {
                                            try
                                            {
                                                var test = te.Element.GetParameter(SystemGlobalParameters.DesignPoint_ParameterName);
                                                if (test != null)
                                                {
                                                    showDesignPointParameterMissing = false;
                                                }
                                                else
                                                {
                                                    if (Progress.IsShown)
                                                    {
                                                        Progress.Hide();
                                                    }
                                                    try
                                                    { 
                                                        MessageBox.Show(string.Format(Localization.GetString("messageNoDesignPoint"),
                                                            SystemGlobalParameters.DesignPoint_ParameterName,
                                                                uiApp.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_PipeFitting].Name), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                    }
                                                    catch
                                                    {
                                                        MessageBox.Show(string.Format(Localization.GetString("messageNoDesignPoint"),
                                                            SystemGlobalParameters.DesignPoint_ParameterName,
                                                                "Pipe Fittings"), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                    }
                                                    showDesignPointParameterMissing = false;
                                                    if (!Progress.IsShown)
                                                    {
                                                        Progress.Show(false, false);
                                                    }
                                                }
                                            }
                                            catch
                                            {

                                            }
                                        }
                                        // Every break here ends the loop over e's children, so
                                        // once one fitting is marked or found already marked, its
                                        // siblings are not checked.
                                        SystemGlobalParameters.SetDesignParameterForElement(te.Element, 1);
                                        if (setPointElements.Contains(te.Element.Id))
                                            break;
                                        setPointElements.Add(te.Element.Id);
                                        setElements.Add(te.Element);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    CheckLeaves(te, ref setElements);
                }
            }
        }

        /// <summary>
        /// With a master table, shows the rows of the selected node and every node below it: the
        /// full column schema is copied, the rows are gathered by ViewGridRows and the result is
        /// cut down to the chosen columns before binding. Without one, after InitOnlyTree, it
        /// selects the node's element in the model; for a design point it also zooms to the
        /// element, or for an invisible point to its child pipe fittings. Each model call is
        /// wrapped so that one failing step does not stop the next.
        /// </summary>
        private void treeViewIn_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this._dataTable != null)
            {
                DataTable dt = new DataTable();
                foreach (DataColumn column in this._dataTable.Columns)
                {
                    if (!dt.Columns.Contains(column.ColumnName))
                    {
                        dt.Columns.Add(column.ColumnName, this._dataTable.Columns[column.ColumnName].DataType);
                        // Read-only flags are copied here; GetTmpTable later builds its columns
                        // from name and type only.
                        dt.Columns[column.ColumnName].ReadOnly = this._dataTable.Columns[column.ColumnName].ReadOnly;
                    }
                }

                    // dt starts empty with the master schema; GetTmpTable then copies it into the
                    // projected table the grid binds.
                    ViewGridRows(dt, e.Node);
                    ShowTmpTable(GetTmpTable(dt, true));
                return;
            }

            // Reached only when there is no master table.
            if (e != null)
            {
                if (e.Node != null)
                {
                    if (e.Node.Tag != null)
                    {
                        try
                        {
                            SystemTreeElement te = (SystemTreeElement)e.Node.Tag;
                            if (te != null)
                            {
                                // Tree elements with neither an element nor the design point flag
                                // select nothing.
                                if (te.Element != null || te.DesignPoint)
                                {
                                    UIDocument uiDocument = this.uiApp.ActiveUIDocument;
                                    SelectionUtils.ClearSelection(uiDocument);
                                    if (!te.DesignPoint)
                                    {
                                        try
                                        {
                                            ElementId eid = te.Element.Id;
                                            SelectionUtils.SelectElementsInDocument<Element>(uiDocument, new List<Element>() { te.Element });
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else  // If it is design point, it is required to set views to pipe fixtures
                                    {
                                        List<ElementId> elements = new List<ElementId>();
                                        List<Element> elementList = new List<Element>();
                                        // An invisible point has no element of its own, so the
                                        // pipe fittings directly below it are selected instead.
                                        if(te.InvisiblePoint)
                                        {
                                            // Potentially trap
                                            if (te.Childs != null)
                                            {
                                                if (te.Childs.Count > 0)
                                                {
                                                    foreach (var nextTE in te.Childs)
                                                    {
                                                        if (nextTE.Element != null)
                                                        {
                                                            if (nextTE.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                                                            {
                                                                try
                                                                {
                                                                    ElementId eid = nextTE.Element.Id;
                                                                    elementList.Add(nextTE.Element);
                                                                    elements.Add(eid);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                ElementId eid = te.Element.Id;
                                                elementList.Add(te.Element);
                                                elements.Add(eid);
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        if (elementList != null && elementList.Count > 0)
                                        {
                                            try
                                            {
                                                SelectionUtils.SelectElementsInDocument<Element>(uiDocument, elementList);
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        if (elements != null && elements.Count > 0)
                                        {
                                            try
                                            {
                                                // ShowElements zooms the active view to the
                                                // collected elements.
                                                uiDocument.ShowElements(elements);
                                            }
                                            catch
                                            {

                                            }
                                        }

                                    }
                                    try
                                    {
                                        uiDocument.RefreshActiveView();
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends copies of the master rows for node and then, recursively, for each node below
        /// it, so a parent's row comes before its children's. Rows already deleted or detached from
        /// the master table are skipped, and every master column is copied.
        /// </summary>
        private void ViewGridRows(DataTable t, TreeNode node)
        {
            if (_treeRows.ContainsKey(node))
            {
                foreach (DataRow r in _treeRows[node])
                {
                    if (r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached)
                    {
                        DataRow newRow = t.NewRow();
                        foreach (DataColumn c in _dataTable.Columns)
                        {
                            newRow[c.ColumnName] = r[c.ColumnName];
                        }
                        t.Rows.Add(newRow);
                    }
                }

            }
            foreach (TreeNode tn in node.Nodes)
            {
                ViewGridRows(t, tn);
            }
        }

        /// <summary>
        /// Finds the master row whose element column holds the element with this id by scanning the
        /// table's default view, one pass over all rows per call; returns the first match or null.
        /// Rows whose element cell is not an ElementInfoCS are passed over.
        /// </summary>
        public DataRow GetDataRowByElementId(long elementId)
        {
            DataRow row = null;

            foreach (DataRowView _row in _dataTable.DefaultView)
            {
                DataRow dr = _row.Row;
                try
                {
                    ElementInfoCS elementInfoCs = dr["ZALTEZAElementHid"] as ElementInfoCS;
                    if (elementInfoCs != null)
                    {
                        if (elementInfoCs.Id == elementId)
                            return dr;
                    }
                }
                catch
                {
                }
            }

            return row;
        }

        /// <summary>
        /// Adds to pipeFixtureInformation every plumbing fixture and sprinkler among all
        /// descendants of e, not e itself, and returns the same object. SK counts each occurrence
        /// while FixturIdList keeps each id once. Example: a subtree holding sprinklers S1 and S2
        /// and a pipe gives SK 2 and list [S1, S2]; if S1 appeared twice, SK would be 3 with the
        /// same list.
        /// </summary>
        public PipeFixtureInformation CalculateTreeFixtures(SystemTreeElement e, PipeFixtureInformation pipeFixtureInformation)
        {
            foreach (var te in e.Childs)
            {
                if (te.Element != null && te.Element.Category != null)
                {
                    if (te.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PlumbingFixtures
                        || te.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Sprinklers)
                    {
                        pipeFixtureInformation.SK++;
                        if (!pipeFixtureInformation.FixturIdList.Contains(te.Element.Id.IntOrLong()))
                        {
                            pipeFixtureInformation.FixturIdList.Add(te.Element.Id.IntOrLong());
                        }
                    }
                }
                pipeFixtureInformation = CalculateTreeFixtures(te, pipeFixtureInformation);
            }
            return pipeFixtureInformation;
        }

        /// <summary>
        /// Adds every pipe below e to pipeFixtureInformationDictionary with the fixture information
        /// it already carries; an id already present keeps its first value. Every descendant must
        /// have an Element, as its id is read without a check.
        /// </summary>
        private void FillPipeFixtureInformationDictionary(SystemTreeElement e)
        {
            foreach (var te in e.Childs)
            {
                // Fill quvz dictionary whith pipes
                if (!pipeFixtureInformationDictionary.ContainsKey(te.Element.Id.IntOrLong()) 
                    && te.Element.Category != null && te.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeCurves)
                {
                    pipeFixtureInformationDictionary.Add(te.Element.Id.IntOrLong(), te.PipeFixtureInformation);
                }
                FillPipeFixtureInformationDictionary(te);
            }
        }

        /// <summary>
        /// Computes qvz for each pipe in the selected rows and writes it to the pipe's "qvz"
        /// parameter. From the pipe's fixture list it takes the largest type parameter "qpt"; from
        /// the pipe's system it reads "qhmax" and "U"; ALtr is the number of plumbing fixtures in
        /// that system (the pipe's own count when the system or its elements are unavailable) and
        /// NF the pipe's count. Then qLpr = qhmax·U/(maxQpt·ALtr), fss = NF·qLpr and qvz =
        /// 5·maxQpt·IUZG, with values used as AsDouble returns them.
        /// </summary>
        private void menuItemCalculateQvz_Click(object sender, EventArgs e)
        {
            MEPSystem mepSystem = null;

            IEnumerable<DataGridViewRow> distinctRows = dataGridView.SelectedCells
                .Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct();
            UIDocument uidoc = this.uiApp.ActiveUIDocument;
            
            foreach (DataGridViewRow r in distinctRows)
            {
                ElementInfoCS elementInfoA = (ElementInfoCS)r.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
                if (elementInfoA != null)
                {
                    if (elementInfoA.Element != null)
                    {
                        if (elementInfoA.Element.Category != null)
                        {
                            if (elementInfoA.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeCurves)
                            {
                                try
                                {
                                    MEPCurve mepCurve = elementInfoA.Element as MEPCurve;
                                    if (mepCurve != null)
                                    {
                                        // mepSystem follows the system of the current pipe, so
                                        // each pipe reads qhmax and U from its own system.
                                        if (mepSystem == null || (mepSystem != null && mepSystem.Id.IntOrLong() != mepCurve.MEPSystem.Id.IntOrLong()))
                                        {
                                            mepSystem = mepCurve.MEPSystem;
                                        }
                                        // Serch element in quvz dictionary
                                        var res = pipeFixtureInformationDictionary.Where(trE =>
                                                trE.Key == elementInfoA.Element.Id.IntOrLong()).SingleOrDefault();
                                        // A pipe missing from the dictionary yields the default
                                        // pair with a null value and is skipped; keys are unique,
                                        // so SingleOrDefault never sees two matches.
                                        if (res.Value != null)
                                        {
                                            PipeFixtureInformation pipeFixtureInformation = res.Value;
                                            if (pipeFixtureInformation.FixturIdList != null && pipeFixtureInformation.FixturIdList.Count > 0)
                                            {
                                                // maxQpt starts at the lowest double so the first
                                                // fixture with a qpt parameter always sets it;
                                                // fixtures that are not FamilyInstances or lack the
                                                // parameter are ignored.
                                                double maxQpt = Double.MinValue;
                                                FamilyInstance familyInstance = null;
                                                Parameter qptParameter = null;
                                                var qhmaxpar = mepSystem.GetParameter("qhmax");
                                                var upar = mepSystem.GetParameter("U");
                                                for (int s = 0; s < pipeFixtureInformation.FixturIdList.Count; s++)
                                                {
                                                    // Fixture ids are looked up in the active document.
                                                    FamilyInstance familyInstanceTmp = CollectorUtils.GetElement(uidoc.Document, pipeFixtureInformation.FixturIdList[s]) as FamilyInstance;
                                                    if (familyInstanceTmp != null)
                                                    {
                                                        if (familyInstanceTmp.Symbol != null)
                                                        {
                                                            Parameter qptParTmp = familyInstanceTmp.Symbol.GetParameter("qpt");
                                                            if (qptParTmp != null)
                                                            {
                                                                double qpt = qptParTmp.AsDouble();
                                                                if (qpt > maxQpt)
                                                                {
                                                                    maxQpt = qpt;
                                                                    qptParameter = qptParTmp;
                                                                    familyInstance = familyInstanceTmp;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // All four must be found; otherwise this pipe is
                                                // left unchanged.
                                                if (familyInstance != null && qptParameter != null && qhmaxpar != null && upar != null)
                                                {
                                                    int U = upar.AsInteger();
                                                    int ALtr = pipeFixtureInformation.SK;
                                                    if (mepCurve.MEPSystem != null)
                                                    {
                                                        if (mepCurve.MEPSystem.Elements != null)
                                                        {
                                                            // When the system lists its elements, the pipe's
                                                            // count is replaced by the system-wide count of
                                                            // plumbing fixtures; sprinklers are not counted
                                                            // here.
                                                            ALtr = 0;
                                                            foreach (Element el in mepCurve.MEPSystem.Elements)
                                                            {
                                                                if (el.Category != null)
                                                                {
                                                                    if (el.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PlumbingFixtures)
                                                                    {
                                                                        ALtr++;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    int NF = pipeFixtureInformation.SK;
                                                    // Example: qhmax 2, U 1, maxQpt 0.5 and ALtr 400
                                                    // give qLpr 0.01; with NF 1, fss is 0.01, below
                                                    // 0.015, so IUZG is 0.2 and qvz = 5 × 0.5 × 0.2 =
                                                    // 0.5. An ALtr of 0 makes the division infinite or
                                                    // NaN, no branch below matches and nothing is
                                                    // written.
                                                    double qLpr = qhmaxpar.AsDouble() * U / (maxQpt * ALtr);
                                                    double IUZG = 0.0;// default
                                                    double fss = NF * qLpr;
                                                    // IUZG is piecewise in fss: 0.2 below 0.015, the
                                                    // power curve from 0.015 to 10 inclusive, and no
                                                    // factor above 10, where qvz is not written.
                                                    if (0.015 <= fss && fss <= 10.0)
                                                    {
                                                        double pow = Math.Pow(fss - 0.015, 0.686);
                                                        IUZG = 0.2 + 0.777 * pow;
                                                    }
                                                    else if (fss < 0.015)
                                                    {
                                                        IUZG = 0.2;
                                                    }

                                                    double qvz = 5.0 * maxQpt * IUZG;

                                                    Parameter qvzParameter = elementInfoA.Element.GetParameter("qvz");
                                                    try
                                                    {
                                                        // Only a positive factor is written, so pipes with
                                                        // fss above 10 keep their old qvz; a missing qvz
                                                        // parameter or a failing Set is caught and ignored.
                                                        if (IUZG > 0)
                                                        {
                                                            qvzParameter.Set(qvz);
                                                        }
                                                    }
                                                    catch (System.Exception ex)
                                                    {
                                                        string msg = ex.Message;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception exc)
                                {
                                    // Other failures for this pipe are shown in a message box and
                                    // the loop moves on to the next row.
                                    MessageBox.Show(exc.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }
                        }
                    }
                }
            }
        }
        #region Windows procedures

        /// <summary>
        /// Setting DialogResult closes a modally shown form with a Cancel result.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Saves the bounds into the static fields that SetPosition reads when the next form loads.
        /// </summary>
        private void BalancingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = this.Location.X;
            locationY = this.Location.Y;
            height = this.Height;
            width = this.Width;
        }

        /// <summary>
        /// Restores the saved bounds, or places a first form at (100, 100) with its designer size.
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

        private void BalancingFormForm_Load(object sender, EventArgs e)
        {
            SetPosition();
        }

        /// <summary>
        /// Handles the form's HelpRequested event, raised by F1, by opening the component help.
        /// </summary>
        public void OpenHelp(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }
        #endregion Window procedures
    }
}
