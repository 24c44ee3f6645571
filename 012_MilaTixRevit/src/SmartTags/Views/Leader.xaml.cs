using System.Windows.Controls;

namespace MilaTix.Revit.SmartTags.Views {
  /// <summary>
  /// Interaction logic for Leader.xaml
  /// </summary>
  public partial class Leader : UserControl {
    public Leader() {
      // Loads Leader.xaml's element tree; any named elements stay null until this runs.
      InitializeComponent();
    }
  }
}
