using System.Collections.Generic;

namespace MilaTix.Common.Model
{
    /// <summary>The values a user picks one of, as shown, and the one picked.</summary>
    public class SelectItemViewModel<T>
    {
        public SelectItemViewModel(List<DisplayModel<T>> items)
        {
            Items = items;
        }

        /// <param name="selectedItem">The item picked to begin with (none when null).</param>
        public SelectItemViewModel(List<DisplayModel<T>> items, DisplayModel<T> selectedItem) : this(items)
        {
            SelectedItem = selectedItem;
        }

        public List<DisplayModel<T>> Items { get; }
        public DisplayModel<T> SelectedItem { get; set; }
    }
}
