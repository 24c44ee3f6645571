using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementUtils.StorageClasses;
using MilaTix.Revit.Extentions.BIDGUI.Utils;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Elements' areas, for an area parameter chosen in the grid: a room's or space's area inside its boundary, a wall's
    /// face (its length by its height).
    /// </summary>
    public class CalculateAreas
    {
        private readonly UIApplication _uiApp;

        public CalculateAreas(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>
        /// The target is the column of the selected cells, a writable area parameter of the selected rows' elements,
        /// which are of one category. False otherwise.
        /// </summary>
        public static bool CalculateAreasGetDataFromDataGrid(ref Category category, ref string parameterName, ref List<Element> elements, ref DataGridView dataGridView, Document document)
        {
            var selected = BidDataUtils.GetSelectedElements(dataGridView);
            var columns = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn.Name).Distinct().ToList();
            if (selected.Count == 0 || columns.Count != 1 || selected.Select(e => e.Category?.Id.Value).Distinct().Count() != 1) return false;
            var column = columns[0];
            if (!selected.All(e => e.LookupParameter(column) is Parameter p && !p.IsReadOnly && p.Definition.GetDataType() == SpecTypeId.Area)) return false;
            category = selected[0].Category;
            parameterName = column;
            elements = selected;
            return true;
        }

        /// <summary>Each element with its area (internal units); elements of no measurable shape are left out.</summary>
        public List<ElementAndObject> Calculate(List<Element> elements)
        {
            var result = new List<ElementAndObject>();
            foreach (var element in elements)
            {
                double? area = null;
                if (element is SpatialElement spatial)
                {
                    var loops = spatial.GetBoundarySegments(new SpatialElementBoundaryOptions());
                    if (loops.Count > 0)
                        area = Math.Abs(PlanArea(loops[0])) - loops.Skip(1).Sum(l => Math.Abs(PlanArea(l)));
                }
                else if (element is Wall wall && wall.Location is LocationCurve lc && wall.get_BoundingBox(null) is BoundingBoxXYZ box)
                    area = lc.Curve.Length * (box.Max.Z - box.Min.Z);
                if (area.HasValue) result.Add(new ElementAndObject(element, area.Value));
            }
            return result;
        }

        /// <summary>The signed plan area inside a closed loop of boundary pieces (their tessellated points).</summary>
        private static double PlanArea(IList<BoundarySegment> loop)
        {
            var points = loop.SelectMany(s => s.GetCurve().Tessellate().Take(s.GetCurve().Tessellate().Count - 1)).ToList();
            double sum = 0;
            for (int i = 0; i < points.Count; i++)
            {
                var a = points[i];
                var b = points[(i + 1) % points.Count];
                sum += a.X * b.Y - b.X * a.Y;
            }
            return sum / 2;
        }

        /// <summary>The command is offered for rooms, spaces, areas and walls (what Calculate measures) of the active model only.</summary>
        public static bool SetCalculateAreasMenu(List<Element> elements, UIApplication uiApp) =>
            elements != null && elements.Count > 0 && elements.All(e => (e is SpatialElement || e is Wall) && MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, e.Document));
    }
}
