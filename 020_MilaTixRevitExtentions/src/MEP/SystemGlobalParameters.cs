using Autodesk.Revit.DB;
using MilaTix.Utilities.Extensions;

namespace MilaTix.Revit.Extentions.MEP
{
    /// <summary>
    /// Names shared by the system walkers: the hidden grid columns, the design point parameter and the settings
    /// file of the columns chosen for the grid.
    /// </summary>
    public static class SystemGlobalParameters
    {
        /// <summary>The grid column holding each row's ElementInfoCS.</summary>
        public const string ZALTEZAElementHid_ParameterName = "ZALTEZAElementHid";
        /// <summary>The grid column holding the names of the row's parameters that may be edited.</summary>
        public const string ZALTEZAElementHIDParameters_ParameterName = "ZALTEZAElementHIDParameters";
        /// <summary>The Yes/No (integer) parameter of pipe fittings that marks a design point.</summary>
        public const string DesignPoint_ParameterName = "Design Point";
        /// <summary>The settings file (in the add-in's data folder) of the parameters shown in the grid.</summary>
        public const string SelectedParametersRadiatorsDataFile = "SystemElementsSelectedParameters.xml";
        /// <summary>Caption of the tree's root when the tree starts at no element.</summary>
        public static string treeParentNodeName
        {
            get
            {
                return Ac.Mui.Localization.GetString("globalCaptionSystem", "System");
            }
        }

        /// <summary>
        /// Writes value (1 = design point, 0 = none) to the element's design point parameter, when it has one
        /// that can be written.
        /// </summary>
        public static void SetDesignParameterForElement(Element element, int value)
        {
            if (element == null)
                return;
            Parameter parameter = element.GetParameter(DesignPoint_ParameterName);
            if (parameter != null && !parameter.IsReadOnly && parameter.StorageType == StorageType.Integer)
                parameter.Set(value);
        }
    }
}
