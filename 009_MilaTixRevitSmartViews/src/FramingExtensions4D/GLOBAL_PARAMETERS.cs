namespace MilaTix.Revit.FramingExtensions4D
{
    /// <summary>Session parameters of the framing tools.</summary>
    public static class GLOBAL_PARAMETERS
    {
        public static bool IsWallPlus { get; set; }

        /// <summary>The folder of the dimensioning configurations, under the configurations root.</summary>
        public static string SDIM_CONFS_FOLDER_NAME { get; set; } = "Dimensions";

        /// <summary>The unit-system folder of the configurations ("Metric" or "Imperial").</summary>
        public static string CONF_PREFIX { get; set; } = "Metric";
    }
}
