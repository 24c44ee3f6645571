/*
 * Tests the intersection finders against a searcher that returns a fixed set of beams and counts
 * how often it is asked. Model builds a host beam along X and two beams crossing it along Y, one
 * inside the host's span and one beyond it. Each test wraps the host in an ElementHost and passes
 * the searcher to a finder. The cached-finder test checks how often the searcher runs and that a
 * later query returns the first result; the plain-finder test checks the hit point and the clipped
 * crossing segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using MilaTix.Revit.InsertExtensions.Model;
using MilaTix.Revit.InsertExtensions.Model.Base;
using MilaTix.Revit.InsertExtensions.Searching.ElementSearchers;
using Xunit;

namespace MilaTix.Tests
{
    public class InsertExtensionsTests
    {
        /// <summary>
        /// Ignores the host and rule it is given and returns every element in Elements paired with
        /// the identity transform, adding one to Calls for each call so a test can count the
        /// searches a finder made.
        /// </summary>
        private class CountingSearcher : IElementSearcher
        {
            public List<Element> Elements = new List<Element>();
            public int Calls;
            public IEnumerable<Tuple<Element, Transform>> FindElementsAround(ElementHost elementHost, SDRule rule)
            {
                Calls++;
                // ToList builds the tuples during the call, so elements added to Elements
                // afterwards are not in a result already returned.
                return Elements.Select(e => Tuple.Create(e, Transform.Identity)).ToList();
            }
        }

        /// <summary>
        /// Adds a family instance to the document and gives it a straight location line from a to
        /// b.
        /// </summary>
        private static Element Beam(Document doc, XYZ a, XYZ b)
        {
            var e = doc.AddElement(new FamilyInstance());
            e.Location = new LocationCurve(Line.CreateBound(a, b));
            return e;
        }

        // The host runs along X from 0 to 10; beams cross it along Y.
        private static (Document doc, CountingSearcher searcher, Element host) Model()
        {
            var doc = new Document();
            var searcher = new CountingSearcher();
            searcher.Elements.Add(Beam(doc, new XYZ(2, -5, 0), new XYZ(2, 5, 0)));
            searcher.Elements.Add(Beam(doc, new XYZ(20, -5, 0), new XYZ(20, 5, 0)));
            return (doc, searcher, Beam(doc, XYZ.Zero, new XYZ(10, 0, 0)));
        }

        [Fact]
        public void CachedFinder_SearchesOnce_AndKeepsTheFirstResult()
        {
            var (doc, searcher, host) = Model();
            var finder = new CachedIntersectionFinder(new ElementHost(host), new SDRule(), searcher);

            var first = finder.FindIntersections(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), new List<Plane>(), new List<XYZ>());
            var second = finder.FindIntersections(Line.CreateBound(new XYZ(15, 0, 0), new XYZ(25, 0, 0)), new List<Plane>(), new List<XYZ>());
            finder.FindElementsAround();
            finder.FindElementsAround();

            // Four finder calls lead to only two searches.
            Assert.Equal(2, searcher.Calls);
            // Only the beam at x = 2 crosses the line from x = 0 to 10; the one at x = 20 lies
            // past its end.
            Assert.Single(first);
            // The second line runs from x = 15 to 25 and would meet the beam at x = 20, so finding
            // the same elements shows the first result was kept.
            Assert.Equal(first.Select(x => x.Item1), second.Select(x => x.Item1));
        }

        [Fact]
        public void Finder_KeepsCrossingElementsAlongTheDirections_ClippedByThePlanes()
        {
            var (doc, searcher, host) = Model();
            // A third beam at x = 4 that rises from z = -1 to z = 1 as it crosses. With BasisY as
            // the only direction it is left out, and only the beam at x = 2 is found. With no
            // directions both crossing beams are kept, which gives the count of 2 below.
            searcher.Elements.Add(Beam(doc, new XYZ(4, -5, -1), new XYZ(4, 5, 1)));
            var finder = new IntersectionsFinder(new ElementHost(host), new SDRule(), searcher);
            // The host's sides: y between -1 and 1.
            var planes = new List<Plane> { Plane.CreateByNormalAndOrigin(XYZ.BasisY, new XYZ(0, 1, 0)), Plane.CreateByNormalAndOrigin(-XYZ.BasisY, new XYZ(0, -1, 0)) };

            var found = finder.FindIntersections(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), planes, new List<XYZ> { XYZ.BasisY });

            var hit = Assert.Single(found);
            // Item4 is the crossing point on the host line. Item5 is the beam's segment cut by the
            // planes: the beam runs from y = -5 to 5, and the planes at y = ±1 trim it to
            // (2,-1,0)–(2,1,0).
            Assert.True(hit.Item4.IsAlmostEqualTo(new XYZ(2, 0, 0)));
            Assert.True(hit.Item5.GetEndPoint(0).IsAlmostEqualTo(new XYZ(2, -1, 0)) && hit.Item5.GetEndPoint(1).IsAlmostEqualTo(new XYZ(2, 1, 0)));
            Assert.Equal(2, finder.FindIntersections(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), planes, new List<XYZ>()).Count);
        }
    }
}
