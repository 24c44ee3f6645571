using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.Extentions.Common.Controls.RoomData.Forms
{
    /// <summary>
    /// Shows the walls around the selected rooms (RoomWalls.GetRoomsWalls' "RoomCurves" table), a row per wall piece.
    /// The columns shown are the values ticked in the compact room data settings (_RoomDataCompact.xml, saved by
    /// FormConfigRoomDataCompact), all of them when nothing is saved.
    /// </summary>
    public class FormShowRoomsData : Form
    {
        /// <summary>Set by a modeless caller; the dialog only shows data, so it changes nothing in the model.</summary>
        public bool initTransaction4Modless;

        public DataGridView dataGrid;
        private readonly DataTable _roomCurves;

        /// <summary>The same for a selection given as element ids by column (the bid data grid's).</summary>
        public FormShowRoomsData(DataTable roomCurves, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Autodesk.Revit.DB.ElementId>> selectionIds, UIApplication uiApp, string dataName)
            : this(roomCurves, (DataTable)null, uiApp, dataName)
        {
        }

        /// <param name="dataName">The kind of list ("MultipleSegmentDataCompact": a row per wall piece).</param>
        public FormShowRoomsData(DataTable roomCurves, DataTable selectionIds, UIApplication uiApp, string dataName)
        {
            _roomCurves = roomCurves;
            Text = Ac.Mui.Localization.GetString("menuItemShowRoomsData");
            Width = 900;
            Height = 500;
            dataGrid = new DataGridView
            {
                Name = "dataGrid",
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                DataSource = roomCurves
            };
            Controls.Add(dataGrid);
            dataGrid.DataBindingComplete += (s, e) => ShowColumns();
        }

        private void ShowColumns()
        {
            RoomsData settings = null;
            try
            {
                settings = ApplicationData.DeserializeXml(typeof(RoomsData), "_RoomDataCompact.xml") as RoomsData;
            }
            catch { }
            if (settings == null || settings.Rooms.Count == 0)
            {
                return;
            }
            foreach (DataGridViewColumn column in dataGrid.Columns)
            {
                RoomDataItem item = settings.Rooms.Concat(settings.WallSegments).FirstOrDefault(i => i.Key == column.DataPropertyName);
                column.Visible = item == null || item.Checked;
            }
        }
    }
}
