/*
 * Contract for writing a value onto an item, with SetValue returning a bool.
 */
namespace MilaTix.Common.ValueProviders.Interfaces {
    public interface IValueSetter<T, TValue>  {
        bool SetValue(T item, TValue value);
    }
}
