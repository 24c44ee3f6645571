using System.Collections.Generic;
using MilaTix.BimCore.Models.Parameters;
using MilaTix.Repository.Configuration.Interfaces;

namespace MilaTix.BimTreeCore.Persistance
{
    /// <summary>
    /// A saved tree configuration: the parameters that group the elements, in order, and the parameters shown as
    /// columns, in order.
    /// </summary>
    public class BimTreeSettings : IConfiguration
    {
        public string ConfigurationName { get; set; }

        public string GUID { get; set; }

        public List<ParamInfoUidDto> GroupingParameterGuids { get; set; } = new List<ParamInfoUidDto>();

        public List<ParamInfoUidDto> ColumnParameterGuids { get; set; } = new List<ParamInfoUidDto>();
    }
}
