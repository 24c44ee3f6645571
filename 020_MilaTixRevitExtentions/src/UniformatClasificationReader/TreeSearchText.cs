namespace MilaTix.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>The text last searched for in a classification tree.</summary>
    public class TreeSearchText
    {
    }
}
