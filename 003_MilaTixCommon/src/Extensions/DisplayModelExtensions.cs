using MilaTix.Common.Model;

namespace MilaTix.Common.Extensions
{
    public static class DisplayModelExtensions
    {
        /// <summary>The value with the name to show; its id is the given one, else the name.</summary>
        public static DisplayModel<T> ToDisplayModel<T>(this T value, string name, string uid = null)
        {
            return new DisplayModel<T>(uid ?? name, name, value);
        }
    }
}
