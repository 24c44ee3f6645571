/*
 * Holds one row of mark data as plain strings: current and new marks, sort and calculated
 * identifiers, and their previous values.
 */
namespace MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    public class SortMarkViewItem
    {
        public string CurrentMark { get; set; }
        public string NewMark { get; set; }
        public string SortMarkId { get; set; }
        public string LastSortMarkId { get; set; }
        public string CalculatedSortMarkId { get; set; }
        public string LastCalculatedSortMarkId { get; set; }

        /// <summary>
        /// Interpolation renders any null property as empty text, so the result is never null.
        /// </summary>
        public override string ToString()
        {
            return $"CurrentMark : {CurrentMark}, New Mark : {NewMark}, Sort Mark Id : {SortMarkId}, Last Sort Mark Id : {LastSortMarkId}, Calculated Index : {CalculatedSortMarkId}, Last Calculated Index : {LastCalculatedSortMarkId}";
        }
    }
}
