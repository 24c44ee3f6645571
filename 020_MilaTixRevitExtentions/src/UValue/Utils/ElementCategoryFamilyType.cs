namespace MilaTix.Revit.Extentions.UValue.Utils
{
    /// <summary>A category, family and type name triple of elements placed in the model.</summary>
    public class ElementCategoryFamilyType
    {
        public string elementCategory;
        public string familyName;
        public string familyType;
    }
}
