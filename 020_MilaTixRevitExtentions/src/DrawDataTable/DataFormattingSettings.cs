namespace MilaTix.Revit.Extentions.DrawDataTable
{
    /// <summary>
    /// How one field (column) of a table is drawn: shown or hidden, its header, alignments (the captions of the
    /// alignment combos), wrapping, whether a total is drawn and how many decimals numbers keep (-1: as they are).
    /// </summary>
    public class DataFormattingSettings
    {
        public bool hidden;
        public bool wrapText;
        public string columnHeaderName;
        public string alignment;
        public string alignmentListBoxItem;
        public string alignmentText;
        public bool wrapHeaderName;
        public bool calculateTotal;
        public bool calculateTotalCheckBoxEnabled;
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
