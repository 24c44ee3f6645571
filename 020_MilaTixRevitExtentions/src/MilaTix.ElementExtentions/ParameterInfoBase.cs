using Autodesk.Revit.DB;

namespace MilaTix.ElementExtentions
{
    /// <summary>A shared parameter to create: its definition in a shared-parameter file, group and instance flag.</summary>
    public class ParameterInfoBase
    {
        public string Name { get; set; }
        public string SharedGroupOwner { get; set; }
        public string SharedGUID { get; set; }
        public string SharedParametersFilePath { get; set; }
        public ForgeTypeId ParameterType { get; set; }
        public ForgeTypeId ParameterGroup { get; set; }
        public bool Instance { get; set; }
    }
}
