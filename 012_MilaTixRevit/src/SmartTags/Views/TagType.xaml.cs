/*
 * WPF user control whose code only loads its XAML layout.
 */
using System.Windows.Controls;

namespace MilaTix.Revit.SmartTags.Views
{
    /// <summary>
    /// TagType.xaml 的互動邏輯
    /// </summary>
    public partial class TagType : UserControl
    {
        public TagType()
        {
            // Without this call the control shows no content.
            InitializeComponent();
        }
    }
}
