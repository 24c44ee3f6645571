using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class LevelUtils
    {
        /// <summary>The level the element stands on (a plan view's own level), or null.</summary>
        public static Level Level(this Element element)
        {
            if (element == null || element.Document == null)
                return null;
            return element.Document.GetElement(element.LevelId) as Level;
        }
    }
}
