using System;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>A dimension made for an element in a view: what it measures, along which direction, where its line lies.</summary>
    public class MeasuredDimension
    {
        public Guid ID { get; set; } = Guid.NewGuid();
        public long ElementId { get; set; }
        public long ViewId { get; set; }
        public XYZ Direction { get; set; }
        public XYZ LineStart { get; set; }
        public double Value { get; set; }

        public override string ToString() =>
            FormattableString.Invariant($"{ElementId};{ViewId};{Direction.X};{Direction.Y};{Direction.Z};{LineStart.X};{LineStart.Y};{LineStart.Z};{Value}");

        public static MeasuredDimension Parse(Guid id, string text)
        {
            var p = text.Split(';');
            double D(int i) => double.Parse(p[i], System.Globalization.CultureInfo.InvariantCulture);
            return new MeasuredDimension
            {
                ID = id, ElementId = long.Parse(p[0]), ViewId = long.Parse(p[1]),
                Direction = new XYZ(D(2), D(3), D(4)), LineStart = new XYZ(D(5), D(6), D(7)), Value = D(8)
            };
        }
    }
}
