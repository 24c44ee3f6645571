namespace MilaTix.Global
{
    /// <summary>Why a form of the add-in closed, beyond its dialog result.</summary>
    public enum FormExitCodes
    {
        Cancel = 0,
        OK,
        Succes,
        AdjustViewBtnClick,
        adjustView,
        FORM_EXIT_CODE_ADJUST_VIEW,
        BtnAdjustView,
        CreateVirtualGridBtClick,
        DataRefresh,
        BtnDataRefresh,
    }
}
