using System;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>A dimension made for an element in a view: the dimension, what it measures, along which direction, where its line lies.</summary>
    public class MeasuredDimension
    {
        public Guid ID { get; set; } = Guid.NewGuid();
        public long DimensionId { get; set; }
        public long ElementId { get; set; }
        public long ViewId { get; set; }
        public XYZ Direction { get; set; }
        public XYZ LineStart { get; set; }
        public double Value { get; set; }

        /// <summary>The record of a dimension placed in a view; its first reference is the element measured.</summary>
        public static MeasuredDimension Of(Dimension dimension)
        {
            var line = (Line)dimension.Curve;
            return new MeasuredDimension
            {
                DimensionId = dimension.Id.Value, ElementId = dimension.References.get_Item(0).ElementId.Value, ViewId = dimension.OwnerViewId.Value,
                Direction = line.Direction, LineStart = line.GetEndPoint(0), Value = dimension.Value ?? 0
            };
        }

        public override string ToString() =>
            FormattableString.Invariant($"{DimensionId};{ElementId};{ViewId};{Direction.X};{Direction.Y};{Direction.Z};{LineStart.X};{LineStart.Y};{LineStart.Z};{Value}");

        public static MeasuredDimension Parse(Guid id, string text)
        {
            var p = text.Split(';');
            double D(int i) => double.Parse(p[i], System.Globalization.CultureInfo.InvariantCulture);
            return new MeasuredDimension
            {
                ID = id, DimensionId = long.Parse(p[0]), ElementId = long.Parse(p[1]), ViewId = long.Parse(p[2]),
                Direction = new XYZ(D(3), D(4), D(5)), LineStart = new XYZ(D(6), D(7), D(8)), Value = D(9)
            };
        }
    }
}
