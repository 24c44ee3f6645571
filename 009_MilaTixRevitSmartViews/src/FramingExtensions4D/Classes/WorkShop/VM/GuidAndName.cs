namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>A choice in a list: the id of what is chosen (an element's unique id, a configuration's id; "-1" for
    /// none) and its name.</summary>
    public class GuidAndName
    {
        public GuidAndName()
        {
        }

        public GuidAndName(string guid, string name)
        {
            GUID = guid;
            Name = name;
        }

        public string GUID { get; set; } = "-1";
        public string Name { get; set; } = "";
    }
}
