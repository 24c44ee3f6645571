using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>The members of one frame of a layer; view creation may fill it for extra views of the layer.</summary>
    public class TotalFrame
    {
        public List<ElementId> MemberIds { get; } = new List<ElementId>();
    }
}
