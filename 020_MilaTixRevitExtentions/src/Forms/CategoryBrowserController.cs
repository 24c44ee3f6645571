using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Forms
{
    /// <summary>
    /// The replacing behind the family type browser (CategoryBrowserForm): the elements given by id get the type picked
    /// (windows, skylights, doors), or curtain walls are replaced by a window of the type. With "keep old dimensions"
    /// an element keeps its width and height: where the type picked has others, a copy of it with the old ones is used
    /// (named as the type-name configuration says, else "&lt;type&gt; &lt;width&gt; x &lt;height&gt;").
    /// </summary>
    public class CategoryBrowserController
    {
        private UIApplication _uiApp;
        private ElementId _categoryId;
        private List<long> _ids = new List<long>();
        private Form _owner;
        private bool _keepOldDimensions;

        /// <summary>The naming of new types the type-name configuration chose; null: the default naming.</summary>
        public NewTypeNaming TypeNaming;

        public void Initialize(UIApplication uiApp, ElementId categoryId, List<long> ids, Form owner)
        {
            _uiApp = uiApp;
            _categoryId = categoryId;
            _ids = ids ?? new List<long>();
            _owner = owner;
        }

        public void cbKeepOldDimensionsCheckedChanged(object sender, EventArgs e)
        {
            _keepOldDimensions = (sender as CheckBox)?.Checked ?? !_keepOldDimensions;
        }

        public bool replaceWithWindowCall(FamilySymbol symbol) => ChangeTypes(symbol);

        public bool replaceWithSkylightCall(FamilySymbol symbol) => ChangeTypes(symbol);

        public bool replaceWithDoorCall(FamilySymbol symbol) => ChangeTypes(symbol);

        /// <summary>
        /// Each curtain wall is replaced by a window of the type at the middle of its base line, in the wall it lies in
        /// (if any) and on its level; with "keep old dimensions" the window takes the curtain wall's length and height.
        /// </summary>
        public bool replaceCurtainWallWithWindowCall(FamilySymbol symbol)
        {
            Document doc = _uiApp.ActiveUIDocument.Document;
            List<Wall> curtainWalls = Elements(doc).OfType<Wall>().Where(w => w.WallType != null && w.WallType.Kind == WallKind.Curtain).ToList();
            if (symbol == null || curtainWalls.Count == 0)
                return false;
            return InTransaction(doc, () =>
            {
                foreach (Wall curtainWall in curtainWalls)
                {
                    Curve curve = (curtainWall.Location as LocationCurve)?.Curve;
                    if (curve == null)
                        continue;
                    XYZ middle = curve.Evaluate(0.5, true);
                    Element host = new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>()
                        .FirstOrDefault(w => w.Id != curtainWall.Id && w.WallType?.Kind != WallKind.Curtain
                            && (w.Location as LocationCurve)?.Curve is Curve c && c.Distance(middle) < 1e-6);
                    Level level = doc.GetElement(curtainWall.LevelId) as Level;
                    FamilySymbol type = symbol;
                    if (_keepOldDimensions)
                        type = TypeOfSize(symbol, curve.Length, curtainWall.LookupParameter("Unconnected Height")?.AsDouble());
                    doc.Create.NewFamilyInstance(middle, type, host, level, StructuralType.NonStructural);
                    doc.Delete(curtainWall.Id);
                }
            });
        }

        private List<Element> Elements(Document doc) =>
            _ids.Select(id => doc.GetElement(new ElementId(id))).Where(e => e != null).ToList();

        private bool ChangeTypes(FamilySymbol symbol)
        {
            Document doc = _uiApp.ActiveUIDocument.Document;
            List<FamilyInstance> instances = Elements(doc).OfType<FamilyInstance>().ToList();
            if (symbol == null || instances.Count == 0)
                return false;
            return InTransaction(doc, () =>
            {
                foreach (FamilyInstance instance in instances)
                {
                    FamilySymbol type = symbol;
                    if (_keepOldDimensions && instance.Symbol != null)
                        type = TypeOfSize(symbol, instance.Symbol.LookupParameter("Width")?.AsDouble(), instance.Symbol.LookupParameter("Height")?.AsDouble());
                    instance.ChangeTypeId(type.Id);
                }
            });
        }

        /// <summary>The type, or a type of its family with the width and height given (made as a copy of it when none has them).</summary>
        private FamilySymbol TypeOfSize(FamilySymbol symbol, double? width, double? height)
        {
            if (width == null || height == null || (Same(symbol, "Width", width.Value) && Same(symbol, "Height", height.Value)))
                return symbol;
            Document doc = symbol.Document;
            FamilySymbol existing = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(s => s.FamilyName == symbol.FamilyName && Same(s, "Width", width.Value) && Same(s, "Height", height.Value));
            if (existing != null)
                return existing;
            string size = Millimetres(width.Value) + " x " + Millimetres(height.Value);
            string name = TypeNaming != null ? TypeNaming.Name + TypeNaming.Separator + TypeNaming.Suffix : symbol.Name + " " + size;
            FamilySymbol copy = (FamilySymbol)symbol.Duplicate(name);
            copy.LookupParameter("Width")?.Set(width.Value);
            copy.LookupParameter("Height")?.Set(height.Value);
            return copy;
        }

        private static bool Same(FamilySymbol symbol, string parameterName, double value)
        {
            Parameter parameter = symbol.LookupParameter(parameterName);
            return parameter != null && Math.Abs(parameter.AsDouble() - value) < 1e-6;
        }

        private static string Millimetres(double feet) => Math.Round(feet * 304.8).ToString(CultureInfo.InvariantCulture);

        /// <summary>Runs the change in the caller's open transaction, or in one of its own when none is open.</summary>
        private static bool InTransaction(Document doc, Action change)
        {
            if (doc.IsModifiable)
            {
                change();
                return true;
            }
            using (Transaction transaction = new Transaction(doc, Ac.Mui.Localization.GetString("menuItemReplaceElement")))
            {
                transaction.Start();
                change();
                transaction.Commit();
            }
            return true;
        }
    }
}
