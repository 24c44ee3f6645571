/*
 * Covers small shared utilities: a localized enum markup extension, the global memory cache, the
 * list of inserted-element records, and the Smart Browser text lookup with its fallbacks.
 */
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.Common.Services.Caching.MemoryCacheManager;
using MilaTix.Common.UI;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.Wpf.Extensions.Converters;
using MilaTix.Wpf.Styles;
using Xunit;

namespace MilaTix.Tests
{
    public class CommonTests
    {
        [Fact]
        public void LocalizedEnum_ListsTheMembers_WithTheirDefaultTexts()
        {
            // ProvideValue is given no service provider, and its result is cast to the member
            // array so the values and texts can be read.
            var members = (TranslatedEnumerationExtension.EnumerationMember[])new LocalizedEnum(typeof(ThemeType)).ProvideValue(null);
            Assert.Equal(new object[] { ThemeType.Light, ThemeType.Dark }, members.Select(m => m.Value));
            Assert.Equal(new[] { "Light", "Dark" }, members.Select(m => m.Description));
        }

        [Fact]
        public void GlobalCache_KeepsValuesUntilCleared()
        {
            var cache = GlobalCache.CacheManager;
            cache.Set("views", 3);
            Assert.True(cache.TryGet("views", out int views));
            Assert.Equal(3, views);
            // A stored int is not returned when it is asked for as a string, so lookups are typed
            // as well as keyed.
            Assert.False(cache.TryGet("views", out string _));
            cache.Clear();
            Assert.False(GlobalCache.CacheManager.TryGet("views", out int _));
        }

        [Fact]
        public void InsertedElementData_DeletesOnlyTheFirstEntryOfAnInsertedElement()
        {
            var doc = new Document();
            var wall = doc.AddElement(new Wall());
            var lamp = doc.AddElement(new FamilyInstance());
            var data = new InsertedElementData();
            data.AddItem(wall, lamp);
            // The same wall and lamp pair is recorded twice, so Delete must leave exactly one of
            // the two entries.
            data.AddItem(wall, lamp);

            data.Delete(lamp);

            Assert.Same(wall, data.Items.Single().RelatedElement);
        }
    
        [Fact]
        public void SmartBrowserTexts_FallBackToTheDefault()
        {
            Assert.Equal("Smart Browser", MilaTix.SmartBrowser.Mui.SmartBrowserMui.GetString("captionSmartBrowserNoSuchKey", "Smart Browser"));
            // Without a default, the key itself comes back.
            Assert.Equal("captionSmartBrowserNoSuchKey", MilaTix.SmartBrowser.Mui.SmartBrowserMui.GetString("captionSmartBrowserNoSuchKey"));
        }
    }
}
