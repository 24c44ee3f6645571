using MilaTix.CommonControls.UI.TreeConfiguration.Classes;
using MilaTix.CommonControls.UI.TreeConfiguration.Configuration;

namespace MilaTix.CommonControls.UI.TreeConfiguration
{
    /// <summary>Shows a configuration window (one per id at a time) with the manager of its configurations.</summary>
    public class TMainWindow2Shower<TVm> where TVm : TreeWindowVM
    {
        public TMainWindow2Shower(string windowId)
        {
            WindowId = windowId;
            Form = new TreeConfigMainWindow();
            WasAlreadyOpened = true;
        }

        public string WindowId { get; }
        public TreeConfigMainWindow Form { get; }
        public IConfigManagerVM<TVm> ConfigManager { get; set; }

        /// <summary>True once the window has been opened; false again when opening it failed.</summary>
        public bool WasAlreadyOpened { get; set; }

        public void HideTreeView()
        {
            Form.HideTreeView();
        }
    }
}
