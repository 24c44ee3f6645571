namespace MilaTix.Revit.FramingDimensioning.Common.Factories
{
    /// <summary>
    /// Creates a result from one argument.
    /// </summary>
    public interface IFactory<TResult, TArg>
    {
        TResult Create(TArg arg);
    }
}
