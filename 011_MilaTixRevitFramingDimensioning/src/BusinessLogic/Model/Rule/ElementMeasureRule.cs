using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// How an element is dimensioned: with which dimension type, and how far from the element the
    /// dimension line sits (in internal units, feet).
    /// </summary>
    public class ElementMeasureRule
    {
        public DimensionTypeInfo DimensionType { get; set; } = new DimensionTypeInfo();

        public double Offset { get; set; } = 1.0;
    }

    /// <summary>
    /// The dimension type a rule names, by id (kept as a number so the rule can be stored).
    /// </summary>
    public class DimensionTypeInfo
    {
        public long IdValue { get; set; } = -1;

        [XmlIgnore]
        public ElementId Id => new ElementId(IdValue);
    }
}
