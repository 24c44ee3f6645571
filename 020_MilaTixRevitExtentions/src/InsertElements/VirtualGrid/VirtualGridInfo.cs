using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.Common.Serializations.RuleParameters;
using MilaTix.Revit.UnitUtilities;

namespace MilaTix.Revit.Extentions.InsertElements.VirtualGrid
{
    public enum VirtualGridType { Rectangular }

    /// <summary>
    /// A rectangular grid of insertion points over a space: origin and directions, spacing along X and Y (internal
    /// units) or the number of points, and whether the spacing is computed from the numbers (Calculate_Array_Distance).
    /// </summary>
    public class VirtualGridInfo
    {
        public VirtualGridType GridType;
        public XYZ Origin = XYZ.Zero;
        public XYZ XVec = XYZ.BasisX;
        public XYZ YVec = XYZ.BasisY;
        public double Distance_X;
        public double Distance_Y;
        public int Number_X;
        public int Number_Y;
        public bool Calculate_Array_Distance;
        public bool Use_Predefined_Number;
        /// <summary>The numbers of points that fit, as the grid computed them.</summary>
        public int X_Number_True;
        public int Y_Number_True;

        /// <summary>Takes the spacing, numbers and mode from the rule parameters (spacing in internal units).</summary>
        public void UpdateFromRuleParameters(Document document, RuleParameterSet set)
        {
            Distance_X = set.GetRuleParameter("Distance_X")?.ValueDouble ?? Distance_X;
            Distance_Y = set.GetRuleParameter("Distance_Y")?.ValueDouble ?? Distance_Y;
            Number_X = (int)set.GetValueDouble("Calculater_Nr_Of_X", Number_X);
            Number_Y = (int)set.GetValueDouble("Calculater_Nr_Of_Y", Number_Y);
            Calculate_Array_Distance = set.GetValueBoolean("Calculate_Array_Distance");
        }

        /// <summary>The grid's settings as rule parameters: spacing (in the document's units), mode, numbers and the two buttons.</summary>
        public RuleParameterSet CreateRuleParameterSet(Document document, Element space, IVirtualGridManager manager)
        {
            double perUnit = MyUnit.CovertToAPI(1.0, document, SpecTypeId.Length);
            string Show(double v) => (v / perUnit).ToString("0.##", CultureInfo.CurrentCulture);
            bool locked = manager != null && manager.IsLocked;
            return new RuleParameterSet
            {
                Caption = space?.Name,
                RuleParameters = new List<RuleParameter>
                {
                    new RuleParameter { Name = "Distance_X", Caption = Ac.Mui.Localization.GetString("globalCaptionDistanceX"), ValueString = Show(Distance_X), ValueDouble = Distance_X, UnitType = SpecTypeId.Length, Format = "{0:0.##}", ReadOnly = Calculate_Array_Distance },
                    new RuleParameter { Name = "Distance_Y", Caption = Ac.Mui.Localization.GetString("globalCaptionDistanceY"), ValueString = Show(Distance_Y), ValueDouble = Distance_Y, UnitType = SpecTypeId.Length, Format = "{0:0.##}", ReadOnly = Calculate_Array_Distance },
                    // The form flips this flag each time it binds the set, so it is stored negated here.
                    new RuleParameter { Name = "Calculate_Array_Distance", Caption = Ac.Mui.Localization.GetString("globalCaptionCalculateArrayDistance"), ValueString = (!Calculate_Array_Distance).ToString(), DataType = typeof(bool) },
                    new RuleParameter { Name = "Calculater_Nr_Of_X", Caption = Ac.Mui.Localization.GetString("globalCaptionNumberX"), ValueString = Number_X.ToString(CultureInfo.CurrentCulture), Format = "{0:0}" },
                    new RuleParameter { Name = "Calculater_Nr_Of_Y", Caption = Ac.Mui.Localization.GetString("globalCaptionNumberY"), ValueString = Number_Y.ToString(CultureInfo.CurrentCulture), Format = "{0:0}" },
                    new RuleParameter { Name = "calculateBySpacingButton", Caption = Ac.Mui.Localization.GetString("globalCaptionCalculateBySpacing"), ValueString = Ac.Mui.Localization.GetString("globalCaptionCalculate"), DataType = typeof(DataGridViewButtonCell), ReadOnly = locked },
                    new RuleParameter { Name = "createVirtualGridButton", Caption = Ac.Mui.Localization.GetString("globalCaptionCreateVirtualGrid"), ValueString = Ac.Mui.Localization.GetString("globalCaptionCreate"), DataType = typeof(DataGridViewButtonCell), ReadOnly = locked },
                },
            };
        }
    }

    /// <summary>The grid laid over a space's box: how many points fit along X and Y for the spacing, or the spacing for the numbers.</summary>
    public class VirtualGrid
    {
        private readonly Element _space;

        public VirtualGrid(Element space) { _space = space; }

        public VirtualGridInfo GridInfo { get; private set; } = new VirtualGridInfo();

        public void SetInfo(VirtualGridInfo info)
        {
            GridInfo = info;
            var box = _space?.get_BoundingBox(null);
            if (box == null) return;
            var diagonal = box.Max - box.Min;
            double lengthX = Math.Abs(diagonal.DotProduct(info.XVec.Normalize()));
            double lengthY = Math.Abs(diagonal.DotProduct(info.YVec.Normalize()));
            if (info.Use_Predefined_Number || info.Calculate_Array_Distance)
            {
                info.X_Number_True = Math.Max(1, info.Number_X);
                info.Y_Number_True = Math.Max(1, info.Number_Y);
                info.Distance_X = info.X_Number_True > 1 ? lengthX / (info.X_Number_True - 1) : 0;
                info.Distance_Y = info.Y_Number_True > 1 ? lengthY / (info.Y_Number_True - 1) : 0;
            }
            else
            {
                info.X_Number_True = info.Distance_X > 0 ? (int)Math.Floor(lengthX / info.Distance_X + 1e-9) + 1 : 1;
                info.Y_Number_True = info.Distance_Y > 0 ? (int)Math.Floor(lengthY / info.Distance_Y + 1e-9) + 1 : 1;
            }
        }
    }

    /// <summary>What the rule-parameter form needs of the virtual grid being placed.</summary>
    public interface IVirtualGridManager
    {
        bool IsLocked { get; set; }
        VirtualGridInfo GridInfo { get; }
        VirtualGrid VGrid { get; }
        Element Space { get; }
    }
}
