using System.Collections.Concurrent;

namespace MilaTix.Revit.FramingExtensions4D.Classes.Cache
{
    /// <summary>The framing tools' cache of computed data, shared for the session.</summary>
    public static class GlobalCache
    {
        public static CacheManager CacheManager { get; } = new CacheManager();
    }

    public class CacheManager
    {
        private readonly ConcurrentDictionary<string, object> _items = new ConcurrentDictionary<string, object>();

        public void Clear()
        {
            _items.Clear();
        }
    }
}
