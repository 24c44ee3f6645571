using System;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>
    /// A view rule: one view made for each element, looking at it from a direction of its own axes, cropped to the
    /// element's box with a margin (the section box), at a scale, with a view template, dimensioning and tags.
    /// </summary>
    public class SmartViewConfigItem
    {
        /// <summary>The rule's identity: the views it made keep it, so an update finds their rule again.</summary>
        public string UniqueId { get; set; } = Guid.NewGuid().ToString();

        public string ViewName { get; set; } = "";
        public SmartViewDirection Direction { get; set; } = SmartViewDirection.Front;
        public RevitAssemblyViewType ViewType { get; set; } = RevitAssemblyViewType.Section;
        public WorkshopViewType WorkshopViewType { get; set; } = WorkshopViewType.Assembly;
        public bool CreateView { get; set; }
        public bool CreateFreeView { get; set; } = true;
        public bool RotateSlopedElements { get; set; }
        public ViewSectionRotation ViewSectionRotationType { get; set; } = ViewSectionRotation.Normal;

        /// <summary>The margin around the element's box, in feet.</summary>
        public double CropOffset { get; set; } = 1;

        /// <summary>How deep the view looks past the element's box, in feet.</summary>
        public double FarClipOffset { get; set; } = 1;

        public int Scale { get; set; } = 20;
        public GuidAndNameElementSelector ViewTemplate { get; set; } = new GuidAndNameElementSelector();
        public DimensioningTemplateSelector DimensioningTemplateUnitDependent { get; set; } = new DimensioningTemplateSelector();
        public GuidAndNameElementSelector TaggingTemplate { get; set; } = new GuidAndNameElementSelector();

        public bool IsCreateViewOrCreateFreeView(WorkshopViewType type)
        {
            return WorkshopViewType == type && (CreateView || CreateFreeView);
        }

        /// <summary>Checks the rule's choices of view template against the document's templates.</summary>
        public void SetDoc(Document doc)
        {
            if (ViewTemplate?.SelectedGUID == null || ViewTemplate.SelectedGUID.GUID == "-1") return;
            if (!(doc.GetElement(ViewTemplate.SelectedGUID.GUID) is View template) || !template.IsTemplate)
            {
                ViewTemplate.SelectedGUID = new GuidAndName();
            }
        }
    }
}
