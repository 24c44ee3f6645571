namespace MilaTix.Common.ValueProviders.Interfaces
{
    /// <summary>Gives a value for an item, typed only as object.</summary>
    public interface IValueAsObjectProvider<T>
    {
        object Provide(T item);
    }
}
