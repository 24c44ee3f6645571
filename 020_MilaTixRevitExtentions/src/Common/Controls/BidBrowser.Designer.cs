namespace MilaTix.Revit.Extentions.Common.Controls
{
    partial class BidBrowser
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonConfigureGrouping = new System.Windows.Forms.Button();
            this.treeView = new System.Windows.Forms.TreeView();
            this.tableLayoutPanelGrid = new System.Windows.Forms.TableLayoutPanel();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.cmGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemChangeValue = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCopyDataRow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDeleteRows = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemSelectColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSort = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFilterBySelectedData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDistinctValues = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRemoveFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemInsertNewDataRow = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonExportToExcel = new System.Windows.Forms.Button();
            this.buttonDrawTable = new System.Windows.Forms.Button();
            this.btGeneric = new System.Windows.Forms.Button();
            this.btGeneric1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanelGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.cmGrid.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanelGrid);
            this.splitContainer1.Size = new System.Drawing.Size(774, 371);
            this.splitContainer1.SplitterDistance = 177;
            this.splitContainer1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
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
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.buttonConfigureGrouping, 0, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 339);
            this.tableLayoutPanel2.MinimumSize = new System.Drawing.Size(1, 29);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(114, 29);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // buttonConfigureGrouping
            // 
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
            // tableLayoutPanelGrid
            // 
            this.tableLayoutPanelGrid.ColumnCount = 2;
            this.tableLayoutPanelGrid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGrid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelGrid.Controls.Add(this.dataGridView, 0, 0);
            this.tableLayoutPanelGrid.Controls.Add(this.tableLayoutPanel4, 0, 1);
            this.tableLayoutPanelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelGrid.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelGrid.Name = "tableLayoutPanelGrid";
            this.tableLayoutPanelGrid.RowCount = 2;
            this.tableLayoutPanelGrid.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGrid.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGrid.Size = new System.Drawing.Size(593, 371);
            this.tableLayoutPanelGrid.TabIndex = 0;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.ContextMenuStrip = this.cmGrid;
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(3, 3);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.Size = new System.Drawing.Size(587, 330);
            this.dataGridView.TabIndex = 1;
            this.dataGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView_CellBeginEdit);
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
            this.dataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseClick);
            this.dataGridView.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView_ColumnWidthChanged);
            this.dataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView_CurrentCellDirtyStateChanged);
            this.dataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView_DataError);
            this.dataGridView.Sorted += new System.EventHandler(this.dataGridView_Sorted);
            // 
            // cmGrid
            // 
            this.cmGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemChangeValue,
            this.menuItemCopyDataRow,
            this.menuItemDeleteRows,
            this.toolStripSeparator1,
            this.menuItemSelectColumn,
            this.menuItemSearch,
            this.menuItemSort,
            this.menuItemFilterBySelectedData,
            this.menuItemDistinctValues,
            this.menuItemRemoveFilter,
            this.toolStripSeparator2,
            this.menuItemCopyToClipboard,
            this.menuItemInsertNewDataRow,
            this.toolStripSeparator3});
            this.cmGrid.Name = "cmGrid";
            this.cmGrid.Size = new System.Drawing.Size(210, 264);
            this.cmGrid.Opening += new System.ComponentModel.CancelEventHandler(this.cmGrid_Opening);
            // 
            // menuItemChangeValue
            // 
            this.menuItemChangeValue.Name = "menuItemChangeValue";
            this.menuItemChangeValue.Size = new System.Drawing.Size(209, 22);
            this.menuItemChangeValue.Text = "Change Value";
            this.menuItemChangeValue.Click += new System.EventHandler(this.miChangeValue_Click);
            // 
            // menuItemCopyDataRow
            // 
            this.menuItemCopyDataRow.Name = "menuItemCopyDataRow";
            this.menuItemCopyDataRow.Size = new System.Drawing.Size(209, 22);
            this.menuItemCopyDataRow.Text = "Dublicate Data Row";
            this.menuItemCopyDataRow.Click += new System.EventHandler(this.menuItemCopyDataRow_Click);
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
            // menuItemSearch
            // 
            this.menuItemSearch.Name = "menuItemSearch";
            this.menuItemSearch.Size = new System.Drawing.Size(209, 22);
            this.menuItemSearch.Text = "Search";
            this.menuItemSearch.Click += new System.EventHandler(this.menuItemSearch_Click);
            // 
            // menuItemSort
            // 
            this.menuItemSort.Name = "menuItemSort";
            this.menuItemSort.Size = new System.Drawing.Size(209, 22);
            this.menuItemSort.Text = "Sort";
            this.menuItemSort.Click += new System.EventHandler(this.miSort_Click);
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
            // menuItemInsertNewDataRow
            // 
            this.menuItemInsertNewDataRow.Name = "menuItemInsertNewDataRow";
            this.menuItemInsertNewDataRow.Size = new System.Drawing.Size(209, 22);
            this.menuItemInsertNewDataRow.Text = "Insert New Data Row";
            this.menuItemInsertNewDataRow.Click += new System.EventHandler(this.menuItemInsertNewDataRow_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(206, 6);
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.AutoSize = true;
            this.tableLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel4.ColumnCount = 5;
            this.tableLayoutPanelGrid.SetColumnSpan(this.tableLayoutPanel4, 2);
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.buttonExportToExcel, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.buttonDrawTable, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.btGeneric, 2, 0);
            this.tableLayoutPanel4.Controls.Add(this.btGeneric1, 3, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 339);
            this.tableLayoutPanel4.MinimumSize = new System.Drawing.Size(1, 29);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(587, 29);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // buttonExportToExcel
            // 
            this.buttonExportToExcel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonExportToExcel.AutoSize = true;
            this.buttonExportToExcel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonExportToExcel.Image = global::MilaTix.Revit.Extentions.Properties.Resources.ExporttoExcel16;
            this.buttonExportToExcel.Location = new System.Drawing.Point(3, 3);
            this.buttonExportToExcel.Name = "buttonExportToExcel";
            this.buttonExportToExcel.Size = new System.Drawing.Size(23, 23);
            this.buttonExportToExcel.MinimumSize = new System.Drawing.Size(23, 23);
            this.buttonExportToExcel.TabIndex = 0;
            this.buttonExportToExcel.UseVisualStyleBackColor = true;
            this.buttonExportToExcel.Click += new System.EventHandler(this.buttonExport2Excel_Click);
            // 
            // buttonDrawTable
            // 
            this.buttonDrawTable.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonDrawTable.AutoSize = true;
            this.buttonDrawTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonDrawTable.Location = new System.Drawing.Point(31, 3);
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
            this.btGeneric.Location = new System.Drawing.Point(109, 3);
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
            this.btGeneric1.Location = new System.Drawing.Point(169, 3);
            this.btGeneric1.Name = "btGeneric1";
            this.btGeneric1.Size = new System.Drawing.Size(60, 23);
            this.btGeneric1.TabIndex = 1;
            this.btGeneric1.Text = "Generic1";
            this.btGeneric1.UseVisualStyleBackColor = true;
            this.btGeneric1.Visible = false;
            // 
            // BidBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.splitContainer1);
            this.Name = "BidBrowser";
            this.Size = new System.Drawing.Size(774, 371);
            this.Load += new System.EventHandler(this.BidBrowser_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanelGrid.ResumeLayout(false);
            this.tableLayoutPanelGrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.cmGrid.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.ToolStripMenuItem menuItemCopyToClipboard;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectColumn;
        private System.Windows.Forms.ToolStripMenuItem menuItemFilterBySelectedData;
        private System.Windows.Forms.ToolStripMenuItem menuItemRemoveFilter;
        private System.Windows.Forms.ToolStripMenuItem menuItemDistinctValues;
        public System.Windows.Forms.DataGridView dataGridView;
        public System.Windows.Forms.ContextMenuStrip cmGrid;
        private System.Windows.Forms.ToolStripMenuItem menuItemChangeValue;
        private System.Windows.Forms.ToolStripMenuItem menuItemDeleteRows;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        public System.Windows.Forms.Button buttonExportToExcel;
        public System.Windows.Forms.Button buttonDrawTable;
        public System.Windows.Forms.Button buttonConfigureGrouping;
        private System.Windows.Forms.ToolStripMenuItem menuItemSort;
        public System.Windows.Forms.Button btGeneric;
        public System.Windows.Forms.Button btGeneric1;
        private System.Windows.Forms.ToolStripMenuItem menuItemCopyDataRow;
        private System.Windows.Forms.ToolStripMenuItem menuItemInsertNewDataRow;
        private System.Windows.Forms.ToolStripMenuItem menuItemSearch;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelGrid;
    }
}
