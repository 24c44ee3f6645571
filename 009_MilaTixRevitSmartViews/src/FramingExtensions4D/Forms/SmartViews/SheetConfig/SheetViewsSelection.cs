using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig
{
    /// <summary>The views a sheet configuration places: the document's views with their choice, filtered by view type.</summary>
    public class SheetViewsSelection
    {
        public List<SheetViewConfig> SheetViewConfigs { get; set; } = new List<SheetViewConfig>();

        /// <summary>The view types whose views are placed; null until set from the document (an array, so a stored
        /// configuration without it reads back as not set).</summary>
        public string[] SheetFilterParams { get; set; }

        /// <summary>Lets every view type of the document through.</summary>
        public void SetSheetFilterByAvailableParams(Document doc)
        {
            SheetFilterParams = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().Select(t => t.Name).Distinct().ToArray();
        }

        /// <summary>Places the views in the order of their names.</summary>
        public void SetSortByAvailableParams(Document doc)
        {
            SheetViewConfigs = SheetViewConfigs.OrderBy(v => v.Name).ToList();
        }

        /// <summary>
        /// Matches the listed views with the document's placeable views (not templates, sheets or system views):
        /// each listed view finds its view again and is available when it is not yet on a sheet; with addNewViews the
        /// document's views not listed yet are added, chosen when checkNewViews.
        /// </summary>
        public void AttachDocViewsToConfig(Document doc, bool addNewViews, bool checkNewViews)
        {
            var views = new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .Where(v => !v.IsTemplate && !(v is ViewSheet) && v.ViewType != ViewType.ProjectBrowser && v.ViewType != ViewType.SystemBrowser)
                .ToList();
            var placed = new HashSet<ElementId>(new FilteredElementCollector(doc).OfClass(typeof(Viewport)).Cast<Viewport>().Select(p => p.ViewId));
            foreach (var config in SheetViewConfigs)
            {
                config.ViewInProject = views.FirstOrDefault(v => v.UniqueId == config.ViewUniqueId);
                config.IsAvailable = config.ViewInProject != null && !placed.Contains(config.ViewInProject.Id);
            }
            if (addNewViews)
            {
                foreach (var view in views.Where(v => SheetViewConfigs.All(c => c.ViewUniqueId != v.UniqueId)).OrderBy(v => v.Name))
                {
                    SheetViewConfigs.Add(new SheetViewConfig
                    {
                        ViewUniqueId = view.UniqueId,
                        Name = view.Name,
                        ViewFamilyTypeName = (doc.GetElement(view.GetTypeId()) as ViewFamilyType)?.Name ?? "",
                        IsChecked = checkNewViews,
                        ViewInProject = view,
                        IsAvailable = !placed.Contains(view.Id)
                    });
                }
            }
        }

        public bool ViewFamilyTypePassesFilter(SheetViewConfig view)
        {
            return SheetFilterParams == null || SheetFilterParams.Contains(view.ViewFamilyTypeName);
        }
    }
}
