/*
 * Provider contracts that compute a value from zero, one, two or three input items, each through a
 * single Provide method.
 */
namespace MilaTix.Common.ValueProviders.Interfaces {
    /// <summary>
    /// A value that needs no input item.
    /// </summary>
    public interface IValueProvider<TValue> {
        TValue Provide();
    }

    public interface IValueProvider<T, TValue> {
        /// <summary>
        /// The single-item form, which the getter-and-setter contract extends.
        /// </summary>
        TValue Provide(T item);
    }

    public interface IValueProvider<T, Y, TValue> {
        TValue Provide(T tItem, Y yItem);
    }

    public interface IValueProvider<T, Y, X, TValue>
    {
        TValue Provide(T tItem, Y yItem, X xItem);
    }

}
