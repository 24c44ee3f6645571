// The part's images. The art is not in the repository: each is a blank placeholder of its size.
using System.Drawing;

namespace MilaTix.Revit.Extentions.Properties
{
    internal static class Resources
    {
        internal static Bitmap _Blank128 => new Bitmap(128, 128);
        internal static Bitmap LockIcon24x24 => new Bitmap(24, 24);
        internal static Bitmap UnLockIcon24x30 => new Bitmap(24, 30);
        internal static Bitmap menuArrow => new Bitmap(16, 16);
        internal static Bitmap PictureBox2_Image => new Bitmap(64, 64);
        internal static Bitmap ImportfromExcel16 => new Bitmap(16, 16);
        internal static Bitmap ExporttoExcel16 => new Bitmap(16, 16);
        internal static Bitmap AddRemoveColumns16 => new Bitmap(16, 16);
    }
}
