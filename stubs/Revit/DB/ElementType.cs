// Stand-in for the host CAD program's API (Autodesk.Revit.DB): element type previews. Not the real API.
using System.Drawing;

namespace Autodesk.Revit.DB
{
    public partial class ElementType
    {
        /// <summary>The type's preview picture: here a blank image of the asked size.</summary>
        public Bitmap GetPreviewImage(Size size) => new Bitmap(System.Math.Max(1, size.Width), System.Math.Max(1, size.Height));
    }
}
