using System.Windows;
using System.Windows.Controls;
using MilaTix.CommonControls.UI.TreeConfiguration.Classes.Interfaces;

namespace MilaTix.CommonControls.UI.TreeConfiguration
{
    public static class TreeConfigWindowHelper
    {
        /// <summary>Gives the window's tabs their headers (each tab's DisplayName); their content comes from the merged templates.</summary>
        public static void SetTemplateDictionaries(TreeConfigMainWindow form)
        {
            var header = new DataTemplate(typeof(ITreeViewTabProvider));
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding(nameof(ITreeViewTabProvider.DisplayName)));
            header.VisualTree = text;
            form.tc.ItemTemplate = header;
        }
    }
}
