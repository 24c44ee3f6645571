/*
 * Builds the bid-data control's layout and wires the grid, tree and button events to handlers that
 * live in other parts of this partial class. It wraps the document holder's transactions so that
 * top-level transactions only open and close in modeless mode, while sub-transactions pass
 * straight through in both modes. Context-menu handlers copy selected cells to the clipboard,
 * widen a selection to a whole column between the BeforeSelectColumns and AfterSelectColumns
 * events, and delete selected rows. Row deletion runs through the task executor: it marks the grid
 * rows and their mapped rows in _newOldRows deleted, optionally filters and deletes the Revit
 * elements held in the hidden element column, refreshes the tree and commits.
 */
using Autodesk.Revit.DB;
using MilaTix.Common.Excecutors.AppDomainBasedStatic;
using MilaTix.ElementExtentions;
using MilaTix.ProgressBar;
using MilaTix.Common;
using MilaTix.Wpf.Extensions;
using MilaTix.TreeListViewControl;
using MilaTix.Revit.Extentions.BIDGUI.Forms;
using MilaTix.Revit.Extentions.BIDGUI.Utils;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Revit.UnitUtilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace MilaTix.Revit.Extentions.BIDGUI.UserControls
{
    /// <summary>
    /// The primary user control for the bid data.
    /// 
    /// It contains the grouping tree and the data grid view and routes events to appropriate containers.
    /// 
    /// The UcBidData user control may run either in modeless or in modal mode, what influences
    /// how the changes of data are committed.
    /// </summary>
    public partial class UcBidData : UserControl
    {
        /// <summary>
        /// Creates the tree side (tree plus grouping and category buttons) and the grid side (grid
        /// plus Excel, draw and parameter buttons), stacks a dynamic panel, the split container and
        /// the bottom strip in rows 1 to 3, and sizes everything between the suspend and resume
        /// calls so layout is computed once.
        /// </summary>
        private void InitializeComponent()
        {
            splitContainerTreeAndDataGridView = new SplitContainer();
            tableLayoutPanelTree = new TableLayoutPanel();
            tableLayoutPanelGrouping = new TableLayoutPanel();
            buttonConfigureGrouping = new Button();
            buttonSelectCategories = new Button();
            treeView = new System.Windows.Forms.TreeView();
            tableLayoutPanelLeftSide = new TableLayoutPanel();
            dataGridView = new DataGridView();
            tableLayoutPanelButtons = new TableLayoutPanel();
            buttonImportFromExcel = new Button();
            buttonExporttoExcel = new Button();
            buttonDrawTable = new Button();
            buttonSelectElementParameters = new Button();
            tableLayoutPanelMainControl = new TableLayoutPanel();
            tableLayoutPanelBottomStrip = new TableLayoutPanel();
            tableLayoutPanelOKCancel = new TableLayoutPanel();
            buttonOK = new Button();
            buttonCancel = new Button();
            labelSelectedItems = new Label();
            tableLayoutPanelDynamic = new TableLayoutPanel();
            ((ISupportInitialize)splitContainerTreeAndDataGridView).BeginInit();
            splitContainerTreeAndDataGridView.Panel1.SuspendLayout();
            splitContainerTreeAndDataGridView.Panel2.SuspendLayout();
            splitContainerTreeAndDataGridView.SuspendLayout();
            tableLayoutPanelTree.SuspendLayout();
            tableLayoutPanelGrouping.SuspendLayout();
            tableLayoutPanelLeftSide.SuspendLayout();
            ((ISupportInitialize)dataGridView).BeginInit();
            tableLayoutPanelButtons.SuspendLayout();
            tableLayoutPanelMainControl.SuspendLayout();
            tableLayoutPanelBottomStrip.SuspendLayout();
            tableLayoutPanelOKCancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerTreeAndDataGridView
            // 
            splitContainerTreeAndDataGridView.Dock = DockStyle.Fill;
            splitContainerTreeAndDataGridView.FixedPanel = FixedPanel.Panel1;
            splitContainerTreeAndDataGridView.Location = new System.Drawing.Point(0, 0);
            splitContainerTreeAndDataGridView.Margin = new Padding(0);
            splitContainerTreeAndDataGridView.Name = "splitContainerTreeAndDataGridView";
            splitContainerTreeAndDataGridView.Panel1.Controls.Add(tableLayoutPanelTree);
            splitContainerTreeAndDataGridView.Panel2.Controls.Add(tableLayoutPanelLeftSide);
            splitContainerTreeAndDataGridView.Size = new System.Drawing.Size(748, 342);
            splitContainerTreeAndDataGridView.SplitterDistance = 230;
            splitContainerTreeAndDataGridView.TabIndex = 0;
            // 
            // tableLayoutPanelTree
            // 
            tableLayoutPanelTree.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanelTree.ColumnCount = 1;
            tableLayoutPanelTree.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableLayoutPanelTree.Controls.Add(tableLayoutPanelGrouping, 0, 1);
            tableLayoutPanelTree.Controls.Add(treeView, 0, 0);
            tableLayoutPanelTree.Dock = DockStyle.Fill;
            tableLayoutPanelTree.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanelTree.Margin = new Padding(0);
            tableLayoutPanelTree.Name = "tableLayoutPanelTree";
            tableLayoutPanelTree.RowCount = 2;
            tableLayoutPanelTree.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tableLayoutPanelTree.RowStyles.Add(new RowStyle());
            tableLayoutPanelTree.Size = new System.Drawing.Size(230, 342);
            tableLayoutPanelTree.TabIndex = 0;
            // 
            // tableLayoutPanelGrouping
            // 
            tableLayoutPanelGrouping.AutoSize = true;
            tableLayoutPanelGrouping.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanelGrouping.ColumnCount = 2;
            tableLayoutPanelGrouping.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelGrouping.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableLayoutPanelGrouping.Controls.Add(buttonConfigureGrouping, 0, 0);
            tableLayoutPanelGrouping.Controls.Add(buttonSelectCategories, 1, 0);
            tableLayoutPanelGrouping.Dock = DockStyle.Fill;
            tableLayoutPanelGrouping.Location = new System.Drawing.Point(0, 313);
            tableLayoutPanelGrouping.Margin = new Padding(0);
            tableLayoutPanelGrouping.Name = "tableLayoutPanelGrouping";
            tableLayoutPanelGrouping.RowCount = 1;
            tableLayoutPanelGrouping.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tableLayoutPanelGrouping.Size = new System.Drawing.Size(230, 29);
            tableLayoutPanelGrouping.TabIndex = 0;
            // 
            // buttonConfigureGrouping
            // 
            buttonConfigureGrouping.Anchor = AnchorStyles.Left;
            buttonConfigureGrouping.AutoSize = true;
            buttonConfigureGrouping.Location = new System.Drawing.Point(3, 3);
            buttonConfigureGrouping.MinimumSize = new System.Drawing.Size(80, 23);
            buttonConfigureGrouping.Name = "buttonConfigureGrouping";
            buttonConfigureGrouping.Size = new System.Drawing.Size(108, 23);
            buttonConfigureGrouping.TabIndex = 0;
            buttonConfigureGrouping.Text = "Configure Grouping";
            buttonConfigureGrouping.UseVisualStyleBackColor = true;
            buttonConfigureGrouping.Click += new EventHandler(buttonConfigureGrouping_Click);
            // 
            // buttonSelectCategories
            // 
            buttonSelectCategories.Anchor = AnchorStyles.Right;
            buttonSelectCategories.AutoSize = true;
            buttonSelectCategories.Location = new System.Drawing.Point(122, 3);
            buttonSelectCategories.MinimumSize = new System.Drawing.Size(105, 23);
            buttonSelectCategories.Name = "buttonSelectCategories";
            buttonSelectCategories.Size = new System.Drawing.Size(105, 23);
            buttonSelectCategories.TabIndex = 1;
            buttonSelectCategories.Text = "Select Categories";
            buttonSelectCategories.UseVisualStyleBackColor = true;
            buttonSelectCategories.Click += new EventHandler(buttonSelectCategories_Click);
            // 
            // treeView
            // 
            treeView.Dock = DockStyle.Fill;
            treeView.HideSelection = false;
            treeView.Location = new System.Drawing.Point(3, 3);
            treeView.Name = "treeView";
            treeView.Size = new System.Drawing.Size(224, 307);
            treeView.TabIndex = 1;
            treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
            treeView.MouseClick += new MouseEventHandler(treeView_MouseClick);
            // 
            // tableLayoutPanelLeftSide
            // 
            tableLayoutPanelLeftSide.ColumnCount = 2;
            tableLayoutPanelLeftSide.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableLayoutPanelLeftSide.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelLeftSide.Controls.Add(dataGridView, 0, 0);
            tableLayoutPanelLeftSide.Controls.Add(tableLayoutPanelButtons, 0, 1);
            tableLayoutPanelLeftSide.Dock = DockStyle.Fill;
            tableLayoutPanelLeftSide.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanelLeftSide.Margin = new Padding(0);
            tableLayoutPanelLeftSide.Name = "tableLayoutPanelLeftSide";
            tableLayoutPanelLeftSide.RowCount = 2;
            tableLayoutPanelLeftSide.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tableLayoutPanelLeftSide.RowStyles.Add(new RowStyle());
            tableLayoutPanelLeftSide.Size = new System.Drawing.Size(514, 342);
            tableLayoutPanelLeftSide.TabIndex = 0;
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.Location = new System.Drawing.Point(3, 3);
            dataGridView.Name = "dataGridView";
            dataGridView.Size = new System.Drawing.Size(508, 307);
            dataGridView.TabIndex = 1;
            dataGridView.DataSourceChanged += new EventHandler(dataGridView_DataSourceChanged);
            dataGridView.CellBeginEdit += new DataGridViewCellCancelEventHandler(dataGridView_CellBeginEdit);
            dataGridView.CellDoubleClick += new DataGridViewCellEventHandler(dataGridView_CellDoubleClick);
            dataGridView.CellValidating += new DataGridViewCellValidatingEventHandler(dataGridView_CellValidating);
            dataGridView.CellValueChanged += new DataGridViewCellEventHandler(dataGridView_CellValueChanged);
            dataGridView.RowsAdded += new DataGridViewRowsAddedEventHandler(dataGridView_RowsAdded);
            dataGridView.RowsRemoved += new DataGridViewRowsRemovedEventHandler(dataGridView_RowsRemoved);
            dataGridView.Sorted += new EventHandler(dataGridView_Sorted);
            // 
            // tableLayoutPanelButtons
            // 
            tableLayoutPanelButtons.AutoSize = true;
            tableLayoutPanelButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanelButtons.ColumnCount = 5;
            tableLayoutPanelLeftSide.SetColumnSpan(tableLayoutPanelButtons, 2);
            tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableLayoutPanelButtons.Controls.Add(buttonImportFromExcel, 0, 0);
            tableLayoutPanelButtons.Controls.Add(buttonExporttoExcel, 0, 0);
            tableLayoutPanelButtons.Controls.Add(buttonDrawTable, 1, 0);
            tableLayoutPanelButtons.Controls.Add(buttonSelectElementParameters, 2, 0);
            tableLayoutPanelButtons.Dock = DockStyle.Fill;
            tableLayoutPanelButtons.Location = new System.Drawing.Point(0, 313);
            tableLayoutPanelButtons.Margin = new Padding(0);
            tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
            tableLayoutPanelButtons.RowCount = 1;
            tableLayoutPanelButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tableLayoutPanelButtons.Size = new System.Drawing.Size(514, 29);
            tableLayoutPanelButtons.TabIndex = 0;
            // 
            // buttonImportFromExcel
            // 
            buttonImportFromExcel.Anchor = AnchorStyles.Left;
            buttonImportFromExcel.AutoSize = true;
            buttonImportFromExcel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonImportFromExcel.Image = MilaTix.Revit.Extentions.Properties.Resources.ImportfromExcel16;
            buttonImportFromExcel.Location = new System.Drawing.Point(32, 3);
            buttonImportFromExcel.MinimumSize = new System.Drawing.Size(23, 23);
            buttonImportFromExcel.Name = "buttonImportFromExcel";
            buttonImportFromExcel.Size = new System.Drawing.Size(23, 23);
            buttonImportFromExcel.TabIndex = 2;
            buttonImportFromExcel.UseVisualStyleBackColor = true;
            buttonImportFromExcel.Click += new EventHandler(buttonImportFromExcel_Click);
            // 
            // buttonExporttoExcel
            // 
            buttonExporttoExcel.Anchor = AnchorStyles.Left;
            buttonExporttoExcel.AutoSize = true;
            buttonExporttoExcel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonExporttoExcel.Image = MilaTix.Revit.Extentions.Properties.Resources.ExporttoExcel16;
            buttonExporttoExcel.Location = new System.Drawing.Point(3, 3);
            buttonExporttoExcel.MinimumSize = new System.Drawing.Size(23, 23);
            buttonExporttoExcel.Name = "buttonExporttoExcel";
            buttonExporttoExcel.Size = new System.Drawing.Size(23, 23);
            buttonExporttoExcel.TabIndex = 0;
            buttonExporttoExcel.UseVisualStyleBackColor = true;
            buttonExporttoExcel.Click += new EventHandler(buttonExport2Excel_Click);
            // 
            // buttonDrawTable
            // 
            buttonDrawTable.Anchor = AnchorStyles.Left;
            buttonDrawTable.AutoSize = true;
            buttonDrawTable.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonDrawTable.Location = new System.Drawing.Point(61, 3);
            buttonDrawTable.MinimumSize = new System.Drawing.Size(80, 23);
            buttonDrawTable.Name = "buttonDrawTable";
            buttonDrawTable.Size = new System.Drawing.Size(80, 23);
            buttonDrawTable.TabIndex = 0;
            buttonDrawTable.Text = "Draw Table";
            buttonDrawTable.UseVisualStyleBackColor = true;
            buttonDrawTable.Click += new EventHandler(buttonDrawTable_Click);
            // 
            // buttonSelectElementParameters
            // 
            buttonSelectElementParameters.Anchor = AnchorStyles.Left;
            buttonSelectElementParameters.AutoSize = true;
            buttonSelectElementParameters.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonSelectElementParameters.Image = MilaTix.Revit.Extentions.Properties.Resources.AddRemoveColumns16;
            buttonSelectElementParameters.Location = new System.Drawing.Point(147, 3);
            buttonSelectElementParameters.MinimumSize = new System.Drawing.Size(23, 23);
            buttonSelectElementParameters.Name = "buttonSelectElementParameters";
            buttonSelectElementParameters.Size = new System.Drawing.Size(23, 23);
            buttonSelectElementParameters.TabIndex = 1;
            buttonSelectElementParameters.UseVisualStyleBackColor = true;
            buttonSelectElementParameters.Click += new EventHandler(buttonSelectParameters_Click);
            // 
            // tableLayoutPanelMainControl
            // 
            tableLayoutPanelMainControl.ColumnCount = 1;
            tableLayoutPanelMainControl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableLayoutPanelMainControl.Controls.Add(splitContainerTreeAndDataGridView, 0, 2);
            tableLayoutPanelMainControl.Controls.Add(tableLayoutPanelBottomStrip, 0, 3);
            tableLayoutPanelMainControl.Controls.Add(tableLayoutPanelDynamic, 0, 1);
            tableLayoutPanelMainControl.Dock = DockStyle.Fill;
            tableLayoutPanelMainControl.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanelMainControl.Margin = new Padding(0);
            tableLayoutPanelMainControl.Name = "tableLayoutPanelMainControl";
            tableLayoutPanelMainControl.RowCount = 4;
            tableLayoutPanelMainControl.RowStyles.Add(new RowStyle());
            tableLayoutPanelMainControl.RowStyles.Add(new RowStyle());
            tableLayoutPanelMainControl.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tableLayoutPanelMainControl.RowStyles.Add(new RowStyle());
            tableLayoutPanelMainControl.Size = new System.Drawing.Size(748, 371);
            tableLayoutPanelMainControl.TabIndex = 1;
            // 
            // tableLayoutPanelBottomStrip
            // 
            tableLayoutPanelBottomStrip.AutoSize = true;
            tableLayoutPanelBottomStrip.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanelBottomStrip.ColumnCount = 3;
            tableLayoutPanelBottomStrip.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelBottomStrip.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableLayoutPanelBottomStrip.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelBottomStrip.Controls.Add(tableLayoutPanelOKCancel, 2, 0);
            tableLayoutPanelBottomStrip.Controls.Add(labelSelectedItems, 0, 0);
            tableLayoutPanelBottomStrip.Dock = DockStyle.Fill;
            tableLayoutPanelBottomStrip.Location = new System.Drawing.Point(0, 342);
            tableLayoutPanelBottomStrip.Margin = new Padding(0);
            tableLayoutPanelBottomStrip.Name = "tableLayoutPanelBottomStrip";
            tableLayoutPanelBottomStrip.RowCount = 1;
            tableLayoutPanelBottomStrip.RowStyles.Add(new RowStyle());
            tableLayoutPanelBottomStrip.Size = new System.Drawing.Size(748, 29);
            tableLayoutPanelBottomStrip.TabIndex = 1;
            // 
            // tableLayoutPanelOKCancel
            // 
            tableLayoutPanelOKCancel.Anchor = AnchorStyles.Right;
            tableLayoutPanelOKCancel.AutoSize = true;
            tableLayoutPanelOKCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanelOKCancel.ColumnCount = 2;
            tableLayoutPanelOKCancel.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelOKCancel.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelOKCancel.Controls.Add(buttonOK, 0, 0);
            tableLayoutPanelOKCancel.Controls.Add(buttonCancel, 1, 0);
            tableLayoutPanelOKCancel.Location = new System.Drawing.Point(576, 0);
            tableLayoutPanelOKCancel.Margin = new Padding(0);
            tableLayoutPanelOKCancel.Name = "tableLayoutPanelOKCancel";
            tableLayoutPanelOKCancel.RowCount = 1;
            tableLayoutPanelOKCancel.RowStyles.Add(new RowStyle());
            tableLayoutPanelOKCancel.Size = new System.Drawing.Size(172, 29);
            tableLayoutPanelOKCancel.TabIndex = 1;
            // 
            // buttonOK
            // 
            buttonOK.Anchor = AnchorStyles.None;
            buttonOK.AutoSize = true;
            buttonOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonOK.Location = new System.Drawing.Point(3, 3);
            buttonOK.MinimumSize = new System.Drawing.Size(80, 23);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(80, 23);
            buttonOK.TabIndex = 0;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.None;
            buttonCancel.AutoSize = true;
            buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonCancel.Location = new System.Drawing.Point(89, 3);
            buttonCancel.MinimumSize = new System.Drawing.Size(80, 23);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(80, 23);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            // 
            // labelSelectedItems
            // 
            labelSelectedItems.Anchor = AnchorStyles.Left;
            labelSelectedItems.AutoSize = true;
            labelSelectedItems.Location = new System.Drawing.Point(3, 8);
            labelSelectedItems.Name = "labelSelectedItems";
            labelSelectedItems.Size = new System.Drawing.Size(40, 13);
            labelSelectedItems.TabIndex = 0;
            labelSelectedItems.Text = "0 items";
            labelSelectedItems.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanelDynamic
            // 
            tableLayoutPanelDynamic.Anchor = AnchorStyles.Left;
            tableLayoutPanelDynamic.AutoSize = true;
            tableLayoutPanelDynamic.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanelDynamic.ColumnCount = 1;
            tableLayoutPanelDynamic.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelDynamic.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanelDynamic.Margin = new Padding(0);
            tableLayoutPanelDynamic.Name = "tableLayoutPanelDynamic";
            tableLayoutPanelDynamic.RowCount = 1;
            tableLayoutPanelDynamic.RowStyles.Add(new RowStyle());
            tableLayoutPanelDynamic.Size = new System.Drawing.Size(0, 0);
            tableLayoutPanelDynamic.TabIndex = 2;
            // 
            // UcBidData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(tableLayoutPanelMainControl);
            this.Name = "UcBidData";
            this.Size = new System.Drawing.Size(748, 371);
            splitContainerTreeAndDataGridView.Panel1.ResumeLayout(false);
            splitContainerTreeAndDataGridView.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerTreeAndDataGridView).EndInit();
            splitContainerTreeAndDataGridView.ResumeLayout(false);
            tableLayoutPanelTree.ResumeLayout(false);
            tableLayoutPanelTree.PerformLayout();
            tableLayoutPanelGrouping.ResumeLayout(false);
            tableLayoutPanelGrouping.PerformLayout();
            tableLayoutPanelLeftSide.ResumeLayout(false);
            tableLayoutPanelLeftSide.PerformLayout();
            ((ISupportInitialize)dataGridView).EndInit();
            tableLayoutPanelButtons.ResumeLayout(false);
            tableLayoutPanelButtons.PerformLayout();
            tableLayoutPanelMainControl.ResumeLayout(false);
            tableLayoutPanelMainControl.PerformLayout();
            tableLayoutPanelBottomStrip.ResumeLayout(false);
            tableLayoutPanelBottomStrip.PerformLayout();
            tableLayoutPanelOKCancel.ResumeLayout(false);
            tableLayoutPanelOKCancel.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Event raised before user finishes 
        /// selection of colummns by click on selection 
        /// box in data grid view header.
        /// </summary>
        public event EventHandler BeforeSelectColumns;
        
        /// <summary>
        /// Event raised when user finishes 
        /// selection of colummns by click on selection 
        /// box in data grid view header.
        /// </summary>
        public event EventHandler AfterSelectColumns;

        /// <summary>
        /// Event raised when a row is deleted from data.
        /// </summary>
        public event System.Data.DataRowChangeEventHandler RowDeleted;

        /// <summary>
        /// Commences database transaction.
        /// </summary>
        /// <param name="transactionName">Name of the transaction.</param>
        public void StartTransaction(string transactionName)
        {
            // In modal mode nothing is opened here, so the call does nothing and EndTransaction
            // likewise skips its commit.
            if (IsModeless)
            {
                DocumentHolder.StartTransaction(transactionName, null, null);
            }
        }

        /// <summary>
        /// Closes database transaction.
        /// </summary>
        /// <param name="rollback">Flag whether to commit or rollback changes in data.</param>
        /// <param name="dispose">Flag whether to dispose resources after finishing transition.</param>
        public void EndTransaction(bool rollback = false, bool dispose = false)
        {
            // Passing rollback true discards the changes made since StartTransaction instead of
            // committing them.
            if (IsModeless)
            {
                DocumentHolder.CommitTransaction(rollback, dispose);
            }
        }

        /// <summary>
        /// Starts sub-transaction.
        /// </summary>
        public void StartSubTransaction()
        {
            // Unlike the top-level pair, this is not gated by IsModeless and always reaches the
            // document holder.
            DocumentHolder.StartSubTransaction(null);
        }

        /// <summary>
        /// Closes sub-transaction.
        /// </summary>
        /// <param name="rollback">Flag whether to commit or rollback changes in data.</param>
        /// <param name="dispose">Flag whether to dispose resources after finishing transition.</param>
        public void EndSubTransaction(bool rollback = false, bool dispose = false)
        {
            DocumentHolder.CommitSubTransaction(rollback, dispose);
        }

        // Handlers

        #region Handler of the context menu items

        /// <summary>
        /// Copies selected cells to clipboard.
        /// </summary>
        public void menuItemCopyToClipboard_Click(object sender, EventArgs e)
        {
            // Clearing first means that with no cells selected the clipboard ends up empty rather
            // than keeping older content.
            Clipboard.Clear();
            if (dataGridView.SelectedCells.Count > 0)
            {
                Clipboard.SetDataObject(dataGridView.GetClipboardContent());
            }
        }

        /// <summary>
        /// Select all values of a column, which contained selected cells.
        /// 
        /// If no cell was selected, it does not select any cell.
        /// </summary>
        public void menuItemSelectColumn_Click(object sender, EventArgs e)
        {
            // Only the column of SelectedCells[0] is filled in, so with cells selected in several
            // columns just one of them becomes fully selected; existing selections are never
            // cleared.
            if (dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0)
            {
                if (BeforeSelectColumns != null)
                {
                    BeforeSelectColumns(sender, e);
                }
                int columnIndex = dataGridView.SelectedCells[0].OwningColumn.Index;
                foreach (DataGridViewRow selRow in dataGridView.Rows)
                {
                    selRow.Cells[columnIndex].Selected = true;
                }
                if (AfterSelectColumns != null)
                {
                    AfterSelectColumns(sender, e);
                }
            }
        }
        
        /// <summary>
        /// Deletes selected rows.
        /// 
        /// The method runs through the modal or modeless task executor.
        /// </summary>
        public void menuItemDeleteRows_Click(object sender, EventArgs e)
        {
            // The lambda captures sender and e so the task body sees the same menu item that was
            // clicked.
            TaskExecutor.ExecuteTaskModalOrModless(() => meuItemDeleteRows_ClickTask(sender, e), ModelessDomainName);
        }
        
        /// <summary>
        /// Deletes selected rows.
        /// </summary>
        private void meuItemDeleteRows_ClickTask(object sender, EventArgs e)
        {
            // Only fully selected rows count; a selection of loose cells deletes nothing and just
            // hides the progress display below.
            if (dataGridView.SelectedRows.Count > 0)
            {
                try
                {
                    // The transaction is named after the sender's text, typically the clicked menu
                    // item.
                    this.StartTransaction(sender.ToString());
                    if (BeforeDelete != null)
                    {
                        BeforeDelete(sender, e);
                    }
                    List<DataRow> rowsForDelitingFromTable
                        = new List<DataRow>(dataGridView.SelectedRows.Count);
                    ElementSet elementSetForDelete = new ElementSet();
                    foreach (DataGridViewRow row in dataGridView.SelectedRows)
                    {
                        // DataBoundItem is cast to DataRowView, so this requires the grid to be
                        // bound to a DataTable or DataView.
                        rowsForDelitingFromTable.Add(((DataRowView)row.DataBoundItem).Row);
                        // Indexing Cells by the name "ZALTEZAElementHid" throws when the column is
                        // absent, so element extraction only runs for grids that have it.
                        if (row.DataGridView.Columns.Contains("ZALTEZAElementHid"))
                            ExtractElementForDelete(elementSetForDelete, row);

                    }
                    DataTable taskTable_WhenRowDeleted = (DataTable) dataGridView.DataSource;
                    Progress.Show(Ac.Mui.Localization.GetString("messageBoxCaptionDeletingElements"), true, false);
                    Progress.ProgressMargue();
                    var counter = rowsForDelitingFromTable.Count;
                    for (int i = 0; i < rowsForDelitingFromTable.Count; i++)
                    {
                        // With three selected rows the comment is formatted with "1", "2", "3" as
                        // the first argument and 3 as the second.
                        Progress.SetComment(string.Format(Ac.Mui.Localization.GetString("messageDeletingElement"), (i + 1).ToString(), counter));
                        // The mapped row must be read before its key is removed; after Remove the
                        // indexer would no longer find it.
                        DataRow rowForDelete = _newOldRows[rowsForDelitingFromTable[i]];
                        _newOldRows.Remove(rowsForDelitingFromTable[i]);
                        rowForDelete.Delete();
                        rowsForDelitingFromTable[i].Delete();
                    }
                    // An empty set skips filtering and element deletion entirely.
                    if (elementSetForDelete != null && elementSetForDelete.Size > 0)
                    {
                        // checking if elements should really be deleted
                        if (BidDataHolder.FilterElementsForDelete != null)
                        {
                            // The filter returns a replacement set, so it may drop elements that
                            // must survive even though their rows are already marked deleted.
                            elementSetForDelete =
                                BidDataHolder.FilterElementsForDelete(elementSetForDelete);
                        }

                        DeleteElements(elementSetForDelete);
                    }
                    if (AfterDeletedAllOfSelected != null)
                    {
                        AfterDeletedAllOfSelected(sender, e);
                    }
                    // The progress display is hidden before the tree is rebuilt and the
                    // transaction committed.
                    Utilities.ProgressUtilities.Hide();
                    UpdateTree();
                    this.EndTransaction(false, false);
                }
                catch (Exception ex)
                {
                    // Hides the progress display before reporting the error, so the message box
                    // is not left behind it.
                    Utilities.ProgressUtilities.Hide();
                    // The exception is reported and swallowed, so callers never see the failure;
                    // the finally block still runs.
                    MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Runs on success and failure alike; on the failure path it rolls back the
                    // work of the try block, and AfterDelete is raised whatever the outcome.
                    this.EndTransaction(true, false);
                    if (AfterDelete != null)
                    {
                        AfterDelete(sender, e);
                    }
                }
            }
            // Also covers the case with no selected rows, where no progress was shown by this
            // method.
            Utilities.ProgressUtilities.Hide();
        }

        /// <summary>
        /// Adds the element held in the row's hidden element column, stored either as an Element or
        /// wrapped in an ElementInfoCS, to the deletion set; any exception from Insert is ignored
        /// so one failing element does not stop the whole delete.
        /// </summary>
        protected void ExtractElementForDelete(ElementSet elementSetForDelete, DataGridViewRow row)
        {
            if (row.Cells["ZALTEZAElementHid"].Value is Element)
            {
                Element elem = row.Cells["ZALTEZAElementHid"].Value as Element;
                try
                {
                    elementSetForDelete.Insert(elem);
                }
                catch
                {
                }
            }
            // A wrapper whose Element is null contributes nothing to the set.
            if (row.Cells["ZALTEZAElementHid"].Value is ElementInfoCS)
            {
                ElementInfoCS elemInfo = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                if (elemInfo != null && elemInfo.Element != null)
                {
                    try
                    {
                        elementSetForDelete.Insert(elemInfo.Element);
                    }
                    catch
                    {
                    }
                }
            }
        }


        #endregion
    }
}
