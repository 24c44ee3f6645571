/*
 * Runs the bid data control's copy, date, classification and parameter creation commands against
 * one walled room with three chairs and a door. Each test shows a fresh UcBidData that lists
 * furniture and doors under Mark and Comments. It selects cells by mark and calls a click handler
 * directly, answering dialogs through a handler given to DialogCloser.Start. The asserts read the
 * chairs' and door's parameters back, and in places also the grid. Classification commands read
 * the installed test library, and one test writes its own library folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.BIDGUI;
using MilaTix.Revit.Extentions.BIDGUI.UserControls;
using MilaTix.Revit.Extentions.UniformatClasificationReader;
using MilaTix.Revit.Extentions.UniformatClasificationReader.BidBrowserController;
using MilaTix.Revit.Extentions.UniformatClasificationReader.Forms;
using MilaTix.Revit.UnitUtilities.HelperUtilities;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, BIDGUI/UserControls/UcBidData.SharedParameters, .Classification and .CopyFromRoomsAndSpaces: the bid data control's grid commands that write dates and copy values from rooms and hosts.</summary>
    [Collection("020 settings folder")]
    public class BidDataCommandsBTests
    {
        /// <summary>A 10 x 8 room (Department "Lab") walled by four walls (marked); two chairs in it, one outside; a door in the south wall.</summary>
        private class Model
        {
            /// <summary>
            /// The document is built with an Application, and the UI application below reuses that
            /// same Application.
            /// </summary>
            public Document Doc = new Document(new Autodesk.Revit.ApplicationServices.Application());
            public UIApplication UiApp;
            public Wall South;
            public Room Room;
            public List<FamilyInstance> Chairs = new List<FamilyInstance>();
            public FamilyInstance Door;
            public Category Furniture, Doors;

            public Model()
            {
                Furniture = Category.GetCategory(Doc, BuiltInCategory.OST_Furniture);
                Doors = Category.GetCategory(Doc, BuiltInCategory.OST_Doors);
                using (var t = new Transaction(Doc, "model"))
                {
                    t.Start();
                    var level = Doc.AddElement(new Level { Name = "L1" });
                    var wallType = Doc.AddElement(new WallType { Name = "Generic 0.5" });
                    wallType.Width = 0.5;
                    // Local helper: creates a wall from (x0, y0) to (x1, y1), 10 high, of the 0.5
                    // wide type on L1, and sets its Mark.
                    Wall W(double x0, double y0, double x1, double y1, string mark)
                    {
                        var w = Wall.Create(Doc, Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0)), wallType.Id, level.Id, 10, 0, false, false);
                        w.AddParameter("Mark", StorageType.String, mark);
                        return w;
                    }
                    // The walls run south, east, north, west, so walls[i] matches boundary segment
                    // i below.
                    var walls = new[] { South = W(0, 0, 10, 0, "WS"), W(10, 0, 10, 8, "WE"), W(10, 8, 0, 8, "WN"), W(0, 8, 0, 0, "WW") };
                    Room = Doc.AddElement(new Room { Name = "Room 1", Category = Category.GetCategory(Doc, BuiltInCategory.OST_Rooms), Location = new LocationPoint(new XYZ(5, 4, 0)), LevelId = level.Id });
                    // The boundary is inset by 0.25, half the wall width, so it follows the walls'
                    // inner faces and encloses 9.5 x 7.5.
                    var c = new[] { new XYZ(0.25, 0.25, 0), new XYZ(9.75, 0.25, 0), new XYZ(9.75, 7.75, 0), new XYZ(0.25, 7.75, 0) };
                    Room.AddBoundaryLoop(Enumerable.Range(0, 4).Select(i => new BoundarySegment(Line.CreateBound(c[i], c[(i + 1) % 4]), walls[i].Id)).ToList());
                    Room.AddParameter("Department", StorageType.String, "Lab");
                    var chair = Doc.AddElement(new FamilySymbol { Name = "Chair", FamilyName = "Chair", Category = Furniture });
                    // C1 at (2, 2) and C2 at (6, 5) fall inside the room; C3 at (20, 20) lies
                    // outside it.
                    foreach (var (x, y, i) in new[] { (2.0, 2.0, 1), (6.0, 5.0, 2), (20.0, 20.0, 3) })
                    {
                        var fi = Doc.Create.NewFamilyInstance(new XYZ(x, y, 0), chair, level, StructuralType.NonStructural);
                        fi.AddParameter("Mark", StorageType.String, "C" + i);
                        fi.AddParameter("Comments", StorageType.String, "");
                        Chairs.Add(fi);
                    }
                    var doorType = Doc.AddElement(new FamilySymbol { Name = "900x2100", FamilyName = "Door", Category = Doors });
                    // The door is hosted in the south wall, marked WS, at that wall's midpoint.
                    Door = Doc.Create.NewFamilyInstance(new XYZ(5, 0, 0), doorType, South, level, StructuralType.NonStructural);
                    Door.AddParameter("Mark", StorageType.String, "D1");
                    Door.AddParameter("Comments", StorageType.String, "");
                    t.Commit();
                }
                UiApp = new UIApplication(Doc.Application) { ActiveUIDocument = new UIDocument(Doc) };
            }
        }

        /// <summary>The control on the model's chairs and door, in a modeless host form.</summary>
        private static UcBidData Control(Model m, Form host)
        {
            _ = TestSettingsFolder.Root;
            var control = new UcBidData { Dock = DockStyle.Fill };
            host.Controls.Add(control);
            host.Show();
            Application.DoEvents();
            control.DocumentHolder = new DocumentContainer(m.UiApp, false, true);
            // Only furniture and doors are loaded, with Mark and Comments as the default columns.
            control.BidDataHolder = new BidDataHolder(control.DocumentHolder, new List<Category> { m.Furniture, m.Doors })
            {
                FormDefaultParameters = new List<string> { "Mark", "Comments" }
            };
            control.InitializeContentControllers(false, false, true, "sp_" + Guid.NewGuid().ToString("N") + ".xml", "grouping_" + Guid.NewGuid().ToString("N") + ".xml");
            control.InitializeCommandsManager(null);
            control.UpdateTree();
            Application.DoEvents();
            return control;
        }

        /// <summary>
        /// Returns a column's values in row order, with null cells as "", so the index of a mark in
        /// the Mark column is that row's index.
        /// </summary>
        private static List<string> Column(UcBidData c, string name) =>
            c.dataGridView.Rows.Cast<DataGridViewRow>().Select(r => (r.Cells[name].Value ?? "").ToString()).ToList();

        private static void SelectCells(UcBidData c, string column, params string[] marks)
        {
            c.dataGridView.ClearSelection();
            // IndexOf gives -1 for a missing mark, and Rows[-1] then throws.
            foreach (var mark in marks) c.dataGridView.Rows[Column(c, "Mark").IndexOf(mark)].Cells[column].Selected = true;
        }

        private static string Comments(Element e) => e.LookupParameter("Comments").AsString();

        /// <summary>Picks the item of that name in the list the value picker shows, and OK.</summary>
        private static Func<Form, bool> Pick(Form host, string item) => f =>
        {
            if (f == host) return true;
            var list = f.Controls.Find("listBoxItems", true).OfType<ListBox>().FirstOrDefault();
            if (list == null) return false;
            // Matches the item's string form exactly; Single throws if the name is missing or
            // repeated.
            list.SelectedItem = list.Items.Cast<object>().Single(i => i.ToString() == item);
            f.Controls.Find("buttonOK", true).OfType<Button>().Single().PerformClick();
            return true;
        };

        [Fact]
        public void CopyValueFromRoom_WritesTheRoomsValueIntoTheSelectedElements()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                SelectCells(c, "Comments", "C1", "C2");
                using (DialogCloser.Start(Pick(host, "Department")))
                    c.menuItemCopyValueFromRoom_Click(new ToolStripMenuItem("Copy value from room"), EventArgs.Empty);
                // The selected chairs in the room take Lab; C3 was not selected and stays empty.
                Assert.Equal(new[] { "Lab", "Lab", "" }, m.Chairs.Select(Comments));
                // The grid row is refreshed as well as the element.
                Assert.Equal("Lab", Column(c, "Comments")[Column(c, "Mark").IndexOf("C2")]);
                Assert.False(m.Doc.IsModifiable);
            }
        }

        [Fact]
        public void CopyValueFromHost_WritesTheHostWallsMarkIntoTheDoor()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                SelectCells(c, "Comments", "D1");
                using (DialogCloser.Start(Pick(host, "Mark")))
                    c.menuItemCopyValueFromHost_Click(new ToolStripMenuItem("Copy value from host"), EventArgs.Empty);
                // The door's host is the south wall, so its Mark WS is copied; the chairs are
                // untouched.
                Assert.Equal("WS", Comments(m.Door));
                Assert.Equal(new[] { "", "", "" }, m.Chairs.Select(Comments));

                // the chairs have no host: nothing is copied, and the updater is switched back on
                SelectCells(c, "Comments", "C1", "C2");
                // This call runs with no dialog handler on chairs that have no host. Afterwards
                // ExecuteUpdater must be true again.
                c.menuItemCopyValueFromHost_Click(new ToolStripMenuItem("Copy value from host"), EventArgs.Empty);
                Assert.True(c.ExecuteUpdater);
            }
        }

        [Fact]
        public void WriteCurrentDate_WritesTodaysShortDateIntoTheSelectedCellsParameter()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                SelectCells(c, "Comments", "C1", "C3");
                c.menuItemWriteCurrentDate_Click(new ToolStripMenuItem("Write current date"), EventArgs.Empty);
                // The expected value uses the current culture's short date.
                var today = DateTime.Now.ToShortDateString();
                // C1 and C3 were selected, so the middle chair stays empty.
                Assert.Equal(new[] { today, "", today }, m.Chairs.Select(Comments));
                Assert.Equal(today, Column(c, "Comments")[Column(c, "Mark").IndexOf("C3")]);
            }
        }

        [Fact]
        public void UniformatClassificationFlat_WritesThePickedCodeIntoTheSelectedColumn()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                c.LibraryLocation = ExtentionsBrowserScreensTests.Library;
                SelectCells(c, "Comments", "D1");
                using (DialogCloser.Start(f =>
                {
                    if (!(f is UniformatClassificationForm)) return f == host;
                    // Selects the C1020 code cell in the browser grid inside the form, then clicks
                    // OK.
                    var grid = Priv.Get<Bidbrowser2Uniformat>(f, "bidBrowser").dataGridView;
                    grid.ClearSelection();
                    grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[GlobalParameters.Column_Code].Value.ToString() == "C1020").Cells[GlobalParameters.Column_Code].Selected = true;
                    Priv.Get<Button>(f, "buttonOK").PerformClick();
                    return true;
                }))
                    c.menuItemUniformatClassificationFlat_Click(new ToolStripMenuItem("Uniformat"), EventArgs.Empty);
                Assert.Equal("C1020", Comments(m.Door));
                Assert.Equal(new[] { "", "", "" }, m.Chairs.Select(Comments));
            }
        }

        [Fact]
        public void OmniClassClassification_FromTheInstalledLibrary_CreatesTheLevelAndCodeParameters_AndFillsTheSelectedChairs()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                c.LibraryLocation = ExtentionsBrowserScreensTests.Library;
                SelectCells(c, "Mark", "C1", "C2");
                string codeColumn = null;
                using (DialogCloser.Start(f =>
                {
                    // The picker's Column_Code gives the parameter and grid column that the code
                    // goes into, so it is captured for the asserts.
                    if (f is UniformatClassificationForm picker)
                    {
                        codeColumn = picker.Column_Code;
                        var grid = Priv.Get<Bidbrowser2Uniformat>(f, "bidBrowser").dataGridView;
                        grid.ClearSelection();
                        grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[codeColumn].Value.ToString() == "21-03 50 00").Cells[codeColumn].Selected = true;
                        Priv.Get<Button>(f, "buttonOK").PerformClick();
                        return true;
                    }
                    // After the pick, another form with an OK button appears; clicking it lets the
                    // values be written.
                    var ok = f.Controls.Cast<Control>().OfType<Button>().FirstOrDefault(b => b.Text == "OK");
                    if (f == host || ok == null) return f == host;
                    ok.PerformClick();
                    return true;
                }))
                    c.menuItemOmniClassClassification_Click(new ToolStripMenuItem("OmniClass"), EventArgs.Empty);
                // A missing or empty parameter counts as null here; C3 was not selected and has no
                // code.
                Assert.Equal(new[] { "21-03 50 00", "21-03 50 00", null }, m.Chairs.Select(e => e.LookupParameter(codeColumn)?.AsString() is string v && v != "" ? v : null));
                Assert.Equal("21-03 50 00", Column(c, codeColumn)[Column(c, "Mark").IndexOf("C1")]);
            }
        }

        [Fact]
        public void CreateSharedParameter_BindsTheNamedParameterToTheSelectedRowsCategory_AndShowsItsColumn()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                SelectCells(c, "Mark", "C1");
                using (DialogCloser.Start(f =>
                {
                    // Types the parameter name into the add form and confirms.
                    if (!(f is FormAddSharedParameter)) return f == host;
                    ((FormAddSharedParameter)f).textBoxName.Text = "Fire Rating";
                    ((FormAddSharedParameter)f).buttonOK.PerformClick();
                    return true;
                }))
                    c.menuItemCreateSharedParameters_Click(new ToolStripMenuItem("Create shared parameter"), EventArgs.Empty);
                // Every chair gets the shared parameter, even C2 and C3, which were not selected,
                // while the door gets none; a grid column is added for it.
                Assert.All(m.Chairs, e => Assert.True(e.LookupParameter("Fire Rating").IsShared));
                Assert.Null(m.Door.LookupParameter("Fire Rating"));
                Assert.True(c.dataGridView.Columns.Contains("Fire Rating"));
            }
        }

        [Fact]
        public void CcsSpaceFunctionClassification_CreatesTheRowsColumnsAsParameters_AndWritesTheRowIntoTheSelectedElements()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                c.LibraryLocation = ExtentionsBrowserScreensTests.Library;
                SelectCells(c, "Mark", "C1", "C2");
                string code = null;
                using (DialogCloser.Start(f =>
                {
                    if (f is FormCCSSpaceFunctionClassification)
                    {
                        var grid = Priv.Get<Bidbrowser2CCSS>(f, "bidBrowser").dataGridView;
                        grid.ClearSelection();
                        // The first row's code is taken, whatever it is, and kept for the asserts.
                        grid.Rows[0].Cells[GlobalParameters.column_CCSSpaceClassCode].Selected = true;
                        code = grid.Rows[0].Cells[GlobalParameters.column_CCSSpaceClassCode].Value.ToString();
                        Priv.Get<Button>(f, "buttonOK").PerformClick();
                        return true;
                    }
                    // The list of parameters created: OK writes the values.
                    var ok = f.Controls.Cast<Control>().OfType<Button>().FirstOrDefault(b => b.Text == "OK");
                    if (f == host || ok == null) return f == host;
                    ok.PerformClick();
                    return true;
                }))
                    c.menuItemCCSSpaceFunctionClassification_Click(new ToolStripMenuItem("CCS"), EventArgs.Empty);
                Assert.NotNull(code);
                // C1 and C2 receive the code; C3 was not selected and gets none.
                Assert.Equal(new[] { code, code, null }, m.Chairs.Select(e => e.LookupParameter(GlobalParameters.column_CCSSpaceClassCode)?.AsString() is string v && v != "" ? v : null));
                Assert.Equal(code, Column(c, GlobalParameters.column_CCSSpaceClassCode)[Column(c, "Mark").IndexOf("C1")]);
            }
        }

        [Fact]
        public void CreateSharedParametersForCcss_WithAModelessModifyForm_StoresTheRowsValuesInTheElement_CreatingTheParametersItLacks()
        {
            var m = new Model();
            using (var host = new Form())
            using (var modify = new Form { Name = "MODIFY2_TEST" })
            {
                var c = Control(m, host);
                modify.Show();
                // A one-row table with Comments and the CCS code column is paired with chair 0 and
                // passed straight to the method, with no grid selection involved.
                var table = new System.Data.DataTable();
                table.Columns.Add("Comments");
                table.Columns.Add(GlobalParameters.column_CCSSpaceClassCode);
                var row = table.Rows.Add("Seat", "B1");
                using (DialogCloser.Start(f =>
                {
                    // The list of parameters created: OK writes the values.
                    var ok = f.Controls.Cast<Control>().OfType<Button>().FirstOrDefault(b => b.Text == "OK");
                    if (f == host || f == modify || ok == null) return f == host || f == modify;
                    ok.PerformClick();
                    return true;
                }))
                    c.CreateSharedParametersForCCSS(new List<ElementDataRow> { new ElementDataRow(m.Chairs[0], row) });
                Assert.Equal("Seat", Comments(m.Chairs[0]));
                // The code parameter did not exist on the chair before, so reading B1 shows it was
                // created and filled.
                Assert.Equal("B1", m.Chairs[0].LookupParameter(GlobalParameters.column_CCSSpaceClassCode)?.AsString());
            }
        }

        [Fact]
        public void GeneralParameterCreation_WithALibrary_CreatesTheCategorysNormativeParametersOnTheSelectedElements()
        {
            var m = new Model();
            var library = TestSettingsFolder.NewFolder();
            // The library file is tab-separated: parameter names on the first line, a line
            // starting with # next, then the values.
            File.WriteAllLines(Path.Combine(library, "PV_M_Furniture.OST_Furniture.txt"), new[] { "Fire Class\tSupplier", "#Fire resistance class\tWho supplies it", "EI 60\tNorthwall" });
            using (var host = new Form())
            {
                var c = Control(m, host);
                c.LibraryLocation = library;
                SelectCells(c, "Mark", "C1", "C2");
                using (DialogCloser.Start(f => f == host))
                    c.menuItemShowGeneralParameterCreationForm_Click(new ToolStripMenuItem("Create parameters"), EventArgs.Empty);
                // C3 was not selected and lacks the parameter, so LookupParameter gives null; the
                // selected chairs get EI 60.
                Assert.Equal(new[] { "EI 60", "EI 60", null }, m.Chairs.Select(e => e.LookupParameter("Fire Class")?.AsString()));
                Assert.Equal("Northwall", m.Chairs[0].LookupParameter("Supplier").AsString());
            }
        }

        /// <summary>A single selected cell stands for its whole column: each row's element gets its room's value; one in no room keeps its own.</summary>
        [Fact]
        public void CopyValueFromRoom_OneSelectedCell_FillsTheColumnOfEveryRowInARoom()
        {
            var m = new Model();
            using (var t = new Transaction(m.Doc, "old value"))
            {
                t.Start();
                // C3 is given a value first, so keeping it can be told apart from clearing it.
                m.Chairs[2].LookupParameter("Comments").Set("kept");
                t.Commit();
            }
            using (var host = new Form())
            {
                var c = Control(m, host);
                // The Furniture node under the tree's first root is selected, so the grid shows
                // that node's rows before the one cell is chosen.
                c.treeView.SelectedNode = c.treeView.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Furniture");
                Application.DoEvents();
                SelectCells(c, "Comments", "C1");
                using (DialogCloser.Start(Pick(host, "Department")))
                    c.menuItemCopyValueFromRoom_Click(new ToolStripMenuItem("Copy value from room"), EventArgs.Empty);
                // C1 and C2 in the room get Lab even though only C1's cell was selected; C3,
                // outside the room, keeps its value.
                Assert.Equal(new[] { "Lab", "Lab", "kept" }, m.Chairs.Select(Comments));
            }
        }

        /// <summary>Parameters are created for one category at a time: a selection of chairs and a door is refused before anything opens.</summary>
        [Fact]
        public void GeneralParameterCreation_WithRowsOfTwoCategories_IsRefusedWithAMessage()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                SelectCells(c, "Mark", "C1", "D1");
                var texts = new MessageBoxTexts();
                // The host is kept open, and every other form is passed to the message box
                // recorder.
                using (DialogCloser.Start(f => f == host || texts.Handler(f)))
                    c.menuItemShowGeneralParameterCreationForm_Click(new ToolStripMenuItem("Create parameters"), EventArgs.Empty);
                // The only text seen is this message key, so no creation form was opened.
                Assert.Equal(new[] { "messagePleaseSelectOnlyOneCartegory" }, texts.Texts);
            }
        }
    }
}
