/*
 * Exposes one read-only value of the type argument.
 */
namespace MilaTix.Revit.ExcelReader.Utils
{
    public interface IArgument<T>
    {
        T Value { get; }
    }
}
