using System;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap
{
    public static class TagOverlapFixer
    {
        /// <summary>
        /// A tag box's size in a vertical view: its width along the (horizontal) right direction
        /// and its height along world Z.
        /// </summary>
        public static Tuple<double, double> GetTagDimensionsOnPlaneZ(BoundingBoxXYZ bbox, XYZ rightDir)
        {
            var flatRight = new XYZ(rightDir.X, rightDir.Y, 0).Normalize();
            var corners = (from x in new[] { bbox.Min.X, bbox.Max.X }
                           from y in new[] { bbox.Min.Y, bbox.Max.Y }
                           from z in new[] { bbox.Min.Z, bbox.Max.Z }
                           select bbox.Transform.OfPoint(new XYZ(x, y, z))).ToList();
            var along = corners.Select(c => c.DotProduct(flatRight)).ToList();
            var up = corners.Select(c => c.Z).ToList();
            return Tuple.Create(along.Max() - along.Min(), up.Max() - up.Min());
        }
    }
}
