namespace MilaTix.Revit.Extentions.Common.Controls.DataReader.DataReaderForRooms
{
    /// <summary>Names the parameter creator of the data reader works with.</summary>
    public static class RoomSpaceGlobalParameters
    {
        /// <summary>A data file's category segment (the one before the extension, e.g. "Rooms.OST_Rooms.txt") holds it.</summary>
        public const string wordOST = "OST_";
        /// <summary>The shared-parameter file the columns are checked against (in the application data folder).</summary>
        public const string tools4RevitSharedFile = Utilities.SharedParameters.tools4RevitSharedFile;
        /// <summary>The file and group the project parameters made from the columns are created in.</summary>
        public const string ProjectSharedParametersFile = Utilities.SharedParameters.tools4RevitSharedFile;
        public const string ProjectSharedParametersGroupName = Utilities.SharedParameters.DefaultGroupName;
        /// <summary>The column keying a space's HVAC zone; never coloured as a value.</summary>
        public const string parameterName_HVACId = "HVAC_ID";
    }
}
