/*
 * Forwards each item to the delegate given at construction and returns its result as an untyped
 * object, with value types boxed.
 */
using MilaTix.Common.ValueProviders.Interfaces;
using System;

namespace MilaTix.Common.ValueProviders.Implementations
{
    public class QuickValueProvider<T> : IValueAsObjectProvider<T>
    {
        private Func<T, object> _valueProvider;

        public QuickValueProvider(Func<T, object> valueProvider)
        {
            _valueProvider = valueProvider;
        }

        public object Provide(T item)
        {
            return _valueProvider(item);
        }
    }
}
