namespace MilaTix.Revit.Extentions.MEP.SystemElementsWalker
{
    partial class SystemElementsForm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.treeViewIn = new System.Windows.Forms.TreeView();
            this.tableLayoutPanelGrid = new System.Windows.Forms.TableLayoutPanel();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.cmGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemChangeValue = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDeleteRows = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemSelectColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemfilterBySelectedData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemdistinctValuesInColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRemoveAllFilters = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.buttonDrawTable = new System.Windows.Forms.Button();
            this.buttonExcel = new System.Windows.Forms.Button();
            this.tableLayoutPanelOKCancel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonSelectParameters = new System.Windows.Forms.Button();
            this.tableLayoutPanelExportDrawSelect = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.cmGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanelMain.SuspendLayout();
            this.tableLayoutPanelOKCancel.SuspendLayout();
            this.tableLayoutPanelExportDrawSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewIn
            // 
            this.treeViewIn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewIn.HideSelection = false;
            this.treeViewIn.Location = new System.Drawing.Point(3, 3);
            this.treeViewIn.Name = "treeViewIn";
            this.treeViewIn.Size = new System.Drawing.Size(184, 451);
            this.treeViewIn.TabIndex = 1;
            this.treeViewIn.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewIn_AfterSelect);
            // 
            // tableLayoutPanelGrid
            // 
            this.tableLayoutPanelGrid.AutoSize = true;
            this.tableLayoutPanelGrid.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelGrid.ColumnCount = 1;
            this.tableLayoutPanelGrid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGrid.Controls.Add(this.tableLayoutPanelExportDrawSelect, 0, 1);
            this.tableLayoutPanelGrid.Controls.Add(this.dataGridView, 0, 0);
            this.tableLayoutPanelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelGrid.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelGrid.Name = "tableLayoutPanelGrid";
            this.tableLayoutPanelGrid.RowCount = 2;
            this.tableLayoutPanelGrid.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGrid.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGrid.Size = new System.Drawing.Size(673, 457);
            this.tableLayoutPanelGrid.TabIndex = 0;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.ContextMenuStrip = this.cmGrid;
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(3, 3);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.Size = new System.Drawing.Size(667, 410);
            this.dataGridView.TabIndex = 5;
            this.dataGridView.DataSourceChanged += new System.EventHandler(this.dataGridView_DataSourceChanged);
            // 
            // cmGrid
            // 
            this.cmGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemChangeValue,
            this.menuItemDeleteRows,
            this.toolStripSeparator3,
            this.menuItemSelectColumn,
            this.menuItemfilterBySelectedData,
            this.menuItemdistinctValuesInColumn,
            this.menuItemRemoveAllFilters,
            this.toolStripSeparator2,
            this.menuItemCopyToClipboard});
            this.cmGrid.Name = "cmGrid";
            this.cmGrid.Size = new System.Drawing.Size(193, 170);
            this.cmGrid.Opening += new System.ComponentModel.CancelEventHandler(this.cmGrid_Opening);
            // 
            // menuItemChangeValue
            // 
            this.menuItemChangeValue.Name = "menuItemChangeValue";
            this.menuItemChangeValue.Size = new System.Drawing.Size(192, 22);
            this.menuItemChangeValue.Text = "Change Value";
            this.menuItemChangeValue.Click += new System.EventHandler(this.changeValueToolStripMenuItem_Click);
            // 
            // menuItemDeleteRows
            // 
            this.menuItemDeleteRows.Enabled = false;
            this.menuItemDeleteRows.Name = "menuItemDeleteRows";
            this.menuItemDeleteRows.Size = new System.Drawing.Size(192, 22);
            this.menuItemDeleteRows.Text = "Delete Rows";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(189, 6);
            // 
            // menuItemSelectColumn
            // 
            this.menuItemSelectColumn.Name = "menuItemSelectColumn";
            this.menuItemSelectColumn.Size = new System.Drawing.Size(192, 22);
            this.menuItemSelectColumn.Text = "Select Column";
            this.menuItemSelectColumn.Click += new System.EventHandler(this.selectColumnToolStripMenuItem_Click);
            // 
            // menuItemfilterBySelectedData
            // 
            this.menuItemfilterBySelectedData.Name = "menuItemfilterBySelectedData";
            this.menuItemfilterBySelectedData.Size = new System.Drawing.Size(192, 22);
            this.menuItemfilterBySelectedData.Text = "Filter by Selected Data";
            this.menuItemfilterBySelectedData.Click += new System.EventHandler(this.filterBySelectedDataToolStripMenuItem_Click);
            // 
            // menuItemdistinctValuesInColumn
            // 
            this.menuItemdistinctValuesInColumn.Name = "menuItemdistinctValuesInColumn";
            this.menuItemdistinctValuesInColumn.Size = new System.Drawing.Size(192, 22);
            this.menuItemdistinctValuesInColumn.Text = "Distinct Values in Column";
            this.menuItemdistinctValuesInColumn.Click += new System.EventHandler(this.distinctValuesInColumnToolStripMenuItem_Click);
            // 
            // menuItemRemoveAllFilters
            // 
            this.menuItemRemoveAllFilters.Name = "menuItemRemoveAllFilters";
            this.menuItemRemoveAllFilters.Size = new System.Drawing.Size(192, 22);
            this.menuItemRemoveAllFilters.Text = "Remove All Filters";
            this.menuItemRemoveAllFilters.Click += new System.EventHandler(this.removeAllFiltersToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(189, 6);
            // 
            // menuItemCopyToClipboard
            // 
            this.menuItemCopyToClipboard.Name = "menuItemCopyToClipboard";
            this.menuItemCopyToClipboard.Size = new System.Drawing.Size(192, 22);
            this.menuItemCopyToClipboard.Text = "Copy to Clipboard";
            this.menuItemCopyToClipboard.Click += new System.EventHandler(this.copyToClipboardToolStripMenuItem_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(8, 8);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(8, 8, 8, 4);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel5);
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanelGrid);
            this.splitContainer1.Size = new System.Drawing.Size(867, 457);
            this.splitContainer1.SplitterDistance = 190;
            this.splitContainer1.TabIndex = 3;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.Controls.Add(this.treeViewIn, 0, 0);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(190, 457);
            this.tableLayoutPanel5.TabIndex = 2;
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.Controls.Add(this.splitContainer1, 0, 0);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 1;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(883, 469);
            this.tableLayoutPanelMain.TabIndex = 4;
            // 
            // buttonDrawTable
            // 
            this.buttonDrawTable.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonDrawTable.AutoSize = true;
            this.buttonDrawTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonDrawTable.Location = new System.Drawing.Point(97, 6);
            this.buttonDrawTable.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonDrawTable.Name = "buttonDrawTable";
            this.buttonDrawTable.Size = new System.Drawing.Size(80, 23);
            this.buttonDrawTable.TabIndex = 3;
            this.buttonDrawTable.Text = "Draw Table";
            this.buttonDrawTable.UseVisualStyleBackColor = true;
            this.buttonDrawTable.Click += new System.EventHandler(this.btDrawTable_Click);
            // 
            // buttonExcel
            // 
            this.buttonExcel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonExcel.AutoSize = true;
            this.buttonExcel.Location = new System.Drawing.Point(3, 6);
            this.buttonExcel.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonExcel.Name = "buttonExcel";
            this.buttonExcel.Size = new System.Drawing.Size(88, 23);
            this.buttonExcel.TabIndex = 2;
            this.buttonExcel.Text = "Export to Excel";
            this.buttonExcel.UseVisualStyleBackColor = true;
            this.buttonExcel.Click += new System.EventHandler(this.btExcel_Click);
            // 
            // tableLayoutPanelOKCancel
            // 
            this.tableLayoutPanelOKCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanelOKCancel.AutoSize = true;
            this.tableLayoutPanelOKCancel.ColumnCount = 2;
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonOK, 0, 0);
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonCancel, 1, 0);
            this.tableLayoutPanelOKCancel.Location = new System.Drawing.Point(492, 3);
            this.tableLayoutPanelOKCancel.Name = "tableLayoutPanelOKCancel";
            this.tableLayoutPanelOKCancel.RowCount = 1;
            this.tableLayoutPanelOKCancel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelOKCancel.Size = new System.Drawing.Size(172, 29);
            this.tableLayoutPanelOKCancel.TabIndex = 3;
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(89, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(3, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.btOk_Click);
            // 
            // buttonSelectParameters
            // 
            this.buttonSelectParameters.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonSelectParameters.AutoSize = true;
            this.buttonSelectParameters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonSelectParameters.Location = new System.Drawing.Point(183, 6);
            this.buttonSelectParameters.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonSelectParameters.Name = "buttonSelectParameters";
            this.buttonSelectParameters.Size = new System.Drawing.Size(103, 23);
            this.buttonSelectParameters.TabIndex = 1;
            this.buttonSelectParameters.Text = "Select Parameters";
            this.buttonSelectParameters.UseVisualStyleBackColor = true;
            this.buttonSelectParameters.Click += new System.EventHandler(this.btSelectParameters_Click);
            // 
            // tableLayoutPanelExportDrawSelect
            // 
            this.tableLayoutPanelExportDrawSelect.AutoSize = true;
            this.tableLayoutPanelExportDrawSelect.ColumnCount = 4;
            this.tableLayoutPanelExportDrawSelect.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelExportDrawSelect.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelExportDrawSelect.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelExportDrawSelect.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelExportDrawSelect.Controls.Add(this.buttonSelectParameters, 2, 0);
            this.tableLayoutPanelExportDrawSelect.Controls.Add(this.tableLayoutPanelOKCancel, 3, 0);
            this.tableLayoutPanelExportDrawSelect.Controls.Add(this.buttonExcel, 0, 0);
            this.tableLayoutPanelExportDrawSelect.Controls.Add(this.buttonDrawTable, 1, 0);
            this.tableLayoutPanelExportDrawSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelExportDrawSelect.Location = new System.Drawing.Point(3, 419);
            this.tableLayoutPanelExportDrawSelect.Name = "tableLayoutPanelExportDrawSelect";
            this.tableLayoutPanelExportDrawSelect.RowCount = 1;
            this.tableLayoutPanelExportDrawSelect.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelExportDrawSelect.Size = new System.Drawing.Size(667, 35);
            this.tableLayoutPanelExportDrawSelect.TabIndex = 4;
            // 
            // SystemElementsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(883, 469);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.MinimumSize = new System.Drawing.Size(726, 125);
            this.Name = "SystemElementsForm";
            this.ShowIcon = false;
            this.Text = "Balance ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BalancingForm_FormClosing);
            this.Load += new System.EventHandler(this.BalancingFormForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OpenHelp);
            this.tableLayoutPanelGrid.ResumeLayout(false);
            this.tableLayoutPanelGrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.cmGrid.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelOKCancel.ResumeLayout(false);
            this.tableLayoutPanelOKCancel.PerformLayout();
            this.tableLayoutPanelExportDrawSelect.ResumeLayout(false);
            this.tableLayoutPanelExportDrawSelect.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
