/*
 * Maps each visible field's alignment caption to the number the drawing code uses, skipping hidden
 * fields so positions match the visible columns of the rows. Any caption other than the left or
 * right one, null included, becomes 0, centred.
 */
using System.Collections.Generic;
using System.Linq;

namespace MilaTix.Revit.Extentions.DrawDataTable
{
    /// <summary>The alignments of the drawn columns: 0 centre, 1 left, 2 right (the order of the form's lists).</summary>
    public static class PopulateAlignmentSettings
    {
        public static List<int> PopulateAlignmentSettingsForHeaders(List<DataFormattingSettings> formatting) =>
            formatting.Where(f => !f.hidden).Select(f => Index(f.alignment)).ToList();

        public static List<int> PopulateAlignmentSettingsForText(List<DataFormattingSettings> formatting) =>
            formatting.Where(f => !f.hidden).Select(f => Index(f.alignmentText)).ToList();

        private static int Index(string caption)
        {
            if (caption == TableDataFormatForm.align_Left) return 1;
            if (caption == TableDataFormatForm.align_Right) return 2;
            return 0;
        }
    }
}
