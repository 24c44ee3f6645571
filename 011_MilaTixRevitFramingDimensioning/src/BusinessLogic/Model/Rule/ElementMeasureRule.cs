using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// A dimensioning rule: which sides of an element are measured, with which dimension type and at what offset
    /// from the element (in feet).
    /// </summary>
    public class ElementMeasureRule : INamedConfiguration
    {
        public Guid ID { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = "Default";

        public bool MeasureHorizontal { get; set; } = true;

        public bool MeasureVertical { get; set; } = true;

        public DimensionTypeInfo DimensionType { get; set; } = new DimensionTypeInfo();

        public double Offset { get; set; } = 1.0;

        public CutsSettings CutsSettings { get; set; }
    }

    /// <summary>The dimension type a rule uses, stored by its id.</summary>
    public class DimensionTypeInfo
    {
        public long IdValue { get; set; } = -1;

        [XmlIgnore]
        public ElementId Id => new ElementId(IdValue);
    }
}
