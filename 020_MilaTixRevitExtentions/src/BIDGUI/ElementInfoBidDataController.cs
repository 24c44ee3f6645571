using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
using MilaTix.Revit.Extentions.BIDGUI.BidDataTableBuilder;
using MilaTix.Revit.Extentions.BIDGUI.Forms;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.Extentions.BIDGUI
{
    /// <summary>
    /// The bid data control's saved choices, per set of categories: the parameters shown (sp_&lt;categories&gt;.xml) and
    /// the columns the tree groups by (grouping_sp_&lt;categories&gt;.xml), in the application's data folder.
    /// </summary>
    public class ElementInfoBidDataController
    {
        private string _parametersFile;
        private string _groupingFile;

        public List<string> FormDefaultGrouping { get; set; }
        public List<string> FormDefaultParameters { get; set; }

        /// <summary>The columns the tree groups by, outermost first.</summary>
        public List<string> GroupingFields { get; private set; } = new List<string>();

        /// <summary>The settings files named for the categories (by their ids).</summary>
        public void GetCategorySelectedParameterXmlFile(List<Category> categories, ref string selectedParametersFileName, ref string selectedGroupingFileName)
        {
            var key = string.Join("_", (categories ?? new List<Category>()).Select(c => c.Id.Value.ToString()));
            selectedParametersFileName = "sp_" + key + ".xml";
            selectedGroupingFileName = "grouping_sp_" + key + ".xml";
        }

        public void Init(string selectedParametersFileName, string selectedGroupingFileName)
        {
            _parametersFile = selectedParametersFileName;
            _groupingFile = selectedGroupingFileName;
        }

        /// <summary>Reads the saved grouping; the default (category, family, type) when none is saved.</summary>
        public void InitializeFilters()
        {
            var saved = string.IsNullOrWhiteSpace(_groupingFile) ? null : ApplicationData.DeserializeXml(typeof(List<string>), _groupingFile) as List<string>;
            GroupingFields = saved ?? FormDefaultGrouping?.ToList()
                ?? new List<string> { BidDataBidGroupingConstants.Category, BidDataBidGroupingConstants.Family, BidDataBidGroupingConstants.Type };
        }

        /// <summary>The saved parameters; the default ones (or none) when none are saved.</summary>
        public List<ParameterInfo> LoadSelectedParameters()
        {
            var saved = string.IsNullOrWhiteSpace(_parametersFile) ? null : ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _parametersFile) as List<ParameterInfo>;
            return saved ?? (FormDefaultParameters ?? new List<string>()).Select(n => new ParameterInfo(n, StorageType.String)).ToList();
        }

        public void SaveSelectedParameters(List<ParameterInfo> parameters)
        {
            if (!string.IsNullOrWhiteSpace(_parametersFile))
                ApplicationData.SerializeXml(parameters, _parametersFile);
        }

        /// <summary>Lets the user choose the grouping columns (among the grouping columns and the shown parameters); true when chosen.</summary>
        public bool InvokeGroupingSelection(string caption)
        {
            var available = BidDataBidGroupingConstants.GetBidGroupingParameterInfos(true).Select(p => p.Name)
                .Concat(LoadSelectedParameters().Select(p => p.Name)).Distinct().ToList();
            var filter = new BidDataFormInfoPersistance.ElementFilter(available);
            var selected = new ElementFilterSelected { Fields = GroupingFields.ToList() };
            using (var form = new FormSortDgv(filter, selected, caption))
            {
                if (form.ShowDialog() != DialogResult.OK) return false;
            }
            GroupingFields = filter.DeserializeSelected().Fields;
            if (!string.IsNullOrWhiteSpace(_groupingFile))
                ApplicationData.SerializeXml(GroupingFields, _groupingFile);
            return true;
        }
    }
}
