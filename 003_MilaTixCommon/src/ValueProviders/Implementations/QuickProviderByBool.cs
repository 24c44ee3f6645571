/*
 * Returns one of two fixed values, chosen by a boolean condition.
 */
using MilaTix.Common.ValueProviders.Interfaces;

namespace MilaTix.Common.ValueProviders.Implementations
{
    public class QuickProviderByBool<T> : IValueProvider<bool, T>
    {
        private T _trueValue;
        private T _falseValue;

        /// <summary>
        /// With a single value both branches return it, so Provide ignores the condition.
        /// </summary>
        public QuickProviderByBool(T alwaySameValue)
            : this(alwaySameValue, alwaySameValue)
        { }

        public QuickProviderByBool(T trueValue, T falseValue)
        {
            _trueValue = trueValue;
            _falseValue = falseValue;
        }

        public T Provide(bool condition)
        {
            return condition ? _trueValue : _falseValue;
        }
    }
}
