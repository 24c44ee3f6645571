/*
 * Wraps a value with an explicitly given id and shown name.
 */
namespace MilaTix.Common.Model
{
    public static class DisplayModelExtensions
    {
        public static DisplayModel<T> ToDisplayModel<T>(this T value, string uid, string name) => new DisplayModel<T>(uid, name, value);
    }
}
