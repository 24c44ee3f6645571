/*
 * Checks that the type-based element provider returns only elements of the class asked for,
 * leaving out family instances and element types.
 */
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.BimCore.Services.ElementProviders;
using Xunit;

namespace MilaTix.Tests
{
    public class ElementsProviderTests
    {
        [Fact]
        public void ElementsProviderOfType_GivesJustTheElementsOfItsClass()
        {
            var doc = new Document();
            var level = doc.AddElement(new Level { Name = "L1" });
            var wallA = doc.AddElement(new Wall { Name = "A", Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
            var wallB = doc.AddElement(new Wall { Name = "B", Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(0, 5, 0))) });
            doc.AddElement(new FamilyInstance { Name = "Chair", Location = new LocationPoint(new XYZ(1, 1, 0)) });
            // The chair and the wall type give the filter something it must leave out.
            doc.AddElement(new WallType { Name = "Generic" });

            var walls = new ElementsProviderOfType(typeof(Wall)).Provide(doc);
            // The provider's order is not asserted, so the ids are sorted before they are compared
            // with the two walls.
            Assert.Equal(new[] { wallA.Id, wallB.Id }, walls.Select(w => w.Id).OrderBy(id => id.Value));
            Assert.Equal(level.Id, new ElementsProviderOfType(typeof(Level)).Provide(doc).Single().Id);
        }
    }
}
