/*
 * Shows a read-only grid bound to the caller's table of distinct values and lets the user pick
 * cells, then confirm with the OK button or leave with Cancel. The two-argument constructor runs
 * the one-argument constructor first and then swaps column captions once binding completes. After
 * the dialog closes, SelectedCells gives the picked cells that hold a value.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Ac.Mui;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>Shows the distinct values of grid columns, side by side; the user picks the values to filter by.</summary>
    public class DistinctValuesForm : Form
    {
        private readonly DataGridView dataGridView;

        public DistinctValuesForm(DataTable distinctValues)
        {
            Text = Localization.GetString("menuItemdistinctValuesInColumn", "Distinct Values in Column");
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(400, 320);
            dataGridView = new DataGridView
            {
                Name = "dataGridView",
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                DataSource = distinctValues,
            };
            // With RightToLeft flow the first control added sits at the right, so Cancel ends up
            // rightmost and OK to its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            Button buttonCancel = new Button { Name = "buttonCancel", Text = Localization.GetString("buttonCancel", "Cancel"), DialogResult = DialogResult.Cancel };
            Button buttonOK = new Button { Name = "buttonOK", Text = Localization.GetString("menuItemfilterBySelectedData", "Filter by Selected Data"), DialogResult = DialogResult.OK, AutoSize = true };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            // Enter clicks OK and Escape clicks Cancel; each button's DialogResult closes the
            // dialog when it is shown with ShowDialog.
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            // The grid is added before the panel, so it is docked last and its Fill takes only the
            // space above the bottom-docked button bar.
            Controls.Add(dataGridView);
            Controls.Add(buttons);
        }

        /// <summary>The picked cells (empty cells, where a column has fewer values, are left out).</summary>
        /// <summary>The values with the grid's column captions over them (by column name).</summary>
        public DistinctValuesForm(DataTable distinctValues, System.Collections.Generic.Dictionary<string, string> headers) : this(distinctValues)
        {
            // Columns are generated only once binding is done, so captions are set here, again on
            // every rebind. A column whose name is not a key in headers keeps its own caption.
            dataGridView.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn c in dataGridView.Columns)
                    if (headers.TryGetValue(c.Name, out var header)) c.HeaderText = header;
            };
        }

        public DataGridViewCell[] SelectedCells
        {
            get
            {
                System.Collections.Generic.List<DataGridViewCell> cells = new System.Collections.Generic.List<DataGridViewCell>();
                foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                {
                    // Null and DBNull cells are dropped, so blank cells picked under a shorter
                    // column add nothing.
                    if (cell.Value != null && cell.Value != DBNull.Value)
                        cells.Add(cell);
                }
                // Builds a new array on each read; it is empty when no filled cell is selected.
                return cells.ToArray();
            }
        }
    }
}
