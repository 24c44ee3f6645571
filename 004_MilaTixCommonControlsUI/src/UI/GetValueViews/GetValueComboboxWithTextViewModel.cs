using System.Collections.Generic;
using MilaTix.Common.Model;
using MilaTix.Wpf.Extensions.Base;

namespace MilaTix.CommonControls.UI.GetValueViews
{
    /// <summary>A value asked for as a choice from a list (SelectedItem) together with a typed text (TextValue).</summary>
    public class GetValueComboboxWithTextViewModel<TText, TItem> : ViewModelBase
    {
        private DisplayModel<TItem> _selectedItem;
        private TText _textValue;

        public List<DisplayModel<TItem>> Items { get; set; }
        public string ComboboxLabel { get; set; }
        public string TextValueLabel { get; set; }
        /// <summary>The hint shown in the empty text box.</summary>
        public string TextValueWatermark { get; set; }
        /// <summary>The rule the view checks the typed text with (OK stays off while it fails); null: any text.</summary>
        public System.Windows.Controls.ValidationRule TextValueValidationRule { get; private set; }

        public GetValueComboboxWithTextViewModel<TText, TItem> SetTextValueValidation(System.Windows.Controls.ValidationRule rule)
        {
            TextValueValidationRule = rule;
            return this;
        }

        public DisplayModel<TItem> SelectedItem
        {
            get { return _selectedItem; }
            set { SetProperty(ref _selectedItem, value); }
        }

        public TText TextValue
        {
            get { return _textValue; }
            set { SetProperty(ref _textValue, value); }
        }

        /// <summary>The first item is chosen.</summary>
        public static GetValueComboboxWithTextViewModel<TText, TItem> Create(List<DisplayModel<TItem>> items)
        {
            return new GetValueComboboxWithTextViewModel<TText, TItem> { Items = items, SelectedItem = items.Count > 0 ? items[0] : null };
        }
    }

    /// <summary>A choice and a text of the same type.</summary>
    public static class GetValueBySelection<T>
    {
        public static GetValueComboboxWithTextViewModel<T, T> Create(List<DisplayModel<T>> items, DisplayModel<T> selectedItem)
        {
            GetValueComboboxWithTextViewModel<T, T> viewModel = GetValueComboboxWithTextViewModel<T, T>.Create(items);
            if (selectedItem != null)
            {
                viewModel.SelectedItem = selectedItem;
            }
            return viewModel;
        }
    }
}
