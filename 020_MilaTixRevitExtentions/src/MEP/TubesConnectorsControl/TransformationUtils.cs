using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.MEP.TubesConnectorsControl
{
    public static class TransformationUtils
    {
        /// <summary>
        /// Turns the instance about the vertical through its point so that its hand runs along the line, then by the
        /// extra angle. Nothing happens without a line or instance.
        /// </summary>
        public static void RotateFamilyInstanceAlongLocationLineAndHandOrientation(UIApplication uiApp, Line line, FamilyInstance familyInstance, double angle)
        {
            if (line == null || familyInstance == null || !(familyInstance.Location is LocationPoint lp)) return;
            var hand = familyInstance.HandOrientation;
            double turn = Math.Atan2(line.Direction.Y, line.Direction.X) - Math.Atan2(hand.Y, hand.X) + angle;
            ElementTransformUtils.RotateElement(familyInstance.Document, familyInstance.Id, Line.CreateBound(lp.Point, lp.Point + XYZ.BasisZ), turn);
        }
    }
}
