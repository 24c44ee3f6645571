/*
 * Checks two pieces of settings persistence: the default tree settings built for a category list,
 * and the quick-hide repository that writes one XML configuration per category folder and reads
 * the current one back. The quick-hide tests build a repository through its factory with a fresh
 * event aggregator, then look for files under the test settings root.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.BimTreeCore.Persistance;
using MilaTix.BimTreeCore.Persistance.QuickHide;
using MilaTix.Tests.Support;
using Prism.Events;
using Xunit;

namespace MilaTix.Tests
{
    public class BimTreeCoreTests
    {
        [Fact]
        public void DefaultTreeSettings_GroupByFamilyThenType_AndShowMarkAndComments()
        {
            // Single() also asserts that the factory yields exactly one settings object for the
            // one category given.
            var settings = new DefaultBimTreeSettingsFactory(new List<BuiltInCategory> { BuiltInCategory.OST_Walls }).Construct().Single();

            Assert.Equal("0EC90590-6D95-4331-9497-B92743FE3FC9", settings.GUID);
            // Order matters here: family name comes before type name, so the tree groups by family
            // first.
            Assert.Equal(new[] { "SYMBOL_FAMILY_NAME_PARAM-Type--1--1002003", "SYMBOL_NAME_PARAM-Type--1--1002002" },
                settings.GroupingParameterGuids.Select(x => x.Uid));
            Assert.Equal(new[] { "ALL_MODEL_MARK-Instance--1--1001203", "ALL_MODEL_INSTANCE_COMMENTS-Instance--1--1010106" },
                settings.ColumnParameterGuids.Select(x => x.Uid));
        }

        [Fact]
        public void QuickHideSettings_AreSavedPerCategory_AndLoadedAsCurrent()
        {
            // The value is discarded; reading Root first makes any static set-up of the test
            // folder run before the factory looks for files.
            _ = TestSettingsFolder.Root;
            var bics = new List<BuiltInCategory> { BuiltInCategory.OST_Doors };

            var manager = new QuickHideSettingRepositoryFactory(new EventAggregator()).Construct(bics);

            // An empty folder gets the default: category, family, type.
            Assert.True(File.Exists(Path.Combine(TestSettingsFolder.Root, "OST_Doors", "Default Configuration.xml")));
            var current = manager.CurrentConfig.Item;
            Assert.Equal(3, current.GroupingParameterGuids.Count);
            Assert.StartsWith("ELEM_CATEGORY_PARAM-Instance", current.GroupingParameterGuids[0]);

            // Dropping the category level before saving makes the stored list differ from the
            // default, so the reload below cannot pass merely by falling back to the default.
            current.GroupingParameterGuids.RemoveAt(0);
            manager.SaveAndSetCurrentRepWithEvent();

            var loaded = QuickHideSettings.GetCurrentConnfig(bics);
            Assert.Equal(current.GroupingParameterGuids, loaded.GroupingParameterGuids);
            Assert.Equal(bics, loaded.BuiltInCategories);
        }

        [Fact]
        public void QuickHideSettings_OfSeveralCategories_ShareOneFolder()
        {
            _ = TestSettingsFolder.Root;
            new QuickHideSettingRepositoryFactory(new EventAggregator())
                .Construct(new List<BuiltInCategory> { BuiltInCategory.OST_Walls, BuiltInCategory.OST_Doors });

            Assert.True(File.Exists(Path.Combine(TestSettingsFolder.Root, "MultiCategories", "Default Configuration.xml")));
            // no category list at all shares that folder too
            Assert.NotNull(new QuickHideSettingRepositoryFactory(new EventAggregator()).Construct(null).CurrentConfig);
        }
    }
}
