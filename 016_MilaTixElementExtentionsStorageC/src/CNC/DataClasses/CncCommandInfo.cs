/*
 * Holds one CNC command along with its code string, a dimension, a length and a tolerance, and
 * raises PropertyChanged after any property setter stores a value, so bound listeners can refresh.
 * An instance can be created empty and filled through its properties, or given all five values at
 * once through the second constructor.
 */
namespace MilaTix.ElementExtentions.StorageClasses.CNC.DataClasses
{
    using System.ComponentModel;

    public class CncCommandInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local before the null check, so a listener unsubscribing
            // between the check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private CncCommand command;

        private string commandCode = "";

        private double commandLength;

        private double dimensionFromStartEnd;

        private double commandTolerance;
        public CncCommandInfo()
        {
        }
        /// <summary>
        /// Assigns the fields directly rather than through the properties, so no PropertyChanged
        /// events fire during construction.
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
            // Each setter notifies even when the new value equals the old one, so every assignment
            // reaches listeners.
            set { command = value; OnPropertyChanged("Command"); }
        }

        public string CommandCode
        {
            get { return commandCode; }
            set { commandCode = value; OnPropertyChanged("CommandCode"); }
        }

        public double DimensionFromStartEnd
        {
            get { return dimensionFromStartEnd; }
            set { dimensionFromStartEnd = value; OnPropertyChanged("DimensionFromStartEnd"); }
        }

        public double CommandTolerance
        {
            get { return commandTolerance; }
            set { commandTolerance = value; OnPropertyChanged("CommandTolerance"); }
        }

        public double CommandLength
        {
            get { return commandLength; }
            set { commandLength = value; OnPropertyChanged("CommandLength"); }
        }
    }
}
