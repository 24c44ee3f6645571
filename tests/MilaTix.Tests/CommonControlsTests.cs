/*
 * Exercises the configuration repository manager on real XML files: save-as, rename, delete, name
 * checks, reopening and the save hook. Each test uses its own Revit category, so the folders do
 * not overlap.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.BimTreeCore.Persistance.QuickHide;
using MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using MilaTix.Tests.Support;
using Prism.Events;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>
    /// The repository manager behind the configuration windows, as the quick-hide factory joins it to a folder.
    /// </summary>
    public class CommonControlsTests
    {
        /// <summary>
        /// Each call builds a new aggregator and manager, so events from one test's manager reach
        /// only that test's subscribers; the folder is taken from the manager, not rebuilt by hand.
        /// </summary>
        private static (RepositoryManager<QuickHideSettings> manager, EventAggregator bus, string folder) NewManager(BuiltInCategory bic)
        {
            _ = TestSettingsFolder.Root;
            var bus = new EventAggregator();
            var manager = new QuickHideSettingRepositoryFactory(bus).Construct(new List<BuiltInCategory> { bic });
            return (manager, bus, manager.RepositoryPath);
        }

        [Fact]
        public void Repository_SaveAs_Rename_Delete()
        {
            var (manager, bus, folder) = NewManager(BuiltInCategory.OST_Windows);
            var changed = new List<QuickHideSettings>();
            // Every RepositoryChangedEvent payload is recorded, so the last entry shows which
            // configuration became current after each step.
            bus.GetEvent<RepositoryChangedEvent<QuickHideSettings>>().Subscribe(changed.Add);
            var original = manager.CurrentConfig.Item;

            // SaveAs makes a copy under a new GUID, writes it as the name plus .xml, and makes
            // that copy current.
            Assert.True(manager.SaveAs("Windows only"));
            var copy = manager.CurrentConfig.Item;
            Assert.NotEqual(original.GUID, copy.GUID);
            Assert.Equal(original.GroupingParameterGuids, copy.GroupingParameterGuids);
            Assert.True(File.Exists(Path.Combine(folder, "Windows only.xml")));
            Assert.Same(copy, changed.Last());

            // Rename moves the file but keeps the configuration's GUID.
            Assert.True(manager.Rename("Windows"));
            Assert.False(File.Exists(Path.Combine(folder, "Windows only.xml")));
            Assert.True(File.Exists(Path.Combine(folder, "Windows.xml")));
            Assert.Equal(copy.GUID, manager.CurrentConfig.Item.GUID);

            manager.Delete();
            Assert.False(File.Exists(Path.Combine(folder, "Windows.xml")));
            Assert.Equal(new[] { "Default Configuration" }, manager.AvailableConfigurations.Select(x => x.Item.ConfigurationName));
            // Deleting the current configuration falls back to the default that remains, and the
            // event carries the very instance that was current at the start.
            Assert.Same(original, changed.Last());
        }

        [Fact]
        public void Repository_RefusesTakenOrEmptyNames()
        {
            var (manager, _, folder) = NewManager(BuiltInCategory.OST_Rooms);

            // Name clashes are found regardless of case, and a blank name is refused; only the
            // default file and Second remain, which gives two files.
            Assert.False(manager.SaveAs("default configuration"));
            Assert.False(manager.SaveAs(" "));
            Assert.True(manager.SaveAs("Second"));
            Assert.False(manager.Rename("Default Configuration"));
            Assert.Equal(2, Directory.GetFiles(folder, "*.xml").Length);
        }

        [Fact]
        public void Repository_DeletingTheLastConfiguration_BringsBackTheDefault()
        {
            var (manager, _, folder) = NewManager(BuiltInCategory.OST_Floors);

            manager.Delete();

            Assert.Equal("Default Configuration", manager.CurrentConfig.Item.ConfigurationName);
            Assert.True(File.Exists(Path.Combine(folder, "Default Configuration.xml")));
        }

        [Fact]
        public void Repository_RemembersTheCurrentConfiguration_ForTheNextOpening()
        {
            var (manager, _, _) = NewManager(BuiltInCategory.OST_Roofs);
            manager.SaveAs("Roofs");

            // A second manager for the same category, standing for the next opening of the window,
            // picks up the configuration that was last made current.
            var (reopened, _, _) = NewManager(BuiltInCategory.OST_Roofs);

            Assert.Equal("Roofs", reopened.CurrentConfig.Item.ConfigurationName);
        }

        [Fact]
        public void Repository_Save_LetsTheEditorPutItsEditsInFirst()
        {
            var (manager, bus, _) = NewManager(BuiltInCategory.OST_Ceilings);
            // The subscriber clears the grouping list during Save; an empty list on disk shows
            // that the event is raised before the file is written.
            bus.GetEvent<RepositorySaveInvokedEvent>().Subscribe(() => manager.CurrentConfig.Item.GroupingParameterGuids.Clear());

            manager.Save();

            Assert.Empty(QuickHideSettings.GetCurrentConnfig(new List<BuiltInCategory> { BuiltInCategory.OST_Ceilings }).GroupingParameterGuids);
        }
    }
}
