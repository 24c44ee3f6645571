namespace MilaTix.ElementExtentions.StorageClasses.CNC.DataClasses
{
    using System.ComponentModel;

    /// <summary>
    /// Setters store values as given; none is checked, so negative, zero or NaN lengths and
    /// tolerances are kept.
    /// </summary>
    public class CncCommandInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private CncCommand command;

        /// <summary>
        /// Starts non-null for parameterless instances; the full constructor stores whatever code
        /// is passed, including null.
        /// </summary>
        private string commandCode = "";

        private double commandLength;

        private double dimensionFromStartEnd;

        private double commandTolerance;
        /// <summary>
        /// Leaves command at its default value and all three doubles at zero.
        /// </summary>
        public CncCommandInfo()
        {
        }
        /// <summary>
        /// Distance comes before length; both are doubles, so swapped arguments still compile.
        /// </summary>
        public CncCommandInfo(
            CncCommand command,
            string commandCode,
            double dimensionFromStartEnd,
            double commandLength,
            double commandTolerance)
        {
            this.command = command;
            this.commandCode = commandCode;
            this.dimensionFromStartEnd = dimensionFromStartEnd;
            this.commandLength = commandLength;
            this.commandTolerance = commandTolerance;
        }

        public CncCommand Command
        {
            get { return command; }
            set { command = value; }
        }

        public string CommandCode
        {
            get { return commandCode; }
            set { commandCode = value; }
        }

        public double DimensionFromStartEnd
        {
            get { return dimensionFromStartEnd; }
            set { dimensionFromStartEnd = value; }
        }

        public double CommandTolerance
        {
            get { return commandTolerance; }
            set { commandTolerance = value; }
        }

        public double CommandLength
        {
            get { return commandLength; }
            set { commandLength = value; }
        }
    }
}
