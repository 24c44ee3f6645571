namespace MilaTix.Common.ValueProviders.Interfaces {
    public interface IValueProvider<T, TValue> {
        TValue Provide(T item);
    }

    /// <summary>
    /// Overloads by arity let a value depend on two or three input items.
    /// </summary>
    public interface IValueProvider<T, Y, TValue> {
        TValue Provide(T tItem, Y yItem);
    }

    public interface IValueProvider<T, Y, X, TValue>
    {
        TValue Provide(T tItem, Y yItem, X xItem);
    }

}
