using MilaTix.Common.ValueProviders.Interfaces;

namespace MilaTix.Common.ValueProviders.Implementations
{
    /// <summary>
    /// Always gives the value it was made with.
    /// </summary>
    public class QuickProvider<T> : IValueProvider<T>
    {
        private readonly T _value;

        public QuickProvider(T value)
        {
            _value = value;
        }

        public T Provide()
        {
            return _value;
        }
    }
}
