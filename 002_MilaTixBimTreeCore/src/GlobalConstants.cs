using System.Collections.Generic;

namespace MilaTix.BimTreeCore
{
    /// <summary>
    /// The names of the element grid's commands: each is the Name and Tag of its menu item, the name of its command
    /// and its text key; and the order in which the grid's menus show them.
    /// </summary>
    public static class GlobalConstants
    {
        public const string menuItem_Separator = "menuItem_Separator";
        public const string menuItemChangeValue = "menuItemChangeValue";
        public const string menuItemDeleteRows = "menuItemDeleteRows";
        public const string menuItemSelectColumn = "menuItemSelectColumn";
        public const string menuItemFilterBySelectedData = "menuItemFilterBySelectedData";
        public const string menuItemDistinctValues = "menuItemDistinctValues";
        public const string menuItemRemoveFilter = "menuItemRemoveFilter";
        public const string menuItemSort = "menuItemSort";
        public const string menuItemCopyToClipboard = "menuItemCopyToClipboard";
        public const string menuItemRefreshView = "menuItemRefreshView";
        public const string menuItemShowElementById = "menuItemShowElementById";
        public const string menuItemIsolateSelectedElementsInActiveView = "menuItemIsolateSelectedElementsInActiveView";
        public const string menuItemUnhideHiddenElements = "menuItemUnhideHiddenElements";

        /// <summary>The grid's context menu: the data commands, then (with the view control) the view commands.</summary>
        public static List<string> GetMainElementContextMenuCommandsOrder(bool withElementViewControl)
        {
            var order = new List<string>
            {
                menuItemChangeValue, menuItemDeleteRows, menuItem_Separator,
                menuItemSelectColumn, menuItemCopyToClipboard, menuItem_Separator,
                menuItemFilterBySelectedData, menuItemDistinctValues, menuItemRemoveFilter, menuItemSort
            };
            if (withElementViewControl)
                order.AddRange(new[] { menuItem_Separator, menuItemRefreshView, menuItemShowElementById, menuItemIsolateSelectedElementsInActiveView, menuItemUnhideHiddenElements });
            return order;
        }

        /// <summary>The side menu: the same commands in the same order, the view commands included.</summary>
        public static List<string> GetMainElementCommandsOrderWithElementViewControl()
        {
            return GetMainElementContextMenuCommandsOrder(true);
        }
    }
}
