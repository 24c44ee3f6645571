// Stand-in for the host CAD program's API (Autodesk.Revit.DB): views and sheets as plain in-memory elements, and what the
// views and sheets jobs call besides: hidden elements and whether an element can be hidden, placeholder sheets,
// removing a viewport, schedules placed on sheets. Not the real API.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System;

namespace Autodesk.Revit.DB
{
    public enum ViewFamily { Invalid = 0, ThreeDimensional = 102, Walkthrough = 103, ImageView = 104, CostReport = 105, Elevation = 106, Section = 107, FloorPlan = 109, Schedule = 110, CeilingPlan = 111, AreaPlan = 112, StructuralPlan = 113, Legend = 114, Detail = 115, Drafting = 116, Sheet = 117 }
    public enum ViewDiscipline { Architectural = 1, Structural = 2, Mechanical = 4, Electrical = 8, Plumbing = 16, Coordination = 4095 }
    public enum TemporaryViewMode { RevealHiddenElements = 1, TemporaryHideIsolate = 2 }

    public partial class ViewFamilyType : ElementType
    {
        internal ViewFamilyType() { }
        public ViewFamily ViewFamily { get; internal set; }
        protected internal override void WriteXml(XElement e) => e.Add(new XAttribute("viewFamily", ViewFamily));
        protected internal override void ReadXml(XElement e) =>
            ViewFamily = e.Attribute("viewFamily") is XAttribute a ? (ViewFamily)Enum.Parse(typeof(ViewFamily), a.Value) : ViewFamily.Invalid;
    }

    public partial class View : Element
    {
        internal View() { }
        internal readonly HashSet<ElementId> _hidden = new HashSet<ElementId>();
        internal HashSet<ElementId> _isolated;

        public ViewType ViewType { get; internal set; } = ViewType.FloorPlan;
        public int Scale { get; set; } = 100;
        public XYZ Origin { get; internal set; } = XYZ.Zero;
        public XYZ ViewDirection { get; internal set; } = XYZ.BasisZ;
        public XYZ RightDirection { get; internal set; } = XYZ.BasisX;
        public XYZ UpDirection { get; internal set; } = XYZ.BasisY;
        public BoundingBoxXYZ CropBox { get; set; } = new BoundingBoxXYZ { Min = new XYZ(-50, -50, -50), Max = new XYZ(50, 50, 50) };
        public bool CropBoxActive { get; set; }
        public bool CropBoxVisible { get; set; }
        public bool IsTemplate { get; internal set; }
        public ElementId ViewTemplateId { get; set; } = ElementId.InvalidElementId;
        public bool CanBePrinted => !IsTemplate;
        public ViewDiscipline Discipline { get; set; } = ViewDiscipline.Coordination;
        public ElementId GenLevelId => LevelId;
        public Level GenLevel => Document?.GetElement(LevelId) as Level;

        internal bool IsVisible(Element e) => !_hidden.Contains(e.Id) && (_isolated == null || _isolated.Contains(e.Id));
        /// <summary>
        /// Any id is added without a check in this stub, whereas Revit throws when an element
        /// cannot be hidden in the view.
        /// </summary>
        public void HideElements(ICollection<ElementId> ids) { Document.EnsureModifiable(); _hidden.UnionWith(ids); }
        public void UnhideElements(ICollection<ElementId> ids) { Document.EnsureModifiable(); _hidden.ExceptWith(ids); }
        public void IsolateElementsTemporary(ICollection<ElementId> ids) { _isolated = new HashSet<ElementId>(ids); }
        /// <summary>
        /// Temporarily hidden ids go into the same set as permanently hidden ones. So, unlike
        /// Revit, turning the temporary mode off does not show them again, and they are written out
        /// with the view.
        /// </summary>
        public void HideElementsTemporary(ICollection<ElementId> ids) { _hidden.UnionWith(ids); }
        /// <summary>
        /// The mode argument is ignored and only the isolation is ended, whereas Revit ends just
        /// the mode it is given.
        /// </summary>
        public void DisableTemporaryViewMode(TemporaryViewMode mode) { _isolated = null; }
        /// <summary>
        /// True only while an isolation is set, whatever mode is asked about; in Revit temporary
        /// hiding alone or the reveal-hidden mode also counts.
        /// </summary>
        public bool IsInTemporaryViewMode(TemporaryViewMode mode) => _isolated != null;
        public void ConvertTemporaryHideIsolateToPermanent()
        {
            if (_isolated == null) return;
            _hidden.UnionWith(Document.Elements.Where(e => !_isolated.Contains(e.Id) && !(e is View) && !(e is ElementType)).Select(e => e.Id));
            _isolated = null;
        }
        public bool IsElementVisibleInTemporaryViewMode(TemporaryViewMode mode, ElementId id) => _isolated == null || _isolated.Contains(id);
        /// <summary>
        /// Always true in this stub, whereas Revit returns false for categories that cannot be
        /// hidden in the view.
        /// </summary>
        public bool CanCategoryBeHidden(ElementId categoryId) => true;

