namespace MilaTix.Revit.Extentions.DrawDataTable
{
    /// <summary>How one field of the grid is drawn in the table (the row-number field first, then the visible columns).</summary>
    public class DataFormattingSettings
    {
        public bool hidden;
        public bool wrapText;
        public string columnHeaderName;
        /// <summary>The header's alignment caption (Center, Left, Right).</summary>
        public string alignment;
        public string alignmentListBoxItem;
        /// <summary>The values' alignment caption.</summary>
        public string alignmentText;
        public bool wrapHeaderName;
        public bool calculateTotal;
        /// <summary>Whether the field is numeric (it may be totalled and rounded).</summary>
        public bool calculateTotalCheckBoxEnabled;
        /// <summary>Decimals kept (0 to 3); -1 keeps the values as they are.</summary>
        public int roundingNumber;

        public DataFormattingSettings(bool hidden, bool wrapText, string columnHeaderName, string alignment, string alignmentListBoxItem,
            string alignmentText, bool wrapHeaderName, bool calculateTotal, bool calculateTotalCheckBoxEnabled, int roundingNumber)
        {
            this.hidden = hidden;
            this.wrapText = wrapText;
            this.columnHeaderName = columnHeaderName;
            this.alignment = alignment;
            this.alignmentListBoxItem = alignmentListBoxItem;
            this.alignmentText = alignmentText;
            this.wrapHeaderName = wrapHeaderName;
            this.calculateTotal = calculateTotal;
            this.calculateTotalCheckBoxEnabled = calculateTotalCheckBoxEnabled;
            this.roundingNumber = roundingNumber;
        }
    }
}
