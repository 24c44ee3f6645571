// Stand-in for the host CAD program's API (Autodesk.Revit.DB): data types of parameters (specs: yes/no, text,
// material reference), and looking up a category by its built-in value with an indexer. Not the real API.
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public static partial class SpecTypeId
    {
        public static partial class Boolean
        {
            public static ForgeTypeId YesNo { get; } = new ForgeTypeId("autodesk.spec:spec.bool-1.0.0");
        }
    }

    public partial class Definition
    {
        /// <summary>Stand-in only: gives a parameter made by AddParameter its spec (Yes/No, length...).</summary>
        internal void SetDataType(ForgeTypeId dataType) { DataType = dataType; }
    }

    public partial class Categories
    {
        [IndexerName("ItemByBuiltInCategory")]
        public Category this[BuiltInCategory bic] => get_Item(bic);
    }
}

namespace Autodesk.Revit.DB
{
    public static partial class SpecTypeId
    {
        public static partial class String
        {
            public static ForgeTypeId Text { get; } = new ForgeTypeId("autodesk.spec:spec.string-2.0.0");
        }

        public static partial class Reference
        {
            public static ForgeTypeId Material { get; } = new ForgeTypeId("autodesk.spec.aec:reference.material-1.0.0");
        }
    }
}
