/*
 * Drives the sprinkler walker forms over a built model and checks what reaches the model, the
 * selection and the exported workbooks. Each test builds a Model, which creates the elements in a
 * transaction of its own and then a tree of SystemTreeElement nodes over them. It then fixes the
 * grid's columns with Columns and opens a form the way Open does. The tests act through the forms'
 * private fields, menu items and the dialogs handled by DialogCloser, all inside a test
 * transaction that is committed once the form is closed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.MEP;
using MilaTix.Revit.Extentions.MEP.BalancingSystem;
using MilaTix.Revit.Extentions.MEP.CompleteSystemElementsWalker;
using MilaTix.Tests.Support;
using MilaTix.Utilities.AppDomainUtils;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>
    /// A sprinkler system: main pipe P0 - tee F1 - range pipe P1 - fitting F2 with sprinklers S1..S4, and from F1 a
    /// second pipe P2 with sprinklers S5, S6. The tree is the walk of it that the system walker's caller hands over.
    /// </summary>
    [Collection("Modal dialogs")]
    public class SystemElementsWalkerTests
    {
        /// <summary>
        /// Builds one piping system named SP 1 with eleven elements and mirrors them as a tree; E
        /// and T are both keyed by Mark, so a test reaches an element and its node by the same
        /// name.
        /// </summary>
        private class Model
        {
            public Document Doc = new Document();
            /// <summary>
            /// Its ActiveUIDocument wraps Doc, and the forms' picks are read back from that
            /// document's Selection.
            /// </summary>
            public UIApplication UiApp;
            public Dictionary<string, Element> E = new Dictionary<string, Element>();
            public Dictionary<string, SystemTreeElement> T = new Dictionary<string, SystemTreeElement>();
            public SystemTreeElement Root;

            /// <summary>
            /// With designPointParameter false the two fittings get no design-point parameter,
            /// which the last test needs to reach the form's warning.
            /// </summary>
            public Model(bool designPointParameter = true)
            {
                UiApp = new UIApplication(null) { ActiveUIDocument = new UIDocument(Doc) };
                using (var t = new Transaction(Doc, "model"))
                {
                    t.Start();
                    var system = Doc.AddElement(new PipingSystem { Name = "SP 1" });
                    system.AddParameter("qhmax", StorageType.Double, 2.0);
                    system.AddParameter("U", StorageType.Integer, 10);
                    // Coordinates are in feet: P0 runs 10 along x to F1, P1 turns 10 along y to F2
                    // where S1 to S4 sit, and P2 runs on along x to S5 and S6. Diameters are in
                    // feet too, so 0.1 is shown as 30.48 mm.
                    Pipe("P0", 0, 0, 10, 0, 0.15);
                    Fitting("F1", 10, 0, designPointParameter);
                    Pipe("P1", 10, 0, 10, 10, 0.1);
                    Fitting("F2", 10, 10, designPointParameter);
                    // S1 to S4 share group A and S5, S6 share group B; the distinct-values test
                    // relies on exactly these two groups.
                    for (int i = 1; i <= 4; i++) Sprinkler("S" + i, 10, 10, "A");
                    Pipe("P2", 10, 0, 20, 0, 0.1);
                    Sprinkler("S5", 20, 0, "B");
                    Sprinkler("S6", 20, 0, "B");
                    t.Commit();
                }
                // Nodes are made parent first, since Node looks the parent up in T; the order also
                // sets the child indexes the tests walk: F1 under P0, then P1 before P2 under F1.
                Root = Node("P0", null);
                Node("F1", "P0"); Node("P1", "F1"); Node("F2", "P1");
                for (int i = 1; i <= 4; i++) Node("S" + i, "F2");
                Node("P2", "F1"); Node("S5", "P2"); Node("S6", "P2");
                // Only the root carries drops; its caption shows each times 3.28084, 100 as
                // PD=328.084 and 250 as LPD=820.21.
                Root.PressureDrop = 100;
                Root.TotalLineDrop = 250;
            }

            /// <summary>
            /// Gives the element its category, adds it to the document and tags it with its Mark
            /// and with the built-in system-name parameter set to SP 1; a later element with the
            /// same mark replaces the earlier one in E.
            /// </summary>
            private T Add<T>(string mark, T e, BuiltInCategory category) where T : Element
            {
                e.Category = Category.GetCategory(Doc, category);
                Doc.AddElement(e);
                e.AddParameter("Mark", StorageType.String, mark);
                e.AddParameter("System Name", StorageType.String, "SP 1", BuiltInParameter.RBS_SYSTEM_NAME_PARAM);
                E[mark] = e;
                return e;
            }

            private void Pipe(string mark, double x0, double y0, double x1, double y1, double diameter)
            {
                var p = Add(mark, new Pipe { Location = new LocationCurve(Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0))) }, BuiltInCategory.OST_PipeCurves);
                // The Length data type is what makes the grid convert this value between feet and
                // millimetres.
                p.AddParameter("Diameter", StorageType.Double, diameter).Definition.SetDataType(SpecTypeId.Length);
            }

            private void Fitting(string mark, double x, double y, bool designPointParameter)
            {
                var f = Add(mark, new FamilyInstance { Location = new LocationPoint(new XYZ(x, y, 0)) }, BuiltInCategory.OST_PipeFitting);
                // The flag starts at 1 on both fittings; the walker's design-point pass is left to
                // clear it where it does not belong.
                if (designPointParameter)
                    f.AddParameter(SystemGlobalParameters.DesignPoint_ParameterName, StorageType.Integer, 1).Definition.SetDataType(SpecTypeId.Boolean.YesNo);
            }

            private void Sprinkler(string mark, double x, double y, string group)
            {
                var s = Add(mark, new FamilyInstance { Location = new LocationPoint(new XYZ(x, y, 0)) }, BuiltInCategory.OST_Sprinklers);
                s.AddParameter("Group", StorageType.String, group);
            }

            /// <summary>
            /// Wraps the element in a node under its parent and records it in T; the root passes
            /// null, and a parent not yet in T throws.
            /// </summary>
            private SystemTreeElement Node(string mark, string parent) =>
                T[mark] = new SystemTreeElement(E[mark], parent == null ? null : T[parent]);

            /// <summary>
            /// Reads the design-point flag as 0 or 1; it is only meaningful for models built with
            /// the parameter.
            /// </summary>
            public int DesignPoint(string mark) => E[mark].LookupParameter(SystemGlobalParameters.DesignPoint_ParameterName).AsInteger();
        }

        /// <summary>
        /// Reads a field declared on the object's own class only, unlike Priv.Get, which also
        /// searches base classes.
        /// </summary>
        private static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Stores the grid's chosen columns in the settings file the forms read when they open, so
        /// each test fixes its columns before opening a form.
        /// </summary>
        private static void Columns(params string[] names) =>
            ApplicationData.SerializeXml(names.Select(n => new MilaTix.ElementExtentions.ParameterInfo { Name = n }).ToList(), SystemGlobalParameters.SelectedParametersRadiatorsDataFile);

        /// <summary>The walker as its caller runs it: fixtures counted, design points set, then the tree and grid built.</summary>
        private static SystemElementsForm Open(Model m, Transaction t, out List<Element> designPoints, bool readOnly = false)
        {
            var form = new SystemElementsForm(m.UiApp, readOnly, "Balance");
            var counts = new Dictionary<long, PipeFixtureInformation>();
            // Fixture counts are worked out first: the tree captions show them as NPF, and each
            // node keeps them in PipeFixtureInformation.
            form.CalculateFixtureElements(m.Root, ref counts);
            designPoints = null;
            // designPoints goes in as null and comes back holding the elements chosen as design
            // points.
            form.SetDesignPoints(m.Root, ref designPoints);
            form.Show();
            form.Init(m.Root);
            return form;
        }

        private static DataGridView Grid(Form f) => Field<DataGridView>(f, "dataGridView");
        private static TreeView Tree(SystemElementsForm f) => Field<TreeView>(f, "treeViewIn");

        /// <summary>
        /// Reads the Mark of each row the grid holds, in row order; a filter that rebuilds the rows
        /// changes this list.
        /// </summary>
        private static List<string> Marks(DataGridView grid) =>
            grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Mark"].Value).ToList();

        /// <summary>
        /// Selects the cell of the given column in each row whose Mark is listed; marks with no row
        /// are ignored.
        /// </summary>
        private static void Select(DataGridView grid, string column, params string[] marks)
        {
            grid.ClearSelection();
            foreach (DataGridViewRow r in grid.Rows)
                if (marks.Contains((string)r.Cells["Mark"].Value)) r.Cells[column].Selected = true;
            // as the grid tells it when the user picks cells
            typeof(DataGridView).GetMethod("OnSelectionChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Depth first: each control is followed by all of its own children before its next
        /// sibling.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x)));

        /// <summary>
        /// Finds the menu item by its field name and clicks it as a user would.
        /// </summary>
        private static void Click(Form f, string item) => Field<ToolStripMenuItem>(f, item).PerformClick();

        [Fact]
        public void APipeSystem_IsWalkedIntoATree_WithCountsAndDesignPoints_BesideAGridWhoseEditsGoToTheModel()
        {
            var m = new Model();
            Columns("Mark", "Diameter");
            using (var t = new Transaction(m.Doc, "walk"))
            {
                t.Start();
                var form = Open(m, t, out var designPoints);
                try
                {
                    // From the root, Nodes[0] is F1; under F1, Nodes[0] is P1 and Nodes[1] is P2;
                    // P1's only child is F2.
                    var root = Tree(form).Nodes[0];
                    // NPF counts the six sprinklers below the root.
                    Assert.Equal("PipeCurves: PD=328.084;  LPD=820.21; NPF=6;", root.Text);
                    var f2 = root.Nodes[0].Nodes[0].Nodes[0];
                    Assert.Equal(m.T["F2"], f2.Tag);
                    Assert.StartsWith("globalCaptionDesingPoint - PipeFitting", f2.Text);
                    // A design point is drawn in red and captioned with the design-point text.
                    Assert.Equal(System.Drawing.Color.Red, f2.ForeColor);
                    Assert.Equal(new[] { m.E["F2"] }, designPoints);
                    // The model set F1's flag to 1; the pass cleared it and kept it on F2 alone.
                    Assert.Equal((1, 0), (m.DesignPoint("F2"), m.DesignPoint("F1")));
                    // SK counts the sprinklers below a node: six below F1, four on P1, two on P2.
                    Assert.Equal(new[] { 6, 4, 2 }, new[] { "F1", "P1", "P2" }.Select(k => m.T[k].PipeFixtureInformation.SK));

                    var grid = Grid(form);
                    // Eleven rows, one per element: three pipes, two fittings and six sprinklers.
                    Assert.Equal(11, grid.Rows.Count);
                    Tree(form).SelectedNode = root.Nodes[0].Nodes[1];
                    // Picking a node narrows the grid to that node and the elements below it.
                    Assert.Equal(new[] { "P2", "S5", "S6" }, Marks(grid));

                    // a length is shown in mm and written back in feet; a mark is written as it is
                    var p2 = grid.Rows[0];
                    // 0.1 ft times 304.8 gives 30.48 mm.
                    Assert.Equal(30.48, (double)p2.Cells["Diameter"].Value, 6);
                    p2.Cells["Diameter"].Value = 50.0;
                    p2.Cells["Mark"].Value = "RANGE-2";
                    // 50 mm is stored as 50 / 304.8, about 0.164 ft.
                    Assert.Equal(50 / 304.8, m.E["P2"].LookupParameter("Diameter").AsDouble(), 9);
                    Assert.Equal("RANGE-2", m.E["P2"].LookupParameter("Mark").AsString());
                    // a cleared number is not written: the model keeps its value
                    p2.Cells["Diameter"].Value = DBNull.Value;
                    Assert.Equal(50 / 304.8, m.E["P2"].LookupParameter("Diameter").AsDouble(), 9);

                    // picking rows selects their elements in the model
                    Select(grid, "Mark", "S5", "S6");
                    // The ids are sorted, so the order of the selection is not part of the check.
                    Assert.Equal(new[] { m.E["S5"].Id, m.E["S6"].Id }, m.UiApp.ActiveUIDocument.Selection.GetElementIds().OrderBy(i => i.Value));

                    // a column's width is kept when another node is shown
                    grid.Columns["Mark"].Width = 123;
                    // Switching to F1 rebuilds the grid; the width set while P2 was shown must
                    // survive it.
                    Tree(form).SelectedNode = root.Nodes[0].Nodes[0];
                    Assert.Equal(123, grid.Columns["Mark"].Width);
                }
                finally { form.Close(); }
                // The commit waits until the form is closed in finally.
                t.Commit();
            }
        }

        [Fact]
        public void TheGrid_FiltersBySelectedAndDistinctValues_ChangesValues_CopiesAndExports()
        {
            var m = new Model();
            Columns("Mark", "Group");
            using (var t = new Transaction(m.Doc, "walk"))
            {
                t.Start();
                var form = Open(m, t, out _);
                try
                {
                    var grid = Grid(form);
                    // S5's Group cell holds B, so filtering by the selection keeps both B rows.
                    Select(grid, "Group", "S5");
                    Click(form, "menuItemfilterBySelectedData");
                    Assert.Equal(new[] { "S5", "S6" }, Marks(grid));
                    Click(form, "menuItemRemoveAllFilters");
                    Assert.Equal(11, grid.Rows.Count);

                    // distinct values of Group: A and B; picking A keeps the four sprinklers of F2
                    Select(grid, "Group", "S1", "S5");
                    // Collects the values the distinct-values dialog lists, in its order.
                    var distinct = new List<object>();
                    // The handler is handed open forms: it passes over the walker form and treats
                    // any other as the dialog the clicked item opened, filling it in and pressing
                    // OK.
                    using (DialogCloser.Start(f =>
                    {
                        if (f == form) return true;
                        var g = (DataGridView)f.Controls.Find("dataGridView", true)[0];
                        distinct.AddRange(g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
                        g.ClearSelection();
                        // Row 0 holds A, so the filter keeps the four sprinklers on F2.
                        g.Rows[0].Cells[0].Selected = true;
                        ((Button)f.Controls.Find("buttonOK", true)[0]).PerformClick();
                        return true;
                    }))
                        Click(form, "menuItemdistinctValuesInColumn");
                    Assert.Equal(new object[] { "A", "B" }, distinct);
                    Assert.Equal(new[] { "S1", "S2", "S3", "S4" }, Marks(grid));

                    // a new value for the selected cells reaches the elements
                    Click(form, "menuItemRemoveAllFilters");
                    Select(grid, "Group", "S5", "S6");
                    using (DialogCloser.Start(f =>
                    {
                        if (f == form) return true;
                        // The text typed here becomes the new value for every selected cell.
                        f.Controls.Find("textBoxValue", true)[0].Text = "C";
                        ((Button)f.Controls.Find("buttonOK", true)[0]).PerformClick();
                        return true;
                    }))
                        Click(form, "menuItemChangeValue");
                    Assert.Equal(new[] { "C", "C" }, new[] { "S5", "S6" }.Select(k => m.E[k].LookupParameter("Group").AsString()));

                    // another column chosen is shown and kept for the next opening
                    using (DialogCloser.Start(f =>
                    {
                        if (f == form) return true;
                        var list = (CheckedListBox)f.Controls.Find("checkedListBoxParameters", true)[0];
                        // Diameter is checked on top of the two columns already chosen.
                        list.SetItemChecked(list.Items.IndexOf("Diameter"), true);
                        ((Button)f.Controls.Find("buttonOK", true)[0]).PerformClick();
                        return true;
                    }))
                        Field<Button>(form, "buttonSelectParameters").PerformClick();
                    Assert.True(grid.Columns["Diameter"].Visible);
                    var kept = (List<MilaTix.ElementExtentions.ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<MilaTix.ElementExtentions.ParameterInfo>), SystemGlobalParameters.SelectedParametersRadiatorsDataFile);
                    // The saved list reads Diameter, Group, Mark, in alphabetical order, unlike
                    // the Mark, Group order that Columns wrote.
                    Assert.Equal(new[] { "Diameter", "Group", "Mark" }, kept.Select(p => p.Name));

                    Select(grid, "Mark", "S5");
                    Click(form, "menuItemCopyToClipboard");
                    // Only S5 is selected, so the copied text only needs to contain its mark.
                    Assert.Contains("S5", Clipboard.GetText());

                    // the grid as shown, written to the workbook the user names
                    Click(form, "menuItemRemoveAllFilters");
                    // A unique name keeps runs from colliding in the shared temp folder.
                    var file = Path.Combine(Path.GetTempPath(), "walker-" + Guid.NewGuid().ToString("N") + ".xlsx");
                    using (DialogCloser.Start(f =>
                    {
                        if (f == form) return true;
                        // The exact-type check skips controls derived from ComboBox; the first
                        // plain one with an editable drop-down gets the path, then the dialog's
                        // accept button is pressed.
                        var name = Descendants(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                        name.Text = file;
                        f.AcceptButton.PerformClick();
                        return true;
                    }))
                        Field<Button>(form, "buttonExcel").PerformClick();
                    using (var workbook = new ClosedXML.Excel.XLWorkbook(file))
                    {
                        var sheet = workbook.Worksheet(1);
                        // Columns are written in the grid's order: Diameter, Group, Mark.
                        Assert.Equal(new[] { "Diameter", "Group", "Mark" }, new[] { 1, 2, 3 }.Select(c => sheet.Cell(1, c).GetString()));
                        // Row 1 holds the headers, so eleven elements end on row 12; the last is
                        // S6, whose Group the change above set to C.
                        Assert.Equal(12, sheet.LastRowUsed().RowNumber());
                        Assert.Equal(("C", "S6"), (sheet.Cell(12, 2).GetString(), sheet.Cell(12, 3).GetString()));
                    }
                    File.Delete(file);
                }
                finally { form.Close(); }
                t.Commit();
            }
        }

        [Fact]
        public void TheOlderWalker_ShowsAndExportsAValueWrittenFromItsGrid_AfterRemovingTheFilters()
        {
            var m = new Model();
            Columns("Mark", "Group");
            using (var t = new Transaction(m.Doc, "walk"))
            {
                t.Start();
                // The older form from the SystemElementsWalker namespace is opened without the
                // counting and design-point passes.
                var form = new MilaTix.Revit.Extentions.MEP.SystemElementsWalker.SystemElementsForm(m.UiApp, false, "Walker");
                try
                {
                    form.Show();
                    form.Init(m.Root);
                    var grid = Grid(form);
                    // The value is typed into the grid only; removing the filters rebuilds the
                    // rows, and the new value must still be in them.
                    grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Mark"].Value == "S6").Cells["Group"].Value = "C";
                    Click(form, "menuItemRemoveAllFilters");
                    Assert.Equal("C", grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Mark"].Value == "S6").Cells["Group"].Value);
                    var file = Path.Combine(Path.GetTempPath(), "walker-" + Guid.NewGuid().ToString("N") + ".xlsx");
                    using (DialogCloser.Start(f =>
                    {
                        if (f == form) return true;
                        Descendants(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                        f.AcceptButton.PerformClick();
                        return true;
                    }))
                        Field<Button>(form, "buttonExcel").PerformClick();
                    using (var workbook = new ClosedXML.Excel.XLWorkbook(file))
                        Assert.Contains(workbook.Worksheet(1).RowsUsed(), r => r.Cell(2).GetString() == "C" && r.Cell(1).GetString() == "S6");
                    File.Delete(file);
                }
                finally { form.Close(); }
                t.Commit();
            }
        }

        [Fact]
        public void TheTreeAlone_TellsRangesAndFittings_AndPicksTheNodesElementInTheModel()
        {
            var m = new Model();
            // Only P1 and F2 get range data: P1 as a range pipe, and F2 as a sided range fitting
            // with range number 3 that is also a design point.
            m.T["P1"].SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo { PipeAssignedType = PipeAssignedType.Range };
            m.T["F2"].SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo { FittingType = FittingType.Range, RangeConnectionType = RangeConnectionType.Sided, RangeNumber = 3 };
            m.T["F2"].DesignPoint = true;
            // A node with no element, marked invisible; creating it with P2 as parent is what puts
            // it in the tree.
            new SystemTreeElement(null, m.T["P2"]) { InvisiblePoint = true };
            // One counts dictionary is shared by both F2Caption calls.
            var counts = new Dictionary<long, PipeFixtureInformation>();
            using var t = new Transaction(m.Doc, "walk");
            t.Start();

            // from the main pipe the range fitting shows its range's number; from the range pipe (sprinklers hang
            // on its end) it does not
            string F2Caption(SystemTreeElement root)
            {
                // Each call builds a throwaway read-only form holding only the tree, counts from
                // the given root and finds F2's node wherever it sits.
                using (var form = new SystemElementsForm(m.UiApp, true, null))
                {
                    form.CalculateFixtureElements(root, ref counts);
                    form.InitOnlyTree(root);
                    return Tree(form).Nodes.Cast<TreeNode>().SelectMany(Flatten).Single(n => n.Tag == m.T["F2"]).Text;
                }
            }
            Assert.Equal("PipeFitting: globalCaptionDesignPoint; globalCaptionNumberofSprinklers; globalCaptionDistributionFittingDescription", F2Caption(m.Root));
            Assert.Equal("PipeFitting: globalCaptionDesignPoint; globalCaptionNumberofSprinklers; globalCaptionDistributionFittingDescriptionWithoutNumber", F2Caption(m.T["P1"]));
            // the point with no element under P2 is passed over in its count
            Assert.Equal(2, m.T["P2"].PipeFixtureInformation.SK);
            // P2 is judged a range pipe although no range data was set on it; the main pipe P0 is
            // not.
            Assert.True(SystemManager.IsRangePipe(m.E["P2"]));
            Assert.False(SystemManager.IsRangePipe(m.E["P0"]));

            using (var form = new SystemElementsForm(m.UiApp, true, null))
            {
                form.InitOnlyTree(m.Root);
                form.Show();
                // The path runs P0, F1, P1, F2; selecting F2's node picks its element, and only
                // that one, in the model.
                Tree(form).SelectedNode = Tree(form).Nodes[0].Nodes[0].Nodes[0].Nodes[0];
                Assert.Equal(new[] { m.E["F2"].Id }, m.UiApp.ActiveUIDocument.Selection.GetElementIds());
            }
        }

        private static IEnumerable<TreeNode> Flatten(TreeNode n) => new[] { n }.Concat(n.Nodes.Cast<TreeNode>().SelectMany(Flatten));

        [Fact]
        public void FittingsWithoutTheDesignPointParameter_AreReported_AndAReadOnlyGridLeavesTheModelAlone()
        {
            var m = new Model(designPointParameter: false);
            Columns("Mark");
            // Collects the text of each message box shown while the form opens.
            var boxes = new MessageBoxTexts();
            using (var t = new Transaction(m.Doc, "walk"))
            {
                t.Start();
                SystemElementsForm form;
                List<Element> designPoints;
                // Only the opening runs under the closer: the walker form is passed over, and
                // every other form has its text recorded.
                using (DialogCloser.Start(f => f is SystemElementsForm || boxes.Handler(f)))
                    form = Open(m, t, out designPoints, readOnly: true);
                MilaTix.ProgressBar.Progress.Hide();
                try
                {
                    // One warning, since the fittings lack the design-point parameter.
                    Assert.Equal(new[] { "messageNoDesignPoint" }, boxes.Texts);
                    // F2 is still marked a design point on its node and returned, even though
                    // there is no parameter to write.
                    Assert.True(m.T["F2"].DesignPoint);
                    Assert.Equal(new[] { m.E["F2"] }, designPoints);

                    var grid = Grid(form);
                    Assert.True(grid.ReadOnly);
                    // A value set from code on the read-only grid does not reach the model: P0
                    // keeps its mark.
                    grid.Rows[0].Cells["Mark"].Value = "X";
                    Assert.Equal("P0", m.E["P0"].LookupParameter("Mark").AsString());
                }
                finally { form.Close(); }
                t.Commit();
            }
        }
    }
}
