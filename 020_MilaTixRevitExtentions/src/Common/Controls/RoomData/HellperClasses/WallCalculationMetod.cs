namespace MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    /// <summary>
    /// The height a wall segment of a room is measured with: LessWall, the lower of the wall's own height and the
    /// room's height; CeilingHeight, the room's height (up to its ceiling) whatever the wall's.
    /// </summary>
    public enum WallCalculationMetod
    {
        LessWall,
        CeilingHeight
    }
}
