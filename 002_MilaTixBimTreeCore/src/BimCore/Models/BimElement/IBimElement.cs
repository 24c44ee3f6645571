using Autodesk.Revit.DB;

namespace MilaTix.BimCore.Models.BimElement
{
    /// <summary>
    /// A model element as the trees and grids show it.
    /// </summary>
    public interface IBimElement
    {
        Element Element { get; }
    }
}
