namespace MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    /// <summary>
    /// How a room's wall segment is measured: LessWall up to the lower of the room's and the wall's heights, less the
    /// openings of the wall's inserts; CeilingHeight the whole segment up to the room's height.
    /// </summary>
    public enum WallCalculationMetod
    {
        LessWall,
        CeilingHeight
    }
}
