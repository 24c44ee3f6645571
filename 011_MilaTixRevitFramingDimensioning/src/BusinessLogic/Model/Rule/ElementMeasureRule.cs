using System;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>A dimensioning rule: which of an element's extents a view gets dimensions for.</summary>
    public class ElementMeasureRule
    {
        public Guid ID { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = "Default";

        /// <summary>The element's extent across the view (along the view's right direction).</summary>
        public bool MeasureHorizontal { get; set; } = true;

        /// <summary>The element's extent up the view.</summary>
        public bool MeasureVertical { get; set; } = true;

        /// <summary>The dimension line's distance from the element's box, in feet.</summary>
        public double Offset { get; set; } = 1;

        public CutsSettings CutsSettings { get; set; }
    }
}
