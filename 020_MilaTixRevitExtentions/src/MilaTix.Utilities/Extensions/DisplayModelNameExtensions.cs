using MilaTix.Common.Model;

namespace MilaTix.Utilities.Extensions
{
    public static class DisplayModelNameExtensions
    {
        /// <summary>The value with the name to show (the name is its id too).</summary>
        public static DisplayModel<T> ToDisplayModel<T>(this T value, string name) => new DisplayModel<T>(name, name, value);
    }
}
