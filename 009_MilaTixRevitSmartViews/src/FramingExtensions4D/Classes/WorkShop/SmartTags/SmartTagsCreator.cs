using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// Tags the model elements shown in made views, where the view's rule chose a tagging configuration: each
    /// untagged element gets a tag at the centre of its box, recorded with the view's tags.
    /// </summary>
    public class SmartTagsCreator
    {
        /// <summary>The tagging configuration last chosen in the picker.</summary>
        public static string LastSelectedTaggingConfigGuid { get; set; } = "";

        public void FindElementsToTagAndTag(List<View> views, SmartViewConfig config, Transaction transaction, UIDocument uiDoc)
        {
            var doc = uiDoc.Document;
            foreach (var view in views.Where(v => v.ViewType != ViewType.ThreeD))
            {
                var item = config?.GetViewConfigItem(view);
                var chosen = item?.TaggingTemplate?.SelectedGUID?.GUID ?? "-1";
                if (chosen == "-1") continue;

                var tagged = new HashSet<ElementId>(doc.Elements.OfType<IndependentTag>().Where(t => t.OwnerViewId == view.Id).Select(t => t.TaggedLocalElementId));
                var toTag = new FilteredElementCollector(doc, view.Id).WhereElementIsNotElementType()
                    .Where(e => e.Category?.CategoryType == CategoryType.Model && !tagged.Contains(e.Id) && !e.IsHidden(view)).ToList();
                var tagIds = new List<ElementId>();
                foreach (var element in toTag)
                {
                    var box = element.get_BoundingBox(view);
                    if (box == null) continue;
                    tagIds.Add(IndependentTag.Create(doc, view.Id, new Reference(element), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, (box.Min + box.Max) / 2).Id);
                }
                if (tagIds.Count > 0) new ViewTagGroupsPersister(view).Add(tagIds);
            }
        }
    }
}
