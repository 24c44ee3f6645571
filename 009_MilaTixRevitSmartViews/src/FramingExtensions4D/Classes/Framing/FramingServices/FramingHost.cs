using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>An element that views are made for, with its main vectors (the axes its views are set along).</summary>
    public class FramingHost
    {
        public FramingHost(Element element)
        {
            DirectFrameHost = element;
            if (element is FamilyInstance instance && instance.SuperComponent != null)
            {
                ParentHost = new FramingHost(instance.SuperComponent);
            }
        }

        public Element DirectFrameHost { get; }

        /// <summary>The host this one is a part of (a nested family's owner); null for a free element.</summary>
        public FramingHost ParentHost { get; }

        public FrameVectors Fv { get; set; }
    }
}
