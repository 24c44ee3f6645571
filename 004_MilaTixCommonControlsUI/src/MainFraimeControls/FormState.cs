namespace MilaTix.CommonControls.UI.MainFraimeControls
{
    /// <summary>
    /// What a configuration window may do. Select leaves every command on; EditSelect and Edit allow no save,
    /// save as, delete or rename (EditSelect also hides OK); View allows save only.
    /// </summary>
    public enum FormState
    {
        Select,
        EditSelect,
        Edit,
        View
    }
}
