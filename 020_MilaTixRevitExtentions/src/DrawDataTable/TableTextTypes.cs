using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.DrawDataTable
{
    /// <summary>The text note types of the table's header row, value rows and total row.</summary>
    public class TableTextTypes
    {
        public TextNoteType headerType;
        public TextNoteType textType;
        public TextNoteType footerType;

        public TableTextTypes(TextNoteType headerType, TextNoteType textType, TextNoteType footerType)
        {
            this.headerType = headerType;
            this.textType = textType;
            this.footerType = footerType;
        }
    }
}
