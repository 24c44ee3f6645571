using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Common.Controls.RoomData.Forms
{
    /// <summary>The rooms' wall segments (a "RoomCurves" table) listed in a grid; named by its settings name.</summary>
    public class FormShowRoomsData : Form
    {
        internal DataGridView dataGrid;

        /// <summary>The dialog starts its own transaction when it changes the model (its host is modeless).</summary>
        public bool initTransaction4Modless;

        public FormShowRoomsData(DataTable roomCurves, Dictionary<string, List<ElementId>> selectionIds, UIApplication uiApp, string settingsName)
        {
            Name = settingsName;
            Text = Ac.Mui.Localization.GetString("menuItemShowRoomsData", "Rooms data");
            Width = 800;
            Height = 500;
            StartPosition = FormStartPosition.CenterParent;
            dataGrid = new DataGridView { Name = "dataGrid", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, DataSource = roomCurves };
            Controls.Add(dataGrid);
        }
    }
}
