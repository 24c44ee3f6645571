/*
 * Records two walls that meet at a point, with the join type between them. It stores their ids,
 * whether their wall types differ, their flip states and orientations, whether each location curve
 * is a line, and for each wall a unit vector that ends at the shared point. Everything is read
 * once in the constructor, so later changes to the walls are not reflected. connectorId and
 * connectsToId start at -1 and are public, for callers to set.
 */
using System;
using MilaTix.Revit.Extentions.BID.WallJoins.Enums;
using Autodesk.Revit.DB;
using MilaTix.Geometry;
using MilaTix.Utilities.Extensions;


namespace MilaTix.Revit.Extentions.ExplodeWall
{
    public class WallsToConnect
    {
        private WallConnectionType _wcc;
        /// <summary>
        /// -1 marks an id that has not been assigned yet.
        /// </summary>
        public long connectorId = -1, connectsToId = -1;
        private bool isLine0, isLine1;
        XYZ wallVector0, wallVector1;
        XYZ originalPoint;
        long wall0Id, wall1Id;
        bool different;
        bool flipped0, flipped1;
        XYZ orientation0, orientation1;

        /// <summary>
        /// originalPoint must be stored before GetWallVector is called, because that method
        /// measures from it.
        /// </summary>
        public WallsToConnect(Wall wall0, Wall wall1, XYZ originalPoint, WallConnectionType wcc)
        {
            this._wcc = wcc;

            this.wall0Id = wall0.Id.IntOrLong();
            this.wall1Id = wall1.Id.IntOrLong();
            this.originalPoint = originalPoint;
            this.different = !(wall0.WallType.Id == wall1.WallType.Id);
            this.flipped0 = wall0.Flipped;
            this.flipped1 = wall1.Flipped;
            this.orientation0 = wall0.Orientation;
            this.orientation1 = wall1.Orientation;
            this.wallVector0 = GetWallVector(wall0);
            this.wallVector1 = GetWallVector(wall1);
            this.isLine0 = IsLine(wall0);
            this.isLine1 = IsLine(wall1);
        }
        public WallConnectionType WallConenctionType { get => _wcc; set => _wcc = value; }
        public bool IsLine0 => isLine0;

        public bool IsLine1 => isLine1;

        public XYZ WallVector0 => wallVector0;

        /// <summary>
        /// Unlike WallVector0, this vector can be replaced after construction.
        /// </summary>
        public XYZ WallVector1 { get => wallVector1; set => wallVector1 = value; }


        bool IsLine(Wall wall)
        {
            if ((wall.Location as LocationCurve).Curve is Line)
                return true;
            else return false;
        }

        /// <summary>
        /// For a line, it takes the end point farther from the shared point, so the vector runs
        /// along the wall toward that point. For example, with a line from (0,0,0) to (10,0,0) and
        /// the point at (10,0,0), the start is 10 away and the end is 0 away, so the result is
        /// (1,0,0). For an arc, it takes whichever sample at normalized 0.1 or 0.9 is nearer the
        /// point. Other curve types give null.
        /// </summary>
        XYZ GetWallVector(Wall wall)
        {
            Curve _curve = (wall.Location as LocationCurve).Curve;
            if (_curve is Line)
            {
                if ((this.originalPoint - CurveUtils.GetEndPoint(_curve, 0)).GetLength() > (this.originalPoint - CurveUtils.GetEndPoint(_curve, 1))
                  .GetLength())
                    return (this.originalPoint - CurveUtils.GetEndPoint(_curve, 0)).Normalize();
                else return (this.originalPoint - CurveUtils.GetEndPoint(_curve, 1)).Normalize();
            };
            if (_curve is Arc)
            {
                Arc _arc = _curve as Arc;
                if ((this.originalPoint - _arc.Evaluate(0.1, true)).GetLength() < (this.originalPoint - _arc.Evaluate(0.9, true))
                    .GetLength())
                    return (this.originalPoint - _arc.Evaluate(0.1, true)).Normalize();
                else return (this.originalPoint - _arc.Evaluate(0.9, true)).Normalize();
            }

            return null;
        }
        public XYZ OriginalPoint => originalPoint;

        public long Wall0Id => wall0Id;

        public long Wall1Id => wall1Id;

        public bool Different => different;

        public bool Flipped0 => flipped0;

        public bool Flipped1 => flipped1;

        public XYZ Orientation0 => orientation0;

        public XYZ Orientation1 => orientation1;
    }
}
