using System.Windows.Forms;

namespace MilaTix.Revit.FramingDimensioning.Common.Messaging
{
    /// <summary>Tells the user of a problem in a message box.</summary>
    public class DefaultMessenger
    {
        public void ShowError(string message, string caption)
        {
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