        protected internal override void WriteXml(XElement e)
        {
            e.Add(new XAttribute("viewType", ViewType), new XAttribute("scale", Scale), new XAttribute("cropActive", CropBoxActive), new XAttribute("template", IsTemplate),
                new XElement("Origin", ModelFile.Xyz(Origin)), new XElement("ViewDirection", ModelFile.Xyz(ViewDirection)),
                new XElement("RightDirection", ModelFile.Xyz(RightDirection)), new XElement("UpDirection", ModelFile.Xyz(UpDirection)),
                new XElement("CropBox", ModelFile.Xyz(CropBox.Min, "min"), ModelFile.Xyz(CropBox.Max, "max")),
                _hidden.Select(h => new XElement("Hidden", h.Value)));
            if (ViewTemplateId != ElementId.InvalidElementId) e.Add(new XAttribute("templateId", ViewTemplateId.Value));
        }

        protected internal override void ReadXml(XElement e)
        {
            if (e.Attribute("viewType") is XAttribute vt) ViewType = (ViewType)Enum.Parse(typeof(ViewType), vt.Value);
            Scale = (int?)e.Attribute("scale") ?? 100;
            CropBoxActive = (bool?)e.Attribute("cropActive") ?? false;
            IsTemplate = (bool?)e.Attribute("template") ?? false;
            ViewTemplateId = e.Attribute("templateId") is XAttribute t ? new ElementId((long)t) : ElementId.InvalidElementId;
            if (e.Element("Origin") is XElement o) Origin = ModelFile.Xyz(o, "");
            if (e.Element("ViewDirection") is XElement v) ViewDirection = ModelFile.Xyz(v, "");
            if (e.Element("RightDirection") is XElement r) RightDirection = ModelFile.Xyz(r, "");
            if (e.Element("UpDirection") is XElement u) UpDirection = ModelFile.Xyz(u, "");
            if (e.Element("CropBox") is XElement c) CropBox = new BoundingBoxXYZ { Min = ModelFile.Xyz(c, "min"), Max = ModelFile.Xyz(c, "max") };
            _hidden.Clear();
            foreach (var h in e.Elements("Hidden")) _hidden.Add(new ElementId((long)h));
            _isolated = null;
        }
    }

    public partial class ViewPlan : View
    {
        /// <summary>
        /// The view type stays FloorPlan whatever view family type is given, unlike Revit, where a
        /// ceiling or structural plan type gives that kind of plan.
        /// </summary>
        public static ViewPlan Create(Document doc, ElementId viewFamilyTypeId, ElementId levelId) =>
            doc.CreateElement(new ViewPlan { Category = Category.GetCategory(doc, BuiltInCategory.OST_Views), TypeId = viewFamilyTypeId, LevelId = levelId, Name = "Plan " + doc.Elements.OfType<ViewPlan>().Count() });
    }

    public partial class ViewDrafting : View
    {
        internal ViewDrafting() { }
        public static ViewDrafting Create(Document doc, ElementId viewFamilyTypeId) =>
            doc.CreateElement(new ViewDrafting { Category = Category.GetCategory(doc, BuiltInCategory.OST_Views), TypeId = viewFamilyTypeId, ViewType = ViewType.DraftingView, Name = "Drafting " + doc.Elements.OfType<ViewDrafting>().Count() });
    }

    public partial class View3D : View
    {
        internal View3D() { }
        public static View3D CreateIsometric(Document doc, ElementId viewFamilyTypeId) =>
            doc.CreateElement(new View3D { Category = Category.GetCategory(doc, BuiltInCategory.OST_Views), TypeId = viewFamilyTypeId, ViewType = ViewType.ThreeD, Name = "3D " + doc.Elements.OfType<View3D>().Count(), ViewDirection = new XYZ(-1, 1, -1).Normalize() });
    }

    public partial class ViewSection : View
    {
        internal ViewSection() { }
        /// <summary>A section looking along the box's Z axis; the box becomes its crop box.</summary>
        public static ViewSection CreateSection(Document doc, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox)
        {
            var t = sectionBox.Transform ?? Transform.Identity;
            return doc.CreateElement(new ViewSection
            {
                Category = Category.GetCategory(doc, BuiltInCategory.OST_Views), TypeId = viewFamilyTypeId, ViewType = ViewType.Section,
                Name = "Section " + doc.Elements.OfType<ViewSection>().Count(), Origin = t.Origin, RightDirection = t.BasisX, UpDirection = t.BasisY,
                ViewDirection = t.BasisZ, CropBox = new BoundingBoxXYZ { Min = sectionBox.Min, Max = sectionBox.Max, Transform = t }, CropBoxActive = true
            });
        }
    }

    public partial class ViewSheet : View
    {
        internal ViewSheet() { }
        public string SheetNumber { get => get_Parameter(BuiltInParameter.SHEET_NUMBER)?.AsString() ?? ""; set => AddParameter("Sheet Number", StorageType.String, value, BuiltInParameter.SHEET_NUMBER); }

