namespace MilaTix.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Gives a value that needs no input.
    /// </summary>
    public interface IValueProvider<TValue>
    {
        TValue Provide();
    }
}
