using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace MilaTix.Common.ExtensionMethods
{
    public static class DataGridExtensions
    {
        /// <summary>
        /// A letter or digit key selects the next row, after the selected one and wrapping round, whose text starts
        /// with that character (any case), and scrolls to it. Other keys change nothing.
        /// </summary>
        public static void SelectRowByKeyPress(this DataGrid dataGrid, Key key)
        {
            var keyText = new KeyConverter().ConvertToInvariantString(key);
            if (string.IsNullOrEmpty(keyText)) return;
            if (keyText.Length == 2 && keyText[0] == 'D' && char.IsDigit(keyText[1])) keyText = keyText.Substring(1);
            if (keyText.Length != 1 || !char.IsLetterOrDigit(keyText[0])) return;

            var items = dataGrid.Items.Cast<object>().ToList();
            var start = dataGrid.SelectedIndex;
            for (var i = 1; i <= items.Count; i++)
            {
                var item = items[(start + i + items.Count) % items.Count];
                if (item?.ToString().StartsWith(keyText, StringComparison.OrdinalIgnoreCase) == true)
                {
                    dataGrid.SelectedItem = item;
                    dataGrid.ScrollIntoView(item);
                    return;
                }
            }
        }
    }
}
