namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>Whether a rule also dimensions the cuts (openings) of an element.</summary>
    public class CutsSettings
    {
        public bool DimensionCuts { get; set; }
    }
}
