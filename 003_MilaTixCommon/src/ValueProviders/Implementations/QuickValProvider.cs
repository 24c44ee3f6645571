/*
 * Forwards each Provide call to the delegate given at construction and returns its typed result;
 * the delegate must not be null.
 */
using System;

namespace MilaTix.Common.ValueProviders.Implementations
{
    public class QuickValProvider<T, TValue> : ValueProviders.Interfaces.IValueProvider<T, TValue>
    {
        private Func<T, TValue> _valueProvider;

        public QuickValProvider(Func<T, TValue> valueProvider)
        {
            _valueProvider = valueProvider;
        }

        public TValue Provide(T item)
        {
            return _valueProvider(item);
        }
    }
}
