/*
 * Tests the wall explode command, which replaces each multi-layer wall with one single-layer wall
 * per layer. It makes one wall type per material and thickness, rehosts inserts on the structural
 * layer, and keeps the join settings and the height. Each test builds a small model through Model,
 * runs CommandRunner.Explode on a list of elements, and inspects what is left in the document.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.ExplodeWall;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests never overlap with
    /// others that use modal dialogs.
    /// </summary>
    [Collection("Modal dialogs")]
    public class ExplodeWallTests
    {
        /// <summary>
        /// Sets up a document with a level and a window type, and wraps each change in its own
        /// transaction so that every element is created between Start and Commit.
        /// </summary>
        private class Model
        {
            public Document Doc = new Document();
            public UIApplication UiApp;
            public Level Level;
            public FamilySymbol WindowType;

            public Model()
            {
                UiApp = new UIApplication(null) { ActiveUIDocument = new UIDocument(Doc) };
                using (var t = new Transaction(Doc, "model"))
                {
                    t.Start();
                    Level = Doc.AddElement(new Level { Name = "L1" });
                    WindowType = Doc.AddElement(new FamilySymbol { Name = "W 900", FamilyName = "Window", Category = Category.GetCategory(Doc, BuiltInCategory.OST_Windows) });
                    t.Commit();
                }
            }

            /// <summary>
            /// If f throws, Commit is skipped and the using block disposes the open transaction.
            /// </summary>
            public T InTransaction<T>(System.Func<T> f)
            {
                using (var t = new Transaction(Doc, "model"))
                {
                    t.Start();
                    var r = f();
                    t.Commit();
                    return r;
                }
            }

            public Material Material(string name) =>
                InTransaction(() => Doc.AddElement(new Material { Name = name, Category = Category.GetCategory(Doc, BuiltInCategory.OST_Materials) }));

            public WallType Type(string name, params CompoundStructureLayer[] layers) => InTransaction(() =>
            {
                var type = Doc.AddElement(new WallType { Name = name, FamilyName = "Basic Wall" });
                type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(layers));
                return type;
            });

            /// <summary>
            /// Height 10, base offset 0, and neither flipped nor structural; the height 10 is
            /// asserted later on each layer wall.
            /// </summary>
            public Wall Wall(WallType type, double x0, double y0, double x1, double y1) => InTransaction(() =>
                Autodesk.Revit.DB.Wall.Create(Doc, Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0)), type.Id, Level.Id, 10, 0, false, false));

            public List<Wall> Walls() => new FilteredElementCollector(Doc).OfClass(typeof(Wall)).Cast<Wall>().ToList();
        }

        [Fact]
        public void AThreeLayerWall_BecomesThreeWallsOfOneLayer_KeepingItsJoinAndItsWindow()
        {
            var m = new Model();
            var brick = m.Material("Brick");
            var concrete = m.Material("Concrete");
            var plaster = m.Material("Plaster");
            // Layer widths are in feet: 0.3, 0.6 and 0.1 make the wall 1.0 thick.
            var threeLayers = m.Type("Exterior 3L",
                new CompoundStructureLayer(0.3, MaterialFunctionAssignment.Finish1, brick.Id),
                new CompoundStructureLayer(0.6, MaterialFunctionAssignment.Structure, concrete.Id),
                new CompoundStructureLayer(0.1, MaterialFunctionAssignment.Finish2, plaster.Id));
            var single = m.Type("Partition", new CompoundStructureLayer(0.4, MaterialFunctionAssignment.Structure, concrete.Id));
            var wall = m.Wall(threeLayers, 0, 0, 10, 0);
            // The neighbour starts at the wall's end and runs at a slant, so each layer wall must
            // reach a different X to meet it.
            var neighbour = m.Wall(single, 10, 0, 12, 10);
            var window = m.InTransaction(() =>
            {
                var w = m.Doc.Create.NewFamilyInstance(new XYZ(5, 0, 0), m.WindowType, wall, m.Level, StructuralType.NonStructural);
                w.AddParameter("Mark", StorageType.String, "W1");
                // Joins are disallowed at end 0 only, and every layer wall is expected to keep
                // that setting.
                WallUtils.DisallowWallJoinAtEnd(wall, 0);
                return w;
            });

            new CommandRunner(m.UiApp).Explode(new List<Element> { wall, neighbour });

            Assert.Null(m.Doc.GetElement(wall.Id));
            Assert.Null(m.Doc.GetElement(window.Id));
            Assert.NotNull(m.Doc.GetElement(neighbour.Id));
            // Sorting by start Y runs from exterior to interior. Starting at -0.5, brick spans to
            // -0.2 with its centre at -0.35, concrete spans to 0.4 with its centre at 0.1, and
            // plaster spans to 0.5 with its centre at 0.45.
            var layers = m.Walls().Where(w => w.Id != neighbour.Id).OrderBy(w => ((LocationCurve)w.Location).Curve.GetEndPoint(0).Y).ToList();
            // Each name is the material plus the thickness in millimetres: 0.3 ft times 304.8
            // gives 91.44, 0.6 gives 182.88, and 0.1 gives 30.48.
            Assert.Equal(new[] { "Brick 91.44 mm", "Concrete 182.88 mm", "Plaster 30.48 mm" }, layers.Select(w => w.WallType.Name));
            // side by side where the layers were (the wall's exterior is on -Y)
            Assert.Equal(new[] { -0.35, 0.1, 0.45 }, layers.Select(w => System.Math.Round(((LocationCurve)w.Location).Curve.GetEndPoint(0).Y, 6)));
            // each still meets the neighbour's location line, and keeps the start that may not join
            var neighbourLine = (Line)((LocationCurve)neighbour.Location).Curve;
            // The cross product with the line's direction measures how far the end point lies off
            // the neighbour's infinite line; a length under 1e-6 means the end lies on it.
            Assert.All(layers, w => Assert.True((((LocationCurve)w.Location).Curve.GetEndPoint(1) - neighbourLine.Origin).CrossProduct(neighbourLine.Direction).GetLength() < 1e-6));
            Assert.All(layers, w => Assert.False(WallUtils.IsWallJoinAllowedAtEnd(w, 0)));
            Assert.All(layers, w => Assert.Equal(10, w.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble()));
            // the window is hosted again by the structural layer, with its values
            var newWindow = new FilteredElementCollector(m.Doc).OfCategory(BuiltInCategory.OST_Windows).WhereElementIsNotElementType().Cast<FamilyInstance>().Single();
            Assert.Equal(layers[1].Id, newWindow.Host.Id);
            Assert.Equal("W1", newWindow.LookupParameter("Mark").AsString());
            // The structural layer's centre is at Y 0.1, so the window moves from (5, 0, 0) to (5,
            // 0.1, 0).
            Assert.True(new XYZ(5, 0.1, 0).IsAlmostEqualTo(((LocationPoint)newWindow.Location).Point));
        }

        [Fact]
        public void LayerTypes_AreMadeOnce_MembranesGetNoWall_AndOneLayerWallsStay()
        {
            var m = new Model();
            var brick = m.Material("Brick");
            var concrete = m.Material("Concrete");
            var type = m.Type("Exterior 2L+M",
                new CompoundStructureLayer(0.3, MaterialFunctionAssignment.Finish1, brick.Id),
                new CompoundStructureLayer(0, MaterialFunctionAssignment.Membrane, ElementId.InvalidElementId),
                new CompoundStructureLayer(0.6, MaterialFunctionAssignment.Structure, concrete.Id));
            var single = m.Type("Partition", new CompoundStructureLayer(0.4, MaterialFunctionAssignment.Structure, concrete.Id));
            var a = m.Wall(type, 0, 0, 10, 0);
            var b = m.Wall(type, 0, 20, 10, 20);
            var c = m.Wall(single, 0, 40, 10, 40);
            // a generic model that is not a family instance (as a direct shape) where wall a stands
            m.InTransaction(() => m.Doc.AddElement(new Group { Category = Category.GetCategory(m.Doc, BuiltInCategory.OST_GenericModel), BoundingBox = new BoundingBoxXYZ { Min = new XYZ(4, -1, 0), Max = new XYZ(6, 1, 3) } }));

            new CommandRunner(m.UiApp).Explode(new List<Element> { a, b, c });

            // Walls a and b each give two walls, the membrane giving none, and c stays: 2 + 2 + 1
            // = 5, so the generic model over wall a does not stop it from exploding.
            Assert.Equal(5, m.Walls().Count);
            Assert.NotNull(m.Doc.GetElement(c.Id));
            // Two walls used the same layers, yet only two new types exist, so each type is made
            // once and reused.
            Assert.Equal(new[] { "Brick 91.44 mm", "Concrete 182.88 mm" }, new FilteredElementCollector(m.Doc).OfClass(typeof(WallType)).Select(t => t.Name).Where(n => n.EndsWith(" mm")).OrderBy(n => n));
        }

        [Fact]
        public void ALayerWithoutMaterial_IsReported_AndTheWallStays()
        {
            var m = new Model();
            var brick = m.Material("Brick");
            var type = m.Type("Unfinished",
                new CompoundStructureLayer(0.3, MaterialFunctionAssignment.Finish1, brick.Id),
                new CompoundStructureLayer(0.6, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId));
            var wall = m.Wall(type, 0, 0, 10, 0);

            var boxes = new MessageBoxTexts();
            // While the closer is open, the message box is handled by boxes.Handler, and its text
            // is read back from boxes.Texts.
            using (var d = DialogCloser.Start(boxes.Handler))
                new CommandRunner(m.UiApp).Explode(new List<Element> { wall });

            // The missing material gives a single message, and the wall stays without any layer
            // types being created.
            Assert.Single(boxes.Texts);
            Assert.Single(m.Walls());
            Assert.NotNull(m.Doc.GetElement(wall.Id));
            Assert.DoesNotContain(new FilteredElementCollector(m.Doc).OfClass(typeof(WallType)), t => t.Name.EndsWith(" mm"));
        }
    }
}
