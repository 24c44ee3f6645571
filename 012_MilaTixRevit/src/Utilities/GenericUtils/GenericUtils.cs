/*
 * Exchanges two variables by reference, holding the first in a temporary.
 */
namespace MilaTix.Utilities.GenericUtils
{
    public static class GenericUtils
    {
        public static class SwapUtills
        {
            public static void Swap<T>(ref T a, ref T b)
            {
                var t = a;
                a = b;
                b = t;
            }
        }
    }
}
