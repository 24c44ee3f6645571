using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.VB
{
    /// <summary>The views a legend component can show its family in, and what legend items show.</summary>
    internal static class LegendUtilities
    {
        internal class LegendComponentView
        {
            public string Name { get; set; }
            public int Value { get; set; }
        }

        /// <summary>The component views (the legend component view parameter's values) with their names.</summary>
        public static List<LegendComponentView> GetLegenComponentViews() => new List<LegendComponentView>
        {
            new LegendComponentView { Name = Ac.Mui.Localization.GetString("labelFloorPlan", "Floor Plan"), Value = -8 },
            new LegendComponentView { Name = Ac.Mui.Localization.GetString("labelCeilingPlan", "Ceiling Plan"), Value = -9 },
            new LegendComponentView { Name = Ac.Mui.Localization.GetString("labelElevationFront", "Elevation: Front"), Value = -7 },
            new LegendComponentView { Name = Ac.Mui.Localization.GetString("labelElevationBack", "Elevation: Back"), Value = -6 },
            new LegendComponentView { Name = Ac.Mui.Localization.GetString("labelElevationLeft", "Elevation: Left"), Value = -5 },
            new LegendComponentView { Name = Ac.Mui.Localization.GetString("labelElevationRight", "Elevation: Right"), Value = -4 },
        };

        /// <summary>
        /// The owner view and component view of the first legend item of the set; both stay as given when the set
        /// has no legend item.
        /// </summary>
        public static void GetLegendComponentCategoryData(Document document, ElementSet elements, ref long view, ref int componentView)
        {
            foreach (Element element in elements)
            {
                var p = element.get_Parameter(BuiltInParameter.LEGEND_COMPONENT_VIEW);
                if (p == null) continue;
                view = element.OwnerViewId.Value;
                componentView = p.AsInteger();
                return;
            }
        }
    }
}
