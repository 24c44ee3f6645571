/*
 * Drives the bid data control's menu commands against small in-memory models. The main model has
 * three walls, two doors hosted in the first wall and two materials; other tests build zones with
 * spaces or a walled room. Each test docks a fresh UcBidData in a shown host form, loads the
 * chosen categories and columns into its grid, selects cells by their row's Mark, and calls a
 * click handler directly. Dialogs that a command opens are answered by a handler given to
 * DialogCloser.Start, which finds controls by name and clicks OK. The asserts read parameters back
 * from the elements, and several also check that no transaction is left open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.BIDGUI;
using MilaTix.Revit.Extentions.BIDGUI.UserControls;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, BIDGUI/UserControls/UcBidData.ParametersAndRoomData, .CoordinatesAndFramingMarks and .TypeChanges: the bid data grid's commands that change the model.</summary>
    [Collection("020 settings folder")]
    public class BidDataCommandsATests
    {
        /// <summary>
        /// Three walls (W3, W2 of type "Basic 200", W1 of "Basic 300", both types rated "EI60") and two doors hosted in
        /// W3, with the materials Concrete and Oak.
        /// </summary>
        private class Model
        {
            public Document Doc = new Document();
            public UIApplication UiApp;
            public List<Wall> Walls = new List<Wall>();
            public List<FamilyInstance> Doors = new List<FamilyInstance>();
            public List<WallType> WallTypes = new List<WallType>();
            public FamilySymbol Door900, Door1000;
            public Material Concrete, Oak;
            public Category WallsCategory, DoorsCategory;

            /// <summary>
            /// Walls stand on x = 0, 10 and 20, each 10 long in y. Their marks run W3, W2, W1, so
            /// Walls[0] is W3. The first two walls take Basic 200 and the third takes Basic 300.
            /// </summary>
            public Model()
            {
                WallsCategory = Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls);
                DoorsCategory = Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors);
                var materials = Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Materials);
                using (var t = new Transaction(Doc, "model"))
                {
                    t.Start();
                    Concrete = Doc.AddElement(new Material { Name = "Concrete", Category = materials });
                    Oak = Doc.AddElement(new Material { Name = "Oak", Category = materials });
                    foreach (var name in new[] { "Basic 200", "Basic 300" })
                    {
                        var wt = Doc.AddElement(new WallType { Name = name, FamilyName = "Basic Wall", Category = WallsCategory });
                        // Both wall types get the same Fire Rating, so naming types by this
                        // parameter alone gives duplicate names.
                        wt.AddParameter("Fire Rating", StorageType.String, "EI60");
                        WallTypes.Add(wt);
                    }
                    var level = Doc.AddElement(new Level { Name = "Level 1" });
                    // The level sits at elevation 1, which the level-top test subtracts from each
                    // wall's top.
                    level.Elevation = 1.0;
                    Door900 = Doc.AddElement(new FamilySymbol { Name = "900x2100", FamilyName = "Door", Category = DoorsCategory });
                    Door1000 = Doc.AddElement(new FamilySymbol { Name = "1000x2100", FamilyName = "Door", Category = DoorsCategory });
                    Doc.AddElement(new Family { Name = "Door", Category = DoorsCategory });
                    for (int i = 0; i < 3; i++)
                    {
                        // Each wall's box is 1 wide in x, 10 long in y and 3 + i high, so the tops
                        // are 3, 4 and 5. The area and elevation tests compute from these boxes.
                        var w = Doc.AddElement(new Wall { Category = WallsCategory, Location = new LocationCurve(Line.CreateBound(new XYZ(10 * i, 0, 0), new XYZ(10 * i, 10, 0))),
                            BoundingBox = new BoundingBoxXYZ { Min = new XYZ(10 * i, 0, 0), Max = new XYZ(10 * i + 1, 10, 3 + i) }, LevelId = level.Id });
                        w.ChangeTypeId(WallTypes[i < 2 ? 0 : 1].Id);
                        // Top and Face Area start at 0 with length and area data types, so the
                        // written results can be compared exactly. Coordinates starts as empty
                        // text.
                        w.AddParameter("Top", StorageType.Double, 0.0).Definition.DataType = SpecTypeId.Length;
                        w.AddParameter("Face Area", StorageType.Double, 0.0).Definition.DataType = SpecTypeId.Area;
                        w.AddParameter("Mark", StorageType.String, "W" + (3 - i), BuiltInParameter.ALL_MODEL_MARK);
                        Text(w, "Coordinates");
                        Walls.Add(w);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        // Both doors are hosted in Walls[0] (mark W3), at y = 2 and y = 6. Each
                        // has Finish pointing to Concrete by material id.
                        var d = Doc.Create.NewFamilyInstance(new XYZ(0, 2 + 4 * i, 0), Door900, Walls[0], null, StructuralType.NonStructural);
                        d.AddParameter("Mark", StorageType.String, "D" + i, BuiltInParameter.ALL_MODEL_MARK);
                        Text(d, "Host Mark");
                        Text(d, "Swing");
                        d.AddParameter("Finish", StorageType.ElementId, Concrete.Id).Definition.DataType = SpecTypeId.Reference.Material;
                        Doors.Add(d);
                    }
                    t.Commit();
                }
                // The UI application wraps the document as its active UI document; the control's
                // document holder is built from it.
                UiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(Doc) };
            }

            /// <summary>
            /// Adds an empty string parameter with the plain text data type.
            /// </summary>
            private static void Text(Element e, string name) => e.AddParameter(name, StorageType.String, "").Definition.DataType = SpecTypeId.String.Text;
        }

        /// <summary>A host form running the control on the categories' elements, as a modeless host does.</summary>
        private static UcBidData Control(Document doc, UIApplication uiApp, Form host, List<Category> categories, params string[] columns)
        {
            // Root is read before the control is built, and its value is discarded.
            _ = TestSettingsFolder.Root;
            var control = new UcBidData { Dock = DockStyle.Fill };
            host.Controls.Add(control);
            // Showing the host creates the control's window handle, and DoEvents lets pending
            // messages run before the holders and data are set.
            host.Show();
            Application.DoEvents();
            control.DocumentHolder = new DocumentContainer(uiApp, false, true);
            control.BidDataHolder = new BidDataHolder(control.DocumentHolder, categories) { FormDefaultParameters = columns.ToList() };
            // Both settings file names get a new Guid on each call, so no test reads a file that
            // another test wrote.
            control.InitializeContentControllers(false, false, true, "sp_" + Guid.NewGuid().ToString("N") + ".xml", "grouping_" + Guid.NewGuid().ToString("N") + ".xml");
            control.InitializeCommandsManager(null);
            // UpdateTree loads the holder's elements; the second DoEvents lets the grid settle
            // before the tests select cells.
            control.UpdateTree();
            Application.DoEvents();
            return control;
        }

        private static UcBidData Control(Model m, Form host) =>
            Control(m.Doc, m.UiApp, host, new List<Category> { m.WallsCategory, m.DoorsCategory }, "Mark", "Coordinates", "Host Mark", "Finish", "Top", "Swing", "Face Area");

        /// <summary>
        /// Returns the index of the one row whose cell in the column shows the value, treating an
        /// empty cell as "". Single throws if no row or several rows match.
        /// </summary>
        private static int RowOf(UcBidData c, string column, string value) =>
            c.dataGridView.Rows.Cast<DataGridViewRow>().Single(r => (r.Cells[column].Value ?? "").ToString() == value).Index;

        /// <summary>
        /// Clears the selection first, then selects the column's cell in each row found by Mark, so
        /// the command sees exactly those cells.
        /// </summary>
        private static void SelectCells(UcBidData c, string column, params string[] marks)
        {
            c.dataGridView.ClearSelection();
            foreach (var mark in marks) c.dataGridView.Rows[RowOf(c, "Mark", mark)].Cells[column].Selected = true;
        }

        /// <summary>
        /// One menu item serves as the sender for every handler, since the tests call the handlers
        /// directly instead of clicking.
        /// </summary>
        private static readonly ToolStripMenuItem Sender = new ToolStripMenuItem("command");

        [Fact]
        public void ChangeValue_OnAMaterialColumn_GivesTheSelectedRowsThePickedMaterial()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                SelectCells(c, "Finish", "D0", "D1");
                // The handler leaves the host alone and returns false for any form without
                // listBoxItems. On the value picker it selects the Oak entry and clicks OK.
                using (DialogCloser.Start(f =>
                {
                    if (f == host) return true;
                    var list = f.Controls.Find("listBoxItems", true).OfType<ListBox>().FirstOrDefault();
                    if (list == null) return false;
                    list.SelectedItem = list.Items.Cast<object>().Single(i => i.ToString().Contains("Oak"));
                    f.Controls.Find("buttonOK", true).OfType<Button>().Single().PerformClick();
                    return true;
                }))
                    c.menuItemChangeValue_Click(Sender, EventArgs.Empty);
                // Both doors now point to Oak, and IsModifiable being false shows the command's
                // transaction is closed.
                Assert.All(m.Doors, d => Assert.Equal(m.Oak.Id, d.LookupParameter("Finish").AsElementId()));
                Assert.False(m.Doc.IsModifiable);
            }
        }

        [Fact]
        public void RenameTypesByConfiguration_ComposesEachTypesName_AndNumbersTheRepeatedOnes()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                // All three walls are selected, so both wall types are renamed.
                SelectCells(c, "Mark", "W1", "W2", "W3");
                using (DialogCloser.Start(f =>
                {
                    if (f == host) return true;
                    var available = f.Controls.Find("listBoxAvailable", true).OfType<ListBox>().FirstOrDefault();
                    if (available == null) return false;
                    // Fire Rating is added as the only name part, and its row is given the prefix
                    // W-.
                    available.SelectedItem = "Fire Rating";
                    f.Controls.Find("buttonAdd", true).OfType<Button>().Single().PerformClick();
                    f.Controls.Find("dataGridViewSelected", true).OfType<DataGridView>().Single().Rows[0].Cells["Prefix"].Value = "W-";
                    f.Controls.Find("buttonOK", true).OfType<Button>().Single().PerformClick();
                    return true;
                }))
                    c.menuItemRenameTypeNameByConfiguration_Click(Sender, EventArgs.Empty);
                // Both types compose to W-EI60. The second gets " 1" appended to stay unique, and
                // the door family keeps its name.
                Assert.Equal(new[] { "W-EI60", "W-EI60 1" }, m.WallTypes.Select(t => t.Name).OrderBy(n => n));
                Assert.Equal("Door", m.Door900.FamilyName);
            }
        }

        [Fact]
        public void CalculateCoordinates_SharedStartPoint_WritesEachRowsStartInSharedCoordinates()
        {
            var m = new Model();
            using (var t = new Transaction(m.Doc, "survey"))
            {
                t.Start();
                // The site location is translated by (10, 20, 0) feet. The expected shared
                // coordinates are each start point less that offset, written in metres.
                m.Doc.AddElement(new ProjectLocation { Name = "Site", Transform = Transform.CreateTranslation(new XYZ(10, 20, 0)) });
                t.Commit();
            }
            using (var host = new Form())
            {
                var c = Control(m, host);
                SelectCells(c, "Coordinates", "W3", "W2");
                c.menuItemCalculateCoordinatesSharedByStartPoint_Click(Sender, EventArgs.Empty);
                // W3 starts at (0, 0, 0). Less (10, 20) that is (-10, -20) ft, written as X=-3.048
                // and Y=-6.096 with three decimals.
                Assert.Equal("X=-3.048; Y=-6.096; Z=0.000", m.Walls[0].LookupParameter("Coordinates").AsString());
                // W2 starts at (10, 0, 0), giving X=0.000 and Y=-6.096. W1 was not selected, so
                // its Coordinates stay empty.
                Assert.Equal("X=0.000; Y=-6.096; Z=0.000", m.Walls[1].LookupParameter("Coordinates").AsString());
                Assert.Equal("", m.Walls[2].LookupParameter("Coordinates").AsString());
            }
        }

        [Fact]
        public void CalculateElevationsLevelTop_FromOneRow_WritesTheTopAboveTheLevelOfEveryElementOfItsCategory()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                // Only W2's cell is selected, yet every wall of the category must be written. The
                // values are box top minus level elevation: 3 - 1, 4 - 1 and 5 - 1 for W3, W2 and
                // W1.
                SelectCells(c, "Top", "W2");
                c.menuItemCalculateElevationsLevelTop_Click(Sender, EventArgs.Empty);
                // tops at 3, 4 and 5, the level at 1
                Assert.Equal(new[] { 2.0, 3.0, 4.0 }, m.Walls.Select(w => w.LookupParameter("Top").AsDouble()));
            }
        }

        [Fact]
        public void CalculateValue_WithTheInstalledLibrarysCheckFamily_WritesTheNumericFormulaIntoTheSelectedWalls()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                // The formula dialog is opened with the library location from the browser screen
                // tests.
                c.LibraryLocation = ExtentionsBrowserScreensTests.Library;
                SelectCells(c, "Top", "W3", "W2");
                using (DialogCloser.Start(f =>
                {
                    // The host stays open, and any other form that is not the formula dialog is
                    // handled by returning false.
                    if (!(f is MilaTix.Revit.Extentions.CalculateValue.CalculateValueWithFormulas)) return f == host;
                    // Top is still 0, so Top + 1000 gives 1000 mm. Top is stored in feet, so the
                    // assert multiplies by 304.8 and rounds to six places to remove floating
                    // error. W1 was not selected and keeps 0.
                    Priv.Get<ComboBox>(f, "comboBoxParametersCalculateFormula").Text = "Top + 1000";
                    Priv.Get<Button>(f, "buttonCalculateFormula").PerformClick();
                    return f.DialogResult == DialogResult.OK;   // else closed, as the user would
                }))
                    c.menuItemCalculateValue_Click_WithFormulasPersistance(Sender, EventArgs.Empty);
                // 1000 mm on the two selected walls
                Assert.Equal(new[] { 1000.0, 1000.0, 0.0 }, m.Walls.Select(w => Math.Round(w.LookupParameter("Top").AsDouble() * 304.8, 6)));
            }
        }

        [Fact]
        public void CalculateAreas_WritesEachSelectedWallsFaceArea_AndEndsItsTransaction()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                SelectCells(c, "Face Area", "W3", "W2");
                c.menuItemCalculateAreas_Click(Sender, EventArgs.Empty);
                // 10 long, 3 and 4 high
                Assert.Equal(new[] { 30.0, 40.0, 0.0 }, m.Walls.Select(w => w.LookupParameter("Face Area").AsDouble()));
                // The face areas are 10 x 3 = 30 and 10 x 4 = 40 for W3 and W2. W1 keeps 0, and
                // the transaction is closed afterwards.
                Assert.False(m.Doc.IsModifiable);
            }
        }

        [Fact]
        public void CopyHostElementMark_WritesTheHostWallsMarkIntoTheDoors()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                SelectCells(c, "Host Mark", "D0", "D1");
                // Both doors are hosted in Walls[0], whose Mark is W3, so both receive W3.
                c.menuItemCopyHostElementMark_Click(Sender, EventArgs.Empty);
                Assert.All(m.Doors, d => Assert.Equal("W3", d.LookupParameter("Host Mark").AsString()));
            }
        }

        [Fact]
        public void SetSwingDirection_WritesRightForADoorAsItsTypeIsAndLeftForAMirroredOne()
        {
            var m = new Model();
            // Flipping the hand of D1 makes it the mirrored door; D0 stays as its type is.
            m.Doors[1].flipHand();
            using (var host = new Form())
            {
                var c = Control(m, host);
                SelectCells(c, "Swing", "D0", "D1");
                using (DialogCloser.Start(f =>
                {
                    if (f == host) return true;
                    var ok = f.Controls.Find("buttonOK", true).OfType<Button>().FirstOrDefault();
                    // Only the swing dialog has a TextBoxMarkLeft box, so any form without it, or
                    // without an OK button, returns false.
                    if (ok == null || f.Controls.Find("TextBoxMarkLeft", true).Length == 0) return false;
                    ok.PerformClick();
                    return true;
                }))
                    c.menuItemSetSwingDirection_Click(Sender, EventArgs.Empty);
                // The default marks are written: R for the unmirrored door and L for the mirrored
                // one.
                Assert.Equal(new[] { "R", "L" }, m.Doors.Select(d => d.LookupParameter("Swing").AsString()));
            }
        }

        [Fact]
        public void CreateSchedule_WithoutASavedConfiguration_WarnsAndMakesNoSchedule()
        {
            var m = new Model();
            using (var host = new Form())
            {
                // Named arguments pick the general overload, listing only walls with a single Mark
                // column.
                var c = Control(doc: m.Doc, uiApp: m.UiApp, host: host, categories: new List<Category> { m.WallsCategory }, columns: new[] { "Mark" });
                SelectCells(c, "Mark", "W1", "W2");
                // This handler returns false for every form but the host, and d.Seen collects the
                // dialog texts that appear.
                using (var d = DialogCloser.Start(f => f == host))
                {
                    c.menuItemCreateSchedule_Click(Sender, EventArgs.Empty);
                    // Exactly one dialog whose text starts with the component display name and "
                    // |" appears.
                    Assert.Single(d.Seen, s => s.StartsWith(MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() + " |"));
                }
                // The updater is on again after the command, and no schedule view was created.
                Assert.True(c.ExecuteUpdater);
                Assert.Empty(m.Doc.Elements.OfType<ViewSchedule>());
            }
        }

        [Fact]
        public void ReplaceType_GivesTheSelectedDoorsThePickedType_KeepingTheirValues()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                SelectCells(c, "Mark", "D0", "D1");
                using (DialogCloser.Start(f =>
                {
                    if (f == host) return true;
                    var list = f.Controls.Find("listBoxTypes", true).OfType<ListBox>().FirstOrDefault();
                    if (list == null) return false;
                    // The type list shows family : symbol as display text, so the match goes
                    // through GetItemText.
                    list.SelectedItem = list.Items.Cast<object>().Single(i => list.GetItemText(i) == "Door : 1000x2100");
                    f.Controls.Find("buttonOk", true).OfType<Button>().Single().PerformClick();
                    return true;
                }))
                    c.menuItemReplaceType_Click(Sender, EventArgs.Empty);
                Assert.All(m.Doors, d => Assert.Equal(m.Door1000.Id, d.GetTypeId()));
                // The Marks survive the type swap.
                Assert.Equal(new[] { "D0", "D1" }, m.Doors.Select(d => d.LookupParameter("Mark").AsString()));
            }
        }

        [Fact]
        public void SetZone_MovesTheSpacesIntoThePickedZone_AndDeletesTheZoneLeftEmpty()
        {
            // This test builds its own document: S1 in Zone A and S2 in Zone B, each marked so
            // that SelectCells can find it.
            var doc = new Document();
            var spaces = doc.Settings.Categories.get_Item(BuiltInCategory.OST_MEPSpaces);
            Zone a, b;
            Space s1, s2;
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                a = doc.AddElement(new Zone { Name = "Zone A" });
                b = doc.AddElement(new Zone { Name = "Zone B" });
                s1 = doc.AddElement(new Space { Category = spaces, Name = "S1", ZoneId = a.Id });
                s2 = doc.AddElement(new Space { Category = spaces, Name = "S2", ZoneId = b.Id });
                s1.AddParameter("Mark", StorageType.String, "S1");
                s2.AddParameter("Mark", StorageType.String, "S2");
                t.Commit();
            }
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(doc) };
            using (var host = new Form())
            {
                var c = Control(doc, uiApp, host, new List<Category> { spaces }, "Mark");
                SelectCells(c, "Mark", "S1", "S2");
                using (DialogCloser.Start(f =>
                {
                    if (f == host) return true;
                    var list = f.Controls.Find("listView", true).OfType<ListView>().FirstOrDefault();
                    if (list == null) return false;
                    // Selecting Zone B in the list view and confirming moves both spaces there.
                    list.Items.Cast<ListViewItem>().Single(i => i.Text == "Zone B").Selected = true;
                    f.Controls.Find("buttonOk", true).OfType<Button>().Single().PerformClick();
                    return true;
                }))
                    c.menuItemSetZone_Click(Sender, EventArgs.Empty);
                Assert.Equal(b.Id, s1.ZoneId);
                Assert.Equal(b.Id, s2.ZoneId);
                // Zone A is left empty by the move and is deleted, while Zone B now counts two
                // spaces.
                Assert.Null(doc.GetElement(a.Id));
                Assert.Equal(2, b.Spaces.Size);
            }
        }

        [Fact]
        public void ReplaceElementWithMapping_OfWalls_SaysTheyCantChangeType_AndChangesNothing()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                SelectCells(c, "Mark", "W1", "W2");
                using (var d = DialogCloser.Start(f => f == host))
                {
                    c.menuItemReplaceElementWithMapping_Click(Sender, EventArgs.Empty);
                    // one notice (none of them can), not the question offered when only some can't
                    Assert.Single(d.Seen, s => s.StartsWith(MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() + " |"));
                }
                // The types are unchanged: W3 and W2 on Basic 200 and W1 on Basic 300. No
                // transaction is left open.
                Assert.Equal(new[] { m.WallTypes[0].Id, m.WallTypes[0].Id, m.WallTypes[1].Id }, m.Walls.Select(w => w.GetTypeId()));
                Assert.False(m.Doc.IsModifiable);
            }
        }
            [Fact]
        public void ShowRoomsDataLessWall_ListsEachWallSegment_LessTheOpeningsOfItsInserts()
        {
            // Builds a 20 x 10 room bounded by four walls taken from the corners in order; each
            // wall's box reaches z = 12.
            var doc = new Document();
            var roomsCategory = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Rooms);
            var wallsCategory = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls);
            var corners = new[] { new XYZ(0, 0, 0), new XYZ(20, 0, 0), new XYZ(20, 10, 0), new XYZ(0, 10, 0) };
            Room room;
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                var segments = new List<BoundarySegment>();
                var walls = new List<Wall>();
                for (int i = 0; i < 4; i++)
                {
                    // The modulo closes the loop, so the last segment runs from (0, 10, 0) back to
                    // (0, 0, 0).
                    var line = Line.CreateBound(corners[i], corners[(i + 1) % 4]);
                    var w = doc.AddElement(new Wall { Category = wallsCategory, Location = new LocationCurve(line),
                        BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0, 0, 0), Max = new XYZ(20, 10, 12) } });
                    walls.Add(w);
                    // Each boundary segment carries its wall's id, which links the room's per-wall
                    // rows to walls.
                    segments.Add(new BoundarySegment(line, w.Id));
                }
                room = doc.AddElement(new Room { Category = roomsCategory, Name = "Office" });
                room.AddParameter("Mark", StorageType.String, "R1");
                room.AddBoundaryLoop(segments);
                var doorType = doc.AddElement(new FamilySymbol { Name = "900x2100", FamilyName = "Door", Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors) });
                // The door sits in walls[0], the south side from (0, 0) to (20, 0), and is 3 wide
                // and 7 high.
                var door = doc.Create.NewFamilyInstance(new XYZ(5, 0, 0), doorType, walls[0], null, StructuralType.NonStructural);
                door.AddParameter("Width", StorageType.Double, 3.0);
                door.AddParameter("Height", StorageType.Double, 7.0);
                t.Commit();
            }
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(doc) };
            using (var host = new Form())
            {
                var c = Control(doc, uiApp, host, new List<Category> { roomsCategory }, "Mark");
                SelectCells(c, "Mark", "R1");
                // Expected rows: south 20 x 10 - 3 x 7 = 179 ft2, the sides 10 x 10 = 100, north
                // 200. Each is multiplied by 0.09290304 to give m2 and rounded to six places.
                var areas = new List<double>();
                using (DialogCloser.Start(f =>
                {
                    if (f == host) return true;
                    var grid = f.Controls.Find("dataGrid", true).OfType<DataGridView>().FirstOrDefault();
                    if (grid == null) return false;
                    // Reads AreaNetto from each row of the data table behind the dialog's grid,
                    // then closes the dialog.
                    areas.AddRange(((System.Data.DataTable)grid.DataSource).Rows.Cast<System.Data.DataRow>().Select(r => (double)r["AreaNetto"]));
                    f.Close();
                    return true;
                }))
                    c.menuItemShowRoomDataLessWall_Click(Sender, EventArgs.Empty);
                // 20 x 10 ft (the room's height, lower than the walls') less the 3 x 7 ft door; the sides 10 x 10 ft; in m2
                Assert.Equal(new[] { 179.0, 100.0, 200.0, 100.0 }.Select(a => Math.Round(a * 0.09290304, 6)), areas.Select(a => Math.Round(a, 6)));
            }
        }
    }
}
