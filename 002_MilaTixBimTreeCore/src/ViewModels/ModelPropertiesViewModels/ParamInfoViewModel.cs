using MilaTix.BimCore.Models.Parameters;

namespace MilaTix.BimTreeCore.ViewModels.ModelPropertiesViewModels
{
    /// <summary>
    /// A parameter as a grid column: the column's header and its binding's converter parameter.
    /// </summary>
    public class ParamInfoViewModel
    {
        public IParamInfo Pi { get; }

        public ParamInfoViewModel(IParamInfo pi)
        {
            Pi = pi;
        }
    }
}
