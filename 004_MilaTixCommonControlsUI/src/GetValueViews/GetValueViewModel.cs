/*
 * Holds the text being asked for and tells the bound view whether it can be accepted: IsValid is
 * worked out again on every read, and each change of Value or of the reserved list raises a change
 * notice for it.
 */
using System.ComponentModel;
using System.Linq;

namespace MilaTix.CommonControls.UI.GetValueViews
{
    /// <summary>
    /// Asks for a text value; empty values and reserved ones are refused.
    /// </summary>
    public class GetValueViewModel : INotifyPropertyChanged
    {
        private string _value;
        /// <summary>
        /// Empty until SetReservedValues is called, so IsValid works from the start.
        /// </summary>
        private string[] _reservedValues = new string[0];

        public GetValueViewModel(string value)
        {
            _value = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Value
        {
            get => _value;
            set
            {
                _value = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsValid)));
            }
        }

        /// <summary>
        /// The reserved check is exact and case-sensitive: with "Main" reserved, "main" is valid.
        /// </summary>
        public bool IsValid => !string.IsNullOrWhiteSpace(Value) && !_reservedValues.Contains(Value);

        public void SetReservedValues(string[] reservedValues)
        {
            _reservedValues = reservedValues ?? new string[0];
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsValid)));
        }
    }
}
