namespace MilaTix.Revit.Extentions.UniformatClasificationReader
{
    public static class GlobalParameters
    {
        /// <summary>The column of a classification table with the entry's code.</summary>
        public const string Column_Code = "Code";
    }
}
