/*
 * Forwards each Provide call to the delegate given at construction. Provide is virtual, so
 * subclasses can replace the lookup.
 */
using System;

namespace MilaTix.Common.ValueProviders.Implementations
{
    public class FucValueProvider<T, TValue> : ValueProviders.Interfaces.IValueProvider<T, TValue>
    {
        private readonly Func<T, TValue> _itemProvider;

        public FucValueProvider(Func<T, TValue> itemProvider)
        {
            _itemProvider = itemProvider;
        }

        public virtual TValue Provide(T value)
        {
            return _itemProvider(value);
        }
    }
}
