using System.Collections.Generic;
using System.Linq;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The controller of the "Modify elements" browser for one settings file pair: the grouping file
    /// (grouping_sp_&lt;Category&gt;.xml, the grouping levels and field groups chosen) and the selected-parameters
    /// file (sp_&lt;Category&gt;.xml). The fields offered for grouping are the parameters the browser lays out plus
    /// the form's default parameters, each in the field group FormDefaultGrouping puts it in ("Common" otherwise).
    /// </summary>
    public class ElementInfoControlerModify2 : ElementInfoControler
    {
        public const string CommonGroup = "Common";

        private string _groupingFile;
        private string _selectedParametersFile;

        /// <summary>The library folder (numbering schemas...) the grid commands use.</summary>
        public string LibraryLocation;
        public List<ParameterInfo> FormDefaultParameters = new List<ParameterInfo>();
        public Dictionary<string, List<string>> FormDefaultGrouping = new Dictionary<string, List<string>>();
        /// <summary>The parameters of the elements the browser shows; set by the browser.</summary>
        public List<ParameterInfo> AvailableParameters = new List<ParameterInfo>();

        /// <summary>The saved configurations of the browser this controller serves; null when it has none.</summary>
        public MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers.MultiConfigurationController2 DefaultConfiguration;

        /// <summary>
        /// The settings file for the categories: "sp_&lt;Category&gt;.xml" for one (categoriesName gets its name),
        /// "sp_Default.xml" for several; null (message: why) when one is not among allowedCategoryIds (null: any).
        /// </summary>
        public virtual string GetCategorySelectedParameterXmlFile(HashSet<Autodesk.Revit.DB.ElementId> categories, List<Autodesk.Revit.DB.Element> selectedElements,
            ref string categoriesName, ref string message, Autodesk.Revit.UI.UIApplication uiApp, HashSet<long> allowedCategoryIds)
        {
            if (allowedCategoryIds != null && allowedCategoryIds.Count > 0 && categories.Any(c => !allowedCategoryIds.Contains(c.Value)))
            {
                message = Ac.Mui.Localization.GetString("messageCategoriesNotSupported");
                return null;
            }
            if (categories.Count == 1)
            {
                Autodesk.Revit.DB.Element element = selectedElements.FirstOrDefault(e => e?.Category != null);
                if (element != null)
                {
                    categoriesName = element.Category.Name;
                    return "sp_" + element.Category.Name + ".xml";
                }
            }
            categoriesName = "";
            return "sp_Default.xml";
        }

        /// <summary>A controller the form hands its settings files to later (Init), as the Modify grid commands are.</summary>
        public ElementInfoControlerModify2()
        {
        }

        public ElementInfoControlerModify2(string groupingFile, string selectedParametersFile)
        {
            Init(groupingFile, selectedParametersFile);
        }

        public ElementInfoControlerModify2(string groupingFile, string selectedParametersFile, List<ParameterInfo> formDefaultParameters)
            : this(groupingFile, selectedParametersFile)
        {
            if (formDefaultParameters != null)
                FormDefaultParameters = formDefaultParameters;
        }

        public void Init(string groupingFile, string selectedParametersFile)
        {
            _groupingFile = groupingFile;
            _selectedParametersFile = selectedParametersFile;
        }

        public string GroupingFile => _groupingFile;

        public string SelectedParametersFile => _selectedParametersFile;

        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (ParameterInfo parameter in FormDefaultParameters.Concat(AvailableParameters))
            {
                if (parameter != null && !string.IsNullOrEmpty(parameter.Name) && !fields.ContainsKey(parameter.Name))
                {
                    fields.Add(parameter.Name, GetGroup(parameter.Name));
                }
            }
            filter = new ElementFilter(_groupingFile, fields);
            filterSelected = filter.DeserializeSelected();
        }

        private string GetGroup(string field)
        {
            foreach (KeyValuePair<string, List<string>> group in FormDefaultGrouping)
            {
                if (group.Value != null && group.Value.Contains(field))
                {
                    return group.Key;
                }
            }
            return CommonGroup;
        }
    }
}
