/*
 * Lists the kinds of command that a tree view node can carry.
 */
namespace MilaTix.Revit.Extentions.VB
{
    public enum TreeViewNodeCommandType
    {
        Filter = 1,
        GetChildChild,
        GetChildFields,
        GetChildRoomNumbers,
        ShowChildFieldsData
    }
}
