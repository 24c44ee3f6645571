using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Utilities
{
    /// <summary>A form that opens the component's help on F1.</summary>
    public interface IF1Help
    {
        void OpenHelp(object sender, HelpEventArgs hlpevent);
    }
}
