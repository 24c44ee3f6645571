using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>A check box cell drawn greyed while it is read-only.</summary>
    public class DataGridViewDisabledCheckBoxCell : DataGridViewCheckBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (!ReadOnly)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle,
                paintParts & ~DataGridViewPaintParts.ContentForeground);
            bool isChecked = formattedValue is bool b ? b : formattedValue is CheckState s && s == CheckState.Checked;
            var glyph = CheckBoxRenderer.GetGlyphSize(graphics, CheckBoxState.UncheckedDisabled);
            var at = new Point(cellBounds.X + (cellBounds.Width - glyph.Width) / 2, cellBounds.Y + (cellBounds.Height - glyph.Height) / 2);
            CheckBoxRenderer.DrawCheckBox(graphics, at, isChecked ? CheckBoxState.CheckedDisabled : CheckBoxState.UncheckedDisabled);
        }
    }

    /// <summary>A button cell that can be disabled: drawn greyed, and a click on it does nothing.</summary>
    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        public bool Enabled { get; set; } = true;

        public override object Clone()
        {
            var cell = (DataGridViewDisableButtonCell)base.Clone();
            cell.Enabled = Enabled;
            return cell;
        }

        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            if (Enabled) base.OnClick(e);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (Enabled)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle,
                paintParts & (DataGridViewPaintParts.Background | DataGridViewPaintParts.Border));
            var inner = new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 4, cellBounds.Height - 4);
            ButtonRenderer.DrawButton(graphics, inner, PushButtonState.Disabled);
            TextRenderer.DrawText(graphics, formattedValue as string ?? "", cellStyle.Font, inner, SystemColors.GrayText);
        }
    }
}
