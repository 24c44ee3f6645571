/*
 * Horizontal comes first, so it is the default value, not None.
 */
namespace MilaTix.ElementUtils
{
    public enum RebarOrientation
    {
        Horizontal, Vertical, None
    }
}
