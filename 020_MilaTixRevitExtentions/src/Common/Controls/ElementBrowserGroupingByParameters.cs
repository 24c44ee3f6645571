using System;
using System.Collections.Generic;
using System.Data;
using Color = System.Drawing.Color;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.BIDGUI.ElementViewController;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The element browser of the grouping dialog: the elements in the tree grouped by the parameters the
    /// controller's grouping file names, one row each in the grid. The grid's context menu has the element commands
    /// (show, isolate in the active view, unhide what was isolated); the panel of the dynamic section box sits under
    /// the grid. Cells of elements that may not change are greyed and locked.
    /// </summary>
    public class ElementBrowserGroupingByParameters : ElementBrowser
    {
        public Panel pnDynamicSection;

        private UIApplication _uiApp;
        private ElementViewControl _bem;

        public ElementBrowserGroupingByParameters()
        {
            pnDynamicSection = new Panel { Name = "pnDynamicSection", Dock = DockStyle.Bottom, Height = 25 };
            pnDynamicSection.Controls.Add(new CheckBox { Name = "checkBoxDynamicSectionBox", Text = Ac.Mui.Localization.GetString("checkBoxDynamicSectionBox", "Dynamic section box"), AutoSize = true });
            Controls.Add(pnDynamicSection);

            bidBrowser.GridContextMenu.Items.Add(new ToolStripSeparator { Name = "menuItemSeparator" });
            AddMenuItem("menuItemShowElementById", (s, e) => _uiApp?.ActiveUIDocument.ShowElements(SelectedElements().Select(x => x.Id).ToList()));
            AddMenuItem("menuItemIsolateSelectedElementsInActiveView", (s, e) => _bem?.InitIsolateElements(SelectedElements()));
            AddMenuItem("menuItemUnhideHiddenElements", (s, e) => _bem?.UnhideHiddenElements());

            bidBrowser.DataGridView.CellFormatting += DataGridView_CellFormatting;
        }

        /// <summary>Shows the elements; false when there are none. The owner form hosts the browser.</summary>
        public bool Init(Form owner, UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            _uiApp = uiApp;
            _bem = new ElementViewControl(uiApp);
            return Init(uiApp, allDocuments, elements, selectedElements);
        }

        /// <summary>The table the grid shows (a row per element).</summary>
        public DataTable GetDataTable()
        {
            return bidBrowser.DataTable;
        }

        /// <summary>Greys and locks the cells of an element that is read-only (e.g. in a linked model).</summary>
        public void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !grid.Columns.Contains(ElementsToDataTable.ElementColumnName))
                return;
            if (grid.Rows[e.RowIndex].Cells[ElementsToDataTable.ElementColumnName].Value is ElementInfoCS info && info.ReadOnly)
            {
                e.CellStyle.BackColor = Color.LightGray;
                grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
            }
        }

        private void AddMenuItem(string name, EventHandler click)
        {
            ToolStripMenuItem item = new ToolStripMenuItem { Name = name, Tag = name, Text = Ac.Mui.Localization.GetString(name) };
            item.Click += click;
            bidBrowser.GridContextMenu.Items.Add(item);
        }

        private List<Element> SelectedElements()
        {
            return bidBrowser.DataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct()
                .Select(r => r.DataGridView.Columns.Contains(ElementsToDataTable.ElementColumnName) ? r.Cells[ElementsToDataTable.ElementColumnName].Value as ElementInfoCS : null)
                .Where(i => i != null).Select(i => i.Element).ToList();
        }
    }
}
