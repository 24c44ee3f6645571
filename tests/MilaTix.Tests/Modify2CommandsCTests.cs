/*
 * Shows the Modify dialog modeless over small hand-built documents and checks what its grid menu
 * commands write back into elements: elevations, shared coordinates, replaced door types, framing
 * grid marks and host marks. Walls builds two selected walls, and Dialog shows the form modeless
 * with a new command controller. SelectColumn then selects one column's cell in every row, and
 * Click follows a menu path by item names. Other tests register the ModifyModlessTriger updater on
 * the dialog, edit the document in ordinary transactions and check that the dialog's data table
 * follows. Both of those tests unregister the updater by its add-in id before finishing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls;
using MilaTix.Revit.Extentions.Forms;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>
    /// Part 020, the Modify dialog's grid commands of Modify2CommonCommandsCntroller.CoordinatesAndElevations.cs/.ReplaceElements.cs (elevations, coordinates,
    /// replacing doors and windows) run through the modeless dialog that hosts them, and the updater
    /// (ModifyModlessTriger) that feeds the model's changes into that dialog.
    /// </summary>
    [Collection("020 settings folder")]
    public class Modify2CommandsCTests
    {
        /// <summary>Two walls (their boxes: z 3 to 4 and 7 to 8) with a length, a text and a mark parameter, both selected.</summary>
        private static UIApplication Walls()
        {
            var doc = new Document();
            var walls = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls);
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                // Wall i runs along y = 5i at height 3 + 4i: W1 along y 0 at z 3, W2 along y 5 at
                // z 7, each 10 ft long.
                for (int i = 0; i < 2; i++)
                    AddWall(doc, walls, new XYZ(0, 5 * i, 3 + 4 * i), new XYZ(10, 5 * i, 3 + 4 * i), "W" + (i + 1));
                t.Commit();
            }
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(doc) };
            // Both walls are selected, so the dialog opened afterwards lists them.
            uiApp.ActiveUIDocument.Selection.SetElementIds(doc.Elements.OfType<Wall>().Select(w => w.Id).ToList());
            return uiApp;
        }

        private static Wall AddWall(Document doc, Category walls, XYZ start, XYZ end, string mark)
        {
            var wall = doc.AddElement(new Wall { Category = walls, Location = new LocationCurve(Line.CreateBound(start, end)) });
            // Top is given a length data type and Coordinates a text one; the elevation test
            // writes a number into the first and the coordinates test a string into the second.
            wall.AddParameter("Top", StorageType.Double, 0.0).Definition.DataType = SpecTypeId.Length;
            wall.AddParameter("Coordinates", StorageType.String, "").Definition.DataType = SpecTypeId.String.Text;
            wall.AddParameter("Mark", StorageType.String, mark);
            return wall;
        }

        /// <summary>The Modify dialog shown modeless for the selection, with the grid commands as its controller.</summary>
        private static MODIFY2_TEST Dialog(UIApplication uiApp, out Modify2CommonCommandsCntroller commands)
        {
            _ = TestSettingsFolder.Root;
            // The controller is handed back so tests can call its Set…Visible checks directly.
            commands = new Modify2CommonCommandsCntroller();
            var form = new MODIFY2_TEST { FormController = commands };
            // ShowDialogModless must report success before the form is shown; Application.DoEvents
            // then lets pending window messages run before the test reads the grid.
            Assert.True(form.ShowDialogModless(uiApp));
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static void SelectColumn(MODIFY2_TEST form, string column)
        {
            // Cleared first, so only this column's cells are selected when a command reads the
            // selection.
            form.elementBrowser.bidBrowser.DataGridView.ClearSelection();
            foreach (DataGridViewRow row in form.elementBrowser.bidBrowser.DataGridView.Rows)
                row.Cells[column].Selected = true;
        }

        /// <summary>Clicks the grid menu's item (of a submenu: its parent's name first).</summary>
        private static void Click(MODIFY2_TEST form, params string[] names)
        {
            // A name indexer on an item collection returns null for an unknown name, so a misspelt
            // path fails at the next step rather than clicking something else.
            ToolStripItem item = form.elementBrowser.bidBrowser.GridContextMenu.Items[names[0]];
            foreach (var name in names.Skip(1))
                item = ((ToolStripMenuItem)item).DropDownItems[name];
            item.PerformClick();
        }

        private static string Mark(Element e) => e.LookupParameter("Mark").AsString();

        /// <summary>
        /// Searches the dialog's data table, not the grid. It gives null when no row has the mark
        /// and throws if two rows do.
        /// </summary>
        private static DataRow Row(MODIFY2_TEST form, string mark) =>
            form.elementBrowser._dataTable.Rows.Cast<DataRow>().SingleOrDefault(r => r["Mark"] as string == mark);

        [Fact]
        public void Project_top_elevations_are_written_into_the_selected_column_of_both_walls()
        {
            var uiApp = Walls();
            using (var form = Dialog(uiApp, out _))
            {
                SelectColumn(form, "Top");
                // The form is disposed right after the click, so the values checked below are what
                // the command wrote into the walls during it.
                Click(form, "menuItemCalculateElevations", "menuItemCalculateElevationsProjectTop");
            }

            // Walls are ordered by mark, so the expected pair lines up as W1, W2.
            var tops = uiApp.ActiveUIDocument.Document.Elements.OfType<Wall>().OrderBy(w => Mark(w)).Select(w => w.LookupParameter("Top").AsDouble());
            Assert.Equal(new[] { 13.0, 17.0 }, tops);
        }

        [Fact]
        public void Shared_start_point_coordinates_menu_writes_each_walls_start_in_metres_as_text()
        {
            var uiApp = Walls();
            var doc = uiApp.ActiveUIDocument.Document;
            // the internal origin lies at east 100 ft, north 200 ft of the shared system
            doc.AddElement(new ProjectLocation { Name = "Survey", Transform = Transform.CreateTranslation(new XYZ(-100, -200, 0)) });
            using (var form = Dialog(uiApp, out _))
            {
                SelectColumn(form, "Coordinates");
                Click(form, "menuItemCalculateCoordinates", "menuItemSharedByStartPoint");

                // W2 starts at (0, 5, 7) ft; with the 100 ft east and 200 ft north offset that is
                // (100, 205, 7) ft, i.e. 30.480, 62.484 and 2.134 m.
                Assert.Equal("X=30.480; Y=62.484; Z=2.134", Row(form, "W2")["Coordinates"]);
            }

            var texts = doc.Elements.OfType<Wall>().OrderBy(w => Mark(w)).Select(w => w.LookupParameter("Coordinates").AsString());
            // W1 starts at (0, 0, 3) ft: 100 ft is 30.480 m, 200 ft is 60.960 m and 3 ft is 0.914
            // m, each with three decimals and joined by "; ".
            Assert.Equal(new[] { "X=30.480; Y=60.960; Z=0.914", "X=30.480; Y=62.484; Z=2.134" }, texts);
        }

        [Fact]
        public void Replace_door_gives_the_selected_doors_the_type_picked_in_the_type_browser()
        {
            var doc = new Document();
            var doors = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors);
            FamilySymbol single, wide;
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                single = doc.AddElement(new FamilySymbol { Category = doors, Name = "900", FamilyName = "Single" });
                wide = doc.AddElement(new FamilySymbol { Category = doors, Name = "1200", FamilyName = "Wide" });
                for (int i = 1; i <= 2; i++)
                {
                    // Each door starts on Single : 900, with marks D1 and D2.
                    var door = doc.AddElement(new FamilyInstance { Category = doors, Location = new LocationPoint(new XYZ(i, 0, 0)) });
                    door.ChangeTypeId(single.Id);
                    door.AddParameter("Mark", StorageType.String, "D" + i);
                }
                t.Commit();
            }
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(doc) };
            uiApp.ActiveUIDocument.Selection.SetElementIds(doc.Elements.OfType<FamilyInstance>().Select(d => d.Id).ToList());

            using (var form = Dialog(uiApp, out var commands))
            {
                SelectColumn(form, "Mark");
                // The command's own check must accept the elements the browser reports as selected
                // before the menu item is clicked.
                Assert.True(commands.SetReplaceDoorVisible(form.elementBrowser.GetSelectedElements(), uiApp));
                // The closer is started before the click, so the type browser that the click opens
                // can be answered: it picks Wide : 1200 and confirms with OK.
                using (DialogCloser.Start(f =>
                {
                    if (!(f is CategoryBrowserForm browser)) return false;
                    // Indexing Controls by name looks only at the form's direct children, so these
                    // two controls are found only if they sit on the form itself.
                    var list = (ListBox)browser.Controls["listBoxTypes"];
                    list.SelectedIndex = list.Items.Cast<object>().ToList().FindIndex(o => list.GetItemText(o) == "Wide : 1200");
                    ((Button)browser.Controls["buttonOk"]).PerformClick();
                    return true;
                }))
                {
                    Click(form, "menuItemReplaceDoor");
                }
            }

            Assert.All(doc.Elements.OfType<FamilyInstance>(), d => Assert.Equal(wide.Id, d.GetTypeId()));
        }

        [Fact]
        public void Framing_start_location_marks_name_the_grid_crossing_at_each_beams_start()
        {
            var doc = new Document();
            var framing = doc.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralFraming);
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                // Grids A and B lie at x 0 and 10, and grids 1 and 2 at y 0 and 5.
                foreach (var (name, from, to) in new[] { ("A", new XYZ(0, -5, 0), new XYZ(0, 10, 0)), ("B", new XYZ(10, -5, 0), new XYZ(10, 10, 0)),
                    ("1", new XYZ(-5, 0, 0), new XYZ(15, 0, 0)), ("2", new XYZ(-5, 5, 0), new XYZ(15, 5, 0)) })
                    Grid.Create(doc, Line.CreateBound(from, to)).Name = name;
                for (int i = 0; i < 2; i++)
                {
                    // Beam i runs along y = 5i from x 0.2 to 9.8, so it starts 0.2 ft east of the
                    // A/1 or A/2 crossing.
                    var beam = doc.AddElement(new FamilyInstance { Category = framing, Location = new LocationCurve(Line.CreateBound(new XYZ(0.2, 5 * i, 3), new XYZ(9.8, 5 * i, 3))) });
                    beam.AddParameter("Mark", StorageType.String, "B" + i);
                    // The empty Grid parameter is the column the command fills.
                    beam.AddParameter("Grid", StorageType.String, "");
                }
                t.Commit();
            }
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(doc) };
            uiApp.ActiveUIDocument.Selection.SetElementIds(doc.Elements.OfType<FamilyInstance>().Select(b => b.Id).ToList());

            using (var form = Dialog(uiApp, out _))
            {
                SelectColumn(form, "Grid");
                Click(form, "menuItemSetFramingLocationMark", "menuItemSetFramingLocationMarkStart");
            }

            // Ordered by mark, B0 then B1, so the expected values read A-1, A-2.
            Assert.Equal(new[] { "A-1", "A-2" }, doc.Elements.OfType<FamilyInstance>().OrderBy(Mark).Select(b => b.LookupParameter("Grid").AsString()));
        }

        [Fact]
        public void Copy_host_mark_writes_each_doors_wall_mark_into_the_selected_column()
        {
            var uiApp = Walls();
            var doc = uiApp.ActiveUIDocument.Document;
            var doors = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors);
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                var door = doc.AddElement(new FamilySymbol { Category = doors, Name = "900", FamilyName = "Single" });
                foreach (var wall in doc.Elements.OfType<Wall>().ToList())
                {
                    // The expected WM-W1 and WM-W2 show that the command reads this parameter,
                    // tied to ALL_MODEL_MARK, and not the plain Mark holding W1 and W2.
                    wall.AddParameter("Wall Mark", StorageType.String, "WM-" + Mark(wall), BuiltInParameter.ALL_MODEL_MARK);
                    // Each door is hosted by its wall, with no level given.
                    var d = doc.Create.NewFamilyInstance(XYZ.Zero, door, wall, null, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                    d.AddParameter("Mark", StorageType.String, "D-" + Mark(wall));
                    d.AddParameter("Wall", StorageType.String, "");
                }
                t.Commit();
            }
            // The selection moves to the doors, so the dialog lists them and not the walls.
            uiApp.ActiveUIDocument.Selection.SetElementIds(doc.Elements.OfType<FamilyInstance>().Select(d => d.Id).ToList());

            using (var form = Dialog(uiApp, out _))
            {
                SelectColumn(form, "Wall");
                Click(form, "menuItemCopyHostElementMark");
            }

            Assert.Equal(new[] { "WM-W1", "WM-W2" }, doc.Elements.OfType<FamilyInstance>().OrderBy(Mark).Select(d => d.LookupParameter("Wall").AsString()));
        }

        [Fact]
        public void Cell_edit_in_the_modeless_dialog_is_written_into_the_wall_in_a_transaction_of_its_own()
        {
            var uiApp = Walls();
            var doc = uiApp.ActiveUIDocument.Document;
            using (var form = Dialog(uiApp, out _))
            {
                // Setting the cell's Value, as an edit in the grid would, is all the test does to
                // change the wall.
                form.elementBrowser.bidBrowser.DataGridView.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Mark"].Value == "W1").Cells["Mark"].Value = "W1b";

                Assert.Equal(new[] { "W1b", "W2" }, doc.Elements.OfType<Wall>().Select(Mark).OrderBy(m => m));
                // False here shows that the edit's transaction had already closed when the setter
                // returned.
                Assert.False(doc.IsModifiable);
            }
        }

        [Fact]
        public void Updater_feeds_a_changed_an_added_and_a_deleted_wall_into_the_modeless_dialog()
        {
            var uiApp = Walls();
            var doc = uiApp.ActiveUIDocument.Document;
            var addIn = new AddInId(Guid.NewGuid());
            using (var form = Dialog(uiApp, out _))
            {
                // A local copy is needed because SetModifyForm takes the form by ref.
                var dialog = form;
                var updater = new ModifyModlessTriger(addIn) { _uiApp = uiApp, _document = doc };
                // Registered for the walls category only.
                updater.RegisterUpdater(updater, new List<Category> { doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls) });
                updater.SetModifyForm(ref dialog);
                try
                {
                    var walls = doc.Elements.OfType<Wall>().OrderBy(w => Mark(w)).ToList();
                    // All three changes commit in one transaction, and the assertions run right
                    // after it with no message pumping, so the dialog must already show them.
                    using (var t = new Transaction(doc, "edit"))
                    {
                        t.Start();
                        walls[0].LookupParameter("Mark").Set("W1b");
                        AddWall(doc, walls[0].Category, new XYZ(0, 10, 0), new XYZ(10, 10, 0), "W3");
                        doc.Delete(walls[1].Id);
                        t.Commit();
                    }

                    Assert.NotNull(Row(form, "W1b"));
                    Assert.NotNull(Row(form, "W3"));
                    Assert.Null(Row(form, "W2"));
                    // Two elements remain listed: the renamed W1b and the added W3.
                    Assert.Equal(2, form.elementBrowser._allElements.Count);
                }
                finally
                {
                    // Unregistering in finally keeps a failed assertion from leaving the updater
                    // registered for later tests.
                    ModifyModlessTriger.UnregisterUpdater(addIn);
                }
            }
        }

        [Fact]
        public void Updater_leaves_the_dialog_alone_while_its_browser_has_ExecuteUpdater_off_and_after_unregistering()
        {
            var uiApp = Walls();
            var doc = uiApp.ActiveUIDocument.Document;
            var addIn = new AddInId(Guid.NewGuid());
            using (var form = Dialog(uiApp, out _))
            {
                var dialog = form;
                var updater = new ModifyModlessTriger(addIn) { _uiApp = uiApp, _document = doc };
                updater.RegisterUpdater(updater, new List<Category> { doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls) });
                updater.SetModifyForm(ref dialog);
                var wall = doc.Elements.OfType<Wall>().First(w => Mark(w) == "W1");
                void Rename(string mark)
                {
                    using (var t = new Transaction(doc, "edit")) { t.Start(); wall.LookupParameter("Mark").Set(mark); t.Commit(); }
                }

                // With ExecuteUpdater off, the rename to "off" must not reach the dialog; after
                // unregistering, the rename to "gone" must not either, so the row still reads W1.
                form.elementBrowser.ExecuteUpdater = false;
                Rename("off");
                form.elementBrowser.ExecuteUpdater = true;
                ModifyModlessTriger.UnregisterUpdater(addIn);
                Rename("gone");

                Assert.NotNull(Row(form, "W1"));
                // The updater's id must be gone from the registry after unregistering.
                Assert.False(UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()));
            }
        }

        [Fact]
        public void Replace_window_is_offered_for_windows_or_for_skylights_but_not_for_a_mix_of_both()
        {
            var uiApp = Walls();
            var doc = uiApp.ActiveUIDocument.Document;
            var windows = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Windows);
            FamilyInstance inWall, inRoof;
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                // a roof modelled in place (a family instance of the roofs category)
                var roof = doc.AddElement(new FamilyInstance { Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Roofs) });
                var window = doc.AddElement(new FamilySymbol { Category = windows, Name = "600", FamilyName = "Window" });
                inWall = doc.Create.NewFamilyInstance(XYZ.Zero, window, doc.Elements.OfType<Wall>().First(), null, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                // The same window type is hosted once by the wall and once by the roof.
                inRoof = doc.Create.NewFamilyInstance(XYZ.Zero, window, roof, null, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                t.Commit();
            }
            using (var form = Dialog(uiApp, out var commands))
            {
                Assert.True(commands.SetReplaceWindowVisible(new List<Element> { inWall }, uiApp));
                Assert.True(commands.SetReplaceWindowVisible(new List<Element> { inRoof }, uiApp));
                // Each host alone is accepted, but a selection mixing both is refused.
                Assert.False(commands.SetReplaceWindowVisible(new List<Element> { inWall, inRoof }, uiApp));
            }
        }
    }
}
