/*
 * Invalid is set to -1, so Start is 0 and the default, End is 1 and Midlle is 2.
 */
namespace MilaTix.ElementUtils.WallUtils
{
    public enum WallEndType
    {
        Invalid = -1,
        Start,
        End,
        Midlle
    }
}
