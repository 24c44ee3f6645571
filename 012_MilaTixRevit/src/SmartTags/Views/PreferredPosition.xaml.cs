using System.Windows.Controls;

namespace MilaTix.Revit.SmartTags.Views {
  /// <summary>
  /// Interaction logic for PreferredPosition.xaml
  /// </summary>
  public partial class PreferredPosition : UserControl {
    public PreferredPosition() {
      // Creates the controls declared in PreferredPosition.xaml; removing it leaves an empty
      // panel.
      InitializeComponent();
    }
  }
}
