using MilaTix.ElementUtils.StorageClasses;

namespace MilaTix.ElementExtentions.StorageClasses
{
    /// <summary>
    /// A member that a CNC exporter writes out; its kind says how the machine treats it.
    /// </summary>
    public abstract class CNCElement
    {
        public CNCElementType ElementType { get; set; }
    }
}
