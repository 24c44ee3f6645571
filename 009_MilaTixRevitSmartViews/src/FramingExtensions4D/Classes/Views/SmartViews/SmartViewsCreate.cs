using MilaTix.ElementUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using MilaTix.Revit.FramingExtensions4D.Frame.Layers;
using MilaTix.Utilities;

namespace MilaTix.Revit.FramingExtensions4D.Classes.Views.SmartViews
{
    /// <summary>
    /// Makes the views of a view configuration for elements: for each rule, a view looking at the elements from the
    /// rule's direction in the main vectors of the (direction) host, cropped to the elements' box with the rule's
    /// margin (the section box), named after the element (or stack) and the rule, keeping its rule.
    /// </summary>
    public class SmartViewsCreate
    {
        private readonly UIDocument _uiDoc;

        public SmartViewsCreate(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Adds to views one view per rule that makes views, for the hosts together; a rule that already has its
        /// view in the list is passed over (that view is kept). Runs inside the open transaction.
        /// </summary>
        public void CreateSmartViews(ref List<View> views, SmartViewConfig config, List<FramingHost> hosts, Dictionary<FrameLayerType, List<TotalFrame>> layerFrames,
            bool useForStackElements, string viewName, FramingHost stackViewHost, Transaction transaction, List<Element> selected = null)
        {
            var doc = _uiDoc.Document;
            if (hosts == null || hosts.Count == 0) return;
            var vectorsHost = useForStackElements && stackViewHost != null ? stackViewHost : hosts[0];
            var elements = hosts.Select(h => h.DirectFrameHost).ToList();
            // without a name given, views are named after the (first) element's mark, else its id
            if (string.IsNullOrEmpty(viewName)) viewName = elements[0].GetMark();
            if (string.IsNullOrEmpty(viewName)) viewName = elements[0].Id.ToString();

            foreach (var rule in config.AssemblyViewConfigItems.Where(r => r.IsCreateViewOrCreateFreeView(WorkshopViewType.Assembly)))
            {
                if (views.Any(v => UniqueComparer.IsEqual(rule, v))) continue;
                var view = CreateView(doc, rule, vectorsHost, elements);
                if (view == null) continue;
                view.Name = GetUniqueViewName(doc, config.DetailViewNameSettings.GetViewName(viewName, rule.ViewName), view);
                view.Scale = rule.Scale;
                view.CropBoxActive = true;
                view.CropBoxVisible = config.CropRegionVisible;
                if (rule.ViewTemplate?.SelectedGUID != null && rule.ViewTemplate.SelectedGUID.GUID != "-1" && doc.GetElement(rule.ViewTemplate.SelectedGUID.GUID) is View template)
                {
                    view.ViewTemplateId = template.Id;
                }
                new SmartViewInfo<SmartViewConfigItem>(rule).Persist(view);
                views.Add(view);
            }
        }

        private static View CreateView(Document doc, SmartViewConfigItem rule, FramingHost vectorsHost, List<Element> elements)
        {
            var box = GetSectionBox(vectorsHost, rule, elements);
            if (box == null) return null;
            if (rule.Direction == SmartViewDirection.ThreeD || rule.ViewType == RevitAssemblyViewType.ThreeD)
            {
                var type3D = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().FirstOrDefault(t => t.ViewFamily == ViewFamily.ThreeDimensional);
                if (type3D == null) return null;
                var view3D = View3D.CreateIsometric(doc, type3D.Id);
                view3D.SetSectionBox(box);
                view3D.CropBox = box;
                return view3D;
            }
            var sectionType = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().FirstOrDefault(t => t.ViewFamily == ViewFamily.Section);
            if (sectionType == null) return null;
            return ViewSection.CreateSection(doc, sectionType.Id, box);
        }

        /// <summary>
        /// The box a rule's view shows: its transform looks from the rule's direction (BasisZ towards the viewer,
        /// BasisY up), centred on the elements' box; its extents are that box seen from there, with the rule's margin
        /// around and its far offset in depth. Null when the elements have no box.
        /// </summary>
        public static BoundingBoxXYZ GetSectionBox(FramingHost vectorsHost, SmartViewConfigItem rule, List<Element> elements)
        {
            var boxes = elements.Select(e => e.get_BoundingBox(null)).Where(b => b != null).ToList();
            if (boxes.Count == 0) return null;
            var min = new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), boxes.Min(b => b.Min.Z));
            var max = new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), boxes.Max(b => b.Max.Z));

            var x = Valid(vectorsHost?.Fv?.X) ?? XYZ.BasisX;
            var z = Valid(vectorsHost?.Fv?.Z) ?? XYZ.BasisZ;
            var y = Valid(z.CrossProduct(x)) ?? XYZ.BasisY;
            XYZ viewDirection, up;
            switch (rule.Direction)
            {
                case SmartViewDirection.Back: viewDirection = -x; up = z; break;
                case SmartViewDirection.Right: viewDirection = y; up = z; break;
                case SmartViewDirection.Left: viewDirection = -y; up = z; break;
                case SmartViewDirection.Top: viewDirection = z; up = y; break;
                case SmartViewDirection.ThreeD: viewDirection = (x + y + z).Normalize(); up = Valid(viewDirection.CrossProduct(z).CrossProduct(viewDirection)) ?? z; break;
                default: viewDirection = x; up = z; break;
            }
            var right = up.CrossProduct(viewDirection).Normalize();
            var transform = Transform.Identity;
            transform.Origin = (min + max) / 2;
            transform.BasisX = right;
            transform.BasisY = up;
            transform.BasisZ = viewDirection;

            double w = 0, h = 0, d = 0;
            foreach (var px in new[] { min.X, max.X })
                foreach (var py in new[] { min.Y, max.Y })
                    foreach (var pz in new[] { min.Z, max.Z })
                    {
                        var v = new XYZ(px, py, pz) - transform.Origin;
                        w = Math.Max(w, Math.Abs(v.DotProduct(right)));
                        h = Math.Max(h, Math.Abs(v.DotProduct(up)));
                        d = Math.Max(d, Math.Abs(v.DotProduct(viewDirection)));
                    }
            return new BoundingBoxXYZ
            {
                Transform = transform,
                Min = new XYZ(-w - rule.CropOffset, -h - rule.CropOffset, -d - rule.FarClipOffset),
                Max = new XYZ(w + rule.CropOffset, h + rule.CropOffset, d + rule.FarClipOffset)
            };
        }

        private static XYZ Valid(XYZ v) => v == null || v.IsZeroLength() ? null : v.Normalize();

        /// <summary>The name, or with " (2)", " (3)"... when another view has it.</summary>
        public static string GetUniqueViewName(Document doc, string name, View view)
        {
            var taken = new HashSet<string>(new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>().Where(v => v.Id != view?.Id).Select(v => v.Name));
            var candidate = name;
            for (int i = 2; taken.Contains(candidate); i++) candidate = $"{name} ({i})";
            return candidate;
        }
    }
}
