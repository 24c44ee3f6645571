/*
 * Tests for the element-filtering form, which shows the model's elements as a checkbox tree and
 * saves and loads filter files. Model builds two levels, three walls (two on Level 1) and one door
 * on Level 1. Open groups the tree by category, then level. Node walks the tree by node text, and
 * Tick checks a node and then runs the tree's private after-check handler. The tests follow checks
 * as they spread up and down the tree, a saved filter loaded into a new form, grouping by level
 * alone, a broken filter file, and filters given to the constructor.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.ElementsFilter;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, ElementsFilter: the checkbox tree of the model's elements and its saved filters.</summary>
    [Collection("020 settings folder")]
    public class ExtentionsElementsFilterTests
    {
        private static UIApplication Model()
        {
            var doc = new Document();
            var l1 = doc.AddElement(new Level { Name = "Level 1" });
            var l2 = doc.AddElement(new Level { Name = "Level 2" });
            var walls = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls);
            var doors = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors);
            doc.AddElement(new Wall { Category = walls, LevelId = l1.Id });
            doc.AddElement(new Wall { Category = walls, LevelId = l1.Id });
            doc.AddElement(new Wall { Category = walls, LevelId = l2.Id });
            doc.AddElement(new FamilyInstance { Category = doors, LevelId = l1.Id });
            return new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(doc) };
        }

        private static FormElementFiltering Open(UIApplication uiApp)
        {
            var form = new FormElementFiltering(uiApp, new[] { GlobalConstants.Global_Category, GlobalConstants.Global_Level });
            form.Show(); Application.DoEvents();
            return form;
        }

        private static TreeNode Node(FormElementFiltering form, params string[] path)
        {
            // The walk starts at the root, and each text picks the single child with that text;
            // Single throws if there are none or several.
            var node = form.RootTreeNode;
            foreach (var p in path) node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == p);
            return node;
        }

        /// <summary>A tick by the user: the tree's own check handler runs.</summary>
        private static void Tick(FormElementFiltering form, bool check, params string[] path)
        {
            var node = Node(form, path);
            node.Checked = check;
            // The handler is called directly with TreeViewAction.ByMouse, so it behaves as for a
            // user's tick.
            Priv.Call(form, "treeViewFilter_AfterCheck", node.TreeView, new TreeViewEventArgs(node, TreeViewAction.ByMouse));
        }

        [Fact]
        public void ElementFiltering_TicksGroupsOfTheModel_AndAFilterSavedIsLoadedAgain()
        {
            var dir = ExtentionsRuleParametersTests.SettingsFolder();
            var uiApp = Model();
            var file = Path.Combine(dir, "walls on level 1.xml");
            using (var form = Open(uiApp))
            {
                // The children are sorted before comparing, so the order of the nodes in the tree
                // does not matter.
                Assert.Equal(new[] { "Level 1", "Level 2" }, Node(form, "Walls").Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
                // Checking Walls checks every level below it and selects all three walls.
                Tick(form, true, "Walls");
                Assert.True(Node(form, "Walls", "Level 2").Checked);
                Assert.Equal(3, form.SelectedElementsInfo.Count);
                Assert.Equal(new[] { "Walls" }, form.SelectedCategories.ToArray());
                // Unchecking Level 2 also unchecks its parent Walls, because not all of Walls'
                // children stay checked; the two walls on Level 1 remain selected.
                Tick(form, false, "Walls", "Level 2");
                Assert.False(Node(form, "Walls").Checked);
                Assert.Equal(2, form.SelectedElementsInfo.Count);
                form.SaveSettings(file);
                form.Close();   // closing keeps the filter as the default
            }
            // Closing the form wrote the default filter file into the settings folder.
            Assert.True(File.Exists(Path.Combine(dir, GlobalConstants.File_FilterFile)));
            using (var form = Open(uiApp))
            {
                // A new form starts with nothing selected until a filter is loaded.
                Assert.Empty(form.SelectedElementsInfo);
                Assert.True(form.LoadSettings(file, true), "load");
                // If the assert fails, its message is the filter file's content, to show what was
                // saved.
                Assert.True(Node(form, "Walls", "Level 1").Checked, File.ReadAllText(file));
                // The door on Level 1 stays unchecked, so the loaded filter kept its category as
                // well as its level.
                Assert.False(Node(form, "Doors", "Level 1").Checked);
                Assert.Equal(2, form.SelectedElementsInfo.Count);
                Assert.All(form.SelectedElementsInfo, e => Assert.Equal("Walls", e.Category));
            }
        }

        [Fact]
        public void ElementFiltering_GroupsByTheChosenLevels_AndReportsAnUnreadableFilterFile()
        {
            var dir = ExtentionsRuleParametersTests.SettingsFolder();
            var uiApp = Model();
            using (var form = Open(uiApp))
            {
                var control = Priv.Get<MilaTix.Revit.Extentions.ElementsFilter.Forms.ElementFilterControl>(form, "ElementFilterControl1");
                // Grouping by level alone puts the levels at the top of the tree; only top nodes
                // whose text starts with "Level" are compared.
                control.SetSelectedLevels(new[] { GlobalConstants.Global_Level });
                control.buttonOK.PerformClick();
                Assert.Equal(new[] { "Level 1", "Level 2" }, form.RootTreeNode.Nodes.Cast<TreeNode>().Select(n => n.Text).Where(t => t.StartsWith("Level")).OrderBy(t => t));
                Priv.Call(form, "checkAllButton_Click", form, System.EventArgs.Empty);
                // Check all selects the three walls and the door.
                Assert.Equal(4, form.SelectedElementsInfo.Count(e => e.Category == "Walls" || e.Category == "Doors"));

                var broken = Path.Combine(dir, "broken.xml");
                // The XML is cut off, so it cannot be read.
                File.WriteAllText(broken, "<ElementFilterFormSettings><FilterSettings>");
                using (var closer = DialogCloser.Start(f => f == form))
                {
                    // LoadSettings returns false and shows a message whose caption starts with the
                    // form's title.
                    Assert.False(form.LoadSettings(broken, true));
                    Assert.Contains(closer.Seen, s => s.StartsWith(form.Text));
                }
                // The failed load left the earlier selection unchanged.
                Assert.Equal(4, form.SelectedElementsInfo.Count(e => e.Category == "Walls" || e.Category == "Doors"));
                Priv.Call(form, "checknoneButton_Click", form, System.EventArgs.Empty);
                Assert.Empty(form.SelectedElementsInfo);
            }
        }
    
        [Fact]
        public void ElementFiltering_GivenFilters_ShowOnlyTheElementsTheyMatch()
        {
            ExtentionsRuleParametersTests.SettingsFolder();
            var uiApp = Model();
            // The only condition is Category equal to Walls, so the tree offers walls alone.
            var walls = new ElementFilterInfo(new[] { new ElementFilterCondition(GlobalConstants.Global_Category, "Walls") });
            using (var form = new FormElementFiltering(uiApp, new[] { GlobalConstants.Global_Level }, new[] { walls }))
            {
                form.Show(); Application.DoEvents();
                // Level 1 has two walls and the door; the filter leaves only the two walls.
                Tick(form, true, "Level 1");
                Assert.Equal(2, form.SelectedElementsInfo.Count);
                Assert.Equal(new[] { "Walls" }, form.SelectedDataFilters.SelectMany(f => f.Conditions).Where(c => c.Field == GlobalConstants.Global_Category).Select(c => c.Value).Distinct());
            }
        }

        [Fact]
        public void ChoosedCategories_AreSavedAndReadBack_AndAnUnreadableFileGivesNull()
        {
            var dir = ExtentionsRuleParametersTests.SettingsFolder();
            var cats = zaltezaChoosedCategories.DefaultValue;
            // The same id is added twice under different names, and one entry remains.
            cats.AddCategoryUnic(-2000011, "Walls");
            cats.AddCategoryUnic(-2000011, "Walls again");
            cats.Serialize();
            var read = zaltezaChoosedCategories.init();
            Assert.Equal("Category,Level", read.GetGroupingFieldsSortString());
            Assert.Single(read.Categories);
            File.WriteAllText(Path.Combine(dir, "bad.xml"), "<zaltezaChoosedCategories><Categories>");
            // For an unreadable file, init returns null instead of throwing.
            Assert.Null(zaltezaChoosedCategories.init("bad.xml"));
        }
    }
}
