namespace MilaTix.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>An entry of the Uniformat / OmniClass classification.</summary>
    public class UniformatEntry
    {
    }
}
