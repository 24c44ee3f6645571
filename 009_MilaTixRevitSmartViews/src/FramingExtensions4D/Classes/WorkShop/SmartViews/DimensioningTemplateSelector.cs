using System.Collections.Generic;
using System.Xml.Serialization;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>The dimensioning configuration a view rule dimensions its views with ("-1": Smart Dimensions by rules).</summary>
    public class DimensioningTemplateSelector
    {
        public GuidAndName DimensioningGUID { get; set; } = new GuidAndName();

        [XmlIgnore]
        public List<GuidAndName> AllTemplates { get; set; } = new List<GuidAndName>();
    }
}
