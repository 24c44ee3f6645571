using System.Drawing;

namespace MilaTix.Revit.Extentions.VB.My.Resources
{
    /// <summary>The pictures the smart-hanger rule tooltips show (blank placeholders: the pictures are not in the sources).</summary>
    internal static class SmartHangers
    {
        private static Image Blank() => new Bitmap(160, 90);

        internal static Image IntersectionCategory => Blank();
        internal static Image Layout => Blank();
        internal static Image SideOffset => Blank();
        internal static Image SEExtension => Blank();
        internal static Image StartEnd => Blank();
        internal static Image ConnectionType => Blank();
    }
}
