using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>Gives a browser the fields it may group or sort by and the file with the user's choice of them.</summary>
    public abstract class BidBrowserControler
    {
        public abstract void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected);
    }
}
