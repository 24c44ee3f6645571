namespace MilaTix.Common.ValueProviders.Implementations
{
    /// <summary>Provides the one value it was made with.</summary>
    public class QuickProvider<T>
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
