using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    /// <summary>
    /// Which values of rooms and of their wall segments the room data lists show: each by its key (the name of its
    /// check box), its caption code and whether it is shown; for the compact list also the fields the materials are
    /// grouped by and further properties. Kept in a settings file (_RoomData.xml unless named).
    /// </summary>
    public class RoomsData
    {
        public const string FileName = "_RoomData.xml";

        public List<RoomDataItem> Rooms = new List<RoomDataItem>();
        public List<RoomDataItem> WallSegments = new List<RoomDataItem>();
        public List<RoomDataItem> GroupingFields = new List<RoomDataItem>();
        public List<RoomDataItem> Properties = new List<RoomDataItem>();

        public RoomsData()
        {
        }

        /// <summary>empty: start with no values listed (the forms then add each one).</summary>
        public RoomsData(bool empty)
        {
        }

        /// <summary>The room data lists are offered for rooms of the active model only.</summary>
        public static bool SetShowRoomDataMenu(List<Autodesk.Revit.DB.Element> elements, Autodesk.Revit.UI.UIApplication uiApp) =>
            elements != null && elements.Count > 0 && elements.TrueForAll(e => e is Autodesk.Revit.DB.Architecture.Room
                && MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, e.Document));

        public void AddRoom(string key, string mlCode, bool isChecked)
        {
            Rooms.Add(new RoomDataItem { Key = key, mlCode = mlCode, Checked = isChecked });
        }

        public void AddWallSegment(string key, string mlCode, bool isChecked)
        {
            WallSegments.Add(new RoomDataItem { Key = key, mlCode = mlCode, Checked = isChecked });
        }

        public void AddGroupingField(string key, string mlCode, bool isChecked)
        {
            GroupingFields.Add(new RoomDataItem { Key = key, mlCode = mlCode, Checked = isChecked });
        }

        public void AddProperty(string key, string mlCode, bool isChecked)
        {
            Properties.Add(new RoomDataItem { Key = key, mlCode = mlCode, Checked = isChecked });
        }

        public void Serialize(string fileName = FileName)
        {
            ApplicationData.SerializeXml(this, fileName);
        }

        /// <summary>
        /// Ticks the form's check boxes as the values say: a room, wall segment or property value's box is named by its
        /// key, a grouping field's box by the prefix and its key.
        /// </summary>
        public void SetCheckBoxes(Form form, string prefix)
        {
            foreach (RoomDataItem item in Rooms.Concat(WallSegments).Concat(Properties))
            {
                SetCheckBox(form, item.Key, item.Checked);
            }
            foreach (RoomDataItem item in GroupingFields)
            {
                SetCheckBox(form, prefix + item.Key, item.Checked);
            }
        }

        private static void SetCheckBox(Form form, string name, bool isChecked)
        {
            Control[] found = form.Controls.Find(name, true);
            if (found.Length > 0 && found[0] is CheckBox checkBox)
            {
                checkBox.Checked = isChecked;
            }
        }
    }

    public class RoomDataItem
    {
        public string Key;
        public string mlCode;
        public bool Checked;
    }
}
