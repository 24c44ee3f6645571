/*
 * Snapshot of all help items with the time they were fetched, as built by
 * HelpProvider.GetHelpOnlineContent.
 */
using System;
using System.Collections.Generic;

namespace MilaTix.HelpWindow.ToolTipModlessWindow
{
    public class HelpItemsList
    {
        public DateTime? LastSyncDate { get; set; }
        public bool IsOfflineMode { get; set; }
        public List<HelpItem> Items { get; set; }

        public HelpItemsList()
        {
        }
    }
}
