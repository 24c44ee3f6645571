/*
 * Holds a two-dimensional point as public, mutable double X and Y fields.
 */
namespace MilaTix.Revit.Extentions.Common.Controls.RoomData.Forms
{
    public class MyPoint
    {
        public double X;
        public double Y;

        public MyPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Leaves both coordinates at their default of zero.
        /// </summary>
        public MyPoint()
        {
        }
    }
}
