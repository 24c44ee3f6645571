/*
 * Tests for the older system walker form, on a small pipe system. PipeSystem builds, inside a
 * transaction, a pipe P0, fittings F0 and F1 and sprinklers S1 to S5, each with a Mark. It then
 * links them into a tree: P0, below it F0, below F0 first F1 (holding S1 to S4) and then S5. The
 * tests check fixture counts, design points marked on fittings, and Change Value writing to the
 * model. They also cover counts for elements on one connector and the report for a fitting without
 * the design-point parameter. Field reads private fields of the form by reflection, and the class
 * runs in the "Modal dialogs" collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.MEP;
using MilaTix.Revit.Extentions.MEP.BalancingSystem;
using MilaTix.Tests.Support;
using MilaTix.Utilities.AppDomainUtils;
using Xunit;
using OldWalkerForm = MilaTix.Revit.Extentions.MEP.SystemElementsWalker.SystemElementsForm;

namespace MilaTix.Tests
{
    /// <summary>The older system walker, the quantities browser and the insert-by-category browser.</summary>
    [Collection("Modal dialogs")]
    public class ExtentionsInsertAndQuantitiesTests
    {
        /// <summary>
        /// Field reads a private instance field by name. A wrong name makes GetField return null,
        /// and the call then throws NullReferenceException.
        /// </summary>
        private static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>Pipe P0 - fitting F0 with sprinkler S5 and fitting F1 with sprinklers S1..S4 (the fittings have the
        /// design-point parameter only when asked).</summary>
        private static (UIApplication, Dictionary<string, Element>, SystemTreeElement) PipeSystem(bool designPointParameter)
        {
            var doc = new Document();
            var uiApp = new UIApplication(null) { ActiveUIDocument = new UIDocument(doc) };
            var e = new Dictionary<string, Element>();
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                // Add sets the element's category, adds it to the document, gives it a Mark, and
                // records it under that mark.
                Element Add(string mark, Element el, BuiltInCategory c)
                {
                    el.Category = Category.GetCategory(doc, c);
                    doc.AddElement(el);
                    el.AddParameter("Mark", StorageType.String, mark);
                    return e[mark] = el;
                }
                Add("P0", new Pipe { Location = new LocationCurve(Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 0, 0))) }, BuiltInCategory.OST_PipeCurves);
                foreach (var mark in new[] { "F0", "F1" })
                {
                    var f = Add(mark, new FamilyInstance { Location = new LocationPoint(new XYZ(10, 0, 0)) }, BuiltInCategory.OST_PipeFitting);
                    if (designPointParameter)
                        f.AddParameter(SystemGlobalParameters.DesignPoint_ParameterName, StorageType.Integer, 0).Definition.SetDataType(SpecTypeId.Boolean.YesNo);
                }
                for (int i = 1; i <= 5; i++)
                    Add("S" + i, new FamilyInstance { Location = new LocationPoint(new XYZ(10, i, 0)) }, BuiltInCategory.OST_Sprinklers);
                t.Commit();
            }
            var root = new SystemTreeElement(e["P0"], null);
            var f0 = new SystemTreeElement(e["F0"], root);
            // F1 is added under F0 before S5, so F0's first child is F1 and its second is S5, as
            // the second test relies on.
            var f1 = new SystemTreeElement(e["F1"], f0);
            for (int i = 1; i <= 4; i++) new SystemTreeElement(e["S" + i], f1);
            new SystemTreeElement(e["S5"], f0);
            root.PipeFixtureInformation = new PipeFixtureInformation();
            return (uiApp, e, root);
        }

        [Fact]
        public void OldWalker_CountsFixtures_MarksDesignPoints_AndChangeValueReachesTheModel()
        {
            var (uiApp, e, root) = PipeSystem(true);
            // The saved parameter list names Mark, and the grid later shows a Mark column read by
            // the test.
            ApplicationData.SerializeXml(new List<MilaTix.ElementExtentions.ParameterInfo> { new MilaTix.ElementExtentions.ParameterInfo { Name = "Mark" } }, SystemGlobalParameters.SelectedParametersRadiatorsDataFile);
            using (var t = new Transaction(uiApp.ActiveUIDocument.Document, "walk"))
            {
                t.Start();
                var form = new OldWalkerForm(uiApp, false, "Walker");
                try
                {
                    form.CalculateFixtureElements(root);
                    List<Element> points = null;
                    bool report = true;
                    form.SetDesignPoints(root, ref points, ref report);
                    // F0 counts all five sprinklers and F1 the four below it.
                    Assert.Equal((5, 4), (root.Childs[0].PipeFixtureInformation.SK, root.Childs[0].Childs[0].PipeFixtureInformation.SK));
                    // Only F1 is found as a design point: its parameter is set to 1 and F0's stays
                    // 0.
                    Assert.Equal(new[] { e["F1"] }, points);
                    Assert.Equal((1, 0), (e["F1"].LookupParameter(SystemGlobalParameters.DesignPoint_ParameterName).AsInteger(), e["F0"].LookupParameter(SystemGlobalParameters.DesignPoint_ParameterName).AsInteger()));
                    form.Show();
                    form.Init(root);

                    var tree = Field<TreeView>(form, "treeViewIn");
                    Assert.EndsWith("NPF=5", tree.Nodes[0].Nodes[0].Text);
                    // The design-point fitting F1 is drawn in red in the tree.
                    Assert.Equal(System.Drawing.Color.Red, tree.Nodes[0].Nodes[0].Nodes[0].ForeColor);
                    var grid = Field<DataGridView>(form, "dataGridView");
                    // The grid has one row for each of the eight elements: P0, F0, F1 and S1 to
                    // S5.
                    Assert.Equal(8, grid.Rows.Count);

                    // Change Value on the picked cells writes the value to their elements
                    grid.ClearSelection();
                    grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Mark"].Value == "S2").Cells["Mark"].Selected = true;
                    // The callback fills the value dialog, presses its OK, and returns true, so
                    // the closer treats that dialog as handled.
                    using (DialogCloser.Start(f =>
                    {
                        if (!(f is FormGetValue)) return false;
                        f.Controls.Find("textBoxValue", false)[0].Text = "S-02";
                        ((Button)f.Controls.Find("buttonOK", false)[0]).PerformClick();
                        return true;
                    }))
                        Field<ToolStripMenuItem>(form, "menuItemChangeValue").PerformClick();
                    Assert.Equal("S-02", e["S2"].LookupParameter("Mark").AsString());
                }
                finally { form.Close(); }
                t.Commit();
            }
        }

        [Fact]
        public void OldWalker_ElementsOnOneConnector_GetTheParentsCountLessTheEarlierSiblings()
        {
            var (uiApp, e, root) = PipeSystem(true);
            var f0 = root.Childs[0];
            // With both children on F0's connector, each gets F0's count less the counts of its
            // earlier siblings. F1 gets 5 − 0 = 5, and S5 (order number 1) gets 5 − 4 = 1.
            f0.Childs[0].directConnectionToPipe = true;              // F1 with S1..S4, first on the connector
            f0.Childs[1].directConnectionToPipe = true;              // S5, after it
            f0.Childs[1].orderNumber = 1;
            using (var t = new Transaction(uiApp.ActiveUIDocument.Document, "walk"))
            using (var form = new OldWalkerForm(uiApp, true, "Walker"))
            {
                t.Start();
                form.CalculateFixtureElements(root);
                Assert.Equal(new[] { 5, 5, 1 }, new[] { f0, f0.Childs[0], f0.Childs[1] }.Select(n => n.PipeFixtureInformation.SK));
                t.Commit();
            }
        }

        [Fact]
        public void OldWalker_AFittingWithoutTheDesignPointParameter_IsReportedOnce()
        {
            var (uiApp, e, root) = PipeSystem(false);
            var boxes = new MessageBoxTexts();
            using (var t = new Transaction(uiApp.ActiveUIDocument.Document, "walk"))
            using (var form = new OldWalkerForm(uiApp, true, "Walker"))
            {
                t.Start();
                form.CalculateFixtureElements(root);
                List<Element> points = null;
                bool report = true;
                // The closer collects the message texts, and exactly one message is shown.
                using (DialogCloser.Start(boxes.Handler))
                    form.SetDesignPoints(root, ref points, ref report);
                MilaTix.ProgressBar.Progress.Hide();
                Assert.Equal(new[] { "messageNoDesignPoint" }, boxes.Texts);
                // After the report, the flag is false, and F1 is still returned as the design
                // point.
                Assert.False(report);
                Assert.Equal(new[] { e["F1"] }, points);
                t.Commit();
            }
        }
    }
}
