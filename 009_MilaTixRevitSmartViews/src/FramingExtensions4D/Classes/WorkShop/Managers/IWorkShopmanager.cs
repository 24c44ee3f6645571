namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    /// <summary>A named configuration of a tool, kept as a file in the tool's configurations folder.</summary>
    public interface IWorkShopmanager
    {
        string ConfigurationName { get; set; }
        string GUID { get; set; }
        void Persist(string folder);
    }
}
