using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Common.ValueProviders.Interfaces;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Measure.Dimensioners;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// Measures an element in a view: a straight element (a line location) gets its length, any other
    /// element its width and height in the view's plane (as far as the rule measures across and up the view). The view
    /// is the one given, else the provider's, else the active view.
    /// </summary>
    public class ElementMeasurerGeneric
    {
        private const double Tolerance = 1e-9;
        private readonly UIDocument _uiDoc;
        private readonly IValueProvider<View> _viewProvider;

        public ElementMeasurerGeneric(UIDocument uiDoc)
            : this(uiDoc, null)
        {
        }

        public ElementMeasurerGeneric(UIDocument uiDoc, IValueProvider<View> viewProvider)
        {
            _uiDoc = uiDoc;
            _viewProvider = viewProvider;
            Dimensioner = new Dimensioner(uiDoc.Document);
        }

        public Dimensioner Dimensioner { get; }

        /// <summary>
        /// Creates the element's dimensions (in a transaction of its own when none is open) and gives
        /// them; an element with no location or box in the view gives an empty list.
        /// </summary>
        public IList<Dimension> MeasureElement(Element element, ElementMeasureRule rule, View view)
        {
            view = view ?? _viewProvider?.Provide() ?? _uiDoc.ActiveView;
            var doc = _uiDoc.Document;
            var result = new List<Dimension>();
            if (view == null) return result;

            Transaction transaction = null;
            if (!doc.IsModifiable)
            {
                transaction = new Transaction(doc, "Measure element");
                transaction.Start();
            }
            try
            {
                if (element.Location is LocationCurve lc && lc.Curve is Line line && !IsAlongViewDirection(line.Direction, view))
                {
                    var start = line.GetEndPoint(0);
                    var end = line.GetEndPoint(1);
                    var along = ProjectOnViewPlane(end - start, view).Normalize();
                    result.Add(Dimensioner.DimensionBetween(view, element, start, end, along, rule.Offset));
                }
                else if (element.get_BoundingBox(view) is BoundingBoxXYZ box)
                {
                    var min = box.Min;
                    var max = box.Max;
                    // signed: a view whose right or up runs against the model's axes measures the box backwards
                    var width = (max - min).DotProduct(view.RightDirection);
                    var height = (max - min).DotProduct(view.UpDirection);
                    if (Math.Abs(width) > Tolerance && rule.MeasureHorizontal)
                        result.Add(Dimensioner.DimensionBetween(view, element, min, min + view.RightDirection * width, view.RightDirection, -rule.Offset));
                    if (Math.Abs(height) > Tolerance && rule.MeasureVertical)
                        result.Add(Dimensioner.DimensionBetween(view, element, min, min + view.UpDirection * height, view.UpDirection, rule.Offset));
                }
                transaction?.Commit();
            }
            finally
            {
                if (transaction != null && transaction.HasStarted()) transaction.RollBack();
            }
            return result;
        }

        private static bool IsAlongViewDirection(XYZ direction, View view) =>
            direction.CrossProduct(view.ViewDirection).GetLength() < 1e-6;

        private static XYZ ProjectOnViewPlane(XYZ v, View view) =>
            v - view.ViewDirection * v.DotProduct(view.ViewDirection);
    }
}
