// Stand-ins for the two methods of the left-out command files (UcBidData.6.cs: ChangeMaterial, UcBidData.8.cs:
// menuItemReplaceNestedType_Click_Task) that the built files call (UcBidData.5.cs, Change Value). They change nothing;
// this file goes when those two files are brought in.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.BIDGUI.UserControls
{
    public partial class UcBidData : UserControl
    {
        /// <summary>Picking a material needs UcBidData.6.cs: no element is changed, so Change Value skips the refresh.</summary>
        public string ChangeMaterial(string parameterName, List<MilaTix.ElementExtentions.StorageClasses.ElementAndParameterInfoList> elementsToChange, ref List<Element> proceedElements)
        {
            proceedElements = new List<Element>();
            return null;
        }

        /// <summary>Replacing a nested type needs UcBidData.8.cs: nothing is replaced.</summary>
        public void menuItemReplaceNestedType_Click_Task(object sender, EventArgs e)
        {
        }
    }
}
