/*
 * These tests run the add-in's start-up and commands the way the host would. They check that
 * OnStartup makes a push button for each command, and that it fails and builds no tabs when the
 * package folder is missing. They also check the docked menu's three groups, that a command run
 * without a licence leaves the model untouched, and that the help command opens its link without a
 * licence check. The xUnit "SmartViews" collection keeps these tests from running in parallel with
 * each other, because they change shared static state: CurrentPackage, GLOBAL_SETTINGS and
 * HttpLinkLauncher.Opened.
 */
using System;
using System.IO;
using System.Linq;
using Ac.AppApi.Models;
using Ac.Gui.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.FramingExtensions4D;
using MilaTix.Revit.SmartViews.Applications;
using MilaTix.Revit.SmartViews.Commands;
using MilaTix.Revit.SmartViews.Menu;
using MilaTix.Tests.Support;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace MilaTix.Tests
{
    /// <summary>The add-in's start as the host runs it: OnStartup builds the ribbon, a button runs a command's Execute.</summary>
    [Collection("SmartViews")]
    public class StartUpTests
    {
        /// <summary>
        /// Test data is read from Data/StartUp beside the test binaries, under the AppDomain base
        /// directory.
        /// </summary>
        private static string DataPath(string file) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "StartUp", file);

        // where WPF is absent (Mono), the classes that hold WPF objects can't load; the others can
        private static System.Collections.Generic.IEnumerable<Type> LoadableTypes(System.Reflection.Assembly assembly)
        {
            // If some types fail to load, ReflectionTypeLoadException.Types holds null in their
            // slots, so only the non-null entries are returned.
            try { return assembly.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>
        /// Opens the model.xml test document and makes it the active UI document, so a command
        /// finds a document to work on.
        /// </summary>
        private static UIApplication OpenModel()
        {
            var app = new RevitApplication();
            return new UIApplication(app) { ActiveUIDocument = new UIDocument(app.OpenDocumentFile(DataPath("model.xml"))) };
        }

        [Fact]
        public void OnStartup_BuildsAButtonForEveryCommandOfTheAddIn()
        {
            var controlled = new UIControlledApplication(new RevitApplication());

            Assert.Equal(Result.Succeeded, new StartUp().OnStartup(controlled));

            var assembly = typeof(StartUp).Assembly;
            // This flattens tabs into panels and then into panel items, keeping only push buttons;
            // other ribbon items are ignored.
            var buttons = controlled.Tabs.Values.SelectMany(panels => panels).SelectMany(p => p.GetItems()).OfType<PushButton>().ToList();
            // The expected set is every top-level type in cEHelp's namespace that implements
            // IExternalCommand; nested types are left out.
            var commands = LoadableTypes(assembly)
                .Where(t => t.Namespace == typeof(cEHelp).Namespace && !t.IsNested && typeof(IExternalCommand).IsAssignableFrom(t))
                .Select(t => t.FullName);
            // Distinct allows several buttons to run the same command. The sorted lists must still
            // match exactly, so a command without a button, or a button for a class outside the
            // set, fails the test.
            Assert.Equal(commands.OrderBy(n => n), buttons.Select(b => b.ClassName).Distinct().OrderBy(n => n));
            Assert.All(buttons, b =>
            {
                Assert.Equal(assembly.Location, b.AssemblyName);
                // Passing throwOnError as true to GetType makes a class name that doesn't resolve
                // throw, instead of returning null and failing the check less clearly.
                Assert.True(typeof(IExternalCommand).IsAssignableFrom(assembly.GetType(b.ClassName, true)));
            });
            // the texts come from the add-in's localization table
            Assert.Equal("Configure paths", buttons.First(b => b.Name == nameof(cConfigurePaths)).ItemText);
        }

        [Fact]
        public void OnStartup_WithoutTheInstalledPackage_FailsAndBuildsNoMenu()
        {
            // The real folder is kept so the finally block can restore it. Reset is called after
            // each change so the package is looked up again from the new folder and later tests
            // see the installed one.
            string installed = CurrentPackage.PackageFolder;
            CurrentPackage.PackageFolder = Path.Combine(Path.GetTempPath(), "no-package-" + Guid.NewGuid());
            CurrentPackage.Reset();
            try
            {
                var controlled = new UIControlledApplication(new RevitApplication());
                Assert.Equal(Result.Failed, new StartUp().OnStartup(controlled));
                Assert.Empty(controlled.Tabs);
            }
            finally
            {
                CurrentPackage.PackageFolder = installed;
                CurrentPackage.Reset();
            }
        }

        [Fact]
        public void DockedMenu_HoldsItsThreeGroupsOfTheAddInsCommands()
        {
            var assembly = typeof(StartUp).Assembly;

            // The launcher is given null as its argument.
            var menu = new DocableAppLauncher().CreateDocableAplicationMenus(null);

            Assert.Equal(new[] { "Select sheets", "Create Stack Views", "Configurations" }, menu.MenuGroups.Select(g => g.Definition.Text));
            // The item counts per group are 4, 3 and 5, matching the group order checked on the
            // line above.
            Assert.Equal(new[] { 4, 3, 5 }, menu.MenuGroups.Select(g => g.MenuItems.Count));
            Assert.All(menu.MenuGroups.SelectMany(g => g.MenuItems), item =>
            {
                Assert.Equal(assembly.Location, item.AssemblyPath);
                Assert.True(typeof(IExternalCommand).IsAssignableFrom(assembly.GetType(item.ClassName, true)));
            });
            // the dimensions item is one item shown in both create groups
            Assert.Same(menu.MenuGroups[0].MenuItems[3], menu.MenuGroups[1].MenuItems[2]);
            // the long descriptions are the localized tooltips
            Assert.Equal("Updates, creates and deletes detail views based on detail view rules", menu.MenuGroups[0].MenuItems[0].LongDescription);
        }

        [Fact]
        public void Execute_WithoutLicence_StopsBeforeTheCommandStarts()
        {
            var uiApp = OpenModel();
            var doc = uiApp.ActiveUIDocument.Document;
            int views = doc.Elements.OfType<View>().Count();
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { new ElementId(2001L) });
            // GLOBAL_SETTINGS.DocumentStatic is cleared first, so a non-null value afterwards
            // would mean the shared start-up had run.
            GLOBAL_SETTINGS.DocumentStatic = null;
            string message = "";

            using (var dialogs = DialogCloser.Start())
            {
                new cSmartViews().Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
                // the one dialog is the licence refusal
                Assert.Single(dialogs.Seen);
            }
            // neither the shared start-up (settings, then the command's Start) nor the views job ran
            Assert.Null(GLOBAL_SETTINGS.DocumentStatic);
            Assert.Equal(views, doc.Elements.OfType<View>().Count());
            // IsModified staying false shows that no change of any kind reached the document, not
            // only to its views.
            Assert.False(doc.IsModified);
        }

        [Fact]
        public void EHelp_OpensTheHelpLinkWithoutTheLicenceCheck()
        {
            var uiApp = OpenModel();
            string message = "";
            // The list of opened links is shared across tests, so its length is recorded first and
            // only the entries added by this run are checked.
            int opened = HttpLinkLauncher.Opened.Count;

            using (var dialogs = DialogCloser.Start())
            {
                // Record.Exception captures any exception instead of throwing it, so the dialog
                // check below still runs inside the using block.
                Exception failure = Record.Exception(() => new cEHelp().Execute(new ExternalCommandData(uiApp), ref message, new ElementSet()));
                // after the link, the analytics step loads a class holding a WPF window: where WPF is absent (Mono)
                // that load fails; nothing before it depends on WPF
                Assert.True(failure == null || failure is TypeLoadException, failure?.ToString());
                Assert.Empty(dialogs.Seen);
            }
            // Exactly one new link must have been opened by this command.
            Assert.Equal("https://help.example/smartviews", HttpLinkLauncher.Opened.Skip(opened).Single());
        }
    }
}
