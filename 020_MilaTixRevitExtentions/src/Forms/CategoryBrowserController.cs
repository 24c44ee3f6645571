using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Forms
{
    /// <summary>
    /// Replaces the elements of the browser's ids by the family type picked in the category browser: doors, windows
    /// and skylights get that type; a curtain wall gives way to a window of that type placed in its middle, in the wall
    /// it stands in. With "keep old dimensions" the new element keeps the old one's width and height.
    /// </summary>
    public class CategoryBrowserController
    {
        private UIApplication _uiApp;
        private List<ElementId> _ids;
        private Form _dialogHost;

        public bool KeepOldDimensions { get; private set; }

        public void Initialize(UIApplication uiApp, ElementId categoryId, List<ElementId> ids, Form dialogHost)
        {
            _uiApp = uiApp;
            _ids = ids;
            _dialogHost = dialogHost;
        }

        public void cbKeepOldDimensionsCheckedChanged(object sender, EventArgs e) => KeepOldDimensions = ((CheckBox)sender).Checked;

        public bool replaceWithDoorCall(ElementId symbolId) => ChangeTypes(symbolId);

        public bool replaceWithWindowCall(ElementId symbolId) => ChangeTypes(symbolId);

        public bool replaceWithSkylightCall(ElementId symbolId) => ChangeTypes(symbolId);

        /// <summary>Each curtain wall is deleted and a window of the type takes its place (as wide and high when kept).</summary>
        public bool replaceCurtainWallWithWindowCall(ElementId symbolId) => InTransaction(doc =>
        {
            var symbol = doc.GetElement(symbolId) as FamilySymbol;
            if (symbol == null) return false;
            var done = false;
            foreach (var wall in _ids.Select(doc.GetElement).OfType<Wall>().Where(w => w.Location is LocationCurve).ToList())
            {
                var curve = ((LocationCurve)wall.Location).Curve;
                var middle = curve.Evaluate(0.5, true);
                var host = doc.Elements.OfType<Wall>().FirstOrDefault(w => w.Id != wall.Id && w.WallType?.Kind != WallKind.Curtain
                    && w.Location is LocationCurve lc && lc.Curve.Project(middle).Distance < 1e-6);
                var box = wall.get_BoundingBox(null);
                var window = doc.Create.NewFamilyInstance(middle, symbol, host, doc.GetElement(wall.LevelId) as Level, StructuralType.NonStructural);
                if (KeepOldDimensions)
                {
                    SetLength(window, "Width", curve.Length);
                    if (box != null) SetLength(window, "Height", box.Max.Z - box.Min.Z);
                }
                doc.Delete(wall.Id);
                done = true;
            }
            return done;
        });

        private bool ChangeTypes(ElementId symbolId) => InTransaction(doc =>
        {
            var done = false;
            foreach (var instance in _ids.Select(doc.GetElement).OfType<FamilyInstance>().Where(fi => fi.GetTypeId() != symbolId && fi.IsValidType(symbolId)))
            {
                var width = ElementUtils.ParameterUtilsAc.GetParameter_InstanceOrType(instance, "Width")?.AsDouble();
                var height = ElementUtils.ParameterUtilsAc.GetParameter_InstanceOrType(instance, "Height")?.AsDouble();
                instance.ChangeTypeId(symbolId);
                if (KeepOldDimensions)
                {
                    if (width.HasValue) SetLength(instance, "Width", width.Value);
                    if (height.HasValue) SetLength(instance, "Height", height.Value);
                }
                done = true;
            }
            return done;
        });

        /// <summary>Sets the instance's own length parameter (a type's stays as the type has it).</summary>
        private static void SetLength(FamilyInstance instance, string name, double value)
        {
            var p = instance.LookupParameter(name);
            if (p != null && !p.IsReadOnly && p.StorageType == StorageType.Double) p.Set(value);
        }

        /// <summary>Runs the change in the host's open transaction, else in one of its own (rolled back when nothing changed).</summary>
        private bool InTransaction(Func<Document, bool> change)
        {
            var doc = _uiApp.ActiveUIDocument.Document;
            if (doc.IsModifiable) return change(doc);
            using (var t = new Transaction(doc, _dialogHost?.Text ?? "Replace"))
            {
                t.Start();
                if (change(doc)) { t.Commit(); return true; }
                t.RollBack();
                return false;
            }
        }
    }
}
