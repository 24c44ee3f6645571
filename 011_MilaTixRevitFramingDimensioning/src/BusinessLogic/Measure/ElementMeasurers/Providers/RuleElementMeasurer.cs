using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers.Providers
{
    /// <summary>
    /// Measures an element's box in a view: its extent across the view and up it, as the rule asks, each with its
    /// dimension line at the rule's offset below (or left of) the box.
    /// </summary>
    public class RuleElementMeasurer
    {
        private readonly ElementMeasureRule _rule;
        private readonly View _view;

        public RuleElementMeasurer(ElementMeasureRule rule, View view)
        {
            _rule = rule;
            _view = view;
        }

        public List<MeasuredDimension> Measure(Element element)
        {
            var result = new List<MeasuredDimension>();
            var box = element?.get_BoundingBox(null);
            if (box == null || _view == null) return result;
            var corners = new[] { box.Min, box.Max, new XYZ(box.Min.X, box.Max.Y, box.Min.Z), new XYZ(box.Max.X, box.Min.Y, box.Max.Z),
                new XYZ(box.Min.X, box.Min.Y, box.Max.Z), new XYZ(box.Max.X, box.Max.Y, box.Min.Z), new XYZ(box.Min.X, box.Max.Y, box.Max.Z), new XYZ(box.Max.X, box.Min.Y, box.Min.Z) };
            if (_rule.MeasureHorizontal) Add(result, element, corners, _view.RightDirection, _view.UpDirection);
            if (_rule.MeasureVertical) Add(result, element, corners, _view.UpDirection, _view.RightDirection);
            return result;
        }

        private void Add(List<MeasuredDimension> result, Element element, XYZ[] corners, XYZ along, XYZ across)
        {
            var spans = corners.Select(c => c.DotProduct(along)).ToList();
            var value = spans.Max() - spans.Min();
            if (value < 1e-9) return;
            var low = corners.Min(c => c.DotProduct(across)) - _rule.Offset;
            result.Add(new MeasuredDimension
            {
                ElementId = element.Id.Value,
                ViewId = _view.Id.Value,
                Direction = along,
                LineStart = along * spans.Min() + across * low,
                Value = value
            });
        }
    }
}
