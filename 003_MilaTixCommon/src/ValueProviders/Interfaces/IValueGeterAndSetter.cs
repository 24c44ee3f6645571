/*
 * Reads and writes a value on an item of type T, with a settable provider that produces a TSource
 * from that item.
 */
using MilaTix.Common.ValueProviders;
using MilaTix.Common.ValueProviders.Interfaces;

namespace MilaTix.Common.ValueProviders.Interfaces {


    public interface IValueGeterAndSetter<T, TSource, TValue> : IValueProvider<T, TValue>, IValueSetter<T, TValue> {
        IValueProvider<T,TSource> ParameterProvider { get; set; }
    } 
}
