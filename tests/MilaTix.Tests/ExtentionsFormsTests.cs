using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Forms;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, Forms/: the small pickers.</summary>
    public class ExtentionsFormsTests
    {
        private static readonly List<KeyValuePair<string, object>> Items = new List<KeyValuePair<string, object>>
        {
            new KeyValuePair<string, object>("Walls", 1), new KeyValuePair<string, object>("Doors", 2), new KeyValuePair<string, object>("Windows", 3),
        };

        [Fact]
        public void FormListSelector_ReturnsTheTickedRows_AndKeepsDisabledRowsUnticked()
        {
            using (var form = new FormListSelector("Pick", Items, true, false, new[] { 0 }, new List<int> { 1 }, false, true))
            {
                form.Show(); Application.DoEvents();
                var tick = new ItemCheckEventArgs(1, CheckState.Checked, CheckState.Unchecked);
                Priv.Call(form, "listView_ItemCheck", form, tick);   // a disabled row: its tick is refused
                Assert.Equal(CheckState.Unchecked, tick.NewValue);
                Priv.Get<ListView>(form, "listView").Items[2].Checked = true;
                Assert.Equal(new object[] { 1, 3 }, form.SelectedIds.ToArray());
                Assert.Equal(new[] { "Walls", "Windows" }, form.SelectedTexts.ToArray());
            }
        }

        [Fact]
        public void FormListSelector_SingleSelect_ReturnsTheHighlightedRow()
        {
            using (var form = new FormListSelector("Pick", Items))
            {
                form.Show(); Application.DoEvents();
                Priv.Get<ListView>(form, "listView").Items.Cast<ListViewItem>().First(i => i.Text == "Doors").Selected = true;
                Assert.Equal(2, form.SelectedId);
                Priv.Get<Button>(form, "buttonOk").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }
    }
}
