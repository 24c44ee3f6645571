using System.Collections.Generic;
using System.Linq;
using MilaTix.Revit.Extentions.BIDGUI.BidDataTableBuilder;

namespace MilaTix.Revit.Extentions.BIDGUI
{
    /// <summary>The bid data table's own column names and the parameters a schedule can't filter by.</summary>
    public static class GlobalConstantsBid
    {
        public static readonly List<string> BidGroupingParameters = BidDataBidGroupingConstants.GetBidGroupingParameterInfos(true).Select(p => p.Name).ToList();

        /// <summary>Parameters a schedule shows but can't filter by (the category, family and type).</summary>
        public static readonly List<long> ScheduleNoFiltersparameters = BidDataBidGroupingConstants.GetBidGroupingParameterInfos(false).Select(p => p.ParameterId).ToList();
    }
}
