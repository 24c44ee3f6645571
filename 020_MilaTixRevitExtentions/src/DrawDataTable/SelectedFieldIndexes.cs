/*
 * Carries the form's selected list indexes together as one object.
 */
namespace MilaTix.Revit.Extentions.DrawDataTable
{
    /// <summary>What is chosen in the form's lists: the field, the three text types, the alignments and the view to update.</summary>
    public class SelectedFieldIndexes
    {
        public int selectedIndex;
        public int selectedIndexHeader;
        public int selectedIndexText;
        public int selectedIndexFooter;
        public int selectedAlignmentIndex;
        public int selectedTextAlignmentIndex;
        public int selectedDraftingViewIndex;

        /// <summary>
        /// The seven indexes are copied exactly as given, with no range checks, so users must check
        /// them against their lists.
        /// </summary>
        public SelectedFieldIndexes(int selectedIndex, int selectedIndexHeader, int selectedIndexText, int selectedIndexFooter,
            int selectedAlignmentIndex, int selectedTextAlignmentIndex, int selectedDraftingViewIndex)
        {
            this.selectedIndex = selectedIndex;
            this.selectedIndexHeader = selectedIndexHeader;
            this.selectedIndexText = selectedIndexText;
            this.selectedIndexFooter = selectedIndexFooter;
            this.selectedAlignmentIndex = selectedAlignmentIndex;
            this.selectedTextAlignmentIndex = selectedTextAlignmentIndex;
            this.selectedDraftingViewIndex = selectedDraftingViewIndex;
        }
    }
}
