/*
 * Holds one process-wide cache manager, created as a Cache on the first read of CacheManager and
 * returned on every later read.
 */
namespace MilaTix.Common.Services.Caching.MemoryCacheManager;

public static class GlobalCache
{
    private static ICacheManager _cacheManager;
    public static ICacheManager CacheManager
    {
        get
        {
            if (_cacheManager == null)
                _cacheManager = new Cache();

            return _cacheManager;
        }
    }
}
