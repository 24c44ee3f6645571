/*
 * Builds a small imperial model of a walled room with windows, doors, grids and beams, then opens
 * the Modify elements dialog modally to run its grid menu commands and checks the parameters or
 * tables they leave behind. Each test makes a fresh Model. Model.Run selects the target elements
 * and opens the dialog inside an open transaction, and a DialogCloser callback then selects grid
 * cells and runs the test's action, usually Click. Click finds a menu item by name anywhere in the
 * menu tree. Secondary forms, such as the room data table or the type browser, go to a per-test
 * callback, and an exception raised inside the dialog is rethrown after the transaction commits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using MilaTix.Revit.Extentions.Common.Controls.RoomData.Forms;
using MilaTix.Revit.Extentions.Forms;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>
    /// Part 020, the Modify elements dialog's grid commands of Modify2CommonCommandsCntroller.VisibilityAndRoomData.cs and .TypesAndWallJoins.cs (room data,
    /// framing location marks, sort mark, orientation, replacing types), run from the dialog's grid menu on a stand-in model: a room 10 × 8 ft
    /// (12 ft high) in four walls 10 ft high, two 2 × 4 ft windows in its south wall; two doors; two beams between
    /// grids.
    /// </summary>
    [Collection("020 settings folder")]
    public class Modify2CommandsBTests
    {
        /// <summary>
        /// Metres per foot. The model is built in feet, while the room table assertions expect
        /// metres, so each expected length is multiplied by this once per dimension (Foot × Foot
        /// for areas).
        /// </summary>
        private const double Foot = 0.3048;

        /// <summary>
        /// Holds one test's document and the elements its assertions need; the constructor commits
        /// the whole model in a single transaction.
        /// </summary>
        private class Model
        {
            public Document Doc = new Document { DisplayUnitSystem = DisplayUnit.IMPERIAL };
            public UIApplication UiApp;
            public Wall South;
            public Room Room;
            public List<FamilyInstance> Doors = new List<FamilyInstance>(), Beams = new List<FamilyInstance>();
            public FamilySymbol DoorWide;

            public Model()
            {
                // The value is discarded; the property is read only for what it sets up before any
                // dialog runs.
                _ = TestSettingsFolder.Root;
                // The UIDocument wraps Doc, so Run's selection and the dialog's commands both work
                // on this model.
                UiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(Doc) };
                using (var t = new Transaction(Doc, "model"))
                {
                    t.Start();
                    var level = Doc.AddElement(new Level { Name = "L1" });
                    var wallType = Doc.AddElement(new WallType { Name = "Generic 0.5" });
                    wallType.Width = 0.5;
                    // Makes a wall 10 ft high of the 0.5 ft type on L1 along the segment, with
                    // zero offset, not flipped and not structural.
                    Wall W(double x0, double y0, double x1, double y1) =>
                        Wall.Create(Doc, Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0)), wallType.Id, level.Id, 10, 0, false, false);
                    // The walls run counter-clockwise from the south wall at y = 0, so walls[i]
                    // matches boundary segment i built from the corners below.
                    var walls = new[] { South = W(0, 0, 10, 0), W(10, 0, 10, 8), W(10, 8, 0, 8), W(0, 8, 0, 0) };
                    Room = Doc.AddElement(new Room { Name = "Office", Category = Category.GetCategory(Doc, BuiltInCategory.OST_Rooms), Location = new LocationPoint(new XYZ(5, 4, 0)), LevelId = level.Id });
                    // A 12 ft room height above the 10 ft walls is what lets the ceiling-height
                    // room data differ from the wall-top variant.
                    Room.AddParameter("Unbounded Height", StorageType.Double, 12.0);
                    // The corners sit 0.25 ft inside the wall axes, half the 0.5 ft width, so the
                    // loop runs along the wall faces; the south segment is 9.75 − 0.25 = 9.5 ft
                    // long.
                    var c = new[] { new XYZ(0.25, 0.25, 0), new XYZ(9.75, 0.25, 0), new XYZ(9.75, 7.75, 0), new XYZ(0.25, 7.75, 0) };
                    // Segment i joins corner i to corner (i + 1) mod 4 and carries walls[i]'s id;
                    // for i = 3 it closes the loop from (0.25, 7.75) back to (0.25, 0.25).
                    Room.AddBoundaryLoop(Enumerable.Range(0, 4).Select(i => new BoundarySegment(Line.CreateBound(c[i], c[(i + 1) % 4]), walls[i].Id)).ToList());
                    var window = Symbol("Window", "W 2000", BuiltInCategory.OST_Windows);
                    foreach (var x in new[] { 3.0, 7.0 })
                    {
                        var fi = Doc.Create.NewFamilyInstance(new XYZ(x, 0, 3), window, South, level, StructuralType.NonStructural);
                        // The room data's net area takes these Width and Height values off the
                        // host wall: 2 × 2 × 4 = 16 sq ft for the two windows.
                        fi.AddParameter("Width", StorageType.Double, 2.0);
                        fi.AddParameter("Height", StorageType.Double, 4.0);
                    }

                    var door = Symbol("Door", "D 900", BuiltInCategory.OST_Doors);
                    // A second door type that no instance uses yet; the replace-type test picks it
                    // in the type browser.
                    DoorWide = Symbol("Door", "D 1200", BuiltInCategory.OST_Doors);
                    // Doors at x = 20 and 25 on y = 0, outside the room and unhosted. Sort mark
                    // replaces their marks D20 and D25 with 1 and 2, and replace-type must keep
                    // them.
                    foreach (var x in new[] { 20.0, 25.0 })
                    {
                        var fi = Doc.Create.NewFamilyInstance(new XYZ(x, 0, 0), door, level, StructuralType.NonStructural);
                        fi.AddParameter("Mark", StorageType.String, "D" + x);
                        Doors.Add(fi);
                    }

                    // Grids A and B run north-south at x = 0 and 30, grids 1 and 2 east-west at y = 0 and 20.
                    foreach (var (name, x0, y0, x1, y1) in new[] { ("A", 0, -5, 0, 25), ("B", 30, -5, 30, 25), ("1", -5, 0, 35, 0), ("2", -5, 20, 35, 20) })
                        Grid.Create(Doc, Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0))).Name = name;
                    var beam = Symbol("Beam", "IPE 200", BuiltInCategory.OST_StructuralFraming);
                    // The first beam starts 0.5 ft from the A/1 crossing at (0, 0) and the second
                    // 0.4 ft from A/2 at (0, 20), while its end lies off grid 2 at y = 19.5. Only
                    // the start points therefore match the expected A-1 and A-2.
                    foreach (var (start, end) in new[] { (new XYZ(0.5, 0, 10), new XYZ(29, 0, 10)), (new XYZ(0.4, 20, 10), new XYZ(30, 19.5, 10)) })
                    {
                        var fi = Doc.Create.NewFamilyInstance(Line.CreateBound(start, end), beam, level, StructuralType.Beam);
                        // The marks start empty, so the framing test reads only what the command
                        // writes.
                        fi.AddParameter("Mark", StorageType.String, "");
                        Beams.Add(fi);
                    }
                    t.Commit();
                }
            }

            /// <summary>
            /// Adds the family only the first time its name is used, but adds a new type on every
            /// call; two calls with one type name would give two symbols.
            /// </summary>
            private FamilySymbol Symbol(string family, string name, BuiltInCategory category)
            {
                if (!Doc.Elements.OfType<Family>().Any(f => f.Name == family))
                    Doc.AddElement(new Family { Name = family, Category = Category.GetCategory(Doc, category) });
                return Doc.AddElement(new FamilySymbol { Name = name, FamilyName = family, Category = Category.GetCategory(Doc, category) });
            }

            /// <summary>
            /// Opens the Modify elements dialog (its grid commands controller) on the elements (and the others of their
            /// categories), selects the column's cells of their rows (column null: their first cells) and runs act on the dialog; then it is closed. Other
            /// dialogs are handed to onDialog (true: it dealt with it), else closed. In an open transaction, as the
            /// command that opens the modal dialog has.
            /// </summary>
            public List<string> Run(IEnumerable<Element> elements, string column, Action<MODIFY2_TEST> act, Func<Form, bool> onDialog = null)
            {
                // The dialog works on the current selection, so it is set before opening; ids
                // keeps the same elements to find their rows in the grid.
                UiApp.ActiveUIDocument.Selection.SetElementIds(elements.Select(e => e.Id).ToList());
                var ids = new HashSet<ElementId>(elements.Select(e => e.Id));
                Exception failure = null;
                // The callback runs for each form that appears while the modal dialog is up.
                // Returning false for the Modify dialog lets the closer close it after act, which
                // is what lets ShowDialog return.
                using (var t = new Transaction(Doc, "modify"))
                using (var form = new MODIFY2_TEST())
                using (var closer = DialogCloser.Start(f =>
                {
                    if (f is MODIFY2_TEST m)
                    {
                        try
                        {
                            var grid = m.elementBrowser.bidBrowser.dataGridView;
                            // The selection is rebuilt so that only the chosen elements' cells are
                            // selected when the command reads it.
                            grid.ClearSelection();
                            // Rows are matched through the ElementInfoCS in the element column; a
                            // row without one yields a null id and is skipped. With column null,
                            // the row's first visible cell is selected.
                            foreach (DataGridViewRow row in grid.Rows)
                                if (ids.Contains((row.Cells[ElementsToDataTable.ElementColumnName].Value as ElementInfoCS)?.Element.Id))
                                    (column == null ? row.Cells.Cast<DataGridViewCell>().First(c => c.Visible) : row.Cells[column]).Selected = true;
                            act(m);
                        }
                        catch (Exception e)
                        {
                            // The exception is kept rather than thrown inside the closer's
                            // callback and is rethrown after the dialog returns and the
                            // transaction commits.
                            failure = e;
                        }
                        return false;
                    }
                    return onDialog != null && onDialog(f);
                }))
                {
                    t.Start();
                    form.FormController = new Modify2CommonCommandsCntroller();
                    // A new GUID-based file name is passed on each run, so no two runs share it.
                    form.ShowDialog(UiApp, "sp_m2b" + Guid.NewGuid().ToString("N") + ".xml");
                    t.Commit();
                    if (failure != null) throw new Exception("in the dialog", failure);
                    return closer.Seen;
                }
            }
        }

        /// <summary>
        /// Walks the menu tree depth-first, each item before its submenu, and clicks the first item
        /// with the name. With subItem given it clicks that entry of the found item's submenu
        /// instead, e.g. room data subItem 1 for the ceiling-height variant.
        /// </summary>
        private static void Click(MODIFY2_TEST form, string name, int subItem = -1)
        {
            IEnumerable<ToolStripMenuItem> All(ToolStripItemCollection items) =>
                items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(All(i.DropDownItems)));
            var item = All(form.elementBrowser.bidBrowser.cmGrid.Items).First(i => i.Name == name);
            (subItem < 0 ? item : (ToolStripMenuItem)item.DropDownItems[subItem]).PerformClick();
        }

        /// <summary>
        /// Copies the room data form's table while the form is still open, because it is closed
        /// once the callback returns false. The result is null if no such form appeared.
        /// </summary>
        private static DataTable RoomWalls(Model model, int subItem)
        {
            DataTable shown = null;
            model.Run(new[] { model.Room }, null, m => Click(m, "menuItemShowRoomsData", subItem),
                f => { if (f is FormShowRoomsData r) shown = ((DataTable)r.dataGrid.DataSource).Copy(); return false; });
            return shown;
        }

        [Fact]
        public void Room_data_lists_the_walls_around_the_selected_room_with_their_areas_less_the_windows()
        {
            var model = new Model();

            var walls = RoomWalls(model, 0);

            // One row per boundary wall of the room.
            Assert.Equal(4, walls.Rows.Count);
            var south = walls.Rows.Cast<DataRow>().Single(r => (long)r["WallId"] == model.South.Id.Value);
            Assert.Equal("Office", south["RoomName"]);
            Assert.Equal(9.5 * Foot, (double)south["Perimeter"], 6);
            // Gross area is 9.5 ft × 10 ft wall height = 95 sq ft, and net takes off the two
            // windows: 95 − 16 = 79 sq ft.
            Assert.Equal(9.5 * 10 * Foot * Foot, (double)south["AreaBrutto"], 6);
            Assert.Equal((9.5 * 10 - 2 * 2 * 4) * Foot * Foot, (double)south["AreaNetto"], 6);
        }

        [Fact]
        public void Room_data_by_ceiling_height_measures_the_walls_to_the_room_height_not_the_lower_wall_top()
        {
            var model = new Model();

            // Each call opens the dialog anew on the same model: subItem 0 measures to the 10 ft
            // wall top, subItem 1 to the room's 12 ft unbounded height.
            var lessWall = RoomWalls(model, 0);
            var ceiling = RoomWalls(model, 1);

            Assert.All(lessWall.Rows.Cast<DataRow>(), r => Assert.Equal(10 * Foot, (double)r["RoomUnboundedHeight"], 6));
            Assert.All(ceiling.Rows.Cast<DataRow>(), r => Assert.Equal(12 * Foot, (double)r["RoomUnboundedHeight"], 6));
        }

        [Fact]
        public void Room_data_on_walls_without_a_room_shows_nothing()
        {
            var model = new Model();
            var dialogs = new List<Form>();

            // With only a wall selected there is no room row; every form seen is collected to
            // check that no room data form opened.
            model.Run(new[] { model.South }, null, m => Click(m, "menuItemShowRoomsData", 0), f => { dialogs.Add(f); return false; });

            Assert.DoesNotContain(dialogs, f => f is FormShowRoomsData);
        }

        [Fact]
        public void Framing_location_marks_name_the_grids_crossing_nearest_each_beams_start()
        {
            var model = new Model();

            // Both beams start just off grid A, near grids 1 and 2 at (0, 0) and (0, 20), giving
            // A-1 and A-2.
            model.Run(model.Beams, "Mark", m => Click(m, "menuItemSetFramingLocationMarkStart"));

            Assert.Equal(new[] { "A-1", "A-2" }, model.Beams.Select(b => b.LookupParameter("Mark").AsString()));
        }

        [Fact]
        public void Sort_mark_numbers_the_selected_doors_marks_by_their_place()
        {
            var model = new Model();

            // The doors at x = 20 and 25 get 1 and 2, in the same order as the Doors list.
            model.Run(model.Doors, "Mark", m => Click(m, "menuItemSortMark"));

            Assert.Equal(new[] { "1", "2" }, model.Doors.Select(d => d.LookupParameter("Mark").AsString()));
        }

        [Fact]
        public void Orientation_writes_the_compass_direction_each_selected_door_faces_into_the_column()
        {
            var model = new Model();
            // The second door's facing is flipped in its own committed transaction before the
            // dialog opens, so the two doors face opposite ways.
            using (var t = new Transaction(model.Doc, "flip")) { t.Start(); model.Doors[1].flipFacing(); t.Commit(); }

            model.Run(model.Doors, "Mark", m => Click(m, "menuItemCalculateOrientation"));

            Assert.Equal(new[] { "N", "S" }, model.Doors.Select(d => d.LookupParameter("Mark").AsString()));
        }

        [Fact]
        public void Replace_type_gives_the_selected_doors_the_type_picked_keeping_their_marks()
        {
            var model = new Model();

            model.Run(model.Doors, "Mark", m => Click(m, "menuItemReplaceType"), f =>
            {
                // Only the type browser is answered here; returning true tells the closer this
                // callback has dealt with it by clicking OK.
                if (!(f is CategoryBrowserForm browser)) return false;
                var types = (ListBox)browser.Controls.Find("listBoxTypes", true)[0];
                // Items are matched on their displayed text, family then type.
                types.SelectedIndex = types.Items.Cast<object>().ToList().FindIndex(i => types.GetItemText(i) == "Door : D 1200");
                ((Button)browser.Controls.Find("buttonOk", true)[0]).PerformClick();
                return true;
            });

            // Both doors must be on D 1200 afterwards, with their marks unchanged.
            Assert.All(model.Doors, d => Assert.Equal(model.DoorWide.Id, d.GetTypeId()));
            Assert.Equal(new[] { "D20", "D25" }, model.Doors.Select(d => d.LookupParameter("Mark").AsString()));
        }
    }
}
