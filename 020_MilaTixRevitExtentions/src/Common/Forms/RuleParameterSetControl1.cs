/*
 * Shows one rule parameter set as an editable two-column grid (caption and value), with an
 * optional group picture on the left and an optional element-type preview on the right. Init must
 * run first: it binds the grid to a table built from the set and sizes the side pictures. SetData
 * must run after it: it swaps value cells for check boxes or combo-style cells and only then sets
 * _isLoaded. Cell validation and double-clicks on the preview are passed to the public handler
 * fields. Selection and value changes redraw the preview from the current row's parameter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Common.Serializations.RuleParameters;
using MilaTix.Revit.Extentions.Common.Services;
using MilaTix.Revit.Extentions.Properties;
using MilaTix.Utilities;
using Autodesk.Revit.DB;
using MilaTix.Utilities.Extensions;

namespace MilaTix.Revit.Extentions.Common.Forms
{
    public class RuleParameterSetControl1 : UserControl
    {
        /// <summary>
        /// Raised only after SetData has finished, so cells replaced during setup never reach this
        /// handler.
        /// </summary>
        public DataGridViewCellValidatingEventHandler ExternalCellValidating;
        public EventHandler ExternalVisualizationDoubleClick;
        protected bool _isLoaded;
        protected bool _showText;
        private RuleParameterSet _parameterSet;
        private DataTable _data;
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanelParameterSet;
        internal PictureBox pictureBoxGroupImage;
        private TableLayoutPanel tableLayoutPanelMain;
        public DataGridView dataGrid;
        private GroupBox groupBoxData;
        internal PictureBox pictureBoxVisualization;

        public RuleParameterSetControl1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hides the Name and RuleParameter columns but keeps them in the table, because
        /// RefreshVisualisation reads the RuleParameter object back from its hidden cell. A width
        /// of 10 or less keeps the grid's own column width. When a side picture is not used, its
        /// width goes to the grid. When the preview is resized, the grid loses the difference: an
        /// old width of 85 and a new width of 128 make the grid 43 pixels narrower.
        /// </summary>
        internal void Init(RuleParameterSet parameterSet)
        {
            _parameterSet = parameterSet;
            groupBoxData.Text = parameterSet.Caption;
            _data = _parameterSet.ToDataTable(null);
            dataGrid.DataSource = _data;
            dataGrid.Columns["Name"].Visible = false;
            dataGrid.Columns["Name"].ReadOnly = true;
            dataGrid.Columns["RuleParameter"].Visible = false;
            dataGrid.Columns["RuleParameter"].ReadOnly = true;
            dataGrid.Columns["Caption"].ReadOnly = true;
            dataGrid.Columns["Value"].ReadOnly = false;
            dataGrid.ColumnHeadersVisible = false;
            dataGrid.RowHeadersVisible = false;
            if (_parameterSet.CaptionWidth > 10)
            {
                dataGrid.Columns["Caption"].Width = _parameterSet.CaptionWidth;
            }
            if (_parameterSet.ValueWidth > 10)
            {
                dataGrid.Columns["Value"].Width = _parameterSet.ValueWidth;
            }
            if (_parameterSet.Resource == null)
            {
                dataGrid.Width = dataGrid.Width + pictureBoxGroupImage.Width;
                pictureBoxGroupImage.Visible = false;
            }
            else
            {
                pictureBoxGroupImage.Image = _parameterSet.Resource.GetImageDefault();
            }
            if (_parameterSet.VisualisationSize == null)
            {
                dataGrid.Width = dataGrid.Width + pictureBoxVisualization.Width;
                pictureBoxVisualization.Visible = false;
            }
            else
            {
                pictureBoxVisualization.Visible = true;
                var wOld = pictureBoxVisualization.Width;
                pictureBoxVisualization.Size = new Size(_parameterSet.VisualisationSize.Width, _parameterSet.VisualisationSize.Height);
                dataGrid.Width = dataGrid.Width + wOld - pictureBoxVisualization.Width;
            }
        }

        /// <summary>
        /// Only reachable when Init found a Resource, since the group picture is hidden otherwise.
        /// On OK the key of the first selected image is written back into the resource's Value, so
        /// the choice is kept in the parameter set and not only on screen.
        /// </summary>
        private void PictureBoxGroupImage_DoubleClick(object sender, EventArgs e)
        {
            List<string> pictureSort = _parameterSet.GetPictureSort();
            FormShowImages f = new FormShowImages(_parameterSet.Resource.Resource, pictureBoxGroupImage.Size, _parameterSet.Resource.Value, _showText, pictureSort);
            f.Text = this.FindForm().Text;
            f.Width = 552;
            f.Height = 434;
            f.ShowDialog();
            if (f.DialogResult == DialogResult.OK)
            {
                _parameterSet.Resource.Value = f.ListViewImages.SelectedItems[0].ImageKey;
                pictureBoxGroupImage.Image = f.GetImage();
            }
            f.Dispose();
        }

        /// <summary>
        /// Row i is taken to hold RuleParameters[i], so the table from ToDataTable must keep the
        /// parameters' order. A bool parameter gets a check box, a parameter with KeyValues gets
        /// SetDataSource, and one with a DataSource gets SetDataSource1. In that last case the cell
        /// is filled from GetValueByDisplayName, or, if the cell is still DBNull, from the first
        /// row of the source's default view. Any failure there leaves the cell as it is.
        /// </summary>
        public void SetData()
        {
            if (dataGrid.Rows.Count > 0)
            {
                try
                {
                    // Puts focus on the first value cell; a failure here is ignored.
                    dataGrid.CurrentCell = dataGrid.Rows[0].Cells["Value"];
                }
                catch
                {
                }
            }
            for (int i = 0; i <= _parameterSet.RuleParameters.Count - 1; i++)
            {
                if (_parameterSet.RuleParameters[i].DataType.Equals(typeof(bool)))
                {
                    DataGridViewCheckBoxCell ckbCell = new DataGridViewCheckBoxCell();
                    dataGrid.Rows[i].Cells["Value"] = ckbCell;
                }
                else if (_parameterSet.RuleParameters[i].KeyValues != null && _parameterSet.RuleParameters[i].KeyValues.Count > 0)
                {
                    DataGridViewCell cell;
                    cell = dataGrid.Rows[i].Cells["Value"];
                    _parameterSet.RuleParameters[i].SetDataSource(ref cell);
                    dataGrid.Rows[i].Cells["Value"] = cell;
                }
                else if (_parameterSet.RuleParameters[i].DataSource != null)
                {
                    DataGridViewCell cell;
                    cell = dataGrid.Rows[i].Cells["Value"];
                    _parameterSet.RuleParameters[i].SetDataSource1(ref cell);
                    dataGrid.Rows[i].Cells["Value"] = cell;
                    try
                    {
                        string s = _parameterSet.RuleParameters[i].DataSource.GetValueByDisplayName();
                        if (!string.IsNullOrEmpty(s))
                        {
                            dataGrid.Rows[i].Cells["Value"].Value = s;
                        }
                        else if (dataGrid.Rows[i].Cells["Value"].Value is System.DBNull)
                        {
                            dataGrid.Rows[i].Cells["Value"].Value = _parameterSet.RuleParameters[i].DataSource.DataTable.DefaultView[0][_parameterSet.RuleParameters[i].DataSource.ValueName];
                        }
                    }
                    catch
                    {
                    }

                }
            }
            // From here on, validation events are forwarded to ExternalCellValidating.
            _isLoaded = true;
        }

        private void pictureBoxGroupImage_Click(object sender, EventArgs e)
        {
        }

        private void dataGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            MilaTix.Utilities.DgvUtils.DataGridViewComboBox_CellClick(sender, e);
        }

        private void dataGrid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (_isLoaded && ExternalCellValidating != null)
            {
                ExternalCellValidating(sender, e);
            }
        }

        /// <summary>
        /// An empty handler stops the grid from showing its default error dialog for values the
        /// cell cannot take.
        /// </summary>
        private void dataGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void dataGrid_SelectionChanged(object sender, EventArgs e)
        {
            RefreshVisualisation();
        }

        /// <summary>
        /// Reads the parameter object from the hidden column of the current row and converts the
        /// current value text with GetValueObject. A preview is drawn only if the result is an
        /// ElementType. The new bitmap is shown before the old one is disposed, and the old one is
        /// kept if both are the same object. Any exception, for example no current cell yet, leaves
        /// the previous image in place.
        /// </summary>
        private void RefreshVisualisation()
        {
            try
            {
                if (_parameterSet.VisualisationSize != null)
                {
                    RuleParameter prm;
                    prm = dataGrid.CurrentCell.OwningRow.Cells["RuleParameter"].Value as RuleParameter;
                    if (prm != null)
                    {
                        var elementType = prm.GetValueObject(dataGrid.CurrentCell.OwningRow.Cells["Value"].Value.ToString()) as Autodesk.Revit.DB.ElementType;
                        if (elementType != null)
                        {
                            var size = _parameterSet.GetSize();
                            var bitmap = elementType.GetPreviewImage(size);
                            var oldImage = pictureBoxVisualization.Image;
                            pictureBoxVisualization.Image = bitmap;
                            if (oldImage != null && !ReferenceEquals(oldImage, bitmap))
                            {
                                oldImage.Dispose();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {} 
        }

        /// <summary>
        /// Commits check-box and list changes as soon as they are made, so CellValueChanged fires
        /// at once and the preview follows the choice without the user leaving the cell.
        /// </summary>
        private void dataGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.dataGrid.IsCurrentCellDirty)
                {
                    this.dataGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
            catch
            {
            }
        }

        private void dataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            RefreshVisualisation();
        }

        private void pictureBoxVisualization_DoubleClick(object sender, EventArgs e)
        {
            if (ExternalVisualizationDoubleClick != null)
            {
                ExternalVisualizationDoubleClick(sender, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Nesting: group box, then a one-column main table, then a three-column table holding the
        /// group picture, the grid (which takes the remaining width) and the hidden preview
        /// picture.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelParameterSet = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxGroupImage = new System.Windows.Forms.PictureBox();
            this.dataGrid = new System.Windows.Forms.DataGridView();
            this.pictureBoxVisualization = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxData = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelParameterSet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGroupImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVisualization)).BeginInit();
            this.tableLayoutPanelMain.SuspendLayout();
            this.groupBoxData.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelParameterSet
            // 
            this.tableLayoutPanelParameterSet.ColumnCount = 3;
            this.tableLayoutPanelParameterSet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelParameterSet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelParameterSet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelParameterSet.Controls.Add(this.pictureBoxGroupImage, 0, 0);
            this.tableLayoutPanelParameterSet.Controls.Add(this.dataGrid, 1, 0);
            this.tableLayoutPanelParameterSet.Controls.Add(this.pictureBoxVisualization, 2, 0);
            this.tableLayoutPanelParameterSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelParameterSet.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanelParameterSet.Name = "tableLayoutPanelParameterSet";
            this.tableLayoutPanelParameterSet.RowCount = 1;
            this.tableLayoutPanelParameterSet.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelParameterSet.Size = new System.Drawing.Size(525, 183);
            this.tableLayoutPanelParameterSet.TabIndex = 0;
            // 
            // pictureBoxGroupImage
            // 
            this.pictureBoxGroupImage.BackColor = System.Drawing.Color.White;
            this.pictureBoxGroupImage.Image = global::MilaTix.Revit.Extentions.Properties.Resources._Blank128;
            this.pictureBoxGroupImage.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxGroupImage.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxGroupImage.Name = "pictureBoxGroupImage";
            this.pictureBoxGroupImage.Size = new System.Drawing.Size(85, 123);
            this.pictureBoxGroupImage.TabIndex = 3;
            this.pictureBoxGroupImage.TabStop = false;
            this.pictureBoxGroupImage.Click += new System.EventHandler(this.pictureBoxGroupImage_Click);
            this.pictureBoxGroupImage.DoubleClick += new System.EventHandler(this.PictureBoxGroupImage_DoubleClick);
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid.Location = new System.Drawing.Point(88, 3);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.Size = new System.Drawing.Size(349, 177);
            this.dataGrid.TabIndex = 4;
            this.dataGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellClick);
            this.dataGrid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGrid_CellValidating);
            this.dataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellValueChanged);
            this.dataGrid.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGrid_CurrentCellDirtyStateChanged);
            this.dataGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGrid_DataError);
            this.dataGrid.SelectionChanged += new System.EventHandler(this.dataGrid_SelectionChanged);
            // 
            // pictureBoxVisualization
            // 
            this.pictureBoxVisualization.BackColor = System.Drawing.Color.White;
            this.pictureBoxVisualization.Image = global::MilaTix.Revit.Extentions.Properties.Resources._Blank128;
            this.pictureBoxVisualization.Location = new System.Drawing.Point(440, 0);
            this.pictureBoxVisualization.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxVisualization.Name = "pictureBoxVisualization";
            this.pictureBoxVisualization.Size = new System.Drawing.Size(85, 123);
            this.pictureBoxVisualization.TabIndex = 5;
            this.pictureBoxVisualization.TabStop = false;
            this.pictureBoxVisualization.Visible = false;
            this.pictureBoxVisualization.DoubleClick += new System.EventHandler(this.pictureBoxVisualization_DoubleClick);
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelParameterSet, 0, 0);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 1;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 176F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 176F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(531, 189);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // groupBoxData
            // 
            this.groupBoxData.Controls.Add(this.tableLayoutPanelMain);
            this.groupBoxData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxData.Location = new System.Drawing.Point(0, 0);
            this.groupBoxData.Name = "groupBoxData";
            this.groupBoxData.Size = new System.Drawing.Size(537, 208);
            this.groupBoxData.TabIndex = 1;
            this.groupBoxData.TabStop = false;
            this.groupBoxData.Text = "groupBoxData";
            // 
            // RuleParameterSetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.groupBoxData);
            this.Name = "RuleParameterSetControl";
            this.Size = new System.Drawing.Size(537, 208);
            this.tableLayoutPanelParameterSet.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGroupImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVisualization)).EndInit();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.groupBoxData.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
