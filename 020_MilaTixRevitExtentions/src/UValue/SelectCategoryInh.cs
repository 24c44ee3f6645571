using System.Collections.Generic;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.Common.Forms;

namespace MilaTix.Revit.Extentions.UValue
{
    /// <summary>The category definer of the U-value dialog: picks one of the given categories (null: any) of the model.</summary>
    public class SelectCategoryInh : SelectCategoryModify2
    {
        public SelectCategoryInh(UIApplication uiApp, HashSet<long> categoryIds) : base(uiApp)
        {
            CategoryIds = categoryIds;
        }
    }
}
