/*
 * Keeps objects in a concurrent dictionary by string key. A read succeeds only when the key exists
 * and its value has the requested type.
 */
using System.Collections.Concurrent;

namespace MilaTix.Common.Services.Caching.MemoryCacheManager;

/// <summary>
/// An in-memory cache; values live until cleared.
/// </summary>
public class Cache : ICacheManager
{
    private readonly ConcurrentDictionary<string, object> _items = new ConcurrentDictionary<string, object>();

    public bool TryGet<T>(string key, out T value)
    {
        // A value of another type counts as a miss; for example, an int stored under "k" and read
        // as string returns false.
        if (_items.TryGetValue(key, out var item) && item is T typed)
        {
            value = typed;
            return true;
        }
        value = default;
        return false;
    }

    /// <summary>
    /// Overwrites any value already stored under the key.
    /// </summary>
    public void Set(string key, object value) => _items[key] = value;

    public void Clear() => _items.Clear();
}
