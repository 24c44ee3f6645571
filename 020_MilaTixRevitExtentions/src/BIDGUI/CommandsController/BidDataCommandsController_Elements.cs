using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MilaTix.BimTreeCore;
using MilaTix.Revit.Extentions.BIDGUI.UserControls;

namespace MilaTix.Revit.Extentions.BIDGUI.CommandsController
{
    /// <summary>
    /// The commands of the element grid: the context menu's items are also on the side menu; the commands that work
    /// on selected cells are enabled only while cells are selected, and unhiding only once something was hidden.
    /// </summary>
    public class BidDataCommandsController_Elements : BidDataCommandsController
    {
        private static readonly string[] SelectionCommands =
        {
            GlobalConstants.menuItemDeleteRows, GlobalConstants.menuItemSelectColumn, GlobalConstants.menuItemFilterBySelectedData,
            GlobalConstants.menuItemCopyToClipboard, GlobalConstants.menuItemShowElementById, GlobalConstants.menuItemIsolateSelectedElementsInActiveView
        };

        public BidDataCommandsController_Elements(UcBidData bidData) : base(bidData)
        {
        }

        public override void CreateMenuStripItemsFromContexMenuItems()
        {
            _menuStripItems = new Dictionary<string, ToolStripItem>();
            foreach (var item in _contextMenuItems)
                if (item.Value is ToolStripMenuItem menuItem)
                    _menuStripItems.Add(item.Key, CreatMenuStripItemFromToolStripItem(menuItem, menuItem.DropDownItems.Count > 0));
        }

        public override void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            bool any = BidData.dataGridView.SelectedCells.Count > 0;
            foreach (var command in SelectionCommands)
                EnableCommand(command, any);
        }

        public override void HideCommands()
        {
            EnableCommand(GlobalConstants.menuItemUnhideHiddenElements, false);
            dataGridView_SelectionChanged(this, EventArgs.Empty);
            if (contextMenuStrip != null) HideRedundantSeparators(contextMenuStrip.Items);
            if (menuStrip != null) HideRedundantSeparators(menuStrip.Items);
        }
    }
}
