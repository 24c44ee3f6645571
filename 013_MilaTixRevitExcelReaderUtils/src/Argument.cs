/*
 * Holds a value set at construction and exposes it to callers only through IArgument<T>.
 */
namespace MilaTix.Revit.ExcelReader.Utils
{
    internal class Argument<T> : IArgument<T>
    {
        private T _value;

        public Argument(T value)
        {
            _value = value;
        }

        /// <summary>
        /// Explicit implementation, so Value is reachable only through an IArgument&lt;T&gt;
        /// reference.
        /// </summary>
        T IArgument<T>.Value => _value;
    }
}
