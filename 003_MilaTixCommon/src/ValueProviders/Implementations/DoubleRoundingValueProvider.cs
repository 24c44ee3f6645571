/*
 * Turns any object's text into a double rounded to the given number of decimals, so 3.14159 with 2
 * gives 3.14; null counts as "0".
 */
using MilaTix.Common.ValueProviders.Interfaces;

namespace MilaTix.Common.ValueProviders.Implementations
{
    public class DoubleRoundingValueProvider : IValueProvider<object, object>
    {
        private int _roundOff = 4;

        public DoubleRoundingValueProvider(int roundOff)
        {
            _roundOff = roundOff;
        }

        public object Provide(object item)
        {
            // A failed parse leaves value at 0, which is returned without rounding.
            if (double.TryParse(item?.ToString() ?? "0", out double value))
            {
                value = System.Math.Round(value, _roundOff);
            }

            return value;
        }
    }
}
