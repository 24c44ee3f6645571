// Placeholder (helpers m2c, u10a) for the members of InstaceTextParametersGetter.cs (left out, helper gp brings it in)
// that the Modify grid commands (Modify2CommonCommandsCntroller.6.cs) and the bid data grid commands (UcBidData.6-.8)
// use: the parameter picker returns no parameter, so a command that needs the user to pick one ends without writing;
// the formula dialog is offered no other parameters. This file goes when InstaceTextParametersGetter.cs
// is brought in.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses
{
    public class InstaceTextParametersGetter
    {
        public static string tools4RevitSharedFile = "T4R_SharedParameters.txt";

        /// <summary>InstaceTextParametersGetter.cs holds the real one.</summary>
        public static string GetParameter(Document doc, Category category, string sharedParameterGroup = "",
            ForgeTypeId parameterType = null)
        {
            return string.Empty;
        }
    
        /// <summary>InstaceTextParametersGetter.cs holds the real one.</summary>
        public static Dictionary<string, MilaTix.ElementExtentions.ParameterInfo> GetAllVisibleParametersInfoForCalculateValue(Document doc, Category category,
            StorageType storageType, bool includeSearchForTypeParameters = false)
        {
            return new Dictionary<string, MilaTix.ElementExtentions.ParameterInfo>();
        }
    }
}
