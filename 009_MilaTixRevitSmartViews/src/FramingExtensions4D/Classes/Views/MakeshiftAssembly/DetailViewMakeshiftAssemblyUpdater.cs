using MilaTix.ElementUtils;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MilaTix.Revit.FramingExtensions4D.Classes.Views.SmartViews;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using MilaTix.Utilities;

namespace MilaTix.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>Brings made views back in line with their element and rule.</summary>
    public class DetailViewMakeshiftAssemblyUpdater : DetailViewMakeshiftAssemblyControllerBase
    {
        private readonly UIDocument _uiDoc;

        public DetailViewMakeshiftAssemblyUpdater(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>Names the view after the element's mark (or the stack's name) and its rule; a taken name gets a counter.</summary>
        public void SetViewNameWithTryCounter(DetailViewNameSettings settings, Element host, SmartViewConfigItem item, View view, string stackViewName)
        {
            var elementName = !string.IsNullOrEmpty(stackViewName) ? stackViewName : host.GetMark();
            if (string.IsNullOrEmpty(elementName)) elementName = host.Id.ToString();
            view.Name = SmartViewsCreate.GetUniqueViewName(_uiDoc.Document, settings.GetViewName(elementName, item.ViewName), view);
        }

        /// <summary>
        /// Moves and turns each view's box to where its rule now puts it for the host (the host may have moved or
        /// turned), and sizes it to the host.
        /// </summary>
        public static void UpdateSmartViewSectionBoxSizePositionAndRotation(List<View> views, SmartViewsWorkShopmanager configuration, SmartViewConfig config, FramingHost host)
        {
            foreach (var view in views)
            {
                var item = config.GetViewConfigItem(view);
                if (item == null) continue;
                var box = SmartViewsCreate.GetSectionBox(host, item, new List<Element> { host.DirectFrameHost });
                if (box == null) continue;
                var t = box.Transform;
                if (view is View3D view3D)
                    view3D.SetOrientation(new ViewOrientation3D(t.Origin, t.BasisY, -t.BasisZ));
                else
                {
                    // a section is turned about the vertical through its origin, then moved
                    var angle = System.Math.Atan2(view.RightDirection.CrossProduct(t.BasisX).DotProduct(XYZ.BasisZ), view.RightDirection.DotProduct(t.BasisX));
                    if (System.Math.Abs(angle) > 1e-9) ElementTransformUtils.RotateElement(view.Document, view.Id, Line.CreateUnbound(view.Origin, XYZ.BasisZ), angle);
                    ElementTransformUtils.MoveElement(view.Document, view.Id, t.Origin - view.Origin);
                }
                view.CropBox = box;
                (view as View3D)?.SetSectionBox(box);
                view.Scale = item.Scale;
            }
        }
    }
}
