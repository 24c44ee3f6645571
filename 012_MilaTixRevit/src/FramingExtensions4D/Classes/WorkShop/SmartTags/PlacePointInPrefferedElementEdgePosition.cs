/*
 * Turns an element's view bounding box into view coordinates once, then picks tag points from it.
 * The constructor passes all eight box corners through the box's own transform and then through
 * any link transform. It projects each corner onto the view's right, up and view directions to get
 * a minimum, maximum and center on each axis. GetPoint picks a right and an up value from the
 * detail's preferred positions and maps them back to model space at the box's center depth.
 */
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// The point of an element's box, seen in a view, that a tagging detail's preferred position
    /// names: its left or right edge, its top or bottom edge, or its middle.
    /// </summary>
    public class PlacePointInPrefferedElementEdgePosition
    {
        private readonly View _view;
        private readonly XYZ _min, _max, _center;

        public PlacePointInPrefferedElementEdgePosition(Element element, View view, Transform linkedElTransform)
        {
            _view = view;
            var box = element.get_BoundingBox(view);
            // A host element has no link transform, and Identity leaves its corners in place.
            var t = linkedElTransform ?? Transform.Identity;
            // All eight corners are needed because, for a rotated box, the extremes along the view
            // axes can come from any corner.
            var corners = (from x in new[] { box.Min.X, box.Max.X }
                           from y in new[] { box.Min.Y, box.Max.Y }
                           from z in new[] { box.Min.Z, box.Max.Z }
                           select t.OfPoint(box.Transform.OfPoint(new XYZ(x, y, z)))).ToList();
            // in view coordinates: right, up, depth
            var r = corners.Select(c => c.DotProduct(view.RightDirection)).ToList();
            var u = corners.Select(c => c.DotProduct(view.UpDirection)).ToList();
            var d = corners.Select(c => c.DotProduct(view.ViewDirection)).ToList();
            // X, Y and Z here hold right, up and depth values, not model coordinates.
            _min = new XYZ(r.Min(), u.Min(), d.Min());
            _max = new XYZ(r.Max(), u.Max(), d.Max());
            _center = (_min + _max) / 2;
        }

        public XYZ GetPoint(TaggingDetails tagD)
        {
            double right, up;
            switch (tagD.PreferredPosition.TagginRulePositionHorizontal)
            {
                case TagginRulePositionHorizontal.Left:
                // Left and LeftOutside give the same point, at the box's minimum right value.
                case TagginRulePositionHorizontal.LeftOutside: right = _min.X; break;
                case TagginRulePositionHorizontal.Right:
                case TagginRulePositionHorizontal.RightOutside: right = _max.X; break;
                // InWall, the view-edge options and NonRebarAnchored all fall back to the middle;
                // the vertical switch below does the same for its unlisted options.
                default: right = _center.X; break;
            }
            switch (tagD.PreferredPosition.TagginRulePositionVertical)
            {
                case TagginRulePositionVertical.Up:
                case TagginRulePositionVertical.TopOutside:
                case TagginRulePositionVertical.TopInside: up = _max.Y; break;
                case TagginRulePositionVertical.Down:
                case TagginRulePositionVertical.BottomOutside: up = _min.Y; break;
                default: up = _center.Y; break;
            }
            // Rebuilds a model point from the three projections; this inverts them because a
            // view's right, up and view directions are orthonormal. For example, with right
            // (1,0,0), up (0,0,1), view (0,-1,0) and a Left/Up choice, the result is (min right,
            // -center depth, max up).
            return _view.RightDirection * right + _view.UpDirection * up + _view.ViewDirection * _center.Z;
        }
    }
}
