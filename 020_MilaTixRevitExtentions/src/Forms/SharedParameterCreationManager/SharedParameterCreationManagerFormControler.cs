/*
 * Defines how the shared-parameter grid can be grouped: by file name, parameter-file group,
 * parameter type or parameter group. The choice is stored under the XML file name below.
 */
using System.Collections.Generic;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;

namespace MilaTix.Revit.Extentions.Forms.SharedParameterCreationManager
{
    /// <summary>Lets the shared-parameter grid be grouped by file, parameter-file group, type or parameter group.</summary>
    public class SharedParameterCreationManagerFormControler : BidBrowserControler
    {
        public const string FilterFileName = "SharedParameterCreationManagerGrouping.xml";

        /// <summary>
        /// Builds the filter from the four column keys, each with an empty value. It then reads the
        /// selection previously saved for that file through DeserializeSelected.
        /// </summary>
        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>
            {
                { SharedCreationManagerConstants.column_FileName, "" },
                { SharedCreationManagerConstants.column_Group, "" },
                { SharedCreationManagerConstants.column_ParameterType, "" },
                { SharedCreationManagerConstants.column_ParameterGroup, "" },
            };
            filter = new ElementFilter(FilterFileName, fields);
            filterSelected = filter.DeserializeSelected();
        }
    }
}
