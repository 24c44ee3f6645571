namespace MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>Which point of an element's location a coordinate is taken at, and in which coordinate system.</summary>
    public enum CurveCalculationtype
    {
        SharedStartPoint,
        SharedMiddlePoint,
        SharedEndPoint,
        ProjectStartPoint,
        ProjectMiddlePoint,
        ProjectEndPoint
    }
}
