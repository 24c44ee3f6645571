// Stand-in for the host CAD program's API (Autodesk.Revit.DB): wall types built of layers (compound structures),
// and whether a wall may join other walls at its ends. Plain in-memory objects; not the real API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public enum MaterialFunctionAssignment { None = 0, Structure = 1, Substrate = 2, Insulation = 3, Finish1 = 4, Finish2 = 5, Membrane = 100, StructuralDeck = 200 }

    public partial class CompoundStructureLayer
    {
        public CompoundStructureLayer() { }
        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width; Function = function; MaterialId = materialId;
        }
        public double Width { get; set; }
        public MaterialFunctionAssignment Function { get; set; }
        public ElementId MaterialId { get; set; } = ElementId.InvalidElementId;
    }

    /// <summary>The layers of a wall type, from the exterior side to the interior side.</summary>
    public partial class CompoundStructure
    {
        private List<CompoundStructureLayer> _layers = new List<CompoundStructureLayer>();

        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers) =>
            new CompoundStructure { _layers = layers.Select(l => new CompoundStructureLayer(l.Width, l.Function, l.MaterialId)).ToList() };

        public static CompoundStructure CreateSingleLayerCompoundStructure(MaterialFunctionAssignment function, double width, ElementId materialId) =>
            new CompoundStructure { _layers = new List<CompoundStructureLayer> { new CompoundStructureLayer(width, function, materialId) } };

        public IList<CompoundStructureLayer> GetLayers() => _layers.Select(l => new CompoundStructureLayer(l.Width, l.Function, l.MaterialId)).ToList();
        public int LayerCount => _layers.Count;
        public double GetWidth() => _layers.Sum(l => l.Width);
    }

    public partial class WallType
    {
        private CompoundStructure _structure;

        public CompoundStructure GetCompoundStructure() =>
            _structure == null || Kind != WallKind.Basic ? null : CompoundStructure.CreateSimpleCompoundStructure(_structure.GetLayers());

        /// <summary>The type's width follows its layers.</summary>
        public void SetCompoundStructure(CompoundStructure structure)
        {
            Document?.EnsureModifiable();
            // The structure is stored without the validity checks Revit makes, which throw on an
            // invalid structure.
            _structure = CompoundStructure.CreateSimpleCompoundStructure(structure.GetLayers());
            _parameters.RemoveAll(p => p.Definition.Name == "Width");
            AddParameter("Width", StorageType.Double, _structure.GetWidth(), BuiltInParameter.WALL_ATTR_WIDTH_PARAM).IsReadOnly = true;
        }

        protected internal override void WriteXml(XElement e)
        {
            if (Kind != WallKind.Basic) e.Add(new XAttribute("kind", Kind));
            if (_structure != null)
                e.Add(new XElement("Layers", _structure.GetLayers().Select(l => new XElement("Layer",
                    new XAttribute("width", l.Width.ToString("R", CultureInfo.InvariantCulture)), new XAttribute("function", l.Function), new XAttribute("material", l.MaterialId.Value)))));
        }

        protected internal override void ReadXml(XElement e)
        {
            Kind = e.Attribute("kind") is XAttribute k ? (WallKind)Enum.Parse(typeof(WallKind), k.Value) : WallKind.Basic;
            _structure = e.Element("Layers") is XElement ls
                ? CompoundStructure.CreateSimpleCompoundStructure(ls.Elements("Layer").Select(l => new CompoundStructureLayer(
                    double.Parse((string)l.Attribute("width"), CultureInfo.InvariantCulture),
                    (MaterialFunctionAssignment)Enum.Parse(typeof(MaterialFunctionAssignment), (string)l.Attribute("function")),
                    new ElementId((long)l.Attribute("material")))).ToList())
                : null;
        }
    }

    public partial class Wall
    {
        internal readonly bool[] _joinAllowed = { true, true };
    }

    /// <summary>Whether a wall may join the walls it meets at an end (0 = start, 1 = end).</summary>
    public static partial class WallUtils
    {
        public static bool IsWallJoinAllowedAtEnd(Wall wall, int end) => wall._joinAllowed[CheckEnd(end)];
        /// <summary>
        /// Allowing and disallowing only set a flag in this stub; in Revit they also rejoin or
        /// unjoin the walls that meet at that end.
        /// </summary>
        public static void AllowWallJoinAtEnd(Wall wall, int end) { wall.Document?.EnsureModifiable(); wall._joinAllowed[CheckEnd(end)] = true; }
        public static void DisallowWallJoinAtEnd(Wall wall, int end) { wall.Document?.EnsureModifiable(); wall._joinAllowed[CheckEnd(end)] = false; }

        private static int CheckEnd(int end)
        {
            if (end != 0 && end != 1) throw new ArgumentOutOfRangeException(nameof(end), "The end must be 0 or 1.");
            return end;
        }
    }
}
