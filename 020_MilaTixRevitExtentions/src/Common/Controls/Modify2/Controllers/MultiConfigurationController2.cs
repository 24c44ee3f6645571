using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.BIDGUI.BidDataFormMultiConfiguration;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Utilities;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// The saved configurations of the "Modify elements" browser. A configuration is the browser's settings file pair
    /// (sp_&lt;Category&gt;.xml, grouping_sp_&lt;Category&gt;.xml) copied into ConfigurationFolder under its name
    /// (&lt;name&gt;.xml and grouping_&lt;name&gt;.xml): save, save as, rename and delete work on those copies, open
    /// copies one back over the browser's pair. It also holds the configuration's formulas and its sort.
    /// </summary>
    public class MultiConfigurationController2
    {
        /// <summary>When set, the formulas saved with the settings file are opened with it and may be recalculated.</summary>
        public static bool includeFormulasForCalculatingValue;

        public string ConfigurationFolder;
        public ElementBrowserModify2 _elementBrowser;
        public FormulasController _formulasController = new FormulasController();
        public CheckBox _checkBoxUpdateParametersByFormulas = new CheckBox();
        public bool ForceDisableCalculateFormulasRefreshCheckBox;
        public bool IsLoaded;
        /// <summary>The elements (and those selected) a caller lays out in place of those the form collects; null: none.</summary>
        public List<ElementInfoCS> AllElements;
        public HashSet<ElementInfoCS> SelectedElements;
        /// <summary>The configuration's sort (grid fields in order); null or empty: none.</summary>
        public SortFilterController SortFilterController;
        /// <summary>The saved configurations (rows FullPath, Files, Value, IsDefault; the first row, without a value, is
        /// "none chosen"); choosing one opens it. The button saves the browser's settings under a new name.</summary>
        public ComboBox _comboBoxSavedConfiguration = new ComboBox { BindingContext = new BindingContext(), DropDownStyle = ComboBoxStyle.DropDownList };
        public Button _buttonSaveAs = new Button { Text = "Save As" };
        /// <summary>Puts the form's own controls (check boxes) on the browser's button row; set by the form.</summary>
        public System.Action<Control> _refreshControls;
        protected string _selectedParametersFileName;
        protected string _groupingFileName;

        /// <summary>The categories of the elements shown (set before the settings are chosen).</summary>
        public HashSet<Autodesk.Revit.DB.ElementId> Categories;

        public void SetCategoryData(HashSet<Autodesk.Revit.DB.ElementId> categories)
        {
            Categories = categories;
        }

        public MultiConfigurationController2(string ConfigurationFolder)
        {
            this.ConfigurationFolder = ConfigurationFolder;
            _comboBoxSavedConfiguration.SelectedIndexChanged += comboBoxSavedConfiguration_SelectedIndexChanged;
            _buttonSaveAs.Click += (s, e) => SaveFileAs();
        }

        public void InitController(ref ElementBrowserModify2 elementBrowser, bool full)
        {
            _elementBrowser = elementBrowser;
            elementBrowser.FormMultiConfigurationController = this;
            if (elementBrowser.controler is ElementInfoControlerModify2 controler)
            {
                _selectedParametersFileName = controler.SelectedParametersFile;
                _groupingFileName = controler.GroupingFile;
            }
            SetSavedConfiguration();
            SetConfigurationControls();
            IsLoaded = true;
        }

        /// <summary>Puts the configuration's own controls in the state the form allows.</summary>
        public void SetConfigurationControls()
        {
            _checkBoxUpdateParametersByFormulas.Enabled = !ForceDisableCalculateFormulasRefreshCheckBox;
        }

        /// <summary>Lists the saved configurations in the combo.</summary>
        public void SetSavedConfiguration()
        {
            DataTable table = new DataTable();
            table.Columns.Add("FullPath");
            table.Columns.Add("Files");
            table.Columns.Add("Value");
            table.Columns.Add("IsDefault", typeof(bool));
            table.Rows.Add(null, Ac.Mui.Localization.GetString("globalCaptionPleaseSelectConfiguration"), null, false);
            foreach (string name in GetConfigurationNames())
            {
                GetFiles(name, out string filters, out _);
                table.Rows.Add(filters, name, name, false);
            }
            _comboBoxSavedConfiguration.DisplayMember = "Files";
            _comboBoxSavedConfiguration.ValueMember = "Value";
            _comboBoxSavedConfiguration.DataSource = table;
        }

        public virtual void comboBoxSavedConfiguration_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (IsLoaded && _comboBoxSavedConfiguration.SelectedValue is string name && name != "")
                OpenConfiguration1(name);
        }

        /// <summary>Asks a name and saves the browser's settings and sort under it; a taken name is said and nothing is written.</summary>
        public virtual void SaveFileAs()
        {
            FormGetValue fgv = new FormGetValue(_buttonSaveAs.Text, typeof(string), Ac.Mui.Localization.GetString("messageEnterConfigurationName"));
            SetSelectedValue(ref fgv);
            string name = fgv.ShowDialog() == DialogResult.OK ? fgv.ReturnValue : null;
            if (!name.IsFileNameValid(true))
                return;
            if (!SaveFileAs(name))
                MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageConfiguration001", name), MessageBoxIcon.Exclamation);
            else
                SerializeSortFilterController(name);
            SetSavedConfiguration();
        }

        /// <summary>The chosen configuration's name is offered as the new name.</summary>
        protected void SetSelectedValue(ref FormGetValue form)
        {
            if (_comboBoxSavedConfiguration.SelectedValue is string name && name != "")
                form.SetDefaultValueString(name);
        }

        private string SortFile(string configurationName) => Path.Combine(ConfigurationFolder, configurationName + ".sort");

        /// <summary>Keeps the sort with the configuration of that name (opening it takes the sort back).</summary>
        protected void SerializeSortFilterController(string configurationName)
        {
            ApplicationData.SerializeXml(SortFilterController ?? new SortFilterController(), SortFile(configurationName));
        }

        /// <summary>Shows the browser again from its settings files, in the configuration's sort.</summary>
        public virtual void CloseDataRefresh()
        {
            _elementBrowser?.RefreshConfiguration();
            SetSortFilter();
        }

        private string FormulasFile => "formulas_" + _selectedParametersFileName;

        public void OpenFormulasByCurrentSelectedParametersFile()
        {
            _formulasController.AvailableFormulasForParameters =
                ApplicationData.DeserializeXml(typeof(AvailableFormulas), FormulasFile) as AvailableFormulas ?? new AvailableFormulas();
            _checkBoxUpdateParametersByFormulas.Checked = _formulasController.AvailableFormulasForParameters.automaticRecalculateOnLoad;
        }

        public void SaveFormulasByCurrentSelectedParametersFile()
        {
            ApplicationData.SerializeXml(_formulasController.AvailableFormulasForParameters, FormulasFile);
        }

        /// <summary>Lets the form put its own controls on the browser's button row.</summary>
        public void RefreshCustomControls()
        {
            if (_refreshControls != null && _elementBrowser != null)
                _refreshControls(_elementBrowser.bidBrowser.tableLayoutPanelButtons);
        }

        /// <summary>Takes those of AllElements the browser's grid shows as the selected elements.</summary>
        public void InitSelectedElements()
        {
            HashSet<Autodesk.Revit.DB.Element> shown = new HashSet<Autodesk.Revit.DB.Element>(_elementBrowser?.GetGridViewElements() ?? new List<Autodesk.Revit.DB.Element>());
            SelectedElements = new HashSet<ElementInfoCS>((AllElements ?? new List<ElementInfoCS>()).Where(e => shown.Contains(e.Element)));
        }

        /// <summary>Sorts the grid by the configuration's sort.</summary>
        public void SetSortFilter()
        {
            if (SortFilterController != null && SortFilterController.Count > 0 && _elementBrowser != null)
                _elementBrowser.bidBrowser.SortDataGridView(SortFilterController.ToList());
        }

        /// <summary>The names of the saved configurations.</summary>
        public List<string> GetConfigurationNames()
        {
            if (!Directory.Exists(ConfigurationFolder))
                return new List<string>();
            return Directory.GetFiles(ConfigurationFolder, "*.xml").Select(Path.GetFileNameWithoutExtension)
                .Where(n => !n.StartsWith("grouping_")).OrderBy(n => n).ToList();
        }

        protected void GetFiles(string configurationName, out string elementFiltersFileName, out string sortFilterGroupingFileName)
        {
            elementFiltersFileName = Path.Combine(ConfigurationFolder, configurationName + ".xml");
            sortFilterGroupingFileName = Path.Combine(ConfigurationFolder, "grouping_" + configurationName + ".xml");
        }

        /// <summary>Saves the browser's settings over the configuration of that name.</summary>
        public void SaveFile(string configurationName)
        {
            GetFiles(configurationName, out string filters, out string grouping);
            Directory.CreateDirectory(ConfigurationFolder);
            string settings = ApplicationData.GetFileName(_selectedParametersFileName);
            if (File.Exists(settings))
                File.Copy(settings, filters, true);
            else // the browser has no settings file yet: it names no columns (shows them all), and so does the configuration
                ApplicationData.SerializeXml(new List<ParameterInfo>(), filters);
            CopyIfExists(ApplicationData.GetFileName(_groupingFileName), grouping);
        }

        /// <summary>Saves the browser's settings as a new configuration; false when the name is taken.</summary>
        public bool SaveFileAs(string configurationName)
        {
            GetFiles(configurationName, out string filters, out _);
            if (File.Exists(filters))
                return false;
            SaveFile(configurationName);
            return true;
        }

        /// <summary>Puts the configuration's settings in place of the browser's and shows them again.</summary>
        public void OpenConfiguration1(string configurationName)
        {
            GetFiles(configurationName, out string filters, out string grouping);
            OpenConfigurationDefault(filters);
            CopyIfExists(grouping, ApplicationData.GetFileName(_groupingFileName));
            SortFilterController = ApplicationData.DeserializeXml(typeof(SortFilterController), SortFile(configurationName)) as SortFilterController ?? SortFilterController;
            CloseDataRefresh();
        }

        /// <summary>Puts a settings file (a default one, by its full path) in place of the browser's.</summary>
        public void OpenConfigurationDefault(string fullPath)
        {
            CopyIfExists(fullPath, ApplicationData.GetFileName(_selectedParametersFileName));
        }

        /// <summary>False when the new name is taken or the configuration does not exist.</summary>
        public bool Rename(string configurationName, string newName)
        {
            GetFiles(configurationName, out string filters, out string grouping);
            GetFiles(newName, out string newFilters, out string newGrouping);
            if (!File.Exists(filters) || File.Exists(newFilters))
                return false;
            File.Move(filters, newFilters);
            if (File.Exists(grouping))
                File.Move(grouping, newGrouping);
            if (File.Exists(SortFile(configurationName)))
                File.Move(SortFile(configurationName), SortFile(newName));
            return true;
        }

        public void Delete(string configurationName)
        {
            GetFiles(configurationName, out string filters, out string grouping);
            if (File.Exists(filters)) File.Delete(filters);
            if (File.Exists(grouping)) File.Delete(grouping);
            if (File.Exists(SortFile(configurationName))) File.Delete(SortFile(configurationName));
        }

        private static void CopyIfExists(string from, string to)
        {
            if (File.Exists(from))
                File.Copy(from, to, true);
        }
    }

    /// <summary>A configuration's sort: the grid fields in order.</summary>
    public class SortFilterController : List<string>
    {
        /// <summary>Set while the sort is the one picked in the grid rather than the configuration's.</summary>
        public bool FromSelection;
    }
}
