namespace MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm
{
    /// <summary>The dialog of the orientation configuration (a CalculateOrientationConfig as its DataContext).</summary>
    public class CalculateOrientationForm : System.Windows.Window
    {
    }
}
