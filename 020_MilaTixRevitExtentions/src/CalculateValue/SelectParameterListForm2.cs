using System.Collections.Generic;

namespace MilaTix.Revit.Extentions.CalculateValue
{
    /// <summary>The name picker with a caption.</summary>
    public class SelectParameterListForm2 : SelectParameterListForm
    {
        public SelectParameterListForm2(List<string> items, string caption) : base(items)
        {
            Text = caption;
        }
    }
}
