/*
 * Two bindable models for a color legend: ColorLegend holds a display name, a solid fill brush and
 * a border thickness, and ColorLegendGroup holds a name and a list of such entries. Every setter
 * passes through the base class's SetProperty.
 */
using MilaTix.Wpf.Extensions.Base;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Ac.CutOpening.UI.ViewModels
{
    public class ColorLegend : BindableBase
    {
        private string _name;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private SolidColorBrush _colorBrush;

        public SolidColorBrush ColorBrush
        {
            get => _colorBrush;
            set => SetProperty(ref _colorBrush, value);
        }

        private Thickness _borderThickness = new Thickness(0);

        public Thickness BorderThickness
        {
            get => _borderThickness;
            set => SetProperty(ref _borderThickness, value);
        }
    }

    public class ColorLegendGroup : BindableBase
    {
        private string _name;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        /// <summary>
        /// Adding to or removing from this list goes through no setter; only assigning a whole new
        /// list reaches SetProperty.
        /// </summary>
        private List<ColorLegend> _items = new List<ColorLegend>();

        public List<ColorLegend> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }
    }
}
