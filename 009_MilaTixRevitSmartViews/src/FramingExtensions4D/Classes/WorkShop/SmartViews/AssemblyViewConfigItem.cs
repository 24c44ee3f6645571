/*
 * Maps a Revit view's own type to the kind of view rule that would make it, so a made view can be
 * classed as a section, elevation, plan or 3D view.
 */
using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>A view rule of a view configuration.</summary>
    public class AssemblyViewConfigItem : SmartViewConfigItem
    {
        /// <summary>The kind of rule a made view belongs to, from the view itself.</summary>
        public static RevitAssemblyViewType GetViewType(View view)
        {
            switch (view.ViewType)
            {
                // Detail views fall through to Section, so a Section rule matches both kinds of
                // view.
                case Autodesk.Revit.DB.ViewType.Section:
                case Autodesk.Revit.DB.ViewType.Detail:
                    return RevitAssemblyViewType.Section;
                case Autodesk.Revit.DB.ViewType.Elevation:
                    return RevitAssemblyViewType.Elevation;
                // Floor, ceiling and engineering plans all count as Plan.
                case Autodesk.Revit.DB.ViewType.FloorPlan:
                case Autodesk.Revit.DB.ViewType.CeilingPlan:
                case Autodesk.Revit.DB.ViewType.EngineeringPlan:
                    return RevitAssemblyViewType.Plan;
                case Autodesk.Revit.DB.ViewType.ThreeD:
                    return RevitAssemblyViewType.ThreeD;
                // Every other view type gives None.
                default:
                    return RevitAssemblyViewType.None;
            }
        }
    }
}
