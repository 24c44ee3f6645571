using System;
using System.Data;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Common.Forms
{
    /// <summary>
    /// Shows rows of data in a grid to pick from: OK closes with the selected rows (dataGrid.SelectedRows), Cancel
    /// without. Columns are shown, sized and titled by InitalizeDataGrid; a double click can also pick.
    /// </summary>
    public class FormShowData : Form
    {
        public DataGridView dataGrid;
        protected Label labelSelectionExplanation;
        /// <summary>A message to the user above the grid (callers set or hide it).</summary>
        public Label _msg;
        protected Button buttonOK;
        protected Button buttonCancel;

        /// <summary>Raised on a double click of a cell, once EnableDoubleClick was called.</summary>
        public event DataGridViewCellEventHandler ShowDataCellDoubleClick;

        protected FormShowData()
        {
            dataGrid = new DataGridView
            {
                Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, ReadOnly = true,
                RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            };
            labelSelectionExplanation = new Label { Dock = DockStyle.Top, AutoSize = true, Text = Ac.Mui.Localization.GetString("labelSelectionExplanation") };
            _msg = new Label { Name = "_msg", Dock = DockStyle.Top, AutoSize = true };
            buttonOK = new Button { Text = "OK", AutoSize = true };
            buttonCancel = new Button { Text = "Cancel", AutoSize = true, DialogResult = DialogResult.Cancel };
            buttonOK.Click += btOK_Click;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            Controls.Add(dataGrid);
            Controls.Add(labelSelectionExplanation);
            Controls.Add(_msg);
            Controls.Add(buttons);
            CancelButton = buttonCancel;
        }

        public FormShowData(DataView data, string caption, DataGridViewSelectionMode selectionMode, bool[] visibleColumns, int[] columnWidths, string[] headers, double unused = 0) : this()
        {
            Text = caption;
            dataGrid.SelectionMode = selectionMode;
            dataGrid.DataSource = data;
            Load += (s, e) => InitalizeDataGrid(visibleColumns, columnWidths, headers, true);
        }

        public bool ShowSelectionExplanation
        {
            get => labelSelectionExplanation.Visible;
            set => labelSelectionExplanation.Visible = value;
        }

        /// <summary>Shows the columns marked visible; widths and headers apply, in order, to the visible ones.</summary>
        public void InitalizeDataGrid(bool[] visibleColumns, int[] columnWidths, string[] headers, bool lastColumnFills)
        {
            int shown = 0;
            for (int i = 0; i < dataGrid.Columns.Count; i++)
            {
                var column = dataGrid.Columns[i];
                column.Visible = visibleColumns == null || i >= visibleColumns.Length || visibleColumns[i];
                if (headers != null && i < headers.Length && !string.IsNullOrEmpty(headers[i])) column.HeaderText = headers[i];
                if (!column.Visible) continue;
                if (columnWidths != null && shown < columnWidths.Length) column.Width = columnWidths[shown];
                shown++;
            }
            if (lastColumnFills && dataGrid.Columns.Count > 0) dataGrid.Columns[dataGrid.Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        /// <summary>A double click picks the row (OK), unless a handler of ShowDataCellDoubleClick does something else.</summary>
        public void EnableDoubleClick()
        {
            dataGrid.CellDoubleClick += (s, e) =>
            {
                if (e.RowIndex < 0) return;
                if (ShowDataCellDoubleClick != null) ShowDataCellDoubleClick(s, e);
                else btOK_Click(s, e);
            };
        }

        protected virtual void btOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
