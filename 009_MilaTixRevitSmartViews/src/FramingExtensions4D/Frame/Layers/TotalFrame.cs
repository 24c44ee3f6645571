using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>One frame of a layer, which view creation may be given for extra views of the layer.</summary>
    public class TotalFrame
    {
    }
}
