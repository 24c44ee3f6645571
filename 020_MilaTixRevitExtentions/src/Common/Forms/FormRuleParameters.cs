/*
 * Shows one RuleParameterSet as an editable two-column grid of captions and values. The
 * constructor converts the set to a DataTable, optionally using a Revit document, and binds it to
 * the grid. It also hides the bookkeeping columns and applies widths, caption and icon. The Load
 * handler then walks the set's parameters by index and restyles grid row i for parameter i. It can
 * swap in a check box or list cell, lock read-only rows, style separators and add tooltips. OK
 * writes the edited table back into the set and may serialize it. Cancel leaves the set untouched.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Serializations.RuleParameters;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Global;
using MilaTix.Utilities.AppDomainUtils;
using Document = Autodesk.Revit.DB.Document;

namespace MilaTix.Revit.Extentions.Common.Forms
{
    public class FormRuleParameters : Form, IF1Help
    {
        #region Fields
        public RuleParameterSet ParameterSet;
        protected bool _isLoaded;
        /// <summary>
        /// The table bound to dgData. Grid edits land here, and btOK_Click passes it back to
        /// ParameterSet.Refresh.
        /// </summary>
        private DataTable _data;
        private Document _document;
        private System.ComponentModel.IContainer components;
        internal TableLayoutPanel tlpCommands;
        internal Button buttonOK;
        internal Button buttonCancel;
        public DataGridView dgData;
        #endregion

        #region Constructors
        /// <summary>
        /// Public for the designer and used by the main constructor. Localization and the F1 help
        /// hook are skipped in design mode.
        /// </summary>
        public FormRuleParameters()
        {
            InitializeComponent();

            if (!DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
                HelpRequested += OpenHelp;
            }
        }

        //ctor1
        public FormRuleParameters(RuleParameterSet oParameterSet, string formText, bool columnHeadersVisible, Document document = null, Icon icon = null) : this()
        {
            _document = document;
            ParameterSet = oParameterSet;
            // The table must have the columns Name, RuleParameter, Caption and Value, because the
            // lines below index the grid columns by those names.
            _data = ParameterSet.ToDataTable(_document);
            dgData.DataSource = _data;

            // Name and RuleParameter stay in the table for round-tripping but are hidden and
            // locked. The user edits only Value.
            dgData.Columns["Name"].Visible = false;
            dgData.Columns["Name"].ReadOnly = true;
            dgData.Columns["RuleParameter"].Visible = false;
            dgData.Columns["RuleParameter"].ReadOnly = true;
            dgData.Columns["Caption"].ReadOnly = true;
            dgData.Columns["Value"].ReadOnly = false;

            dgData.ColumnHeadersVisible = columnHeadersVisible;

            // Widths of 10 or less, including an unset 0, keep the designer's default column
            // width.
            if (oParameterSet.CaptionWidth > 10)
            {
                dgData.Columns["Caption"].Width = oParameterSet.CaptionWidth;
            }
            if (oParameterSet.ValueWidth > 10)
            {
                dgData.Columns["Value"].Width = oParameterSet.ValueWidth;
            }

            if (formText != null)
            {
                Text = formText;
            }

            if (icon != null)
            {
                Icon = icon;
                ShowIcon = true;
            }
        }
        #endregion

        #region Handle Events
        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // Values are written back to the set only on OK; the Cancel path never calls Refresh.
            ParameterSet.Refresh(_data, _document);

            // Serialization runs only when a serialization name is set and non-empty. Otherwise
            // the dialog still returns OK with the refreshed set.
            if (ParameterSet.SerializationName != null & !string.IsNullOrEmpty(ParameterSet.SerializationName))
            {
                ParameterSet.Serialize(ParameterSet.SerializationName);
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void FormRuleParameters_Load(object sender, EventArgs e)
        {
            // Starts editing focus on the first Value cell. Failures such as a hidden or missing
            // cell are swallowed so loading continues.
            if (dgData.Rows.Count > 0)
            {
                try
                {
                    dgData.CurrentCell = dgData.Rows[0].Cells["Value"];
                }
                catch
                {
                    // ignored
                }
            }

            // Treats row i as the row for RuleParameters[i], so the table rows must follow the
            // parameter order.
            for (var i = 0; i <= ParameterSet.RuleParameters.Count - 1; i++)
            {
                if (ParameterSet.RuleParameters[i].DataType != null &&
                    ParameterSet.RuleParameters[i].DataType.Equals(typeof(bool)))
                {
                    // A bool parameter gets a check box cell. Its other branches are skipped even
                    // if it also has key values or a data source.
                    dgData.Rows[i].Cells["Value"] = new DataGridViewCheckBoxCell();
                }
                else if (ParameterSet.RuleParameters[i].KeyValues != null)
                {
                    // Non-null but empty KeyValues leave the default cell, and the DataSource
                    // branch below is not tried either.
                    if (ParameterSet.RuleParameters[i].KeyValues.Count > 0)
                    {
                        var oCell = dgData.Rows[i].Cells["Value"];
                        ParameterSet.RuleParameters[i].SetDataSource(ref oCell);
                        dgData.Rows[i].Cells["Value"] = oCell;
                    }
                }
                else if (ParameterSet.RuleParameters[i].DataSource != null)
                {
                    // The replacement cell comes back through the ref argument and must be
                    // reassigned to the row for the swap to take effect.
                    var oCell = dgData.Rows[i].Cells["Value"];
                    ParameterSet.RuleParameters[i].SetDataSource1(ref oCell);
                    dgData.Rows[i].Cells["Value"] = oCell;
                    try
                    {
                        // An empty value defaults to the ValueName column of the data source's
                        // first view row. An empty view throws, and that is ignored, leaving the
                        // cell empty.
                        if (dgData.Rows[i].Cells["Value"].Value is DBNull)
                        {
                            dgData.Rows[i].Cells["Value"].Value = ParameterSet.RuleParameters[i].DataSource.DataTable.DefaultView[0][ParameterSet.RuleParameters[i].DataSource.ValueName];
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }

                // Locking the row alone is not relied on; each cell is also set read-only below.
                if (ParameterSet.RuleParameters[i].ReadOnly)
                {
                    dgData.Rows[i].ReadOnly = true;

                    // Separator rows get bold text on a light grey background that stays the same
                    // when selected. Other read-only rows only get grey text.
                    if (ParameterSet.RuleParameters[i].Separtator)
                    {
                        var oDataGridViewCellStyle = new DataGridViewCellStyle();
                        oDataGridViewCellStyle.BackColor = Color.LightGray;
                        oDataGridViewCellStyle.SelectionBackColor = Color.LightGray;
                        oDataGridViewCellStyle.SelectionForeColor = Color.Black;
                        oDataGridViewCellStyle.Font = new Font(dgData.Font, FontStyle.Bold);
                        dgData.Rows[i].DefaultCellStyle = oDataGridViewCellStyle;
                    }
                    else
                    {
                        var oDataGridViewCellStyle = new DataGridViewCellStyle();
                        oDataGridViewCellStyle.ForeColor = Color.Gray;
                        dgData.Rows[i].DefaultCellStyle = oDataGridViewCellStyle;
                    }

                    foreach (DataGridViewCell oCell in dgData.Rows[i].Cells)
                    {
                        oCell.ReadOnly = true;
                    }
                }

                // Tooltips go only on visible cells, so the hidden Name and RuleParameter cells
                // stay without text.
                if (!string.IsNullOrWhiteSpace(ParameterSet.RuleParameters[i].ToolTipDescription))
                {
                    foreach (DataGridViewCell oDataGridViewCell in dgData.Rows[i].Cells)
                    {
                        if (oDataGridViewCell.OwningColumn.Visible)
                        {
                            oDataGridViewCell.ToolTipText = ParameterSet.RuleParameters[i].ToolTipDescription;
                        }
                    }
                }
            }

            MyGUI.SetFormLocationByMouse(this);

            // Set last, after all cell swaps, so a subclass can tell restyling from real user
            // edits.
            _isLoaded = true;
        }
        #endregion


        #region Help
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dgData = new DataGridView();
            this.tlpCommands = new TableLayoutPanel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)this.dgData).BeginInit();
            this.tlpCommands.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgData
            // 
            this.dgData.AllowUserToAddRows = false;
            this.dgData.AllowUserToDeleteRows = false;
            this.dgData.AllowUserToResizeRows = false;
            this.dgData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgData.Location = new Point(12, 12);
            this.dgData.Name = "dgData";
            this.dgData.RowHeadersVisible = false;
            this.dgData.Size = new Size(353, 278);
            this.dgData.TabIndex = 1;
            // 
            // tlpCommands
            // 
            this.tlpCommands.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.tlpCommands.AutoSize = true;
            this.tlpCommands.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpCommands.ColumnCount = 2;
            this.tlpCommands.ColumnStyles.Add(new ColumnStyle());
            this.tlpCommands.ColumnStyles.Add(new ColumnStyle());
            this.tlpCommands.Controls.Add(this.buttonOK, 0, 0);
            this.tlpCommands.Controls.Add(this.buttonCancel, 1, 0);
            this.tlpCommands.Location = new Point(233, 296);
            this.tlpCommands.Name = "tlpCommands";
            this.tlpCommands.RowCount = 1;
            this.tlpCommands.RowStyles.Add(new RowStyle());
            this.tlpCommands.Size = new Size(132, 29);
            this.tlpCommands.TabIndex = 5;
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new Point(3, 3);
            this.buttonOK.MinimumSize = new Size(60, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(60, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.btOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new Point(69, 3);
            this.buttonCancel.MinimumSize = new Size(60, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(60, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // FormRuleParameters
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(377, 337);
            this.Controls.Add(this.tlpCommands);
            this.Controls.Add(this.dgData);
            this.Name = "FormRuleParameters";
            this.ShowIcon = false;
            this.Text = "FormRuleParameters";
            this.Load += new EventHandler(this.FormRuleParameters_Load);
            ((System.ComponentModel.ISupportInitialize)this.dgData).EndInit();
            this.tlpCommands.ResumeLayout(false);
            this.tlpCommands.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
