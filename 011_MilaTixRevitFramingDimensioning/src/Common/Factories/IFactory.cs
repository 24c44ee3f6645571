namespace MilaTix.Revit.FramingDimensioning.Common.Factories
{
    public interface IFactory<T, TArgument>
    {
        T Create(TArgument argument);
    }
}
