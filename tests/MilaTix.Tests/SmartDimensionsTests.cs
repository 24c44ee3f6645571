/*
 * Runs the smart-dimension commands and view models against a sample model, with each test
 * instance given its own temporary settings folder. The constructor points the app-domain settings
 * at that folder, clears the two session keys the commands set, opens the model and publishes its
 * document through GLOBAL_SETTINGS. Dispose clears the keys again and deletes the folder, so tests
 * in the shared "SmartViews" collection start with no chosen paths. Folder choosers and message
 * boxes are answered by DialogCloser handlers that are active for the length of a using block.
 * Rules are made through the same providers the windows use, then checked as they are read back
 * from disk or used to measure the selection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Button = System.Windows.Forms.Button;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MilaTix.Revit.FramingDimensioning.Common.Factories;
using MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using MilaTix.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MilaTix.Revit.FramingDimensioning.Plugin.Providers;
using MilaTix.Revit.FramingDimensioning.Plugin.Starts;
using MilaTix.Revit.FramingExtensions4D;
using MilaTix.Revit.FramingExtensions4D.Classes.Dimensions;
using MilaTix.Revit.FramingExtensions4D.Classes.Utils;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using MilaTix.Revit.SmartViews.Commands;
using MilaTix.Revit.SmartViews.Starts;
using MilaTix.Tests.Support;
using MilaTix.Utilities.AppDomainUtils;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace MilaTix.Tests
{
    /// <summary>
    /// The smart-dimension jobs on the sample model. The movable menu and the rules window are WPF windows, which can't
    /// load where WPF is absent (Mono); their tests run what the windows' buttons run.
    /// </summary>
    [Collection("SmartViews")]
    public class SmartDimensionsTests : IDisposable
    {
        /// <summary>
        /// A new folder name for every test instance, because xUnit builds the class once per test,
        /// so one test never reads settings or rule files another test wrote.
        /// </summary>
        private readonly string _appData = Path.Combine(Path.GetTempPath(), "smartdims-" + Guid.NewGuid());
        private readonly UIApplication _uiApp;
        /// <summary>
        /// Read through the active UIDocument on every access, so it always follows the document
        /// the constructor opened.
        /// </summary>
        private Document Doc => _uiApp.ActiveUIDocument.Document;

        public SmartDimensionsTests()
        {
            // Sets the culture, the settings folder and the tool name before anything below reads
            // a path built from them.
            ConfigAppDomain.InitAppDomain("en-US", _appData, "SmartViews");
            // The session keys are cleared before the model opens, so no rule folder or root
            // chosen by an earlier test carries over.
            Reset();
            var app = new RevitApplication();
            // The model file is read from the test output folder under Data/SmartViews, and the
            // tests select its elements by fixed ids.
            _uiApp = new UIApplication(app) { ActiveUIDocument = new UIDocument(app.OpenDocumentFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "SmartViews", "model.xml"))) };
            // The static is set to the same document, so code that reads GLOBAL_SETTINGS works on
            // this model too.
            GLOBAL_SETTINGS.DocumentStatic = Doc;
        }

        // the session keys the commands set
        private static void Reset()
        {
            // Called from both the constructor and Dispose, so each test starts with neither the
            // rule folder nor the configurations root chosen.
            ConfigAppDomain.SetValue("ApplicationData_ConfigsSmartViewsDimensioningRulePath", "");
            ConfigAppDomain.SetValue("ApplicationData_ConfigsRootPath", null);
        }

        public void Dispose()
        {
            // The keys are cleared before the folder is deleted, and the Exists check covers tests
            // that never wrote anything.
            Reset();
            if (Directory.Exists(_appData)) Directory.Delete(_appData, true);
        }

        /// <summary>Answers the folder chooser as the user would: picks the folder and clicks OK.</summary>
        private static DialogCloser ChooseFolder(string folder) => DialogCloser.Start(f =>
        {
            // The dialog's form keeps its FolderBrowserDialog in a private "owner" field.
            // Reflection reaches it so that SelectedPath can be set as if the user had browsed
            // there.
            var chooser = (FolderBrowserDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
            chooser.SelectedPath = folder;
            // Single requires exactly one button captioned "OK". Clicking it closes the chooser
            // with OK, so the command then reads SelectedPath.
            f.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            return true;
        });

        /// <summary>
        /// Directory.CreateDirectory also returns an existing folder, so the chooser is always
        /// given a folder that exists.
        /// </summary>
        private string NewFolder(string name) => Directory.CreateDirectory(Path.Combine(_appData, name)).FullName;

        [Fact]
        public void ConfigurePaths_StoresTheChosenRoot_ForThisAndLaterSessions()
        {
            var chosen = NewFolder("Company configs");
            using (ChooseFolder(chosen))
                Assert.Equal(Result.Succeeded, new cConfigurePaths().Start(_uiApp));

            // Both the raw session key and the path helper the later setup reads must return the
            // chosen folder.
            Assert.Equal(chosen, ConfigAppDomain.GetValue("ApplicationData_ConfigsRootPath", ""));
            Assert.Equal(chosen, FramingConfigurationPathConfigUtils.GetPathSettings());

            // cancelling the chooser keeps the choice
            using (DialogCloser.Start())
                new cConfigurePaths().Start(_uiApp);
            // A DialogCloser with no handler stands in for the user's cancel, and the root chosen
            // before must be unchanged.
            Assert.Equal(chosen, FramingConfigurationPathConfigUtils.GetPathSettings());
        }

        [Fact]
        public void DimensioningRuleConfigurePaths_StoresTheChosenRuleFolder_WhichTheRulesAreThenKeptIn()
        {
            // Only a path at this point. The assertions below check that configuring it creates
            // the folder.
            var chosen = Path.Combine(_appData, "Shared rules");
            // the command's steps (its Start also makes a WPF image, which can't load here): the chooser over the rule
            // folder's settings, then smart dimensions set up again
            using (ChooseFolder(chosen))
                ConfigurationRepositoryPathUtils.ConfigurePath("Paths", "Dimensioning rules", ApplicationData.GetApplicationDataAndToolFolder(
                    Path.Combine(ConfigAppDomain.GetComponentDisplayName() + " User Settings", "Dimensioning Rule Path Configurations")));
            // Smart dimensions are set up again over the configurations root, as the command does
            // after its chooser. Only after this does the units-free rule path return the chosen
            // folder.
            SmartDimensionsCompositeRoot.InitSmartDimensions(_uiApp, FramingConfigurationPathConfigUtils.GetPathSettings());

            // the chosen folder is made; smart dimensions are set up over the configurations root
            Assert.True(Directory.Exists(chosen));
            Assert.Equal(FramingConfigurationPathConfigUtils.GetPathSettings(), SmartDimensionsCompositeRoot.ConfigurationsPath);
            // The units-free rule path is the chosen folder itself. The units-specific folder lies
            // below it, as the "Metric" subfolder shows.
            Assert.Equal(chosen, SmartViewsGenerate.GetSmartDimensionsAppSettingsPathNoUnits());
            Assert.Equal(chosen, ConfigAppDomain.GetValue("ApplicationData_ConfigsSmartViewsDimensioningRulePath", ""));

            // A rule created through the items provider is written for the model's units, so a
            // fresh repository over chosen/Metric finds exactly one rule, with the same ID.
            var rule = OpenConfigurations.CreateRule(ItemsProviderFactory.Create(_uiApp, SmartViewsGenerate.GetSmartDimensionsAppSettingsPathNoUnits()), "Walls");
            Assert.Equal(rule.ID, new ConfigurationFileRepository<ElementMeasureRule>(Path.Combine(chosen, "Metric")).Get().Single().ID);
        }

        [Fact]
        public void SmartDimensionsConfiguration_KeepsNewRulesUnderFreeNames_WhereTheViewsDimensioningReadsThem()
        {
            // the command's window over the rules folder: its rules for the model's units
            var rules = ItemsProviderFactory.Create(_uiApp, SmartViewsGenerate.GetSmartDimensionsAppSettingsPathNoUnits());

            // Both calls ask for the same name "Rule", so the second call must choose a free name.
            var first = OpenConfigurations.CreateRule(rules, "Rule");
            var second = OpenConfigurations.CreateRule(rules, "Rule");

            Assert.Equal("Rule 2", second.Name);
            // Read back through the units-specific path rather than the units-free one given to
            // the provider. This shows the provider saves into the units subfolder. Ordering by
            // name puts "Rule" before "Rule 2".
            var loaded = new ConfigurationFileRepository<ElementMeasureRule>(SmartViewsGenerate.GetSmartDimensionsAppSettingsPath()).Get().OrderBy(r => r.Name).ToList();
            // Each newly created rule is saved with an Offset of 1.0.
            Assert.Equal(new[] { (first.ID, "Rule", 1.0), (second.ID, "Rule 2", 1.0) }, loaded.Select(r => (r.ID, r.Name, r.Offset)));
        }

        /// <summary>
        /// Adds two dimension types in one transaction and returns the second, "Arrows 2.5mm", so
        /// callers can tell it apart from "Linear".
        /// </summary>
        private DimensionType AddDimensionTypes()
        {
            using (var t = new Transaction(Doc, "types"))
            {
                t.Start();
                Doc.AddElement(new DimensionType { Name = "Linear" });
                var type = Doc.AddElement(new DimensionType { Name = "Arrows 2.5mm" });
                t.Commit();
                return type;
            }
        }

        /// <summary>
        /// Saves a "Walls" rule with offset 3 that uses the returned type, through the provider the
        /// menu reads. The tests build the menu after calling this so that the menu lists the rule.
        /// </summary>
        private ElementMeasureRule ConfiguredRule(out DimensionType type)
        {
            type = AddDimensionTypes();
            var rule = new ElementMeasureRule { Name = "Walls", Offset = 3, DimensionType = new DimensionTypeInfo { IdValue = type.Id.Value } };
            ItemsProviderFactory.Create(_uiApp, SmartViewsGenerate.GetSmartDimensionsAppSettingsPathNoUnits()).Save(rule);
            return rule;
        }

        [Fact]
        public void DimensioningRulesTree_SavesTheEditedRule_WhichTheMeasurerUses()
        {
            var type = AddDimensionTypes();
            // the rules tree as the views configuration window builds it (the rules window shows the same)
            var rules = new MainTreeViewModelProvider(ItemsProviderFactory.Create(_uiApp, SmartViewsGenerate.GetSmartDimensionsAppSettingsPathNoUnits()), null, null, true, true);
            var rule = rules.Create("Doors");
            // what the editor's controls set: a type of the document's, the offset, measuring across only
            rule.DimensionType.IdValue = rules.DimensionTypes.Single(t => t.Name == "Arrows 2.5mm").Id.Value;
            rule.Offset = 2;
            rule.MeasureVertical = false;
            // SaveSelected must report success, and the rule then exists on disk for the menu
            // built next.
            Assert.True(rules.SaveSelected());

            var menu = new SmartDimensionsAsyncMainViewVM(SmartViewsGenerate.GetSmartDimensionsAppSettingsPathNoUnits(), _uiApp);
            _uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { new ElementId(3001L) });
            // MeasureVertical is off, so the one selected element gets exactly one dimension, the
            // measurement across the view.
            Assert.Equal(1, menu.DimensionSelection(menu.Rules.Single(r => r.Name == "Doors")));
            var dim = Assert.Single(Doc.Elements.OfType<Dimension>());
            Assert.Equal(type.Id, dim.DimensionType.Id);
            // With offset 2, the line's start lies 2 below the element's bounding-box Min.Y in the
            // active view, compared to 9 decimal places.
            Assert.Equal(Doc.GetElement(new ElementId(3001L)).get_BoundingBox(Doc.ActiveView).Min.Y - 2, ((Line)dim.Curve).GetEndPoint(0).Y, 9);
        }

        [Fact]
        public void SmartDimension_MenuRule_DimensionsTheSelectedWalls_InTheActiveView()
        {
            ConfiguredRule(out var type);
            var menu = new SmartDimensionsAsyncMainViewVM(SmartViewsGenerate.GetSmartDimensionsAppSettingsPathNoUnits(), _uiApp);
            // Two walls are selected, and the menu must make one dimension for each of them.
            _uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { new ElementId(2001L), new ElementId(2002L) });

            Assert.Equal(2, menu.DimensionSelection(menu.Rules.Single(r => r.Name == "Walls")));

            var plan = Doc.ActiveView;
            var dims = Doc.Elements.OfType<Dimension>().ToList();
            // Values follow the selection order: wall 2001 measures 40 and wall 2002 measures 30.
            Assert.Equal(new double?[] { 40, 30 }, dims.Select(d => d.Value));
            Assert.All(dims, d => Assert.Equal((plan.Id, type.Id), (d.View.Id, d.DimensionType.Id)));
            // each line lies at the rule's offset beside its wall
            Assert.Equal(3, ((Line)dims[0].Curve).GetEndPoint(0).DistanceTo(XYZ.Zero), 9);
            // The view's dimension-group storage keeps one entry for each dimension, in the same
            // order as the model dimensions.
            var kept = new DimensionGroupEntityRepositoryProvider(_uiApp, plan).Provide();
            Assert.Equal(dims.Select(d => d.Id.Value), kept.GetAll().Select(m => m.DimensionId));

            // clearing a view's smart dimensions (as an update does) removes them from the model
            using (var t = new Transaction(Doc, "update"))
            {
                t.Start();
                // DeleteDimensions runs inside an open transaction. As the two checks after the
                // commit show, it removes both the model dimensions and their stored entries.
                FramingAssemblyDimensionManager<View>.DeleteDimensions(kept);
                t.Commit();
            }
            Assert.Empty(Doc.Elements.OfType<Dimension>());
            Assert.Empty(kept.GetAll());
        }

        [Fact]
        public void SmartDimension_MeasuresTheElementsGeometry_ABeamAndADoorInAPlan_AndAWallSeenAlongItsLine()
        {
            ConfiguredRule(out _);
            FamilyInstance beam, cutBack;
            ViewSection alongW1;
            using (var t = new Transaction(Doc, "model"))
            {
                t.Start();
                // One structural framing type is shared by both beams.
                var framing = Doc.AddElement(new FamilySymbol { Name = "W10x12", FamilyName = "W-Wide Flange", Category = Category.GetCategory(Doc, BuiltInCategory.OST_StructuralFraming) });
                var level = (Level)Doc.GetElement(new ElementId(1001L));
                // The line from X 4 to X 18 gives this beam a length of 14.
                beam = Doc.Create.NewFamilyInstance(Line.CreateBound(new XYZ(4, 6, 9), new XYZ(18, 6, 9)), framing, level, StructuralType.Beam);
                // a beam joined to columns is cut back from its line's ends
                cutBack = Doc.Create.NewFamilyInstance(Line.CreateBound(new XYZ(4, 20, 9), new XYZ(18, 20, 9)), framing, level, StructuralType.Beam);
                // The box sits half a unit inside each end of the 14-long line, so measuring the
                // geometry gives 13 rather than 14.
                cutBack.BoundingBox = new BoundingBoxXYZ { Min = new XYZ(4.5, 19.5, 9), Max = new XYZ(17.5, 20.5, 10) };
                // a section looking along the wall W1 (right: Y, up: Z)
                var look = Transform.Identity;
                (look.BasisX, look.BasisY, look.BasisZ) = (XYZ.BasisY, XYZ.BasisZ, XYZ.BasisX);
                // The box is given in the look transform's own axes, so its X range runs along
                // world Y and its Y range along world Z.
                alongW1 = ViewSection.CreateSection(Doc, new ElementId(1302L), new BoundingBoxXYZ { Min = new XYZ(-5, -1, -50), Max = new XYZ(5, 12, 50), Transform = look });
                t.Commit();
            }
            var menu = new SmartDimensionsAsyncMainViewVM(SmartViewsGenerate.GetSmartDimensionsAppSettingsPathNoUnits(), _uiApp);
            var rule = menu.Rules.Single(r => r.Name == "Walls");

            // in the plan: each beam's length between its end faces; the door (turned half round) across and up the view
            _uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { beam.Id, cutBack.Id, new ElementId(3002L) });
            // Four dimensions: one length for each beam, plus two for door 3002, one across the
            // view and one up it.
            Assert.Equal(4, menu.DimensionSelection(rule));
            var kept = new DimensionGroupEntityRepositoryProvider(_uiApp, Doc.ActiveView).Provide().GetAll();
            // The values are rounded to 6 places and ordered by element id. The door's two entries
            // both measure 1, and the beams measure 14 and 13.
            Assert.Equal(new[] { (3002L, 1.0), (3002L, 1.0), (beam.Id.Value, 14.0), (cutBack.Id.Value, 13.0) },
                kept.Select(m => (m.ElementId, Math.Round(m.Value, 6))).OrderBy(m => m.ElementId));

            // looking along the wall: its width and height
            _uiApp.ActiveUIDocument.ActiveView = alongW1;
            _uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { new ElementId(2001L) });
            // Only wall 2001 is selected in the section, and it gets its two dimensions, width and
            // height.
            Assert.Equal(2, menu.DimensionSelection(rule));
            // Only dimensions owned by the section are read, so the plan's four dimensions are
            // left out.
            Assert.Equal(new[] { 0.656, 10 }, Doc.Elements.OfType<Dimension>().Where(d => d.View.Id == alongW1.Id).Select(d => Math.Round(d.Value.Value, 6)).OrderBy(v => v));
        }

        [Fact]
        public void SmartDimension_WithNothingSelected_MakesNoDimensions_AndAnEmptyFolderOffersADefaultRule()
        {
            var menu = new SmartDimensionsAsyncMainViewVM(SmartViewsGenerate.GetSmartDimensionsAppSettingsPathNoUnits(), _uiApp);

            // With an empty rules folder the menu still lists exactly one default rule.
            // Dimensioning with nothing selected returns 0 and adds no dimension.
            Assert.Equal(0, menu.DimensionSelection(Assert.Single(menu.Rules)));
            Assert.Empty(Doc.Elements.OfType<Dimension>());
        }
    }
}
