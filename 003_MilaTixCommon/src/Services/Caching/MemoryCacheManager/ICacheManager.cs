namespace MilaTix.Common.Services.Caching.MemoryCacheManager;

/// <summary>
/// Keeps values by key for the session.
/// </summary>
public interface ICacheManager
{
    bool TryGet<T>(string key, out T value);
    void Set(string key, object value);
    void Clear();
}
