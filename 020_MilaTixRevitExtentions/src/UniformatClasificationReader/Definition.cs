namespace MilaTix.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>The kinds of entry of a classification searched by name: classes, subclasses and synonyms.</summary>
    public enum Definition
    {
        CLASS,
        SUBCLASS,
        SYNONIM
    }
}
