using System.Windows.Controls;

namespace MilaTix.Revit.SmartTags.Views {
  /// <summary>
  /// Interaction logic for CommonSettings.xaml
  /// </summary>
  public partial class CommonSettings : UserControl {
    public CommonSettings() {
      // Builds the controls declared in CommonSettings.xaml; without this call the panel renders
      // empty.
      InitializeComponent();
    }
  }
}
