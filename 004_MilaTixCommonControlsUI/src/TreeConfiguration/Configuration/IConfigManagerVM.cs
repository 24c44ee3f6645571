namespace MilaTix.CommonControls.UI.TreeConfiguration.Configuration
{
    public interface IConfigManagerVM<TConfigurationVm>
    {
        TConfigurationVm GetCurentConfigVM();
    }
}
