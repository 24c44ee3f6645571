namespace MilaTix.CommonControls.UI.TreeConfiguration.Configuration
{
    /// <summary>
    /// A configuration manager as its callers see it: the view model of the current configuration, and keeping
    /// it as the one to start with.
    /// </summary>
    public interface IConfigManagerVM<TConfigurationVm>
    {
        TConfigurationVm GetCurentConfigVM();
        bool SaveAndSetDefaultConfig();
    }
}
