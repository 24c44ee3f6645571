// Stand-in for the maker's application library (Ac.AppApi): the docked menu that the maker's dock host shows,
// built by an add-in's IDocableMenuCreator. Not the maker's library.
using System.Collections.Generic;
using System.Drawing;

namespace Ac.AppApi.Controllers.Interfaces
{
    public interface IDocableMenuCreator
    {
        Ac.AppApi.Models.Menu.DocableMenu CreateDocableAplicationMenus(Autodesk.Revit.UI.UIApplication uiApp);
    }
}

namespace Ac.AppApi.Models.Menu
{
    public class DocableMenu
    {
        public List<DocableMenuGroup> MenuGroups { get; } = new List<DocableMenuGroup>();
    }

    public class DocableMenuGroupDefinition
    {
        public string Text { get; set; }
    }

    public class DocableMenuGroup
    {
        public DocableMenuGroupDefinition Definition { get; } = new DocableMenuGroupDefinition();
        public List<DockableMenuItem> MenuItems { get; } = new List<DockableMenuItem>();
    }

    /// <summary>One menu entry: the dock host loads ClassName from AssemblyPath and runs it as a command.</summary>
    public class DockableMenuItem
    {
        public DockableMenuItem(string id, string text, string assemblyPath, string className, Bitmap image)
        {
            Id = id;
            Text = text;
            AssemblyPath = assemblyPath;
            ClassName = className;
            Image = image;
        }

        public string Id { get; }
        public string Text { get; set; }
        public string AssemblyPath { get; }
        public string ClassName { get; }
        public Bitmap Image { get; set; }
        public Bitmap LargeImage { get; set; }
        public string LongDescription { get; set; }
    }
}
