using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// Dimensions an item and gives the dimensions it created.
    /// </summary>
    public interface IElementMeasurer<T>
    {
        IEnumerable<Dimension> Measure(T item);
    }
}
