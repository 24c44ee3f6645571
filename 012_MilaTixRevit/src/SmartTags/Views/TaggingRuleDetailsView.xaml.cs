using System.Windows.Controls;

namespace MilaTix.Revit.SmartTags.Views {
  /// <summary>
  /// Interaction logic for TaggingDetailsView.xaml
  /// </summary>
  public partial class TaggingRuleDetailsView : UserControl {
    public TaggingRuleDetailsView() {
      // Loads this view's XAML markup; without it no declared bindings or controls exist.
      InitializeComponent();
    }
  }
}
