/*
 * Checks the framing-dimensioning code against an in-memory Revit document. It covers the schema
 * factory's map field, the single-element measurer on a straight wall and on a boxed column, how
 * the generic measurer behaves inside an open transaction, and the parallel-line comparer. The
 * Model helper builds one document with a plan view, two dimension types, a wall and a column,
 * makes the plan active, and hands the document out through a DocumentContainer. Each measuring
 * test builds its own Model, so dimensions added by one test never show up in another test's
 * counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MilaTix.Revit.FramingDimensioning.Common.Factories;
using MilaTix.Revit.FramingDimensioning.DataAccess.Repositories;
using Xunit;

namespace MilaTix.Tests
{
    public class FramingDimensioningTests
    {
        /// <summary>
        /// Both schemas come from one factory, so the name given to its constructor becomes the
        /// schema name. The plain Create gives string values and Create&lt;int&gt; gives int
        /// values, both in a Guid-keyed map field called name.
        /// </summary>
        [Fact]
        public void SchemaFactory_MakesAGuidKeyedMapSchema_OfTheValueType()
        {
            var factory = new SchemaFactory("DimensionRepository");
            var strings = factory.Create(Guid.NewGuid());
            var ints = factory.Create<int>(Guid.NewGuid());

            Assert.Equal("DimensionRepository", strings.SchemaName);
            var field = strings.GetField("name");
            Assert.Equal((ContainerType.Map, typeof(Guid), typeof(string)), (field.ContainerType, field.KeyType, field.ValueType));
            Assert.Equal(typeof(int), ints.GetField("name").ValueType);
        }

        /// <summary>
        /// Shared fixture for the measuring tests, holding the document and the elements they
        /// measure.
        /// </summary>
        private class Model
        {
            public Document Doc = new Document();
            public ViewPlan Plan;
            public DimensionType Linear, Arrows;
            public Wall Wall;
            public FamilyInstance Column;

            public Model()
            {
                Plan = Doc.AddElement(new ViewPlan { Name = "Level 1" });
                Linear = Doc.AddElement(new DimensionType { Name = "Linear" });
                Arrows = Doc.AddElement(new DimensionType { Name = "Arrows" });
                // The wall runs 12 along X and rises 3 in Z. The tests expect a length of 12, not
                // the 3D distance of about 12.37 from (0,0,0) to (12,0,3), so the rise plays no
                // part in the value.
                Wall = Doc.AddElement(new Wall { Location = new LocationCurve(Line.CreateBound(new XYZ(0, 0, 0), new XYZ(12, 0, 3))) });
                Wall.AddParameter("Width", StorageType.Double, 0.5);
                // The column's box spans 2 in X (1 to 3) and 3 in Y (1 to 4), which are the width
                // and height the box test expects; its 10 of height in Z is not measured.
                Column = Doc.AddElement(new FamilyInstance { BoundingBox = new BoundingBoxXYZ { Min = new XYZ(1, 1, 0), Max = new XYZ(3, 4, 10) } });
                // The box test passes no view and expects its dimensions in the active view, so
                // the plan must be made active here.
                Doc.ActiveView = Plan;
            }

            /// <summary>
            /// Each call wraps the same document in a new UIApplication and UIDocument, so a
            /// measurer built from it writes its dimensions into Doc.
            /// </summary>
            public DocumentContainer Container()
            {
                var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(Doc) };
                return new DocumentContainer(uiApp, false, true);
            }
        }

        /// <summary>
        /// The rule names the Arrows type by its id value and asks for an offset of 2. The
        /// dimension line's first end point must then lie 2 from the wall's start at the origin,
        /// and the new dimension must be added to the document. Measuring null gives null, not an
        /// empty sequence.
        /// </summary>
        [Fact]
        public void SingleElementMeasurer_DimensionsAStraightElementsLength_WithTheRulesType()
        {
            var m = new Model();
            var rule = new ElementMeasureRule { DimensionType = new DimensionTypeInfo { IdValue = m.Arrows.Id.Value }, Offset = 2 };
            var measurer = new SingleElementMeasurerGeneric(m.Container(), rule, new DimensionTypesRepository(m.Doc), m.Plan);

            var dim = measurer.Measure(m.Wall).Single();

            Assert.Equal(12, dim.Value.Value, 9);
            Assert.Equal(m.Arrows.Id, dim.DimensionType.Id);
            Assert.Equal(m.Plan.Id, dim.View.Id);
            Assert.Equal(2, ((Line)dim.Curve).GetEndPoint(0).DistanceTo(new XYZ(0, 0, 0)), 9);
            Assert.Contains(dim, m.Doc.Elements);
            Assert.Null(measurer.Measure(null));
        }

        /// <summary>
        /// An empty rule names no dimension type, so both dimensions are expected to use Linear. A
        /// null view puts them in the active plan, and exactly two dimensions are added, in the
        /// order 2 then 3.
        /// </summary>
        [Fact]
        public void Measurer_DimensionsABoxesWidthAndHeight_InTheActiveView_WithTheDefaultTypeForAnUnknownRuleType()
        {
            var m = new Model();
            var measurer = new SingleElementMeasurerGeneric(m.Container(), new ElementMeasureRule(), new DimensionTypesRepository(m.Doc), null);

            var dims = measurer.Measure(m.Column).ToList();

            Assert.Equal(new double?[] { 2, 3 }, dims.Select(d => d.Value));
            Assert.All(dims, d => Assert.Equal(m.Linear.Id, d.DimensionType.Id));
            Assert.Equal(2, m.Doc.Elements.OfType<Dimension>().Count());
        }

        /// <summary>
        /// The first dimension is made outside any transaction and survives. The second, made while
        /// the outer transaction is open, is counted there and then removed by the rollback,
        /// leaving only the first with its value of 12.
        /// </summary>
        [Fact]
        public void Measurer_InsideAnOpenTransaction_IsUndoneWithIt()
        {
            var m = new Model();
            var measurer = new ElementMeasurerGeneric(m.Container().UiDoc);
            var kept = measurer.MeasureElement(m.Wall, new ElementMeasureRule(), m.Plan).Single();
            using (var t = new Transaction(m.Doc, "outer"))
            {
                t.Start();
                measurer.MeasureElement(m.Wall, new ElementMeasureRule(), m.Plan);
                Assert.Equal(2, m.Doc.Elements.OfType<Dimension>().Count());
                t.RollBack();
            }
            Assert.Equal(12, m.Doc.Elements.OfType<Dimension>().Single(d => d.Id == kept.Id).Value.Value, 9);
            Assert.Single(m.Doc.Elements.OfType<Dimension>());
        }

        /// <summary>
        /// a runs along (1,1,0) and b along (-3,-3,0): they point opposite ways but are parallel,
        /// so they compare equal. c runs along X and does not, so Distinct keeps two of the three
        /// lines.
        /// </summary>
        [Fact]
        public void ParallelLinesComparer_GroupsParallelAndOppositeLines()
        {
            var comparer = new ParallelLinesDirectionEqualityComparer();
            var a = Line.CreateBound(XYZ.Zero, new XYZ(1, 1, 0));
            var b = Line.CreateBound(new XYZ(5, 0, 0), new XYZ(2, -3, 0));
            var c = Line.CreateBound(XYZ.Zero, new XYZ(1, 0, 0));

            Assert.True(comparer.Equals(a, b));
            Assert.False(comparer.Equals(a, c));
            Assert.Equal(2, new[] { a, b, c }.Distinct(comparer).Count());
        }
    }
}
