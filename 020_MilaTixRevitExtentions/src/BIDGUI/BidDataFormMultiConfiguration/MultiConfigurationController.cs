using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.BIDGUI.UserControls;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.Extentions.BIDGUI.BidDataFormMultiConfiguration
{
    /// <summary>
    /// The bid data control's configuration: its name and id (a schedule made from it keeps the id), its formulas
    /// (saved per set of categories) and the schedule check box.
    /// </summary>
    public class MultiConfigurationController
    {
        private UcBidData _bidData;
        private string _name = "Default";
        private string _uid = Guid.NewGuid().ToString();

        public FormulasController _formulasController = new FormulasController();
        /// <summary>Puts the schedule check box on the control (set by the control when it colours schedulable fields).</summary>
        public Action<Control, Document, List<Category>> _addSheduleControls;

        public void InitController(UcBidData bidData, bool full, bool formulaRecalculateCheckBox, string defaultConfigName)
        {
            _bidData = bidData;
            if (!string.IsNullOrWhiteSpace(defaultConfigName)) _name = defaultConfigName;
            _addSheduleControls?.Invoke(bidData.tableLayoutPanelDynamic, bidData.DocumentHolder?.CurrentProjectDocument, bidData.BidDataHolder.Categories);
        }

        private string FormulasFile => "formulas_" + string.Join("_", _bidData.BidDataHolder.Categories.Select(c => c.Id.Value.ToString())) + ".xml";

        public void OpenFormulasByCurrentSelectedParametersFile()
        {
            _formulasController.AvailableFormulasForParameters =
                ApplicationData.DeserializeXml(typeof(AvailableFormulas), FormulasFile) as AvailableFormulas ?? new AvailableFormulas();
        }

        public void SaveFormulasByCurrentSelectedParametersFile()
        {
            ApplicationData.SerializeXml(_formulasController.AvailableFormulasForParameters, FormulasFile);
        }

        public string GetActiveConfigurationName() => _name;
        public string GetActiveConfigurationUID() => _uid;
        public void SetConfigurationUID(string uid) => _uid = uid;

        /// <summary>Sorts the grid again as it was sorted (after the data changed).</summary>
        public void SetSortFilter()
        {
            var sort = _bidData?.FilterAndSortControl?.Sort;
            if (sort != null && sort.Count > 0)
                _bidData.FilterAndSortControl.SortDataGridView(sort.ToList());
        }
    }
}
