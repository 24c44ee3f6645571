/*
 * Code-behind for a hosted-elements group-box user control; construction only builds the content
 * declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

using ValidationResult = System.Windows.Controls.ValidationResult;

namespace MilaTix.SplitExtentions.View.Templates {
    public partial class HostedElementsUserControlGroupBox : UserControl {
        public HostedElementsUserControlGroupBox() {
            
            InitializeComponent();
        }
    }
}
