using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>A view configuration: its view rules and what is done to the made views.</summary>
    public class SmartViewConfig : IViewConfig
    {
        /// <summary>Views are made for the lowest-level parts of the selected elements, not the elements themselves.</summary>
        public bool IsolateSelected { get; set; }

        /// <summary>Of several selected elements with the same shape, views are made only once.</summary>
        public bool IgnoreIdentical { get; set; }

        /// <summary>Each element is also dimensioned on its own in every view.</summary>
        public bool DimensionIsolatedElement { get; set; }

        public bool CropRegionVisible { get; set; } = true;

        /// <summary>The views show only the categories of the selected elements.</summary>
        public bool IsolateSelectedCategories { get; set; }

        public DetailViewNameSettings DetailViewNameSettings { get; set; } = new DetailViewNameSettings();

        public List<AssemblyViewConfigItem> AssemblyViewConfigItems { get; set; } = new List<AssemblyViewConfigItem>();

        /// <summary>The rule that made the view; null for a view no rule of this configuration made.</summary>
        public SmartViewConfigItem GetViewConfigItem(View view)
        {
            return AssemblyViewConfigItems.FirstOrDefault(x => UniqueComparer.IsEqual(x, view));
        }

        /// <summary>The default configuration: front, side and top sections and a 3D view of each element.</summary>
        public static SmartViewConfig GetConfig(Document doc)
        {
            var config = new SmartViewConfig();
            config.AssemblyViewConfigItems.Add(new AssemblyViewConfigItem { ViewName = "Front", Direction = SmartViewDirection.Front });
            config.AssemblyViewConfigItems.Add(new AssemblyViewConfigItem { ViewName = "Side", Direction = SmartViewDirection.Right });
            config.AssemblyViewConfigItems.Add(new AssemblyViewConfigItem { ViewName = "Top", Direction = SmartViewDirection.Top });
            config.AssemblyViewConfigItems.Add(new AssemblyViewConfigItem { ViewName = "3D", Direction = SmartViewDirection.ThreeD, ViewType = RevitAssemblyViewType.ThreeD });
            if (doc != null)
            {
                config.SetAllViewTemplates(doc);
            }
            return config;
        }

        /// <summary>Gives every rule the dimensioning configurations and the tagging configurations to choose from.</summary>
        public void SetAllDimensioningAndTaggingTemplates(List<GuidAndName> dimensioningTemplates, Document doc)
        {
            var taggings = new List<GuidAndName> { new GuidAndName("-1", Ac.Mui.Localization.GetString("globalListItemNone", "-- None --")) };
            taggings.AddRange(TaggingRepository.GetConfigurationNames(doc));
            foreach (var item in AssemblyViewConfigItems)
            {
                item.DimensioningTemplateUnitDependent.AllTemplates = dimensioningTemplates.ToList();
                if (!dimensioningTemplates.Any(x => x.GUID == item.DimensioningTemplateUnitDependent.DimensioningGUID?.GUID))
                {
                    item.DimensioningTemplateUnitDependent.DimensioningGUID = dimensioningTemplates.FirstOrDefault(x => x.GUID == "-1") ?? new GuidAndName();
                }
                item.TaggingTemplate.AllTemplates = taggings.ToList();
                item.TaggingTemplate.SetAndCheckIfTagFamilyIdMismatchOnDocument();
            }
        }

        /// <summary>Gives every rule the document's view templates to choose from.</summary>
        public void SetAllViewTemplates(Document doc)
        {
            var templates = new List<GuidAndName> { new GuidAndName("-1", Ac.Mui.Localization.GetString("globalListItemNone", "-- None --")) };
            templates.AddRange(new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .Where(v => v.IsTemplate).Select(v => new GuidAndName(v.UniqueId, v.Name)));
            foreach (var item in AssemblyViewConfigItems)
            {
                item.ViewTemplate.AllTemplates = templates.ToList();
                item.ViewTemplate.SetAndCheckIfTagFamilyIdMismatchOnDocument();
            }
        }
    }
}
