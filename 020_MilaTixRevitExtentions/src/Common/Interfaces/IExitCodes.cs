namespace MilaTix.Revit.Extentions.Common.Interfaces
{
    /// <summary>A form that can be closed to have its data refreshed (its ExitCode then says so).</summary>
    public interface IExitCodes
    {
        void CloseDataRefresh();
    }
}
