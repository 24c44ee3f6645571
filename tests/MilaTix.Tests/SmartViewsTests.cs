/*
 * Runs the SmartViews jobs on the sample model: generating views around single elements or a
 * stack, updating, deleting, seeding and editing view configurations, and placing views on sheets.
 * Each test instance gets its own temporary settings folder, and both session path keys are
 * cleared on construction. Generate repeats the generate command's steps in order: pick the
 * selected elements that have no views yet, set their main vectors, create views by the default
 * configuration, store the view ids, commit, then dimension and tag those views. Helper methods
 * map points into a view's crop box to check that the crop holds an element, and read a view's
 * stored dimensions. Sheet tests check the title block, numbering and viewport layout, and answer
 * message boxes with DialogCloser.
 */
using MilaTix.ElementUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.FramingExtensions4D;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Providers;
using MilaTix.Revit.FramingDimensioning.Common.Factories;
using MilaTix.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using MilaTix.Revit.FramingDimensioning.DataAccess.Repositories;
using MilaTix.Revit.FramingExtensions4D.Classes.Dimensions;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using MilaTix.Common.ValueProviders.Implementations;
using MilaTix.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MilaTix.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using MilaTix.Revit.FramingExtensions4D.Classes.Views.SmartViews;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using MilaTix.Revit.FramingExtensions4D.Frame.Layers;
using MilaTix.Revit.SmartViews.Mark;
using MilaTix.Revit.SmartViews.SheetConfiguration;
using MilaTix.Revit.SmartViews.SheetConfiguration.BusinessLogic;
using MilaTix.Revit.SmartViews.SheetConfiguration.DataModels;
using MilaTix.Revit.SmartViews.SheetConfiguration.UI;
using MilaTix.Revit.SmartViews.Starts;
using MilaTix.Tests.Support;
using MilaTix.Utilities;
using MilaTix.Utilities.AppDomainUtils;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace MilaTix.Tests
{
    /// <summary>
    /// The SmartViews jobs on a model with several elements. The commands' Start methods hold WPF images (their
    /// reports), which can't load where WPF is absent (Mono); the tests run the steps those methods run, in order.
    /// </summary>
    [Collection("SmartViews")]
    public class SmartViewsTests : IDisposable
    {
        /// <summary>
        /// One folder per test instance, deleted by Dispose, so configurations and rules written by
        /// one test stay out of the next.
        /// </summary>
        private readonly string _appData = Path.Combine(Path.GetTempPath(), "smartviews-" + Guid.NewGuid());
        private readonly UIApplication _uiApp;
        private Document Doc => _uiApp.ActiveUIDocument.Document;

        public SmartViewsTests()
        {
            // the tool's settings folders go to a folder of the test's own
            ConfigAppDomain.InitAppDomain("en-US", _appData, "SmartViews");
            // the rules folder and the settings root that other tests may have pointed elsewhere
            ConfigAppDomain.SetValue("ApplicationData_ConfigsSmartViewsDimensioningRulePath", "");
            ConfigAppDomain.SetValue("ApplicationData_ConfigsRootPath", null);
            var app = new RevitApplication();
            // The model file is read from the test output folder under Data/SmartViews, and the
            // tests address its elements by fixed ids.
            _uiApp = new UIApplication(app) { ActiveUIDocument = new UIDocument(app.OpenDocumentFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "SmartViews", "model.xml"))) };
            // The static is set to the same document, so code that reads GLOBAL_SETTINGS works on
            // this model.
            GLOBAL_SETTINGS.DocumentStatic = Doc;
        }

        public void Dispose()
        {
            // The recursive delete removes every rule, configuration and moved folder the test
            // wrote. The Exists check covers tests that wrote nothing.
            if (Directory.Exists(_appData)) Directory.Delete(_appData, true);
        }

        /// <summary>
        /// Shorthand for fetching a model element by its numeric id.
        /// </summary>
        private Element El(long id) => Doc.GetElement(new ElementId(id));

        /// <summary>The generate job's steps for single elements: pick, main vectors, views by the rules, stored ids.</summary>
        private Dictionary<Element, List<View>> Generate(params long[] ids)
        {
            // One persistence object both decides which elements already have views and stores the
            // new view ids on them.
            var persistence = new SmartViewElementDataPerisistance();
            // The document's default views configuration supplies the view rules, and its name is
            // the one stored on each element.
            var manager = SmartViewsSetupRepository.GetDefaultSmartViewsWorkShopmanager(Doc);
            _uiApp.ActiveUIDocument.Selection.SetElementIds(ids.Select(i => new ElementId(i)).ToList());
            // With creation true, only selected elements without stored views are picked, so an
            // element that already has views is left out.
            var selected = SmartViewsGenerate.SelectElementsForSmartViews(persistence, _uiApp.ActiveUIDocument, creation: true);
            var result = new Dictionary<Element, List<View>>();
            using (var tr = new Transaction(Doc, "cSmartViews"))
            {
                tr.Start();
                foreach (var element in selected)
                {
                    var host = new FramingHost(element);
                    // The main vectors must be set on the host before views can be built around
                    // it.
                    SmartViewsGenerate.SetSmartViewElementMainVectors(host, Doc);
                    var views = new List<View>();
                    // New views are added to the list passed by ref. false marks a single element
                    // rather than a stack, the element's mark names the views, and no direction
                    // element is given.
                    new SmartViewsCreate(_uiApp.ActiveUIDocument).CreateSmartViews(ref views, manager.SmartViewsConfig, new List<FramingHost> { host },
                        new Dictionary<FrameLayerType, List<TotalFrame>>(), false, element.GetMark(), null, tr, selected);
                    // Stores the view ids and the configuration name on the element, where
                    // RetrieveDataFromElement and GetSmartViewsConfigName read them back.
                    persistence.AddViewIdsSchemaToElement(element, views.Select(v => v.Id).ToList(), manager.ConfigurationName);
                    // The commit makes the new views exist before dimensions and tags go into
                    // them. The transaction is started again for the next steps, and the last one
                    // started is committed after the loop.
                    tr.Commit();
                    tr.Start();
                    // Dimensions are made from the rules in the units-specific folder.
                    new FramingAssemblyDimensionManager<View>(_uiApp.ActiveUIDocument, views, new List<Element> { element }, manager.SmartViewsConfig,
                        SmartDimensionsAvailableParametersProvider.Create(Doc)).CreateDimensions(tr, SmartViewsGenerate.GetSmartDimensionsAppSettingsPath());
                    // Tags are placed in the same views within the same open transaction.
                    new SmartTagsCreator().FindElementsToTagAndTag(views, manager.SmartViewsConfig, tr, _uiApp.ActiveUIDocument);
                    result[element] = views;
                }
                tr.Commit();
            }
            return result;
        }

        /// <summary>
        /// Maps a model point into the crop box's own coordinates, using the inverse of the crop
        /// transform, where the crop's Min and Max apply.
        /// </summary>
        private static XYZ ToView(View view, XYZ p) => view.CropBox.Transform.Inverse.OfPoint(p);

        /// <summary>
        /// True only when both corners of the element's model bounding box, taken with no view,
        /// fall inside the crop on all three axes, with edges counting as inside.
        /// </summary>
        private static bool CropHolds(View view, Element element)
        {
            var box = element.get_BoundingBox(null);
            var crop = view.CropBox;
            return new[] { box.Min, box.Max }.Select(p => ToView(view, p))
                .All(p => p.X >= crop.Min.X && p.X <= crop.Max.X && p.Y >= crop.Min.Y && p.Y <= crop.Max.Y && p.Z >= crop.Min.Z && p.Z <= crop.Max.Z);
        }

        /// <summary>
        /// Reads a view's stored dimension groups straight from the "DimensionRepository" schema,
        /// keyed by ID, so the tests see what the jobs recorded.
        /// </summary>
        private List<Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasuredDimension> Dimensions(View view) =>
            new DimensionGroupEntityRepository(new QuickProvider<Element>(view), new DimensionSchemaProvider(new SchemaFactory("DimensionRepository")), d => d.ID).GetAll();

        [Fact]
        public void Generate_MakesTheRulesViewsAroundEachElement_AndStoresThemOnIt()
        {
            // one dimensioning rule in the rules folder: the element's extent across and up the views
            var rules = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath();
            // The rule is written into the units-specific folder as XML, serialized from a default
            // ElementMeasureRule.
            Directory.CreateDirectory(rules);
            using (var file = File.Create(Path.Combine(rules, "rule.xml")))
                new System.Xml.Serialization.XmlSerializer(typeof(ElementMeasureRule)).Serialize(file, new ElementMeasureRule());

            // Views are generated for walls 2001 and 2002 and for element 3001.
            var made = Generate(2001, 2002, 3001);

            var persistence = new SmartViewElementDataPerisistance();
            Assert.Equal(3, made.Count);
            foreach (var pair in made)
            {
                var mark = pair.Key.GetMark();
                // Each element gets four views named after its mark, in the order Front, Side,
                // Top, 3D.
                Assert.Equal(new[] { mark + " - Front", mark + " - Side", mark + " - Top", mark + " - 3D" }, pair.Value.Select(v => v.Name));
                Assert.All(pair.Value, v => Assert.True(CropHolds(v, pair.Key), v.Name));
                // The ids stored on the element are exactly the views' ids in the same order, and
                // the stored configuration name is "Default".
                Assert.Equal(pair.Value.Select(v => v.Id), persistence.RetrieveDataFromElement(pair.Key));
                Assert.Equal("Default", persistence.GetSmartViewsConfigName(pair.Key));
            }
            // the 3D view is cut to the element's section box
            var view3D = (View3D)made[El(2001)][3];
            Assert.True(view3D.IsSectionBoxActive);
            // Wall 2001 runs 40 along X from the origin and stands 10 high, so its section box is
            // centred at (20, 0, 5).
            Assert.True(view3D.GetSectionBox().Transform.Origin.IsAlmostEqualTo(new XYZ(20, 0, 5)));
            // the wall W1 runs along X: its front view looks across it, its side view along it
            var front = (ViewSection)made[El(2001)][0];
            // The front view looks along −Y, across the wall, and the side view looks along +X,
            // down its length.
            Assert.True(front.ViewDirection.IsAlmostEqualTo(new XYZ(0, -1, 0)));
            Assert.True(((ViewSection)made[El(2001)][1]).ViewDirection.IsAlmostEqualTo(XYZ.BasisX));
            // each wall's front view has its length dimensioned, its side view (looking along it) its width and height,
            // from the wall's geometry; the 3D view has no dimensions
            foreach (var (wall, length) in new[] { (El(2001), 40.0), (El(2002), 30.0) })
            {
                // The front view holds one dimension, the length: 40 for wall 2001 and 30 for wall
                // 2002. The side view holds the width 0.656 and the height 10, rounded to 6
                // places.
                Assert.Equal(length, Assert.Single(Dimensions(made[wall][0])).Value, 6);
                Assert.Equal(new[] { 0.656, 10 }, Dimensions(made[wall][1]).Select(d => Math.Round(d.Value, 6)).OrderBy(v => v));
            }
            Assert.Empty(Dimensions(made[El(2001)][3]));
            // elements that have views are not picked for creation again
            _uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { new ElementId(2001L) });
            // Wall 2001 now has stored views, so picking it for creation again yields nothing.
            Assert.Empty(SmartViewsGenerate.SelectElementsForSmartViews(persistence, _uiApp.ActiveUIDocument, creation: true));
        }

        [Fact]
        public void GenerateStack_MakesOneSetOfViewsForTheStackedElements_AlongTheDirectionElement()
        {
            var persistence = new SmartViewElementDataPerisistance(true);
            var manager = SmartViewsSetupRepository.GetDefaultSmartViewsWorkShopmanager(Doc);
            var stacked = new List<Element> { El(2001), El(2005) };
            // Main vectors are set on every stacked host and on the direction element before
            // CreateSmartViews uses them.
            var hosts = stacked.Select(e => new FramingHost(e)).ToList();
            hosts.ForEach(h => SmartViewsGenerate.SetSmartViewElementMainVectors(h, Doc));
            var direction = new FramingHost(El(2002));
            SmartViewsGenerate.SetSmartViewElementMainVectors(direction, Doc);
            var views = new List<View>();

            // the stack job's steps: views for all hosts together, then each stacked element stores the views, the
            // stacked elements, the stack's name and the direction element
            using (var tr = new Transaction(Doc, "cSmartViewsForStackElements"))
            {
                tr.Start();
                // true marks a stack, "ST-1" names the views, and element 2002 gives the
                // direction.
                new SmartViewsCreate(_uiApp.ActiveUIDocument).CreateSmartViews(ref views, manager.SmartViewsConfig, hosts,
                    new Dictionary<FrameLayerType, List<TotalFrame>>(), true, "ST-1", direction, tr, stacked);
                foreach (var element in stacked)
                {
                    // Each stacked element stores the view ids followed by the stacked elements'
                    // ids. The stack name and the direction element's id are passed alongside
                    // them.
                    var ids = views.Select(v => v.Id).Concat(stacked.Select(e => e.Id)).ToList();
                    persistence.AddViewIdsSchemaToElement(element, ids, manager.ConfigurationName, "ST-1", El(2002).Id);
                }
                tr.Commit();
            }

            Assert.Equal(new[] { "ST-1 - Front", "ST-1 - Side", "ST-1 - Top", "ST-1 - 3D" }, views.Select(v => v.Name));
            // Every view's crop must hold both stacked elements.
            Assert.All(views, v => Assert.True(stacked.All(e => CropHolds(v, e)), v.Name));
            // W2 runs along Y: the stack's front looks along its normal
            Assert.True(((ViewSection)views[0]).ViewDirection.IsAlmostEqualTo(XYZ.BasisX), views[0].ViewDirection.ToString());
            foreach (var element in stacked)
            {
                // the update reads the stack's name before the configuration's, and the direction element last
                Assert.Equal("ST-1\\Default", persistence.GetSmartViewsConfigName(element));
                // The direction element's id is the last stored id, and the stored name joins the
                // stack name and the configuration name as "ST-1\Default".
                Assert.Equal(El(2002).Id, persistence.RetrieveDataFromElement(element).Last());
            }
        }

        [Fact]
        public void DimensionElement_MeasuresWithTheDefaultRule_ButNotIn3DViews()
        {
            // Index 3 is the 3D view and index 0 is the front view, following the view order
            // checked in the first test.
            var views = Generate(3101)[El(3101)];
            using (var tr = new Transaction(Doc, "dimension"))
            {
                tr.Start();
                // Both calls run inside one open transaction. The call on the 3D view returns
                // Failed and adds nothing, while the call on the front view succeeds.
                Assert.Equal(Result.Failed, SmartViewsGenerate.DimensionElementStart(_uiApp, El(3101), views[3]));
                Assert.Equal(Result.Succeeded, SmartViewsGenerate.DimensionElementStart(_uiApp, El(3101), views[0]));
                tr.Commit();
            }
            // no rule in the folder: the default rule measures across and up the view
            Assert.Equal(2, Dimensions(views[0]).Count);
            Assert.Empty(Dimensions(views[3]));
        }

        [Fact]
        public void Update_FollowsTheMovedElement_AndKeepsItsViews()
        {
            var views = Generate(2001)[El(2001)];
            // All views are counted before the update, to show afterwards that the update made
            // none.
            int viewCount = Doc.Elements.OfType<View>().Count();
            var persistence = new SmartViewElementDataPerisistance();
            var repository = SmartViewsSetupRepository.GetRepository(Doc);

            using (var tr = new Transaction(Doc, "cSmartViewsUpdate"))
            {
                tr.Start();
                var wall = El(2001);
                // Moves wall 2001 by 5 in Y, so its middle moves from (20, 0) to (20, 5).
                wall.Location = new LocationCurve(Line.CreateBound(new XYZ(0, 5, 0), new XYZ(40, 5, 0)));
                // the update job's steps: the stored views and configuration, boxes moved, missing views made
                var stored = persistence.RetrieveDataFromElement(wall).Select(Doc.GetElement).OfType<View>().ToList();
                // The configuration is looked up by the name stored on the wall.
                var manager = repository.GetConfiguration(persistence.GetSmartViewsConfigName(wall));
                var host = new FramingHost(wall);
                SmartViewsGenerate.SetSmartViewElementMainVectors(host, Doc);
                // Moves, resizes and turns the existing views' boxes to match the host's new
                // position.
                DetailViewMakeshiftAssemblyUpdater.UpdateSmartViewSectionBoxSizePositionAndRotation(stored, manager, manager.SmartViewsConfig, host);
                // Given the stored views by ref, CreateSmartViews adds only views missing from the
                // list. None is missing here, so the view count stays the same.
                new SmartViewsCreate(_uiApp.ActiveUIDocument).CreateSmartViews(ref stored, manager.SmartViewsConfig, new List<FramingHost> { host },
                    new Dictionary<FrameLayerType, List<TotalFrame>>(), false, wall.GetMark(), null, tr);
                // The ids are stored again, and they are the same ids as before.
                persistence.AddViewIdsSchemaToElement(wall, stored.Select(v => v.Id).ToList(), manager.ConfigurationName);
                tr.Commit();

                Assert.Equal(viewCount, Doc.Elements.OfType<View>().Count());
                Assert.Equal(views.Select(v => v.Id), stored.Select(v => v.Id));
                // The front view's origin follows the wall's middle, which is (20, 5, 5) after the
                // move.
                Assert.True(views[0].Origin.IsAlmostEqualTo(new XYZ(20, 5, 5)), views[0].Origin.ToString());
                Assert.All(stored, v => Assert.True(CropHolds(v, wall), v.Name));
            }
        }

        [Fact]
        public void DeleteViews_SelectsOnlyElementsWithViews_AndTheirViewsGoWithThem()
        {
            var views = Generate(2001, 3001);
            var persistence = new SmartViewElementDataPerisistance(false, isDimension: true);
            // Built with false, the filter allows only elements with stored views: wall 2001,
            // which was generated, but not wall 2002.
            var filter = new SmartViewsUpdate.SmartViewsUpdateSelectionFilter(persistence, false);
            Assert.True(filter.AllowElement(El(2001)));
            Assert.False(filter.AllowElement(El(2002)));

            // the delete job's steps for one element: its stored views deleted, its stored data cleared
            using (var tr = new Transaction(Doc, "cDeleteViews"))
            {
                tr.Start();
                // The ids are read before the stored data is cleared, because clearing it loses
                // them.
                var stored = persistence.RetrieveDataFromElement(El(2001));
                // Nulls clear all of the element's stored data.
                persistence.StoreDataInElement(El(2001), null, null, null, null);
                // Only the stored ids that resolve to views are deleted, and the other ids are
                // left alone.
                Doc.Delete(stored.Where(id => Doc.GetElement(id) is View).ToList());
                tr.Commit();
            }
            Assert.All(views[El(2001)], v => Assert.False(v.IsValidObject));
            // Element 3001's views survive, so only the chosen element's views are deleted.
            Assert.All(views[El(3001)], v => Assert.True(v.IsValidObject));
            Assert.False(filter.AllowElement(El(2001)));
            // Once its stored data is cleared, wall 2001 is refused by the false filter but
            // allowed by a filter built with true.
            Assert.True(new SmartViewsUpdate.SmartViewsUpdateSelectionFilter(persistence, true).AllowElement(El(2001)));
        }

        [Fact]
        public void ViewsConfiguration_SeedsTheDefaultOnce_AndMovesTheOldFolder()
        {
            // A folder at the old place directly under the tool folder, holding one file.
            var old = Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), "View Configurations");
            Directory.CreateDirectory(old);
            File.WriteAllText(Path.Combine(old, "notes.txt"), "kept");

            // Getting the repository moves the old folder, file included, under "Views" and writes
            // the default configuration there.
            var repository = SmartViewsSetupRepository.GetRepository(Doc);

            var path = SmartViewsSetupRepository.GetPathToConfigs();
            Assert.Equal(Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), "Views", "View Configurations"), path);
            Assert.True(File.Exists(Path.Combine(path, "notes.txt")));
            var seeded = Assert.Single(repository.Configurations).Item;
            // The seeded default carries a fixed name and GUID, and four view items.
            Assert.Equal(("Default", "CD334AC6-6967-43B7-B28C-C316ED0851D5"), (seeded.ConfigurationName, seeded.GUID));
            Assert.Equal(4, seeded.SmartViewsConfig.AssemblyViewConfigItems.Count);
            // a saved change is read back, and no second default is written
            seeded.SmartViewsConfig.AssemblyViewConfigItems[0].Scale = 50;
            // Persist with an empty path writes the change. A second GetRepository reads it back
            // and still finds only one configuration.
            seeded.Persist("");
            var again = SmartViewsSetupRepository.GetRepository(Doc);
            Assert.Equal(50, Assert.Single(again.Configurations).Item.SmartViewsConfig.AssemblyViewConfigItems[0].Scale);
        }

        [Fact]
        public void ViewsConfiguration_SaveAsRenameDelete_OnTheRepository_RefusingBlankOrTakenNames()
        {
            // what the views configuration window's Save As, Rename and Delete run, on the seeded default, edited
            var repository = SmartViewsSetupRepository.GetRepository(Doc);
            // The default as the window shows it. Its scale change is never persisted, so the
            // stored Default keeps its own scale.
            var shown = repository.GetDefaultConfiggg();
            shown.SmartViewsConfig.AssemblyViewConfigItems[0].Scale = 50;
            SmartViewsWorkShopmanager Stored(string name) => SmartViewsSetupRepository.GetRepository(Doc).GetConfiguration(name);

            // "default" differs from the taken "Default" only in case, and " " is blank, so both
            // SaveAs calls return null.
            Assert.Null(repository.SaveAs(shown, "default"));
            Assert.Null(repository.SaveAs(shown, " "));
            // A free name gives a saved copy that carries the edited scale of 50.
            var copy = repository.SaveAs(shown, "Beams");
            // Renaming onto the taken "Default" returns false, and renaming to a free name returns
            // true.
            Assert.False(repository.Rename(copy, "Default"));
            Assert.True(repository.Rename(copy, "Columns"));
            Assert.Equal(new[] { "Columns", "Default" }, SmartViewsSetupRepository.GetRepository(Doc).Configurations.Select(c => c.Item.ConfigurationName).OrderBy(n => n));
            Assert.Equal(50, Stored("Columns").SmartViewsConfig.AssemblyViewConfigItems[0].Scale);
            Assert.NotEqual(50, Stored("Default").SmartViewsConfig.AssemblyViewConfigItems[0].Scale);

            repository.Delete(copy);
            // After the delete only one configuration remains, and it has the shown default's
            // GUID.
            Assert.Equal(shown.GUID, Assert.Single(SmartViewsSetupRepository.GetRepository(Doc).Configurations).Item.GUID);
        }

        [Fact]
        public void PlaceSheets_LaysTheChosenViewsOutInsideTheTitleBlock()
        {
            var configuration = SheetConfigurationRepository.GetRepository(Doc).GetDefaultConfiggg();

            // PlaceSheets is called with no transaction open and makes the sheets and viewports
            // itself.
            new PlaceSheetsWithViews().PlaceSheets(Doc, configuration);

            var sheets = Doc.Elements.OfType<ViewSheet>().ToList();
            Assert.NotEmpty(sheets);
            // The first sheet takes the configured first sheet number, "A0".
            Assert.Equal("A0", sheets[0].SheetNumber);
            var placed = Doc.Elements.OfType<Viewport>().ToList();
            Assert.Equal(4, placed.Count);
            foreach (var viewport in placed)
            {
                // Each viewport's title block is found among the elements owned by that viewport's
                // sheet.
                var titleBlock = new FilteredElementCollector(Doc).OfCategory(BuiltInCategory.OST_TitleBlocks).OwnedByView(viewport.SheetId).FirstElement();
                var frame = titleBlock.get_BoundingBox(null);
                var outline = viewport.GetBoxOutline();
                // In X each viewport's outline lies within the title block's box, with a tolerance
                // of 1e-9.
                Assert.True(outline.MinimumPoint.X >= frame.Min.X - 1e-9 && outline.MaximumPoint.X <= frame.Max.X + 1e-9, outline.MinimumPoint + " " + outline.MaximumPoint);
            }
            // viewports on one sheet don't overlap
            foreach (var sheet in placed.GroupBy(p => p.SheetId))
            {
                var outlines = sheet.Select(p => p.GetBoxOutline()).ToList();
                for (int i = 0; i < outlines.Count; i++)
                    for (int j = i + 1; j < outlines.Count; j++)
                        Assert.False(outlines[i].MinimumPoint.X < outlines[j].MaximumPoint.X - 1e-9 && outlines[j].MinimumPoint.X < outlines[i].MaximumPoint.X - 1e-9
                                     && outlines[i].MinimumPoint.Y < outlines[j].MaximumPoint.Y - 1e-9 && outlines[j].MinimumPoint.Y < outlines[i].MaximumPoint.Y - 1e-9);
            }
        }

        [Fact]
        public void SheetConfiguration_ChosenTitleBlockViewportTypeAndMargins_PlaceTheViews()
        {
            var titleBlock = Doc.AddElement(new FamilySymbol { Name = "A1 metric", FamilyName = "A1 metric", Category = Category.GetCategory(Doc, BuiltInCategory.OST_TitleBlocks) });
            var viewportType = Doc.AddElement(new ElementType { Name = "No Title", FamilyName = "Viewport" });
            var repository = SheetConfigurationRepository.GetRepository(Doc);
            // as the sheet configuration window's choices and margin fields set them, then OK
            var rules = repository.GetDefaultConfiggg().LayoutRules;
            // The choices are matched by the UniqueId of the title block and viewport type just
            // added.
            rules.Titleblock.SelectedGUID = rules.Titleblock.AllTemplates.Single(t => t.GUID == titleBlock.UniqueId);
            rules.ViewportType.SelectedGUID = rules.ViewportType.AllTemplates.Single(t => t.GUID == viewportType.UniqueId);
            (rules.OffsetLeft, rules.OffsetBottom) = (0.1, 0.05);
            // Persisting to the repository's path lets the fresh repository read next return these
            // choices.
            repository.GetDefaultConfiggg().Persist(repository.GetPath());

            new PlaceSheetsWithViews().PlaceSheets(Doc, SheetConfigurationRepository.GetRepository(Doc).GetDefaultConfiggg());

            var placed = Doc.Elements.OfType<Viewport>().ToList();
            Assert.Equal(4, placed.Count);
            // Every viewport uses the chosen viewport type, and the sheet's title block is of the
            // chosen type.
            Assert.All(placed, p => Assert.Equal(viewportType.Id, p.GetTypeId()));
            var frame = new FilteredElementCollector(Doc).OfCategory(BuiltInCategory.OST_TitleBlocks).OwnedByView(placed[0].SheetId).FirstElement();
            Assert.Equal(titleBlock.Id, frame.GetTypeId());
            // the first view sits in the title block's lower left corner (the default directions), inside the margins
            var box = frame.get_BoundingBox(null);
            // With margins of 0.1 on the left and 0.05 at the bottom, the first viewport's
            // lower-left corner sits exactly that far from the title block's lower-left corner,
            // rounded to 6 places.
            Assert.Equal((box.Min.X + 0.1, box.Min.Y + 0.05), (Math.Round(placed[0].GetBoxOutline().MinimumPoint.X, 6), Math.Round(placed[0].GetBoxOutline().MinimumPoint.Y, 6)));
        }

        [Fact]
        public void PlaceSheets_ANumberHeldByAPlaceholderSheet_IsNotGivenToTheNewSheet()
        {
            var configuration = SheetConfigurationRepository.GetRepository(Doc).GetDefaultConfiggg();
            Assert.Equal("A0", configuration.LayoutRules.FirstSheetNumber);
            using (var tr = new Transaction(Doc, "placeholder"))
            {
                tr.Start();
                // A placeholder sheet already holds "A0", the configured first number.
                Doc.AddElement(new ViewSheet { Category = Category.GetCategory(Doc, BuiltInCategory.OST_Sheets), IsPlaceholder = true, SheetNumber = "A0" });
                tr.Commit();
            }

            new PlaceSheetsWithViews().PlaceSheets(Doc, configuration);

            // The new real sheet skips the held number and takes "A1".
            Assert.Equal("A1", Doc.Elements.OfType<ViewSheet>().First(s => !s.IsPlaceholder).SheetNumber);
        }

        [Fact]
        public void LayoutRules_ANumberEndingInASignGetsADigitAdded_AndAViewportTypeWithNoChoiceGetsTheFirstType()
        {
            // "A-" ends in a sign, so with no sheets present a digit is added, giving "A-1".
            Assert.Equal("A-1", LayoutRules.FindNewNonExistingSheetNumber(new ViewSheet[0], "A-"));
            var rules = SheetConfigurationRepository.GetRepository(Doc).GetDefaultConfiggg().LayoutRules;
            rules.ViewportType.SelectedGUID = null;
            // With no viewport type chosen, the first type of the document is taken, which in the
            // sample model is "Title w Line".
            rules.InitViewportTypeValues(Doc);
            Assert.Equal("Title w Line", rules.ViewportType.SelectedGUID.Name);
        }

        [Fact]
        public void ReportAndProgressTexts_HoldTheirValues()
        {
            foreach (var key in new[] { "ViewsGenerateReport", "ViewsDeletedReport", "MessageProgressBar", "StackViewsCreatingViewsMessageProgressBar" })
                Assert.Contains("2001, 3001", string.Format(Ac.Mui.Localization.GetString(key), "2001, 3001"));
            // The progress text puts its two arguments in the form "2 of 5".
            Assert.Contains("2 of 5", string.Format(Ac.Mui.Localization.GetString("MessageProgressBarContent"), 2, 5));
        }

        [Fact]
        public void PlaceSheets_WithoutATitleBlock_MakesNoSheet()
        {
            var configuration = SheetConfigurationRepository.GetRepository(Doc).GetDefaultConfiggg();
            using (var tr = new Transaction(Doc, "remove title blocks"))
            {
                tr.Start();
                Doc.Delete(new ElementId(1203L));
                tr.Commit();
            }
            // Refreshes the configuration's title block choices from the document as it stands
            // after the delete.
            configuration.LayoutRules.InitTitleblockValues(Doc);

            using (var dialogs = DialogCloser.Start())
            {
                new PlaceSheetsWithViews().PlaceSheets(Doc, configuration);
                // Exactly one dialog is shown and closed, and no sheet is made.
                Assert.Single(dialogs.Seen);
            }
            Assert.Empty(Doc.Elements.OfType<ViewSheet>());
        }

        [Fact]
        public void PlaceSheets_FirstUseInAProjectWithoutTitleBlocks_SaysSo()
        {
            using (var tr = new Transaction(Doc, "remove title blocks"))
            {
                tr.Start();
                Doc.Delete(new ElementId(1203L));
                tr.Commit();
            }
            // no stored sheet configuration yet: the default one is made in this project
            var configuration = SheetConfigurationRepository.GetRepository(Doc).GetDefaultConfiggg();

            var boxes = new MessageBoxTexts();
            using (DialogCloser.Start(boxes.Handler))
                new PlaceOnSheetAndConfigSelection().PlaceSheets(_uiApp, configuration);
            // Exactly one message is shown, the localized text for having no title blocks, and no
            // sheet exists afterwards.
            Assert.Equal(new[] { Ac.Mui.Localization.GetString("messageCannotCreateSheetsWithNoTitleblocks") }, boxes.Texts);
            Assert.Empty(Doc.Elements.OfType<ViewSheet>());
        }
    }
}
