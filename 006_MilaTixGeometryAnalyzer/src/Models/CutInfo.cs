namespace MilaTix.GeometryAnalyzer.Models
{
    /// <summary>
    /// A cut found on an element's faces.
    /// </summary>
    public class CutInfo
    {
    }
}
