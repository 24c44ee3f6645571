// Stand-in for the host CAD program's API (Autodesk.Revit.DB): what the views and sheets jobs call besides the core
// views: hidden elements, placeholder sheets, removing a viewport, schedules placed on sheets. Not the real API.
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        public bool IsHidden(View view) => view != null && view._hidden.Contains(Id);
    }

    public partial class ViewSheet
    {
        public bool IsPlaceholder { get; set; }

        public bool DeleteViewport(Viewport viewport)
        {
            Document.EnsureModifiable();
            if (viewport?.SheetId != Id) return false;
            Document.Delete(viewport.Id);
            return true;
        }
    }

    public partial class ViewSchedule : View { }

    /// <summary>A schedule placed on a sheet; its point is its upper-left corner.</summary>
    public partial class ScheduleSheetInstance : Element
    {
        public ElementId ScheduleId { get; private set; } = ElementId.InvalidElementId;
        public XYZ Point
        {
            get => (Location as LocationPoint)?.Point ?? XYZ.Zero;
            set { Document.EnsureModifiable(); Location = new LocationPoint(value); }
        }

        public static ScheduleSheetInstance Create(Document doc, ElementId viewSheetId, ElementId scheduleId, XYZ origin) =>
            doc.CreateElement(new ScheduleSheetInstance { Category = Category.GetCategory(doc, BuiltInCategory.OST_Viewports), OwnerViewId = viewSheetId, ScheduleId = scheduleId, Location = new LocationPoint(origin) });

        protected internal override void WriteXml(XElement e) => e.Add(new XAttribute("scheduleId", ScheduleId.Value));
        protected internal override void ReadXml(XElement e) => ScheduleId = new ElementId((long?)e.Attribute("scheduleId") ?? -1);
    }

    public partial class FilteredElementCollector
    {
        public FilteredElementCollector OwnedByView(ElementId viewId) => Where(e => e.OwnerViewId == viewId);
    }
}

namespace Autodesk.Revit.DB
{
    public partial class View3D
    {
        private BoundingBoxXYZ _sectionBox;

        /// <summary>The box the 3D view is cut to: only what lies in it is shown.</summary>
        public bool IsSectionBoxActive { get; set; }

        public void SetSectionBox(BoundingBoxXYZ box)
        {
            Document.EnsureModifiable();
            _sectionBox = new BoundingBoxXYZ { Min = box.Min, Max = box.Max, Transform = box.Transform };
            IsSectionBoxActive = true;
        }

        public BoundingBoxXYZ GetSectionBox() =>
            _sectionBox == null ? null : new BoundingBoxXYZ { Min = _sectionBox.Min, Max = _sectionBox.Max, Transform = _sectionBox.Transform };

        protected internal override void WriteXml(XElement e)
        {
            base.WriteXml(e);
            if (_sectionBox != null)
                e.Add(new XElement("SectionBox", ModelFile.Xyz(_sectionBox.Min, "min"), ModelFile.Xyz(_sectionBox.Max, "max"),
                    new XElement("Origin", ModelFile.Xyz(_sectionBox.Transform.Origin)), new XElement("BasisX", ModelFile.Xyz(_sectionBox.Transform.BasisX)),
                    new XElement("BasisY", ModelFile.Xyz(_sectionBox.Transform.BasisY)), new XElement("BasisZ", ModelFile.Xyz(_sectionBox.Transform.BasisZ))));
        }

        protected internal override void ReadXml(XElement e)
        {
            base.ReadXml(e);
            _sectionBox = null;
            IsSectionBoxActive = false;
            if (e.Element("SectionBox") is XElement s)
            {
                var t = Transform.Identity;
                t.Origin = ModelFile.Xyz(s.Element("Origin"), "");
                t.BasisX = ModelFile.Xyz(s.Element("BasisX"), "");
                t.BasisY = ModelFile.Xyz(s.Element("BasisY"), "");
                t.BasisZ = ModelFile.Xyz(s.Element("BasisZ"), "");
                _sectionBox = new BoundingBoxXYZ { Min = ModelFile.Xyz(s, "min"), Max = ModelFile.Xyz(s, "max"), Transform = t };
                IsSectionBoxActive = true;
            }
        }
    }
}
