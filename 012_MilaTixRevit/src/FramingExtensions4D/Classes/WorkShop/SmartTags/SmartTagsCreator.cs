/*
 * Places tags on the elements shown in views, following a tagging configuration. The
 * SmartViewConfig overload finds, for each view that is not 3D, the configuration its view rule
 * chose, and passes it to the single-configuration overload. That overload collects the view's
 * non-type elements whose category has a rule and hands them to Tag. Tag maps the view to plan,
 * elevation or section. For every matching detail with a tag type, it creates an IndependentTag at
 * the detail's preferred point or, for rebar with multi-rebar annotation enabled, builds an
 * annotation; each view's annotations are then repositioned together. All of this runs in the
 * caller's open transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Tags;
using MilaTix.Revit.SmartTags;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// Tags the elements shown in views by a tagging configuration: each element of a rule's
    /// category gets the tag type of the rule's detail for the view's kind, at the detail's
    /// preferred position; rebar can get a multi-rebar annotation instead, stacked apart.
    /// </summary>
    public class SmartTagsCreator
    {
        /// <summary>
        /// The configuration the user last picked; the pickers select it again.
        /// </summary>
        public static Guid LastSelectedTaggingConfigGuid { get; set; }

        /// <summary>
        /// Runs inside the caller's started transaction.
        /// </summary>
        public void FindElementsToTagAndTag(List<View> views, TaggingConfiguration taggingConfiguration, Transaction tr, UIDocument uiDoc)
        {
            // A null configuration, for example from a view rule that chose none, tags nothing.
            if (taggingConfiguration == null) return;
            var doc = uiDoc.Document;
            foreach (var view in views)
            {
                // Only elements visible in the view whose category has a rule are kept, so the
                // First lookup in Tag always finds a rule. Elements come from the host document
                // only, so their LinkTransform is null.
                var batch = new ElementsToTag
                {
                    View = view,
                    TagConfig = taggingConfiguration,
                    ElementsComb = new FilteredElementCollector(doc, view.Id).WhereElementIsNotElementType().ToElements()
                        .Where(e => e.Category != null && taggingConfiguration.TaggingRules.Any(r => r.Category == e.Category.Id.Value))
                        .Select(e => new ElementOrLinkedElement(e)).ToList()
                };
                Tag(doc, batch);
            }
        }

        /// <summary>
        /// Tags each view by the tagging configuration its view rule chose in the views configuration; views whose
        /// rule chose none stay untagged.
        /// </summary>
        public void FindElementsToTagAndTag(List<View> views, SmartViewConfig config, Transaction tr, UIDocument uiDoc)
        {
            // Sets the static repository path and document from this document before reading, so
            // the metric or imperial folder matches its units.
            TaggingRepository.SetTaggingConfigPath(uiDoc.Document);
            var configurations = TaggingRepository.Create().Get();
            // 3D views are skipped here; Tag would skip them anyway, because they map to no view
            // kind.
            foreach (var view in views.Where(v => v.ViewType != ViewType.ThreeD))
            {
                // Any null link in this chain gives null, which matches no configuration's ID.
                var chosen = config?.GetViewConfigItem(view)?.TaggingTemplate?.SelectedGUID?.GUID;
                // IDs are compared as strings in Guid's default hyphenated format, so the stored
                // GUID text must be in that form to match.
                var taggingConfiguration = configurations.FirstOrDefault(c => c.ID.ToString() == chosen);
                FindElementsToTagAndTag(new List<View> { view }, taggingConfiguration, tr, uiDoc);
            }
        }

        private static void Tag(Document doc, ElementsToTag batch)
        {
            var view = batch.View;
            var viewType = GetElementViewType(view);
            // Views other than floor, ceiling and engineering plans, elevations, sections and
            // details get no tags.
            if (viewType == null) return;

            var rebarAnnotations = new List<TagMultiRebarAnnotation>();
            foreach (var el in batch.ElementsComb)
            {
                // If several rules share a category, only the first rule's details are used.
                var rule = batch.TagConfig.TaggingRules.First(r => r.Category == el.Element.Category.Id.Value);
                // Details for other view kinds, and details whose tag GUID is the None marker, are
                // skipped.
                foreach (var tagD in rule.TaggingDetails.Where(d => d.ViewType == viewType && d.TaggingTemplate.TaggingGUID.GUID != TaggingTypeGuid.None))
                {
                    // The GUID string is looked up as an element's unique id. If it names no
                    // element type in this document, for example a type chosen in another project,
                    // the detail is skipped.
                    if (!(doc.GetElement(tagD.TaggingTemplate.TaggingGUID.GUID) is ElementType tagType)) continue;
                    var positioner = new PlacePointInPrefferedElementEdgePosition(el.Element, view, el.LinkTransform);
                    // A multi-rebar annotation needs all three conditions: a Rebar element, the
                    // rule's flag turned on, and a MultiReferenceAnnotationType. Otherwise even
                    // rebar gets an ordinary tag.
                    if (el.Element is Rebar rebar && rule.CommonSettings.TagMultiRebarAnnotation && tagType is MultiReferenceAnnotationType)
                    {
                        rebarAnnotations.Add(TagMultiRebarAnnotation.FactoryMultiReferenceAnnotation(doc, view, positioner, tagD, tagType,
                            el.LinkTransform ?? Transform.Identity, el.Element, rebar));
                    }
                    else
                    {
                        // The tag head goes at the box point chosen by the detail's preferred
                        // position, with or without a leader as the detail's leader setting says.
                        IndependentTag.Create(doc, tagType.Id, view.Id, new Reference(el.Element), tagD.LeaderConfig.TagWithLeader,
                            tagD.TagOrientation, positioner.GetPoint(tagD));
                    }
                }
            }

            // Called once per view after all elements are handled, so stacking sees every
            // annotation of the view together; it runs even when the list is empty.
            MultiRebarAnnotationOverlapper.PositionOverlap(doc, view, batch.TagConfig, rebarAnnotations);
        }

        private static ElementViewType? GetElementViewType(View view)
        {
            switch (view.ViewType)
            {
                case ViewType.FloorPlan:
                case ViewType.CeilingPlan:
                case ViewType.EngineeringPlan:
                    return ElementViewType.Plan;
                case ViewType.Elevation:
                    return ElementViewType.Elevation;
                case ViewType.Section:
                case ViewType.Detail:
                    return ElementViewType.Section;
                default:
                    return null;
            }
        }
    }
}
