// Stand-in for the host CAD program's API (Autodesk.Revit.DB): the element kinds the program uses, each a plain
// in-memory object. Not the real API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Color
    {
        public Color(byte red, byte green, byte blue) { Red = red; Green = green; Blue = blue; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public bool IsValid => true;
    }

    public partial class Level : Element
    {
        internal Level() { }
        public double Elevation { get => LookupParameter("Elevation")?.AsDouble() ?? 0; set => AddParameter("Elevation", StorageType.Double, value); }
        public double ProjectElevation => Elevation;
    }

    public partial class ProjectInfo : Element
    {
        internal ProjectInfo() { }
        public string Number { get => LookupParameter("Project Number")?.AsString() ?? ""; set => AddParameter("Project Number", StorageType.String, value); }
        public string Address { get => LookupParameter("Project Address")?.AsString() ?? ""; set => AddParameter("Project Address", StorageType.String, value); }
    }

    public partial class Family : Element
    {
        internal Family() { }
        public Category FamilyCategory => Category;
        public ISet<ElementId> GetFamilySymbolIds() =>
            new HashSet<ElementId>(Document.Elements.OfType<FamilySymbol>().Where(s => s.FamilyName == Name).Select(s => s.Id));
    }

    public partial class FamilySymbol : ElementType
    {
        internal FamilySymbol() { }
        public Family Family => Document.Elements.OfType<Family>().FirstOrDefault(f => f.Name == FamilyName);
        public bool IsActive { get; private set; } = true;
        public void Activate() { IsActive = true; }
    }

    public partial class Instance : Element
    {
        internal Instance() { }
        public Transform GetTransform()
        {
            var t = Transform.Identity;
            if (Location is LocationPoint lp)
            {
                t = Transform.CreateRotation(XYZ.BasisZ, lp.Rotation);
                t.Origin = lp.Point;
            }
            return t;
        }
    }

    public partial class FamilyInstance : Instance
    {
        internal FamilyInstance() { }
        public FamilySymbol Symbol
        {
            get => Document?.GetElement(GetTypeId()) as FamilySymbol;
            set => ChangeTypeId(value.Id);
        }
        public Element Host => Document?.GetElement(HostedBy);
        public FamilyInstance SuperComponent { get; internal set; }
        public bool FacingFlipped { get; private set; }
        public bool HandFlipped { get; private set; }
        public bool Mirrored => FacingFlipped ^ HandFlipped;
        public bool CanFlipFacing => true;
        public bool CanFlipHand => true;
        public bool flipFacing() { FacingFlipped = !FacingFlipped; return true; }
        public bool flipHand() { HandFlipped = !HandFlipped; return true; }
        private double Rotation => (Location as LocationPoint)?.Rotation ?? 0;
        public XYZ HandOrientation => new XYZ(Math.Cos(Rotation), Math.Sin(Rotation), 0) * (HandFlipped ? -1 : 1);
        public XYZ FacingOrientation => (FaceNormal ?? new XYZ(-Math.Sin(Rotation), Math.Cos(Rotation), 0)) * (FacingFlipped ? -1 : 1);

        protected internal override void WriteXml(XElement e)
        {
            if (FacingFlipped) e.Add(new XAttribute("facingFlipped", true));
            if (HandFlipped) e.Add(new XAttribute("handFlipped", true));
        }
        protected internal override void ReadXml(XElement e)
        {
            FacingFlipped = (bool?)e.Attribute("facingFlipped") ?? false;
            HandFlipped = (bool?)e.Attribute("handFlipped") ?? false;
        }
    }

    public enum WallKind { Unknown = -1, Basic = 0, Curtain = 1, Stacked = 2 }

    public partial class WallType : ElementType
    {
        internal WallType() { }
        public double Width { get => LookupParameter("Width")?.AsDouble() ?? 0; internal set => AddParameter("Width", StorageType.Double, value); }
        public WallKind Kind { get; internal set; } = WallKind.Basic;
    }

    public partial class Wall : Element
    {
        internal Wall() { }
        public WallType WallType => Document?.GetElement(GetTypeId()) as WallType;
        public double Width => WallType?.Width ?? LookupParameter("Width")?.AsDouble() ?? 0;
        public bool Flipped { get; private set; }
        public void Flip() { Flipped = !Flipped; }
        public XYZ Orientation
        {
            get
            {
                var d = ((Location as LocationCurve)?.Curve as Line)?.Direction ?? XYZ.BasisX;
                var o = new XYZ(d.Y, -d.X, 0);
                return Flipped ? -o : o;
            }
        }

        public static Wall Create(Document doc, Curve curve, ElementId levelId, bool structural)
        {
            var type = doc.Elements.OfType<WallType>().FirstOrDefault();
            return Create(doc, curve, type?.Id ?? ElementId.InvalidElementId, levelId, 10, 0, false, structural);
        }

        public static Wall Create(Document doc, Curve curve, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural)
        {
            var wall = doc.CreateElement(new Wall { Category = Category.GetCategory(doc, BuiltInCategory.OST_Walls), Location = new LocationCurve(curve), LevelId = levelId, TypeId = wallTypeId });
            wall.AddParameter("Unconnected Height", StorageType.Double, height, BuiltInParameter.WALL_USER_HEIGHT_PARAM);
            wall.AddParameter("Base Offset", StorageType.Double, offset, BuiltInParameter.WALL_BASE_OFFSET);
            if (flip) wall.Flip();
            return wall;
        }

        protected internal override void WriteXml(XElement e) { if (Flipped) e.Add(new XAttribute("flipped", true)); }
        protected internal override void ReadXml(XElement e) { Flipped = (bool?)e.Attribute("flipped") ?? false; }
    }

    public partial class CurveElement : Element
    {
        internal CurveElement() { }
        public Curve GeometryCurve => (Location as LocationCurve)?.Curve;
        internal Curve GeometryCurveSet { set => Location = new LocationCurve(value); }
        public GraphicsStyle LineStyle { get; set; }
    }

    public partial class ModelCurve : CurveElement { internal ModelCurve() { } }
    public partial class ModelLine : ModelCurve { internal ModelLine() { } }
    public partial class DetailCurve : CurveElement { internal DetailCurve() { } }
    public partial class DetailLine : DetailCurve { internal DetailLine() { } }

    public partial class GraphicsStyle : Element
    {
        internal GraphicsStyle() { }
        public Category GraphicsStyleCategory => Category;
    }

    public partial class Material : Element
    {
        internal Material() { }
        public Color Color { get; set; } = new Color(128, 128, 128);
    }
}
