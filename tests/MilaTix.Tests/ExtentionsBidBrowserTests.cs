/*
 * Exercises the tree-and-grid element browsers against a small in-memory model built by Model.
 * Elements wraps the model's non-type elements that have a category, Table turns them into a data
 * table plus a parameter list, and Controller writes the chosen grouping fields to a settings file
 * that the browser reads when it starts. Browser hosts a BidBrowser in a shown form and calls Init
 * with all of these, so each test starts from a filled tree and grid. Context-menu handlers are
 * invoked by name through Priv.Call, and the dialogs they open are answered inside DialogCloser
 * callbacks.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;
using MilaTix.Revit.Extentions.Common.Controls.Modify2;
using MilaTix.Tests.Support;
using Xunit;
using ElementFilter = MilaTix.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter;

namespace MilaTix.Tests
{
    /// <summary>Part 020, Common/Controls: the tree-and-grid element browsers (BidBrowser, BidBrowserModify2).</summary>
    [Collection("020 settings folder")]
    public class ExtentionsBidBrowserTests
    {
        /// <summary>Three walls (two of type "Generic 200") and two doors, each with its type name and a mark.</summary>
        internal static UIApplication Model()
        {
            var doc = new Document();
            var walls = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls);
            var doors = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors);
            // Five (category, type) pairs: walls get Generic 200 twice and Generic 300 once, and
            // doors get Single 900 twice, so grouping by Type Name yields three nodes holding 2, 1
            // and 2 rows.
            var items = new[] { (walls, "Generic 200"), (walls, "Generic 200"), (walls, "Generic 300"), (doors, "Single 900"), (doors, "Single 900") };
            int i = 1;
            foreach (var (category, type) in items)
            {
                // Wall elements are created only for the walls category and FamilyInstance for the
                // doors; each is added to the document before its parameters are attached.
                Element e = category == walls ? (Element)doc.AddElement(new Wall { Category = category }) : doc.AddElement(new FamilyInstance { Category = category });
                e.AddParameter("Type Name", StorageType.String, type);
                // The post-increment numbers marks M1 to M5 in creation order, so M1 to M3 are
                // walls and M4 and M5 are doors; later tests pick rows by these marks.
                e.AddParameter("Mark", StorageType.String, "M" + i++);
            }
            // Elements and the browsers reach the document through ActiveUIDocument, so the model
            // is returned wrapped in a UIApplication.
            return new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(doc) };
        }

        /// <summary>
        /// Element types and uncategorised elements are filtered out before wrapping, so the
        /// browser only sees the placed walls and doors.
        /// </summary>
        internal static List<ElementInfoCS> Elements(UIApplication uiApp) =>
            new FilteredElementCollector(uiApp.ActiveUIDocument.Document).WhereElementIsNotElementType().Where(e => e.Category != null)
                .Select(e => new ElementInfoCS(e, false)).ToList();

        internal static DataTable Table(List<ElementInfoCS> elements, out List<ParameterInfo> parameters)
        {
            var all = new Dictionary<string, ParameterInfo>();
            var common = new Dictionary<string, ParameterInfo>();
            // BuildTable fills the all and common dictionaries by reference while building the
            // table; the empty set and null argument are passed as given.
            var table = new ElementsToDataTable(false).BuildTable(elements, new HashSet<string>(), ref all, ref common, null);
            // Only the all dictionary is handed back as the parameter list; the common one is
            // dropped.
            parameters = all.Values.ToList();
            return table;
        }

        /// <summary>A controller grouping by the given fields (kept in its grouping file).</summary>
        internal static ElementInfoControlerModify2 Controller(string name, List<ParameterInfo> parameters, params string[] groupBy)
        {
            // Root is read only for its side effect, before the controller is created from its
            // file names.
            _ = TestSettingsFolder.Root;
            // Callers put a fresh GUID into the name, which keeps each test's grouping and
            // selection files apart.
            var controller = new ElementInfoControlerModify2("grouping_sp_" + name + ".xml", "sp_" + name + ".xml") { AvailableParameters = parameters };
            // GetFilter hands back the filter and its current selection; overwriting the selected
            // fields and serializing them stores the grouping that Init reads. With no groupBy
            // values an empty list is stored, so nothing is grouped.
            controller.GetFilter(out ElementFilter filter, out ElementFilterSelected selected);
            selected.Fields = groupBy.ToList();
            filter.SerializeSelected(selected);
            return controller;
        }

        private static (Form, BidBrowser) Browser(UIApplication uiApp, out List<ElementInfoCS> elements, params string[] groupBy)
        {
            elements = Elements(uiApp);
            var table = Table(elements, out var parameters);
            var form = new Form();
            var browser = new BidBrowser { Dock = DockStyle.Fill };
            form.Controls.Add(browser);
            // The form is shown before Init, and DoEvents afterwards processes queued window
            // messages before the caller inspects the controls.
            form.Show();
            // The list of documents holds only the active document.
            browser.Init(uiApp, table, null, Controller("bb" + System.Guid.NewGuid().ToString("N"), parameters, groupBy), elements, new List<Document> { uiApp.ActiveUIDocument.Document });
            Application.DoEvents();
            return (form, browser);
        }

        private static TreeNode Node(TreeView tree, params string[] path)
        {
            // Paths start below the first root node; each step must match exactly one child by its
            // text, or Single throws and the test fails.
            var node = tree.Nodes[0];
            foreach (var p in path) node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == p);
            return node;
        }

        private static void Select(BidBrowser browser, params string[] path) => browser.TreeView.SelectedNode = Node(browser.TreeView, path);

        [Fact]
        public void BidBrowser_GroupsTheRowsByTheChosenField_AndANodeShowsItsRows()
        {
            var (form, browser) = Browser(Model(), out _, "Type Name");
            using (form)
            {
                // The three type names of the model become the group nodes; they are sorted
                // because the tree order is not what is checked.
                Assert.Equal(new[] { "Generic 200", "Generic 300", "Single 900" }, browser.TreeView.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
                // Before any group is picked, the grid shows all five rows.
                Assert.Equal(5, browser.DataGridView.Rows.Count);
                Select(browser, "Generic 200");
                // Selecting Generic 200 narrows the grid to the two walls of that type, M1 and M2.
                Assert.Equal(2, browser.DataGridView.Rows.Count);
                // The grouping field is shown as the first column and cannot be edited.
                Assert.Equal("Type Name", browser.DataGridView.Columns[0].Name);
                Assert.True(browser.DataGridView.Columns["Type Name"].ReadOnly);

                // Copy Row in a group (the table has no guid column) adds a copy of the row to the table.
                browser.DataGridView.ClearSelection();
                browser.DataGridView.Rows[0].Selected = true;
                var mark = (string)browser.DataGridView.Rows[0].Cells["Mark"].Value;
                // The handler is called with a null sender, so it can only act on the grid's row
                // selection.
                Priv.Call(browser, "menuItemCopyDataRow_Click", null, System.EventArgs.Empty);
                // One copied row is added to the five original rows, giving six.
                Assert.Equal(6, browser.DataTable.Rows.Count);
                // The copy keeps the mark and the type of its source, so two rows now share them.
                Assert.Equal(2, browser.DataTable.Rows.Cast<DataRow>().Count(r => (string)r["Mark"] == mark && (string)r["Type Name"] == "Generic 200"));
            }
        }

        [Fact]
        public void BidBrowser_ChangeValueOnTwoRows_WritesBothSourceRows()
        {
            var (form, browser) = Browser(Model(), out _, "Type Name");
            using (form)
            {
                // The Single 900 group holds the two doors, M4 and M5.
                Select(browser, "Single 900");
                browser.DataGridView.ClearSelection();
                // Selecting the Mark cell of every visible row puts both door rows into the
                // change.
                foreach (DataGridViewRow row in browser.DataGridView.Rows) row.Cells["Mark"].Selected = true;
                using (DialogCloser.Start(f =>
                {
                    // Only FormGetValue is filled in; for any other form the callback just returns
                    // the negation of Modal.
                    if (!(f is FormGetValue)) return !f.Modal;
                    // D-01 is typed into the value box and OK pressed, and returning true marks
                    // the dialog as handled.
                    f.Controls.Find("textBoxValue", false)[0].Text = "D-01";
                    ((Button)f.Controls.Find("buttonOK", false)[0]).PerformClick();
                    return true;
                }))
                {
                    Priv.Call(browser, "miChangeValue_Click", null, System.EventArgs.Empty);
                }
                var doors = browser.DataTable.Rows.Cast<DataRow>().Where(r => (string)r["Type Name"] == "Single 900").ToList();
                Assert.Equal(2, doors.Count);
                Assert.All(doors, r => Assert.Equal("D-01", r["Mark"]));
                // M1 is a wall outside the selected group and keeps its mark, which shows that
                // only the selected rows were written.
                Assert.Equal(1, browser.DataTable.Rows.Cast<DataRow>().Count(r => (string)r["Mark"] == "M1"));
            }
        }

        [Fact]
        public void BidBrowser_DeleteRows_DeletesTheirElements()
        {
            var uiApp = Model();
            var doc = uiApp.ActiveUIDocument.Document;
            var (form, browser) = Browser(uiApp, out var elements, "Type Name");
            using (form)
            {
                // A RowDeleted subscriber is attached, so the event has a listener while rows are
                // deleted.
                browser.RowDeleted += (s, e) => { };
                Select(browser, "Single 900");
                foreach (DataGridViewRow row in browser.DataGridView.Rows) row.Selected = true;
                // Here the test opens the transaction around the delete handler; the Modify2 test
                // below calls its handler without one.
                using (var t = new Transaction(doc, "Delete"))
                {
                    t.Start();
                    Priv.Call(browser, "miDeleteRows_Click", null, System.EventArgs.Empty);
                    t.Commit();
                }
                // The three walls remain and both doors are gone from the document.
                Assert.Equal(3, new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Walls).GetElementCount());
                Assert.Equal(0, new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Doors).GetElementCount());
                // Deleted rows stay in the table with the Deleted state, so only the three wall
                // rows are counted as live.
                Assert.Equal(3, browser.DataTable.Rows.Cast<DataRow>().Count(r => r.RowState != DataRowState.Deleted));
                // The group node of the deleted type is removed from the tree.
                Assert.DoesNotContain(browser.TreeView.Nodes[0].Nodes.Cast<TreeNode>(), n => n.Text == "Single 900");
            }
        }

        [Fact]
        public void BidBrowser_FilterBySelectedCells_ThenRemoveFilter()
        {
            var (form, browser) = Browser(Model(), out _, "Type Name");
            using (form)
            {
                browser.DataGridView.ClearSelection();
                // M2 is a wall and M4 a door, so the filter spans two groups.
                var m2 = browser.DataGridView.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Mark"].Value == "M2");
                var m4 = browser.DataGridView.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Mark"].Value == "M4");
                m2.Cells["Mark"].Selected = true;
                m4.Cells["Mark"].Selected = true;
                // Filtering on the two selected Mark cells keeps only the rows holding those
                // values.
                Priv.Call(browser, "miFilterBySelectedData_Click", null, System.EventArgs.Empty);
                Assert.Equal(new[] { "M2", "M4" }, browser.DataGridView.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Mark"].Value).OrderBy(v => v));
                // After filtering on two cells the row filter holds two entries.
                Assert.Equal(2, browser.RowFilterGrid.Count);
                Priv.Call(browser, "miRemoveFilter_Click", null, System.EventArgs.Empty);
                // Removing the filter brings back all five rows.
                Assert.Equal(5, browser.DataGridView.Rows.Count);
            }
        }

        [Fact]
        public void BidBrowser_SortByChosenField_KeepsItForTheNextSort()
        {
            // No grouping fields are passed, so the grid shows every row without groups.
            var (form, browser) = Browser(Model(), out _);
            using (form)
            {
                // Mark is made the current column before the sort dialog opens.
                browser.DataGridView.CurrentCell = browser.DataGridView.Rows[0].Cells["Mark"];
                using (DialogCloser.Start(f =>
                {
                    // In the sort dialog, Mark is ticked in the field list and OK is pressed.
                    if (!(f is MilaTix.Revit.Extentions.Forms.FormConfgirueFilterModify2)) return !f.Modal;
                    var control = (ElementFilterControlModify2)f.Controls.Find("elementFilter", true)[0];
                    control.listFields.SetItemChecked(control.listFields.Items.IndexOf("Mark"), true);
                    control.buttonOK.PerformClick();
                    return true;
                }))
                {
                    // The grid is first sorted descending, so the ascending result checked
                    // afterwards can only come from the sort that miSort_Click applies.
                    browser.DataGridView.Sort(browser.DataGridView.Columns["Mark"], System.ComponentModel.ListSortDirection.Descending);
                    Priv.Call(browser, "miSort_Click", null, System.EventArgs.Empty);
                }
                // Sorting on Mark orders the rows M1 to M5.
                Assert.Equal(new[] { "M1", "M2", "M3", "M4", "M5" }, browser.DataGridView.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Mark"].Value));
                // The chosen field is kept on the browser and written to the sort settings file,
                // so the next sort starts from it.
                Assert.Equal(new[] { "Mark" }, browser.Sort);
                Assert.Contains("Mark", File.ReadAllText(Path.Combine(TestSettingsFolder.Root, BidBrowserSortControler.SortFileName)));
            }
        }

        [Fact]
        public void BidBrowser_ConfigureGrouping_CancelledKeepsTheTree()
        {
            var (form, browser) = Browser(Model(), out _, "Type Name");
            using (form)
            {
                // Every form gets the negation of Modal and none is filled in, so the grouping
                // dialog is left without confirmation.
                using (var closer = DialogCloser.Start(f => !f.Modal))
                {
                    Priv.Call(browser, "buttonConfigureGrouping_Click", browser.ConfigureGroupingButton, System.EventArgs.Empty);
                    // Seen is not empty, which proves that the grouping dialog did open.
                    Assert.NotEmpty(closer.Seen);
                }
                // The grouping field and the three group nodes are unchanged after the dialog is
                // left unconfirmed.
                Assert.Equal(new[] { "Type Name" }, browser.GroupFields);
                Assert.Equal(3, browser.TreeView.Nodes[0].Nodes.Count);
            }
        }

        [Fact]
        public void BidBrowserModify2_ModelessDeleteRows_DeletesTheElementsInItsOwnTransaction()
        {
            var uiApp = Model();
            var doc = uiApp.ActiveUIDocument.Document;
            var elements = Elements(uiApp);
            var table = Table(elements, out var parameters);
            using (var form = new Form { Text = "Modify" })
            {
                var browser = new BidBrowserModify2 { Dock = DockStyle.Fill };
                form.Controls.Add(browser);
                form.Show();
                browser.Init(uiApp, table, null, Controller("m2" + System.Guid.NewGuid().ToString("N"), parameters, "Type Name"), elements, new List<Document> { doc });
                Application.DoEvents();
                // A RowDeleted subscriber is attached before the delete, as in the BidBrowser
                // delete test.
                browser.RowDeleted += (s, e) => { };
                browser.treeView.SelectedNode = Node(browser.treeView, "Generic 200");
                foreach (DataGridViewRow row in browser.dataGridView.Rows) row.Selected = true;
                // No transaction is opened by the test; the handler's own transaction has to carry
                // the delete.
                Priv.Call(browser, "miDeleteRows_Click", null, System.EventArgs.Empty);
                // The two Generic 200 walls are deleted, so one of three walls remains and both
                // doors are untouched.
                Assert.Equal(1, new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Walls).GetElementCount());
                Assert.Equal(2, new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Doors).GetElementCount());
                // A new transaction can start, which shows that the handler left no transaction
                // open.
                using (var t = new Transaction(doc, "Next"))
                {
                    Assert.Equal(TransactionStatus.Started, t.Start());
                    t.RollBack();
                }
            }
        }

        [Fact]
        public void ModifyController_OffersParametersInTheirGroups_AndKeepsTheChoiceWithItsConfigurationName()
        {
            _ = TestSettingsFolder.Root;
            var name = "rules" + System.Guid.NewGuid().ToString("N");
            // The controller gets defaults for the form: Cost as a default parameter and a Costs
            // group that holds it.
            var controller = new ElementInfoControlerModify2("grouping_sp_" + name + ".xml", "sp_" + name + ".xml")
            {
                FormDefaultParameters = new List<ParameterInfo> { new ParameterInfo { Name = "Cost" } },
                AvailableParameters = new List<ParameterInfo> { new ParameterInfo { Name = "Mark" }, new ParameterInfo { Name = "Cost" } },
                FormDefaultGrouping = new Dictionary<string, List<string>> { { "Costs", new List<string> { "Cost" } } },
            };
            controller.GetFilter(out ElementFilter filter, out ElementFilterSelected selected);
            // Cost comes before Mark in the field list.
            Assert.Equal(new[] { "Cost", "Mark" }, filter.Fields.Select(f => f.mlCode));
            // Cost falls into the Costs group from FormDefaultGrouping, while Mark, which is in no
            // group, falls into CommonGroup.
            Assert.Equal(new[] { "Costs", ElementInfoControlerModify2.CommonGroup }, filter.Fields.Select(f => f.Group));
            // With no grouping file written yet, nothing is selected.
            Assert.Empty(selected.Fields);

            selected.Fields.Add("Mark");
            filter.SerializeSelected(selected);
            // GetFileName turns the filter's file name into the full path of its settings file.
            string file = MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(filter.FileName);
            // The configuration name is stored in the same file as the selection.
            ElementFilterSelected.SetConfigurationName(file, "Walls by mark");
            // Reading the file again returns both the chosen field and the configuration name.
            controller.GetFilter(out filter, out selected);
            Assert.Equal(new[] { "Mark" }, selected.Fields);
            Assert.Equal("Walls by mark", selected.ConfigurationName);

            // A settings file that is not readable counts as no choice.
            File.WriteAllText(file, "not a grouping");
            // The overwritten file cannot be read as a grouping, so the selection comes back
            // empty.
            controller.GetFilter(out filter, out selected);
            Assert.Empty(selected.Fields);
        }

        [Fact]
        public void BidBrowserModify2_InterferenceTree_ShowsEachCheckedElementWithWhatItClashesWith()
        {
            var uiApp = Model();
            var doc = uiApp.ActiveUIDocument.Document;
            var elements = Elements(uiApp);
            var table = Table(elements, out var parameters);
            // A UNIQUE_ID column is added and filled from the element held in each row, so grid
            // rows can be matched to elements.
            table.Columns.Add("UNIQUE_ID", typeof(string));
            foreach (DataRow row in table.Rows) row["UNIQUE_ID"] = ((ElementInfoCS)row[ElementsToDataTable.ElementColumnName]).Element.UniqueId;
            var walls = elements.Where(e => e.Category == "Walls").Select(e => e.Element).ToList();
            var doors = elements.Where(e => e.Category == "Doors").Select(e => e.Element).ToList();
            // The first wall clashes with both doors and the second wall with nothing; the third
            // wall is not in the map.
            var clashes = new Dictionary<Element, List<Element>> { { walls[0], new List<Element> { doors[0], doors[1] } }, { walls[1], new List<Element>() } };
            using (var form = new Form())
            {
                var browser = new BidBrowserModify2 { Dock = DockStyle.Fill };
                form.Controls.Add(browser);
                form.Show();
                // InitIntersection builds the tree from the clash map instead of from grouping
                // fields.
                browser.InitIntersection(uiApp, table, null, Controller("ic" + System.Guid.NewGuid().ToString("N"), parameters), doc, null, clashes, null, null);
                Application.DoEvents();
                var root = browser.treeView.Nodes[0];
                // Each wall in the map gets a node, two in all.
                Assert.Equal(2, root.Nodes.Count);
                // The first wall's node has one child for each clashing door.
                Assert.Equal(2, root.Nodes[0].Nodes.Count);
                browser.treeView.SelectedNode = root.Nodes[0];
                // Selecting the first wall's node shows the wall and both doors it clashes with,
                // three rows.
                Assert.Equal(3, browser.dataGridView.Rows.Count);
                browser.treeView.SelectedNode = root.Nodes[1];
                // A wall with no clashes shows only its own row.
                Assert.Equal(new[] { walls[1].UniqueId }, browser.dataGridView.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["UNIQUE_ID"].Value));
            }
        }

        [Fact]
        public void BidBrowserModify2_CreateAssembly_GroupsTheRowsByHost_NamedByTheHostParameterChosen()
        {
            var doc = new Document();
            var walls = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls);
            var doors = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors);
            var wallA = doc.AddElement(new Wall { Category = walls });
            var wallB = doc.AddElement(new Wall { Category = walls });
            wallA.AddParameter("Mark", StorageType.String, "WA");
            wallB.AddParameter("Mark", StorageType.String, "WB");
            var symbol = doc.AddElement(new FamilySymbol { Category = doors, Name = "Single 900", FamilyName = "Door" });
            using (var t = new Transaction(doc, "Doors"))
            {
                t.Start();
                // Two doors are hosted by wallA and one by wallB, and each door gets the mark D.
                foreach (var host in new[] { wallA, wallA, wallB })
                    doc.Create.NewFamilyInstance(XYZ.Zero, symbol, host, null, Autodesk.Revit.DB.Structure.StructuralType.NonStructural).AddParameter("Mark", StorageType.String, "D");
                t.Commit();
            }
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(doc) };
            // Only the door instances go into the table, so the assemblies are built from doors.
            var elements = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Doors).WhereElementIsNotElementType().Select(e => new ElementInfoCS(e, false)).ToList();
            var table = Table(elements, out var parameters);
            using (var form = new Form())
            {
                var browser = new BidBrowserModify2 { Dock = DockStyle.Fill };
                form.Controls.Add(browser);
                form.Show();
                browser.Init(uiApp, table, null, Controller("as" + System.Guid.NewGuid().ToString("N"), parameters), elements, new List<Document> { doc });
                Application.DoEvents();
                browser.dataGridView.ClearSelection();
                // A Mark cell is selected before the assembly command runs.
                browser.dataGridView.Rows[0].Cells["Mark"].Selected = true;
                // pickMark answers the parameter list dialog by choosing Mark and pressing its
                // only button; other forms get the negation of Modal.
                System.Func<Form, bool> pickMark = f =>
                {
                    if (!(f is MilaTix.Revit.Extentions.CalculateValue.SelectParameterListForm2)) return !f.Modal;
                    var list = (ListBox)f.Controls.OfType<ListBox>().Single();
                    list.SelectedItem = "Mark";
                    f.Controls.OfType<Button>().Single().PerformClick();
                    return true;
                };
                using (var closer = DialogCloser.Start(pickMark))
                {
                    browser.menuItemCreateAssembly_Click(null, System.EventArgs.Empty);
                    // A message box is shown at the end of the command.
                    Assert.Contains(closer.Seen, t => t.StartsWith("messageBoxCaptionMessage"));   // the count of assemblies created
                }
                var assemblies = new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>().ToList();
                // One assembly per host is created, named after the host's Mark: WA and WB.
                Assert.Equal(new[] { "WA", "WB" }, assemblies.Select(a => a.AssemblyTypeName).OrderBy(n => n));
                Assert.Equal(3, assemblies.Single(a => a.AssemblyTypeName == "WA").GetMemberIds().Count);

                // A host value refused as a name ("W:A") keeps the name given at creation, and does not hang; a taken one ("WB") gets a number.
                wallA.AddParameter("Mark", StorageType.String, "W:A");
                using (DialogCloser.Start(pickMark))
                    browser.menuItemCreateAssembly_Click(null, System.EventArgs.Empty);
                var names = new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>().Select(a => a.AssemblyTypeName).ToList();
                // The second run adds two more assemblies, making four.
                Assert.Equal(4, names.Count);
                // Because WB is already taken, the new name for wallB's doors gets a number
                // appended.
                Assert.Contains("WB1", names);
            }
        }
    }
}
