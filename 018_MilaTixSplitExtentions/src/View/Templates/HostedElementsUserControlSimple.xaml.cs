/*
 * Code-behind for the simple hosted-elements user control; the constructor just builds the layout
 * defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

using ValidationResult = System.Windows.Controls.ValidationResult;

namespace MilaTix.SplitExtentions.View.Templates {
    public partial class HostedElementsUserControlSimple : UserControl {
        public HostedElementsUserControlSimple() {
            InitializeComponent();
        }
    }
}
