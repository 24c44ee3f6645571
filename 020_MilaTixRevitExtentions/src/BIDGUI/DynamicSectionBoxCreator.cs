using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.Common.Excecutors.AppDomainBasedStatic;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.BIDGUI.UserControls;
using MilaTix.Revit.Extentions.BIDGUI.Utils;

namespace MilaTix.Revit.Extentions.BIDGUI
{
    /// <summary>
    /// The "section box" check box of the bid data control: while checked (and the active view is a 3D view), the
    /// view's section box is set around the elements of the selected rows, on a button or on each row selection.
    /// </summary>
    public class DynamicSectionBoxCreator
    {
        private readonly UcBidData _bidData;
        private readonly DocumentContainer _docHolder;
        private readonly string _modelessDomainName;
        private readonly bool _onRowSelection;
        public CheckBox CheckBoxSectionBox;

        public DynamicSectionBoxCreator(UcBidData bidData, DocumentContainer docHolder, string modelessDomainName, bool setSectionBoxOnRowSelection)
        {
            _bidData = bidData;
            _docHolder = docHolder;
            _modelessDomainName = modelessDomainName;
            _onRowSelection = setSectionBoxOnRowSelection;
        }

        public void CreateDynamicSectionBoxControl()
        {
            CheckBoxSectionBox = new CheckBox { Name = "checkBoxSectionBox", AutoSize = true, Text = Ac.Mui.Localization.GetString("checkBoxSectionBox") };
            CheckBoxSectionBox.CheckedChanged += (s, e) => SetSectionBox();
            _bidData.tableLayoutPanelDynamic.Controls.Add(CheckBoxSectionBox);
            if (_onRowSelection)
                _bidData.dataGridView.SelectionChanged += (s, e) => SetSectionBox();
        }

        /// <summary>Boxes the selected rows' elements (their joint bounding box) in the active 3D view.</summary>
        public void SetSectionBox()
        {
            if (CheckBoxSectionBox == null || !CheckBoxSectionBox.Checked || !(_docHolder.ActiveView is View3D view)) return;
            var boxes = BidDataUtils.GetSelectedElements(_bidData.dataGridView).Select(e => e.get_BoundingBox(null)).Where(b => b != null).ToList();
            if (boxes.Count == 0) return;
            var box = new BoundingBoxXYZ
            {
                Min = new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), boxes.Min(b => b.Min.Z)),
                Max = new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), boxes.Max(b => b.Max.Z))
            };
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                bool own = !_docHolder.CurrentProjectDocument.IsModifiable;
                if (own) _docHolder.StartTransaction("Section box");
                view.SetSectionBox(box);
                if (own) _docHolder.CommitTransaction(false, true);
            }, _modelessDomainName);
        }
    }
}
