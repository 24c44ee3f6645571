using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Common.Forms;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The element browser of the dialogs built on BidBrowser: lays the elements out as a table (a row per element,
    /// a column per parameter) and shows it in its BidBrowser (tree of groups + grid). The columns shown are those
    /// the settings file (a list of ParameterInfo) names, or all of them when it names none; the grouping is the
    /// controller's. Without elements a category definer lets the user pick a category whose elements are shown.
    /// </summary>
    public class ElementBrowser : UserControl
    {
        public BidBrowser bidBrowser;
        public BidBrowserControler controler;

        private string _settingsFile;
        private bool _sortTreeView;

        public ElementBrowser()
        {
            bidBrowser = new BidBrowser();
            bidBrowser.Dock = DockStyle.Fill;
            bidBrowser.Name = "bidBrowser";
            Controls.Add(bidBrowser);
            // The grid keeps each row's element in a column of its own, out of sight.
            bidBrowser.DataGridView.ColumnAdded += (s, e) => e.Column.Visible &= e.Column.Name != ElementsToDataTable.ElementColumnName && e.Column.Name != ElementsToDataTable.EditableParametersColumnName;
        }

        public BidBrowser BidBrowser
        {
            get { return bidBrowser; }
        }

        /// <summary>The name of the elements' one category; empty when they are of several.</summary>
        public string CategoryName { get; private set; } = "";

        /// <summary>Sets the settings file the columns are read from.</summary>
        public void Init(string categorySelectedParametersXmlFile)
        {
            _settingsFile = categorySelectedParametersXmlFile;
        }

        /// <summary>
        /// Shows the elements with the controller's grouping. When there are none (or alwaysSelectCategory is set),
        /// the category definer is shown and the elements of the categories picked in it are taken; false when it
        /// is cancelled or yields none. Element types are left out unless includeTypes is set.
        /// </summary>
        public bool Init(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements,
            SelectCategoryModify2 categoryDefiner, BidBrowserControler controler, bool alwaysSelectCategory, bool includeTypes, bool sortTreeView)
        {
            if (alwaysSelectCategory || elements == null || elements.Count == 0)
            {
                if (categoryDefiner == null || categoryDefiner.ShowDialog() != DialogResult.OK)
                    return false;
                elements = categoryDefiner.CategoryElements;
            }
            if (!includeTypes)
                elements = elements.Where(e => !(e.Element is ElementType)).ToList();
            this.controler = controler;
            _sortTreeView = sortTreeView;
            return Init(uiApp, allDocuments, elements, selectedElements);
        }

        /// <summary>Shows the elements (the grid's rows of selectedElements selected); false when there are none.</summary>
        public bool Init(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            if (elements == null || elements.Count == 0)
                return false;
            List<string> categories = elements.Select(e => e.Category).Distinct().ToList();
            CategoryName = categories.Count == 1 ? categories[0] : "";

            HashSet<string> hidden = new HashSet<string>();
            Dictionary<string, ParameterInfo> allParameters = new Dictionary<string, ParameterInfo>();
            Dictionary<string, ParameterInfo> commonParameters = new Dictionary<string, ParameterInfo>();
            DataTable table = new ElementsToDataTable(false).BuildTable(elements, hidden, ref allParameters, ref commonParameters, allDocuments);
            if (controler is ElementInfoControlerModify2 modify2)
                modify2.AvailableParameters = allParameters.Values.ToList();
            List<string> visible = SelectedParameterNames().Where(n => table.Columns.Contains(n)).ToList();
            if (visible.Count == 0)
                visible = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(n => !hidden.Contains(n)).ToList();
            visible.Add(ElementsToDataTable.ElementColumnName);
            visible.Add(ElementsToDataTable.EditableParametersColumnName);

            bidBrowser.SortTreeView = _sortTreeView;
            bidBrowser.Init(uiApp, table, visible, controler, elements, allDocuments);

            if (selectedElements != null && bidBrowser.dataGridView.Columns.Contains(ElementsToDataTable.ElementColumnName))
                foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
                    row.Selected = selectedElements.Contains(row.Cells[ElementsToDataTable.ElementColumnName].Value as ElementInfoCS);
            return true;
        }

        private List<string> SelectedParameterNames()
        {
            if (string.IsNullOrEmpty(_settingsFile))
                return new List<string>();
            List<ParameterInfo> selected = null;
            try
            {
                selected = ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _settingsFile) as List<ParameterInfo>;
            }
            catch { }
            return (selected ?? new List<ParameterInfo>()).Where(p => p != null && !string.IsNullOrEmpty(p.Name)).Select(p => p.Name).ToList();
        }
    }
}
