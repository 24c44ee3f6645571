/*
 * Tests AreaManager.DrawAreaBoundaryCurves on an in-memory document with two levels, one area
 * scheme and an area plan on the lower level. Each test draws detail or model lines, then runs the
 * command in its own committed transaction while message box texts are recorded. It then checks
 * the result, the area scheme lines created, whether the source lines were deleted and which
 * messages appeared.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.BID;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, so these dialog-driven tests never
    /// overlap with the others in this collection.
    /// </summary>
    [Collection("Modal dialogs")]
    public class AreaManagerTests
    {
        /// <summary>
        /// The constructor builds the fixture in one transaction: levels L1 and L2, a Gross
        /// Building scheme, and an area plan on L1. That plan points to the scheme and is made the
        /// active view.
        /// </summary>
        private class Model
        {
            public Document Doc = new Document();
            public Level L1, L2;
            public ViewPlan AreaPlan;

            public Model()
            {
                using (var t = new Transaction(Doc, "model"))
                {
                    t.Start();
                    L1 = Doc.AddElement(new Level { Name = "L1" });
                    L2 = Doc.AddElement(new Level { Name = "L2" });
                    var scheme = Doc.AddElement(new AreaScheme { Name = "Gross Building" });
                    AreaPlan = Doc.AddElement(new ViewPlan { Name = "Area L1", ViewType = ViewType.AreaPlan, LevelId = L1.Id });
                    // The plan names its scheme by element id under AREA_SCHEME_ID.
                    AreaPlan.AddParameter("Area Scheme", StorageType.ElementId, scheme.Id, BuiltInParameter.AREA_SCHEME_ID);
                    Doc.ActiveView = AreaPlan;
                    t.Commit();
                }
            }

            /// <summary>
            /// Adds a straight line from (x0, y0) to (x1, y1) at z = 0, on the given level or on L1
            /// when level is null. Only detail curves get the area plan as their owner view.
            /// </summary>
            public T Line<T>(T curve, double x0, double y0, double x1, double y1, Level level = null) where T : CurveElement
            {
                using (var t = new Transaction(Doc, "line"))
                {
                    t.Start();
                    curve.Category = Category.GetCategory(Doc, BuiltInCategory.OST_Lines);
                    curve.Location = new LocationCurve(Autodesk.Revit.DB.Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0)));
                    curve.LevelId = (level ?? L1).Id;
                    if (curve is DetailCurve) curve.OwnerViewId = AreaPlan.Id;
                    Doc.AddElement(curve);
                    t.Commit();
                }
                return curve;
            }

            /// <summary>
            /// Runs the command in a committed transaction while a dialog closer records each
            /// message box text. seen is taken after the commit, so it holds every message shown
            /// during the run.
            /// </summary>
            public Result Run(List<Element> els, out List<string> seen)
            {
                var boxes = new MessageBoxTexts();
                using (DialogCloser.Start(boxes.Handler))
                using (var t = new Transaction(Doc, "Area boundaries"))
                {
                    t.Start();
                    var r = new AreaManager(Doc).DrawAreaBoundaryCurves(els);
                    t.Commit();
                    seen = boxes.Texts;
                    return r;
                }
            }

            /// <summary>
            /// Boundaries are found by the OST_AreaSchemeLines category; Cast throws if an element
            /// of another type carries that category.
            /// </summary>
            public List<ModelCurve> Boundaries() =>
                new FilteredElementCollector(Doc).OfCategory(BuiltInCategory.OST_AreaSchemeLines).Cast<ModelCurve>().ToList();
        }

        [Fact]
        public void DetailLines_BecomeAreaBoundaryLinesOfTheirPlan_AndTheOriginalsAreGone()
        {
            var m = new Model();
            var a = m.Line(new DetailLine(), 0, 0, 10, 0);
            var b = m.Line(new DetailLine(), 10, 0, 10, 8);

            // The two connected lines (0,0)-(10,0) and (10,0)-(10,8) should turn into two
            // boundaries owned by the plan, and the report should count 2.
            var result = m.Run(new List<Element> { a, b }, out var seen);

            Assert.Equal(Result.Succeeded, result);
            Assert.Null(m.Doc.GetElement(a.Id));
            Assert.Null(m.Doc.GetElement(b.Id));
            var boundaries = m.Boundaries();
            Assert.Equal(2, boundaries.Count);
            Assert.All(boundaries, c => Assert.Equal(m.AreaPlan.Id, c.OwnerViewId));
            // Geometry is carried over: one boundary must end at (10, 8, 0), the end point of line
            // b.
            Assert.Contains(boundaries, c => c.GeometryCurve.GetEndPoint(1).IsAlmostEqualTo(new XYZ(10, 8, 0)));
            Assert.Contains(seen, s => s.Contains("2 area boundary lines have been added."));
        }

        [Fact]
        public void ModelCurves_MustShareThePlansLevel_AndOneKindOfLine_ElseNothingChanges()
        {
            var m = new Model();
            var onL1 = m.Line(new ModelLine(), 0, 0, 5, 0);
            var onL2 = m.Line(new ModelLine(), 0, 5, 5, 5, m.L2);
            var detail = m.Line(new DetailLine(), 0, 9, 5, 9);

            // onL2 lies on L2, not the plan's level L1, so the pair is refused before anything is
            // drawn.
            Assert.Equal(Result.Cancelled, m.Run(new List<Element> { onL1, onL2 }, out var seen1));
            Assert.Contains(seen1, s => s.Contains("Model Curves must be in the same level as Area Plan."));
            // A model line mixed with a detail line is refused as well.
            Assert.Equal(Result.Cancelled, m.Run(new List<Element> { onL1, detail }, out var seen2));
            Assert.Contains(seen2, s => s.Contains("All lines must be same type"));
            // An empty selection is cancelled, and after all three refusals there are still no
            // boundaries and onL1 still exists.
            Assert.Equal(Result.Cancelled, m.Run(new List<Element>(), out _));
            Assert.Empty(m.Boundaries());
            Assert.NotNull(m.Doc.GetElement(onL1.Id));

            // With the offending lines left out, the same L1 model line succeeds: one boundary is
            // made and the source line is deleted.
            Assert.Equal(Result.Succeeded, m.Run(new List<Element> { onL1 }, out _));
            Assert.Single(m.Boundaries());
            Assert.Null(m.Doc.GetElement(onL1.Id));
        }

        [Fact]
        public void AnActiveViewThatIsNoAreaPlan_CancelsTheJob()
        {
            var m = new Model();
            var a = m.Line(new DetailLine(), 0, 0, 10, 0);
            using (var t = new Transaction(m.Doc, "view"))
            {
                t.Start();
                // The new plan keeps its default ViewType, not AreaPlan, so the command refuses it
                // and line a stays in the document.
                m.Doc.ActiveView = m.Doc.AddElement(new ViewPlan { Name = "Floor L1", LevelId = m.L1.Id });
                t.Commit();
            }
            Assert.Equal(Result.Cancelled, m.Run(new List<Element> { a }, out var seen));
            Assert.Contains(seen, s => s.Contains("Area Plan must be selected"));
            Assert.NotNull(m.Doc.GetElement(a.Id));
        }
    }
}
