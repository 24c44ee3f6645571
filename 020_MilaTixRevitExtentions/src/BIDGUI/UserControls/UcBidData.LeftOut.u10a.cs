// Placeholders for the methods of UcBidData.9.cs (brought in by another helper at the same time) that UcBidData.8.cs
// calls; this file goes when UcBidData.9.cs comes in.
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.ElementUtils.StorageClasses;

namespace MilaTix.Revit.Extentions.BIDGUI.UserControls
{
    public partial class UcBidData : UserControl
    {
        /// <summary>UcBidData.9.cs holds the real one (the selected elements' parameters for a schedule); this one adds none.</summary>
        private void GetElementsAndPars(List<Element> selectedElements, List<KeyValue> kvps, List<ElementAndParameter> elAndPar)
        {
        }
    }
}
