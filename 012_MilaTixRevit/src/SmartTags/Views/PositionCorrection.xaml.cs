using System.Windows.Controls;

namespace MilaTix.Revit.SmartTags.Views {
  /// <summary>
  /// Interaction logic for PositionCorrection.xaml
  /// </summary>
  public partial class PositionCorrection : UserControl {
    public PositionCorrection() {
      // Must run first in the constructor so the XAML-defined controls exist before use.
      InitializeComponent();
    }
  }
}
