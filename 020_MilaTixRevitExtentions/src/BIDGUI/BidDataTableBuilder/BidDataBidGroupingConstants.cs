using System.Collections.Generic;
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;

namespace MilaTix.Revit.Extentions.BIDGUI.BidDataTableBuilder
{
    /// <summary>The columns the bid data table gives every element besides its parameters: what it is grouped by.</summary>
    public static class BidDataBidGroupingConstants
    {
        public const string Category = "Category";
        public const string Family = "Family";
        public const string Type = "Type";
        public const string Level = "Level";

        /// <summary>The grouping columns (category, family, type and, when asked, level).</summary>
        public static List<ParameterInfo> GetBidGroupingParameterInfos(bool addBidGroupingParameters)
        {
            var list = new List<ParameterInfo>
            {
                new ParameterInfo(Category, StorageType.String) { mlCode = "globalCaptionCategory", IsReadOnly = true, ParameterId = (long)BuiltInParameter.ELEM_CATEGORY_PARAM },
                new ParameterInfo(Family, StorageType.String) { mlCode = "globalCaptionFamily", IsReadOnly = true, ParameterId = (long)BuiltInParameter.ELEM_FAMILY_PARAM },
                new ParameterInfo(Type, StorageType.String) { mlCode = "globalCaptionType", IsReadOnly = true, ParameterId = (long)BuiltInParameter.ELEM_TYPE_PARAM },
            };
            if (addBidGroupingParameters)
                list.Add(new ParameterInfo(Level, StorageType.String) { mlCode = "globalCaptionLevel", IsReadOnly = true, ParameterId = (long)BuiltInParameter.LEVEL_PARAM });
            return list;
        }

        /// <summary>The columns a derived (classification) control shows: the grouping columns.</summary>
        public static List<ParameterInfo> GetInfiniBimParameters(bool addBidGroupingParameters)
        {
            return GetBidGroupingParameterInfos(addBidGroupingParameters);
        }
    }
}
