using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.BimTreeCore;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.BIDGUI;
using MilaTix.Revit.Extentions.BIDGUI.CommandManager;
using MilaTix.Revit.Extentions.BIDGUI.UserControls;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, BIDGUI/: the bid data control, its command framework and its view control.</summary>
    [Collection("020 settings folder")]
    public class BidDataTests
    {
        /// <summary>Three walls (two types of one family) and two doors, each with a Mark and Comments.</summary>
        private class Model
        {
            public Document Doc = new Document();
            public UIApplication UiApp;
            public List<Wall> Walls = new List<Wall>();
            public List<FamilyInstance> Doors = new List<FamilyInstance>();
            public Category WallsCategory, DoorsCategory;

            public Model()
            {
                WallsCategory = Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls);
                DoorsCategory = Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors);
                using (var t = new Transaction(Doc, "model"))
                {
                    t.Start();
                    var w200 = Doc.AddElement(new WallType { Name = "Basic 200", FamilyName = "Basic Wall", Category = WallsCategory });
                    var w300 = Doc.AddElement(new WallType { Name = "Basic 300", FamilyName = "Basic Wall", Category = WallsCategory });
                    var door = Doc.AddElement(new FamilySymbol { Name = "900x2100", FamilyName = "Door", Category = DoorsCategory });
                    for (int i = 0; i < 3; i++)
                    {
                        var w = Doc.AddElement(new Wall { Category = WallsCategory, Location = new LocationCurve(Line.CreateBound(new XYZ(10 * i, 0, 0), new XYZ(10 * i, 10, 0))) });
                        w.ChangeTypeId(i < 2 ? w200.Id : w300.Id);
                        w.AddParameter("Mark", StorageType.String, "W" + (3 - i));
                        w.AddParameter("Comments", StorageType.String, "");
                        Walls.Add(w);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        var d = Doc.AddElement(new FamilyInstance { Category = DoorsCategory, Location = new LocationPoint(new XYZ(i, 5, 0)) });
                        d.ChangeTypeId(door.Id);
                        d.AddParameter("Mark", StorageType.String, "D" + i);
                        d.AddParameter("Comments", StorageType.String, "");
                        Doors.Add(d);
                    }
                    t.Commit();
                }
                UiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(Doc) };
            }
        }

        /// <summary>A host form running the control on the model's walls and doors, as a modeless host does.</summary>
        private static UcBidData Control(Model m, Form host)
        {
            _ = TestSettingsFolder.Root;
            var control = new UcBidData { Dock = DockStyle.Fill };
            host.Controls.Add(control);
            host.Show();
            Application.DoEvents();
            control.DocumentHolder = new DocumentContainer(m.UiApp, false, true);
            control.BidDataHolder = new BidDataHolder(control.DocumentHolder, new List<Category> { m.WallsCategory, m.DoorsCategory })
            {
                FormDefaultParameters = new List<string> { "Mark", "Comments" }
            };
            control.InitializeContentControllers(false, false, true, "sp_" + Guid.NewGuid().ToString("N") + ".xml", "grouping_" + Guid.NewGuid().ToString("N") + ".xml");
            control.InitializeCommandsManager(null);
            control.UpdateTree();
            Application.DoEvents();
            return control;
        }

        private static List<string> Column(UcBidData c, string name) =>
            c.dataGridView.Rows.Cast<DataGridViewRow>().Select(r => (r.Cells[name].Value ?? "").ToString()).ToList();

        private static void SelectCells(UcBidData c, string column, params int[] rows)
        {
            c.dataGridView.ClearSelection();
            foreach (var r in rows) c.dataGridView.Rows[r].Cells[column].Selected = true;
        }

        private static int RowOf(UcBidData c, string mark) => Column(c, "Mark").IndexOf(mark);

        [Fact]
        public void BidData_SetUpOnADocument_GroupsTheElementsInTheTree_AndShowsTheirParametersInTheGrid()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                var root = c.treeView.Nodes.Cast<TreeNode>().Single();
                Assert.Equal(new[] { "Doors", "Walls" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
                var walls = root.Nodes.Cast<TreeNode>().Single(n => n.Text == "Walls");
                var family = walls.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Basic Wall", family.Text);
                Assert.Equal(new[] { "Basic 200", "Basic 300" }, family.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
                Assert.Equal(new[] { "D0", "D1", "W1", "W2", "W3" }, Column(c, "Mark").OrderBy(x => x));
                Assert.True(c.dataGridView.Columns["Comments"].Visible);
                Assert.False(c.dataGridView.Columns[BidDataHolder.ElementColumn].Visible);
                Assert.True(c.IsModeless);

                c.treeView.SelectedNode = family.Nodes.Cast<TreeNode>().Single(n => n.Text == "Basic 200");
                Application.DoEvents();
                Assert.Equal(new[] { "W2", "W3" }, Column(c, "Mark").OrderBy(x => x));
            }
        }
        [Fact]
        public void Command_BoundToMenuItemAndButton_RunsOnClick_AndPushesEnabledAndVisible()
        {
            var manager = new CommandManager();
            manager.AddExecutor("System.Windows.Forms.ToolStripMenuItem", new ToolStripMenuItemCommandExecutor());
            manager.AddExecutor("System.Windows.Forms.Button", new ButtonCommandExecutor());
            int runs = 0;
            manager.Commands.Add(new Command("cmd", (s, e) => runs++));
            var child = new ToolStripMenuItem("child");
            var item = new ToolStripMenuItem("item") { Tag = "cmd" };
            item.DropDownItems.Add(child);
            var button = new Button { Tag = "cmd" };
            manager.Commands["cmd"].UIInstances.Add(new object[] { item, button });

            item.PerformClick();
            button.PerformClick();
            Assert.Equal(2, runs);

            manager.Commands["cmd"].Enabled = false;
            manager.Commands["cmd"].Visible = false;
            Assert.False(item.Enabled);
            Assert.False(child.Enabled);
            Assert.False(button.Enabled);
            Assert.False(item.Available);
            Assert.False(button.Visible);
        }

        [Fact]
        public void CommandManager_KeepsTheFirstExecutorOfAType_AndRefusesATagTwice()
        {
            var manager = new CommandManager();
            var first = new ButtonCommandExecutor();
            manager.AddExecutor("System.Windows.Forms.Button", first);
            manager.AddExecutor("System.Windows.Forms.Button", new ButtonCommandExecutor());
            Assert.Same(first, manager.GetExecutor(new Button()));
            Assert.Null(manager.GetExecutor(new Label()));

            manager.Commands.Add(new Command("cmd", null));
            Assert.Throws<ArgumentException>(() => manager.Commands.Add(new Command("cmd", null)));
        }
    }
}
