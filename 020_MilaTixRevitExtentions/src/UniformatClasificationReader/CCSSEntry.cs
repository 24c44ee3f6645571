namespace MilaTix.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>An entry of the CCS classification.</summary>
    public class CCSSEntry
    {
    }
}