        public static ViewSheet Create(Document doc, ElementId titleBlockTypeId)
        {
            var number = 1;
            var used = new HashSet<string>(doc.Elements.OfType<ViewSheet>().Select(s => s.SheetNumber));
            while (used.Contains("A" + number)) number++;
            var sheet = doc.CreateElement(new ViewSheet { Category = Category.GetCategory(doc, BuiltInCategory.OST_Sheets), ViewType = ViewType.DrawingSheet, Name = "Unnamed", Scale = 1 });
            sheet.SheetNumber = "A" + number;
            sheet.AddParameter("Sheet Name", StorageType.String, "Unnamed", BuiltInParameter.SHEET_NAME);
            if (titleBlockTypeId != null && titleBlockTypeId != ElementId.InvalidElementId)
                doc.CreateElement(new FamilyInstance { Category = Category.GetCategory(doc, BuiltInCategory.OST_TitleBlocks), TypeId = titleBlockTypeId, OwnerViewId = sheet.Id, Location = new LocationPoint(XYZ.Zero) });
            return sheet;
        }

        public ISet<ElementId> GetAllViewports() =>
            new HashSet<ElementId>(Document.Elements.OfType<Viewport>().Where(v => v.SheetId == Id).Select(v => v.Id));
        public ISet<ElementId> GetAllPlacedViews() =>
            new HashSet<ElementId>(Document.Elements.OfType<Viewport>().Where(v => v.SheetId == Id).Select(v => v.ViewId));
    }

    public partial class Viewport : Element
    {
        internal Viewport() { }
        public ElementId SheetId => OwnerViewId;
        public ElementId ViewId { get; private set; } = ElementId.InvalidElementId;

        /// <summary>
        /// Unlike Revit, schedules and view templates pass this check, while a legend fails once it
        /// is on one sheet, though Revit lets a legend go on several sheets.
        /// </summary>
        public static bool CanAddViewToSheet(Document doc, ElementId sheetId, ElementId viewId) =>
            doc.GetElement(sheetId) is ViewSheet && doc.GetElement(viewId) is View v && !(v is ViewSheet)
            && !doc.Elements.OfType<Viewport>().Any(p => p.ViewId == viewId);

        public static Viewport Create(Document doc, ElementId sheetId, ElementId viewId, XYZ point)
        {
            if (!CanAddViewToSheet(doc, sheetId, viewId)) throw new Exceptions.ArgumentException("The view cannot be added to the sheet.");
            return doc.CreateElement(new Viewport { Category = Category.GetCategory(doc, BuiltInCategory.OST_Viewports), OwnerViewId = sheetId, ViewId = viewId, Location = new LocationPoint(point) });
        }

        /// <summary>The viewport's outline on the sheet: the view's crop box over its scale.</summary>
        public Outline GetBoxOutline()
        {
            var view = (View)Document.GetElement(ViewId);
            var c = GetBoxCenter();
            var w = (view.CropBox.Max.X - view.CropBox.Min.X) / view.Scale / 2;
            var h = (view.CropBox.Max.Y - view.CropBox.Min.Y) / view.Scale / 2;
            return new Outline(new XYZ(c.X - w, c.Y - h, 0), new XYZ(c.X + w, c.Y + h, 0));
        }
        public XYZ GetBoxCenter() => ((LocationPoint)Location).Point;
        public void SetBoxCenter(XYZ point) { Document.EnsureModifiable(); Location = new LocationPoint(point); }

        protected internal override void WriteXml(XElement e) => e.Add(new XAttribute("viewId", ViewId.Value));
        protected internal override void ReadXml(XElement e) => ViewId = new ElementId((long?)e.Attribute("viewId") ?? -1);
    }
}

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        public bool IsHidden(View view) => view != null && view._hidden.Contains(Id);
    }

    public partial class ViewSheet
    {
        public bool IsPlaceholder { get; internal set; }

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
        internal ScheduleSheetInstance() { }
        public ElementId ScheduleId { get; private set; } = ElementId.InvalidElementId;
        public XYZ Point
        {
            get => (Location as LocationPoint)?.Point ?? XYZ.Zero;
            set { Document.EnsureModifiable(); Location = new LocationPoint(value); }
        }

        /// <summary>
        /// Neither id is checked in this stub, whereas Revit throws when the sheet or the schedule
        /// id is not valid.
        /// </summary>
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
    public partial class ViewOrientation3D
    {
        public ViewOrientation3D(XYZ eyePosition, XYZ upDirection, XYZ forwardDirection) { EyePosition = eyePosition; UpDirection = upDirection; ForwardDirection = forwardDirection; }
        public XYZ EyePosition { get; }
        public XYZ UpDirection { get; }
        public XYZ ForwardDirection { get; }
    }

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

        public void SetOrientation(ViewOrientation3D orientation)
        {
            Document.EnsureModifiable();
            Origin = orientation.EyePosition;
            UpDirection = orientation.UpDirection;
            ViewDirection = -orientation.ForwardDirection;
            RightDirection = UpDirection.CrossProduct(ViewDirection);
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

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        /// <summary>
        /// Any element other than a view or a type counts as hideable, whatever the view, whereas
        /// Revit also weighs the element's category and the view.
        /// </summary>
        public bool CanBeHidden(View view) => view != null && !(this is View) && !(this is ElementType);
    }
}
