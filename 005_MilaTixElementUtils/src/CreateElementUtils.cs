using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace MilaTix.ElementUtils
{
    public static class CreateElementUtils
    {
        public static class CreateFamilyInstanceUtils
        {
            /// <summary>An instance of the symbol (activated first) at the point, hosted by the host when one is given.</summary>
            public static FamilyInstance NewFamilyInstance(Document document, XYZ point, FamilySymbol symbol, Element host, Level level, StructuralType structuralType = StructuralType.NonStructural)
            {
                if (!symbol.IsActive) symbol.Activate();
                return host == null
                    ? document.Create.NewFamilyInstance(point, symbol, level, structuralType)
                    : document.Create.NewFamilyInstance(point, symbol, host, level, structuralType);
            }

            /// <summary>An instance of the symbol (activated first) at the point, on the level.</summary>
            public static FamilyInstance NewFamilyInstance(Document document, XYZ point, FamilySymbol symbol, Level level, StructuralType structuralType) =>
                NewFamilyInstance(document, point, symbol, null, level, structuralType);

            /// <summary>An instance of the symbol (activated first) at the point, placed with the host element (on its level).</summary>
            public static FamilyInstance NewFamilyInstance(Document document, XYZ point, FamilySymbol symbol, Element host, StructuralType structuralType) =>
                NewFamilyInstance(document, point, symbol, host, null, structuralType);
        }
    }
}
