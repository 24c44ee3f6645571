/*
 * Drives the interference browser over a small wall model. Walls builds three marked walls inside
 * a transaction. Browser runs the interference check on W1, drops redundant results, builds the
 * tables and opens the Modify dialog with the interference commands and a configuration controller
 * in a folder of its own. The tests then read the tree and grid, click context menu items by name
 * and compare wall marks, hidden state or saved files. SaveAs answers the name prompt through
 * DialogCloser, so saving needs no user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable;
using MilaTix.Tests.Support;
using MilaTix.Utilities.AppDomainUtils;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>
    /// Part 020, Common/InterferenceCheck/WithTable: the interference browser (the Modify dialog showing a checked wall and
    /// the walls it clashes with) with its menu commands (Modify2CommonCommandsForInterference) and its saved
    /// configurations (Modify2MultiConfigurationControllerForInterference).
    /// </summary>
    [Collection("020 settings folder")]
    public class InterferenceTableItfTests
    {
        /// <summary>W1 along x, W2 crossing it, W3 far away.</summary>
        private static UIApplication Walls()
        {
            // Root is read only for the access itself, and its value is discarded.
            _ = TestSettingsFolder.Root;
            var doc = new Document();
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                // W2 runs along y at x = 5 and crosses W1 at (5,0,0). W3 lies at y = 50, far from
                // W1, so only W2 clashes with it.
                AddWall(doc, new XYZ(0, 0, 0), new XYZ(10, 0, 0), "W1");
                AddWall(doc, new XYZ(5, -5, 0), new XYZ(5, 5, 0), "W2");
                AddWall(doc, new XYZ(0, 50, 0), new XYZ(10, 50, 0), "W3");
                t.Commit();
            }
            return new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(doc) };
        }

        private static Wall AddWall(Document doc, XYZ start, XYZ end, string mark)
        {
            // The wall gets the walls category and a location line. Mark is added as a string
            // parameter, and Wall and Marks look walls up by it.
            var wall = doc.AddElement(new Wall { Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls), Location = new LocationCurve(Line.CreateBound(start, end)) });
            wall.AddParameter("Mark", StorageType.String, mark);
            return wall;
        }

        /// <summary>
        /// Single throws unless exactly one wall in the document has the mark, so marks must stay
        /// unique within a model.
        /// </summary>
        private static Wall Wall(UIApplication uiApp, string mark) =>
            uiApp.ActiveUIDocument.Document.Elements.OfType<Wall>().Single(w => w.LookupParameter("Mark").AsString() == mark);

        /// <summary>W1 checked, its clashes shown in the Modify dialog with the interference commands and configurations.</summary>
        private static MODIFY2_TEST Browser(UIApplication uiApp, string settingsFile)
        {
            // Only W1 is handed to the check. The check runs first; redundant results are then
            // dropped and the tables built from what it found, in that order.
            var check = new InterferenceCheckUtilities(uiApp) { SetSelectedFamilyInstance = new List<Element> { Wall(uiApp, "W1") } };
            check.InvokeInterferenceCheck();
            check.EliminateRedundantInterferenceElements(true);
            check.GenerateTables();
            var form = new MODIFY2_TEST
            {
                FormController = new Modify2CommonCommandsForInterference(),
                FormMultiConfigurationController = new Modify2MultiConfigurationControllerForInterference(Path.Combine(TestSettingsFolder.Root, "itf" + Guid.NewGuid().ToString("N"))),
            };
            // ShowDialog passes the clash dictionary, element relations and extra info together
            // with the settings file name. Show then displays the form, and DoEvents lets pending
            // window messages run before the test reads the tree and grid.
            form.ShowDialog(uiApp, check.GetElementIntersectionDictionary, new Dictionary<long, long>(), null, settingsFile, check.ElementRelations, check.AditionalInfo);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Lists the marks of a node's child nodes, taken from the element in each node's
        /// BidBrowserTreeViewTag. The list is sorted, so the order in the tree does not matter.
        /// </summary>
        private static List<string> Marks(TreeNode node) =>
            node.Nodes.Cast<TreeNode>().Select(n => ((Element)((BidBrowserTreeViewTag)n.Tag).Data).LookupParameter("Mark").AsString()).OrderBy(m => m).ToList();

        [Fact]
        public void RefreshAllInterference_FindsTheWallThatCrossesTheCheckedWallSinceTheCheck()
        {
            var uiApp = Walls();
            using (var form = Browser(uiApp, "sp_itfRefresh.xml"))
            {
                // The first root node holds the checked elements; here that is W1 alone, and W2 is
                // its only clash.
                var root = form.elementBrowser.bidBrowser.treeView.Nodes[0];
                Assert.Equal(new[] { "W1" }, root.Nodes.Cast<TreeNode>().Select(n => ((Element)((BidBrowserTreeViewTag)n.Tag).Data).LookupParameter("Mark").AsString()));
                Assert.Equal(new[] { "W2" }, Marks(root.Nodes[0]));

                var doc = uiApp.ActiveUIDocument.Document;
                using (var t = new Transaction(doc, "W4"))
                {
                    t.Start();
                    // W4 runs from y = -2 to 2 at x = 8, so it crosses W1 (y = 0, x from 0 to 10).
                    // It is added only after the check has run.
                    AddWall(doc, new XYZ(8, -2, 0), new XYZ(8, 2, 0), "W4");
                    t.Commit();
                }
                // Refreshing all interference recomputes the clashes, and the root node is then
                // fetched again rather than reused.
                form.elementBrowser.bidBrowser.treeView.ContextMenuStrip.Items["menuItemRefreshAllInterferenceInTree"].PerformClick();

                root = form.elementBrowser.bidBrowser.treeView.Nodes[0];
                Assert.Equal(new[] { "W2", "W4" }, Marks(root.Nodes[0]));
                // The grid now holds three rows, matching W1, W2 and W4.
                Assert.Equal(3, form.elementBrowser._dataTable.Rows.Count);
            }
        }

        [Fact]
        public void RefreshElementInterference_IsOfferedOnlyOnTheNodeOfACheckedElement()
        {
            using (var form = Browser(Walls(), "sp_itfRefresh.xml"))
            {
                var tree = form.elementBrowser.bidBrowser.treeView;
                var item = tree.ContextMenuStrip.Items["menuItemRefreshElementInterferenceInTree"];
                var checkedWall = tree.Nodes[0].Nodes[0];
                var offered = new List<bool>();
                // The root, the checked wall and a clash under it are tried in turn. The menu is
                // opened on each node so Enabled reflects that node, and it is read before the
                // menu closes.
                foreach (var node in new[] { tree.Nodes[0], checkedWall, checkedWall.Nodes[0] })
                {
                    tree.SelectedNode = node;
                    tree.ContextMenuStrip.Show(tree, 0, 0);
                    offered.Add(item.Enabled);
                    tree.ContextMenuStrip.Close();
                }
                // Only the node of the checked wall offers the refresh.
                Assert.Equal(new[] { false, true, false }, offered);
            }
        }

        [Fact]
        public void Isolate_hides_the_walls_of_the_rows_not_selected_in_the_active_view()
        {
            var uiApp = Walls();
            var doc = uiApp.ActiveUIDocument.Document;
            using (var t = new Transaction(doc, "view"))
            {
                t.Start();
                // An active plan view is set up because the isolate command hides elements in the
                // active view.
                doc.ActiveView = doc.AddElement(new ViewPlan { Name = "Floor" });
                t.Commit();
            }
            using (var form = Browser(uiApp, "sp_itfIsolate.xml"))
            {
                var grid = form.elementBrowser.bidBrowser.dataGridView;
                grid.ClearSelection();
                // Selects only the grid row whose element column holds W2.
                grid.Rows.Cast<DataGridViewRow>().Single(r => ((ElementInfoCS)r.Cells[ElementsToDataTable.ElementColumnName].Value).Element == Wall(uiApp, "W2")).Selected = true;
                form.elementBrowser.bidBrowser.treeView.ContextMenuStrip.Items["menuItemIsolateSelectedElementsInActiveView"].PerformClick();

                // W2, the selected row, stays visible, while W1 and W3 are hidden in the active
                // view.
                Assert.Equal(new[] { "W1", "W3" }, doc.Elements.OfType<Wall>().Where(w => w.IsHidden(doc.ActiveView)).Select(w => w.LookupParameter("Mark").AsString()).OrderBy(m => m));
            }
        }

        /// <summary>Saves the browser's settings under a name through the Save-as dialog (the browser stays open); keeps the messages shown.</summary>
        private static void SaveAs(Modify2MultiConfigurationControllerForInterference configurations, string name, MessageBoxTexts messages = null)
        {
            // The callback sees each form that opens. The browser itself is left alone, the name
            // prompt gets the name and is confirmed, and any other form goes to messages when one
            // is given.
            using (DialogCloser.Start(f =>
            {
                if (f is MODIFY2_TEST) return true;
                // Without messages, any other form makes the callback return false. With messages,
                // its Handler records the text and gives the result.
                if (!(f is FormGetValue value)) return messages != null && messages.Handler(f);
                value.tbValue.Text = name;
                value.buttonOK.PerformClick();
                return true;
            }))
            {
                configurations.SaveFileAs();
            }
        }

        [Fact]
        public void Configuration_SavedAsANewName_IsOpenedAgainWithItsColumnsAndSort()
        {
            var uiApp = Walls();
            // The settings file is seeded with a single Mark column, so the saved configuration
            // has known content.
            string settings = ApplicationData.GetFileName("sp_itfConfig.xml");
            ApplicationData.SerializeXml(new List<ParameterInfo> { new ParameterInfo { Name = "Mark" } }, settings);
            using (var form = Browser(uiApp, "sp_itfConfig.xml"))
            {
                var configurations = (Modify2MultiConfigurationControllerForInterference)form.FormMultiConfigurationController;
                // The seeded text is kept so the test can check later that loading the
                // configuration writes it back.
                string saved = File.ReadAllText(settings);
                // SortFilterController holds column names. Sorting by Mark here becomes part of
                // what is saved.
                configurations.SortFilterController = new SortFilterController { "Mark" };
                SaveAs(configurations, "Clashes A");
                Assert.True(File.Exists(Path.Combine(configurations.ConfigurationFolder, "Clashes A.xml")));

                // The settings file is overwritten and the sort cleared, so only loading Clashes A
                // can bring them back.
                File.WriteAllText(settings, "<other/>");
                configurations.SortFilterController = null;
                // SetSavedConfiguration refills the list of saved names before Clashes A is chosen
                // in the combo box, and choosing it loads that configuration.
                configurations.SetSavedConfiguration();
                configurations._comboBoxSavedConfiguration.SelectedValue = "Clashes A";

                Assert.Equal(saved, File.ReadAllText(settings));
                Assert.Equal(new[] { "Mark" }, configurations.SortFilterController);
                Assert.False(configurations.SortFilterController.FromSelection);
            }
        }

        [Fact]
        public void Configuration_SavedAsATakenName_IsRefusedWithAMessageAndKeepsTheSavedOne()
        {
            var uiApp = Walls();
            string settings = ApplicationData.GetFileName("sp_itfTaken.xml");
            ApplicationData.SerializeXml(new List<ParameterInfo> { new ParameterInfo { Name = "Mark" } }, settings);
            using (var form = Browser(uiApp, "sp_itfTaken.xml"))
            {
                var configurations = (Modify2MultiConfigurationControllerForInterference)form.FormMultiConfigurationController;
                SaveAs(configurations, "Clashes A");
                string file = Path.Combine(configurations.ConfigurationFolder, "Clashes A.xml");
                string saved = File.ReadAllText(file);

                // The settings are changed, so a second save under the taken name would alter the
                // file if it went through.
                File.WriteAllText(settings, "<other/>");
                var messages = new MessageBoxTexts();
                SaveAs(configurations, "Clashes A", messages);
                // The message is messageConfiguration001 formatted with the name, and it is the
                // only one shown.
                Assert.Equal(new[] { Ac.Mui.Localization.GetString("messageConfiguration001", "Clashes A") }, messages.Texts);
                Assert.Equal(saved, File.ReadAllText(file));
            }
        }

        [Fact]
        public void Configuration_SavedAsBeforeAnyColumnsAreChosen_IsListedAndRefusedASecondTime()
        {
            var uiApp = Walls();
            // A new settings name that has never been written, so no columns have been chosen
            // before the first save.
            using (var form = Browser(uiApp, "sp_itfNew" + Guid.NewGuid().ToString("N") + ".xml"))
            {
                var configurations = (Modify2MultiConfigurationControllerForInterference)form.FormMultiConfigurationController;
                SaveAs(configurations, "Walls vs pipes");
                // The combo box lists a null entry first and then the new name, both read from the
                // Value field of its data rows.
                Assert.Equal(new[] { null, "Walls vs pipes" }, configurations._comboBoxSavedConfiguration.Items.Cast<System.Data.DataRowView>().Select(r => r["Value"] as string));

                var messages = new MessageBoxTexts();
                // Saving again under the same name brings the taken-name message.
                SaveAs(configurations, "Walls vs pipes", messages);
                Assert.Equal(new[] { Ac.Mui.Localization.GetString("messageConfiguration001", "Walls vs pipes") }, messages.Texts);
            }
        }
    }
}
