namespace MilaTix.CommonControls.UI.DialogService
{
    /// <summary>The button a message dialog was closed with.</summary>
    public enum MessageDialogResult
    {
        Ok,
        OK = Ok
    }
}
