namespace MilaTix.Revit.Extentions.Global
{
    /// <summary>How a form of the add-in runs: modal (inside the host command's transaction) or modeless.</summary>
    public enum FormDialogType
    {
        modal,
        modeless
    }
}
