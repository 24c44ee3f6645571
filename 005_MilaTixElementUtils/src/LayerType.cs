/*
 * Names the face or side of an element that a layer belongs to; Undifiend comes first, so it is
 * the default value.
 */
namespace MilaTix.ElementUtils
{
    public enum LayerType
    {
        Undifiend, Top, Bottom, Interior, Exterior, Side
    }
}
