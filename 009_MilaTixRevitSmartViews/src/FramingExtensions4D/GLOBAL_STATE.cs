namespace MilaTix.Revit.FramingExtensions4D
{
    public static class GLOBAL_STATE
    {
        /// <summary>The settings folder of the running tool.</summary>
        public static string CommonSettingFolderName { get; set; } = "";

        /// <summary>What the running tool works on.</summary>
        public static FrameHostType FRAME_HOST_TYPE { get; set; } = FrameHostType.Element;
    }
}
