using System;
using System.Linq;
using MilaTix.Global;

namespace MilaTix.Revit.Extentions.Common.Controls.DataSerializations
{
    public static class GroupUtils
    {
        /// <summary>The field groups the selected fields are read in (each field's group in the filter), OR-ed.</summary>
        public static ElementFieldGroups GetAgregattedGroupsFromFields(ElementFilterSelected selected, ElementFilter filter)
        {
            ElementFieldGroups groups = 0;
            foreach (string field in selected.Fields)
            {
                Field f = filter.Fields.FirstOrDefault(x => x.Caption == field);
                if (f != null && Enum.TryParse(f.Group, out ElementFieldGroups group))
                    groups |= group;
            }
            return groups;
        }
    }
}
