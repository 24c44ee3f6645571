/*
 * Tests smart tagging on small documents built inside each test rather than loaded from a model
 * file. Elements are added with a category and a bounding box, a default TaggingConfiguration is
 * adjusted at one category's plan detail, and SmartTagsCreator tags the given views inside a
 * transaction the test opens and commits. Other tests save and reload configurations through
 * TaggingRepository under a temporary root stored in the app-domain data. They also drive the rule
 * tree and the configuration picker through a Prism EventAggregator or callbacks, as the
 * configuration windows do. Tests that make a temporary folder delete it at their end.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using MilaTix.Revit.SmartTags;
using MilaTix.CommonControls.UI.GetValueViews;
using MilaTix.CommonControls.UI.TreeConfiguration;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using MilaTix.Revit.SmartTags.TreeView.Events;
using Prism.Events;
using MilaTix.Common.ValueProviders.Implementations;
using MilaTix.Revit.FramingDimensioning.DataAccess.Repositories;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using Xunit;

namespace MilaTix.Tests
{
    public class SmartTagsTests
    {
        /// <summary>
        /// The element is added first, then given its category and box. The box is set only when
        /// min is given, and max is expected with it. Returns the same element so calls can chain.
        /// </summary>
        private static T Add<T>(Document doc, T e, BuiltInCategory? category = null, XYZ min = null, XYZ max = null) where T : Element
        {
            doc.AddElement(e);
            if (category.HasValue) e.Category = Category.GetCategory(doc, category.Value);
            if (min != null) e.BoundingBox = new BoundingBoxXYZ { Min = min, Max = max };
            return e;
        }

        /// <summary>
        /// Both lookups use Single, so the category's rule and its one Plan detail must each exist
        /// exactly once, or the test throws.
        /// </summary>
        private static TaggingDetails PlanDetail(TaggingConfiguration config, BuiltInCategory category) =>
            config.TaggingRules.Single(r => r.Category == (long)category).TaggingDetails.Single(d => d.ViewType == ElementViewType.Plan);

        [Fact]
        public void ElementsOfAView_AreTaggedAtThePreferredEdge()
        {
            var doc = new Document();
            var view = Add(doc, new ViewPlan { Scale = 50 });
            var tagType = Add(doc, new FamilySymbol { Name = "Wall Tag" });
            Add(doc, new Wall(), BuiltInCategory.OST_Walls, new XYZ(0, 0, 0), new XYZ(10, 1, 3));
            Add(doc, new Wall(), BuiltInCategory.OST_Walls, new XYZ(0, 5, 0), new XYZ(10, 6, 3));
            // A furniture instance lies inside the view, but only the two walls are expected to be
            // tagged.
            Add(doc, new FamilyInstance(), BuiltInCategory.OST_Furniture, new XYZ(2, 2, 0), new XYZ(3, 3, 1));
            var config = TaggingConfiguration.CreateDefault("Walls");
            var detail = PlanDetail(config, BuiltInCategory.OST_Walls);
            // The rule names its tag type by the type's UniqueId.
            detail.TaggingTemplate.TaggingGUID.GUID = tagType.UniqueId;
            // Up puts each tag at the top edge of its wall's box: Y 1 for the box from Y 0 to 1,
            // and Y 6 for the box from Y 5 to 6. X is the box centre, 5 for both walls, whose
            // boxes run from X 0 to 10.
            detail.PreferredPosition.TagginRulePositionVertical = TagginRulePositionVertical.Up;

            using (var tr = new Transaction(doc, "Tags"))
            {
                tr.Start();
                // The creator works inside the transaction it is given, and the test commits it
                // afterwards.
                new SmartTagsCreator().FindElementsToTagAndTag(new List<View> { view }, config, tr, new UIDocument(doc));
                tr.Commit();
            }

            var tags = doc.Elements.OfType<IndependentTag>().ToList();
            Assert.Equal(2, tags.Count);
            Assert.All(tags, t => Assert.Equal(view.Id, t.OwnerViewId));
            Assert.Equal(new[] { 1.0, 6.0 }, tags.Select(t => t.TagHeadPosition.Y).OrderBy(y => y));
            Assert.All(tags, t => Assert.Equal(5.0, t.TagHeadPosition.X, 6));
        }

        [Fact]
        public void StackedRebarAnnotations_DoNotOverlap()
        {
            var doc = new Document();
            var view = Add(doc, new ViewPlan { Scale = 50 });
            var dimType = Add(doc, new DimensionType());
            // The annotation type's dimension style carries this snap-distance parameter, with the
            // value 0.04.
            dimType.AddParameter("Dimension Line Snap Distance", StorageType.Double, 0.04);
            // The annotation type joins a dimension style and a "Rebar Tag" tag symbol, and a
            // Family of that name is added as well.
            var annotationType = Add(doc, new MultiReferenceAnnotationType { DimensionStyleId = dimType.Id, TagTypeId = Add(doc, new FamilySymbol { FamilyName = "Rebar Tag" }).Id });
            Add(doc, new Family { Name = "Rebar Tag" });
            var slab = Add(doc, new FamilyInstance(), BuiltInCategory.OST_Floors, new XYZ(0, 0, 0), new XYZ(4, 4, 0.5));
            for (int i = 0; i < 3; i++)
            {
                // Three rebars hosted in one slab, with boxes that start 0.1 apart in Y and all
                // end at Y 3.
                var rebar = Add(doc, new Rebar { Normal = XYZ.BasisY }, BuiltInCategory.OST_Rebar, new XYZ(1, 1 + 0.1 * i, 0.1), new XYZ(3, 3, 0.2));
                // Each rebar gets the slab as its host.
                rebar.SetHostId(slab.Id);
            }
            var config = TaggingConfiguration.CreateDefault("Rebar");
            // With this switch on, the rebar rule makes MultiReferenceAnnotation elements, which
            // the assertions below read.
            config.TaggingRules.Single(r => r.Category == (long)BuiltInCategory.OST_Rebar).CommonSettings.TagMultiRebarAnnotation = true;
            var detail = PlanDetail(config, BuiltInCategory.OST_Rebar);
            detail.TaggingTemplate.TaggingGUID.GUID = annotationType.UniqueId;
            detail.PreferredPosition.TagginRulePositionVertical = TagginRulePositionVertical.TopOutside;
            // TopOutside together with Stack should put the annotations outside the host and stack
            // them so none overlaps another.
            detail.PreferredPosition.TagginRuleAvoidTagOverlap = TagginRuleAvoidTagOverlap.Stack;
            detail.PreferredPosition.AnnotationRebarInfo.DimensionFromRebar = false;

            using (var tr = new Transaction(doc, "Tags"))
            {
                tr.Start();
                new SmartTagsCreator().FindElementsToTagAndTag(new List<View> { view }, config, tr, new UIDocument(doc));
                tr.Commit();
            }

            // The annotations' boxes in the view, sorted from bottom to top. Each box's top must
            // lie strictly below the next box's bottom.
            var boxes = doc.Elements.OfType<MultiReferenceAnnotation>().Select(a => a.get_BoundingBox(view)).OrderBy(b => b.Min.Y).ToList();
            Assert.Equal(3, boxes.Count);
            for (int i = 0; i + 1 < boxes.Count; i++)
                Assert.True(boxes[i].Max.Y < boxes[i + 1].Min.Y);
            // Stacked above the slab, from its top edge up.
            Assert.True(boxes[0].Min.Y > 3);
        }

        [Fact]
        public void TaggingConfiguration_SavedRenamedAndLoadedAgain()
        {
            var root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "i5tags" + System.Guid.NewGuid().ToString("N"));
            // The repository takes its root from the app-domain data under this key, so setting it
            // first keeps the files inside the test's own temporary folder.
            System.AppDomain.CurrentDomain.SetData(TaggingRepository.ConfigsRootPathKey, root);
            var doc = new Document();
            // The UIApplication is built over no Application, and only its active document is set.
            var app = new UIApplication(null) { ActiveUIDocument = new UIDocument(doc) };

            // After PrepareSmartTags the repository holds exactly one configuration, named
            // DefaultConfigurationName.
            SmartTagsInitializer.PrepareSmartTags(app);
            var repository = TaggingRepository.Create();
            var config = repository.Get().Single();
            Assert.Equal(SmartTagsInitializer.DefaultConfigurationName, config.Name);

            PlanDetail(config, BuiltInCategory.OST_Walls).PreferredPosition.TagginRulePositionVertical = TagginRulePositionVertical.Down;
            // Rename as the configuration window does: drop the old entry, save under the new name.
            repository.Delete(config.Name);
            config.Name = "Walls below";
            // The configuration is saved with its old ID under the new name.
            repository.Save(config);

            // A fresh repository reads from disk, so the name, the ID and the changed position
            // must all have been written there.
            var loaded = TaggingRepository.Create().Get().Single();
            Assert.Equal(("Walls below", config.ID), (loaded.Name, loaded.ID));
            Assert.Equal(TagginRulePositionVertical.Down, PlanDetail(loaded, BuiltInCategory.OST_Walls).PreferredPosition.TagginRulePositionVertical);
            // Get by the old name returns no value, so the old entry is gone from disk.
            Assert.False(repository.Get(SmartTagsInitializer.DefaultConfigurationName).HasValue);
            System.IO.Directory.Delete(root, true);
        }

        [Fact]
        public void TagTypeChosenInTheRuleEditor_IsSavedAndTagged()
        {
            var root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "i15tags" + System.Guid.NewGuid().ToString("N"));
            System.AppDomain.CurrentDomain.SetData(TaggingRepository.ConfigsRootPathKey, root);
            var doc = new Document();
            var view = Add(doc, new ViewPlan { Scale = 50 });
            // The tag type is in the generic annotation category, while the "Door 900" type in the
            // doors category must not be offered.
            var tagType = Add(doc, new FamilySymbol { Name = "Wall Tag" }, BuiltInCategory.OST_GenericAnnotation);
            Add(doc, new FamilySymbol { Name = "Door 900" }, BuiltInCategory.OST_Doors);
            Add(doc, new Wall(), BuiltInCategory.OST_Walls, new XYZ(0, 0, 0), new XYZ(10, 1, 3));
            // Called after the root is set and before any repository is created.
            TaggingRepository.SetTaggingConfigPath(doc);
            var config = TaggingConfiguration.CreateDefault("A");
            var events = new EventAggregator();
            var tree = new TaggingTreeViewModel(events);
            // The tree builds its nodes from the configuration carried by this event.
            events.GetEvent<TaggingConfigurationChangeEvent>().Publish(new TaggingConfigurationWrapper(config));

            // the rule's editor (TagType view) offers the document's tag types, not other family types; the chosen one's id is stored
            var tab = tree.TreeNodeViewModel.TreeNodes.SelectMany(n => n.TabsProvider).Cast<TaggingTreeViewTabViewModel>().Single(t => t.Rule.Category == (long)BuiltInCategory.OST_Walls);
            Assert.DoesNotContain(tab.Rule.TagTypes, t => t.Name == "Door 900");
            // The stored value is the document type's UniqueId, which is what the creator resolves
            // the tag type from.
            PlanDetail(config, BuiltInCategory.OST_Walls).TaggingTemplate.TaggingGUID.GUID = tab.Rule.TagTypes.Single(t => t.Name == "Wall Tag").GUID;
            TaggingRepository.Create().Save(config);

            using (var tr = new Transaction(doc, "Tags"))
            {
                tr.Start();
                // The configuration tagged with is the one read back from disk, so a tag of the
                // chosen type shows that the choice was saved.
                new SmartTagsCreator().FindElementsToTagAndTag(new List<View> { view }, TaggingRepository.Create().Get().Single(), tr, new UIDocument(doc));
                tr.Commit();
            }
            // Only the one wall is tagged, and its tag uses the "Wall Tag" type.
            Assert.Equal(tagType.Id, Assert.Single(doc.Elements.OfType<IndependentTag>()).GetTypeId());
            System.IO.Directory.Delete(root, true);
        }

        [Fact]
        public void SelectingAConfiguration_RebuildsTheRuleTreeInRuleOrder()
        {
            var events = new EventAggregator();
            var tree = new TaggingTreeViewModel(events);
            var config = TaggingConfiguration.CreateDefault("A");

            events.GetEvent<TaggingConfigurationChangeEvent>().Publish(new TaggingConfigurationWrapper(config));
            // The same configuration is published twice. The tree must be built anew rather than
            // added to, so each rule appears once, in the configuration's order.
            events.GetEvent<TaggingConfigurationChangeEvent>().Publish(new TaggingConfigurationWrapper(config));

            Assert.Equal(config.TaggingRules, tree.TreeNodeViewModel.TreeNodes.SelectMany(n => n.TabsProvider.Select(t => ((TaggingTreeViewTabViewModel)t).Rule)));
        }

        [Fact]
        public void NewAndRenamedConfigurationNames_DoNotCollide()
        {
            // "New Config" and "New Config 1" are both taken, so the first free name is "New
            // Config 2".
            Assert.Equal("New Config 2", TreeConfigurationSelectionViewModel.GetNonExestingName("New Config", new[] { "New Config", "New Config 1" }));
            var rename = new GetValueViewModel("A");
            // The starting value "A" is reserved, so the rename is invalid until a free value such
            // as "C" is entered.
            rename.SetReservedValues(new[] { "A", "B" });
            Assert.False(rename.IsValid);
            rename.Value = "C";
            Assert.True(rename.IsValid);
        }

        [Fact]
        public void ConfigurationPicker_PreselectsReportsAndRelistsAfterEdit()
        {
            var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "i5pick" + System.Guid.NewGuid().ToString("N"));
            // Two configurations are saved as files in the folder, and the picker lists them
            // through a FileRepository of ".xml" files.
            var repository = new MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories.ConfigurationFileRepository<TaggingConfiguration>(folder);
            repository.Save(TaggingConfiguration.CreateDefault("A"));
            repository.Save(TaggingConfiguration.CreateDefault("B"));
            var picked = new List<string>();

            // QuickProvider supplies "B" as the configuration to preselect.
            var vm = new ConfigurationSelectionMainViewModel(new FileRepository(folder, ".xml"), null, new QuickProvider<string>("B"))
            {
                OnSelectionChanged = picked.Add,
                EditCommandAction = name => repository.Save(TaggingConfiguration.CreateDefault("C"))
            };
            Assert.Equal(new[] { "A", "B" }, vm.Configurations);
            Assert.Equal("B", vm.SelectedConfiguration);
            vm.SelectedConfiguration = "A";
            // The edit action saves a third configuration, "C". After the edit the picker lists
            // the folder again and keeps "A" selected.
            vm.EditCommand.Execute(null);

            Assert.Equal(new[] { "A", "B", "C" }, vm.Configurations);
            Assert.Equal("A", vm.SelectedConfiguration);
            // The first reported selection is "A", the user's change, so the preselection of "B"
            // was not reported.
            Assert.Equal("A", picked.First());
            System.IO.Directory.Delete(folder, true);
        }

        [Fact]
        public void RebarAnnotationAnchoredToNoSide_GoesToTheNearerHostEdge_AndLeavesTheRuleAsItWas()
        {
            var doc = new Document();
            var view = Add(doc, new ViewPlan { Scale = 50 });
            var dimType = Add(doc, new DimensionType());
            var annotationType = Add(doc, new MultiReferenceAnnotationType { DimensionStyleId = dimType.Id, TagTypeId = Add(doc, new FamilySymbol { FamilyName = "Rebar Tag" }).Id });
            Add(doc, new Family { Name = "Rebar Tag" });
            // The slab's box runs from X 0 to X 10, and the rebar's box from X 7 to 8 lies nearer
            // the right edge.
            var slab = Add(doc, new FamilyInstance(), BuiltInCategory.OST_Floors, new XYZ(0, 0, 0), new XYZ(10, 4, 0.5));
            Add(doc, new Rebar(), BuiltInCategory.OST_Rebar, new XYZ(7, 1, 0.1), new XYZ(8, 3, 0.2)).SetHostId(slab.Id);
            var config = TaggingConfiguration.CreateDefault("Rebar");
            config.TaggingRules.Single(r => r.Category == (long)BuiltInCategory.OST_Rebar).CommonSettings.TagMultiRebarAnnotation = true;
            var detail = PlanDetail(config, BuiltInCategory.OST_Rebar);
            detail.TaggingTemplate.TaggingGUID.GUID = annotationType.UniqueId;
            // NonRebarAnchored names no side, so the creator has to choose one.
            detail.PreferredPosition.TagginRulePositionHorizontal = TagginRulePositionHorizontal.NonRebarAnchored;

            using (var tr = new Transaction(doc, "Tags"))
            {
                tr.Start();
                new SmartTagsCreator().FindElementsToTagAndTag(new List<View> { view }, config, tr, new UIDocument(doc));
                tr.Commit();
            }

            var annotation = Assert.Single(doc.Elements.OfType<MultiReferenceAnnotation>());
            // The annotation is placed at X 10, the slab's right edge, which is the nearer one.
            Assert.Equal(10, ((LocationPoint)annotation.Location).Point.X, 6);
            // The rule still holds NonRebarAnchored afterwards, so the side chosen for this
            // element is not written back into the configuration.
            Assert.Equal(TagginRulePositionHorizontal.NonRebarAnchored, detail.PreferredPosition.TagginRulePositionHorizontal);
        }
    }
}
