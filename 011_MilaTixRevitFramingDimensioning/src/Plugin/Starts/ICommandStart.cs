using Autodesk.Revit.UI;

namespace MilaTix.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// A command's own work, run by the shared start-up wrapper once the licence and settings are in place.
    /// </summary>
    public interface ICommandStart
    {
        Result Start(UIApplication uiApp);
    }
}
