/*
 * Tests for the type-naming form and the list picker. DoorFamily adds a door family with the given
 * type names and returns its first type. Naming opens the naming form for that type with
 * "900x2100" as the standard suffix, then switches the form to custom naming. The naming tests
 * check the first free suffix, in numbers and in letters, a suffix already taken, and an empty
 * name. The picker tests check ticks on disabled rows, sorting, and single selection.
 */
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using System.Linq;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Forms;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, Forms/: the pickers and the type naming.</summary>
    [Collection("020 settings folder")]
    public class ExtentionsFormsTests
    {
        private static FamilySymbol DoorFamily(params string[] typeNames)
        {
            var doc = new Document();
            FamilySymbol first = null;
            var doors = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors);
            doc.AddElement(new Family { Name = "Door", Category = doors });
            foreach (var t in typeNames)
            {
                var s = doc.AddElement(new FamilySymbol { Name = t, FamilyName = "Door", Category = doors });
                // Only the first type added is kept and returned.
                first = first ?? s;
            }
            return first;
        }

        private static NamingConfigurationForm Naming(FamilySymbol symbol)
        {
            var form = new NamingConfigurationForm();
            form.Initialize("900x2100", symbol, (long)BuiltInCategory.OST_Doors);
            form.Show(); Application.DoEvents();
            Priv.Get<RadioButton>(form, "customRadioButton").Checked = true;
            return form;
        }

        [Fact]
        public void NamingConfiguration_ProposesTheFirstFreeSuffix_AndSavesTheDoorNaming()
        {
            var dir = ExtentionsRuleParametersTests.SettingsFolder();
            using (var form = Naming(DoorFamily("Door-1", "Door-2", "Door-4")))
            {
                // The existing types are Door-1, Door-2 and Door-4. Once the suffix "1" and the
                // separator "-" are set, the form proposes 3, the first number not taken.
                Priv.Get<TextBox>(form, "customSufixTextbox").Text = "1";   // numbered suffixes
                Priv.Get<TextBox>(form, "customSeparatorTextbox").Text = "-";
                Assert.Equal("Door", Priv.Get<TextBox>(form, "customNameTextbox").Text);
                Assert.Equal("3", Priv.Get<TextBox>(form, "customSufixTextbox").Text);
                Assert.Equal("900x2100", Priv.Get<TextBox>(form, "standartSufixTextbox").Text);
                Priv.Get<Button>(form, "buttonOK").PerformClick();
                // The confirmed name, separator and suffix are returned in ntnReturn.
                Assert.Equal(("Door", "-", "3"), (form.ntnReturn.Name, form.ntnReturn.Separator, form.ntnReturn.Suffix));
            }
            // OK also saves the door naming file, and it holds the suffix 3.
            Assert.Contains("<Suffix>3</Suffix>", File.ReadAllText(Path.Combine(dir, TypeNamingXML.DoorsTypeNamingFile)));
        }

        [Fact]
        public void NamingConfiguration_LetterSuffixes_SkipTakenOnes_AndATakenSuffixBlocksOk()
        {
            ExtentionsRuleParametersTests.SettingsFolder();
            using (var form = Naming(DoorFamily("D_A", "D_B", "D_D")))
            {
                var suffix = Priv.Get<TextBox>(form, "customSufixTextbox");
                // With D_A, D_B and D_D taken, the letter proposed is C.
                suffix.Text = "A";
                Priv.Get<TextBox>(form, "customSeparatorTextbox").Text = "_";
                Assert.Equal("C", suffix.Text);
                // D is already taken, so OK is disabled.
                suffix.Text = "D";
                Assert.False(Priv.Get<Button>(form, "buttonOK").Enabled);
                // Letters count from A = 1 in base 26, so 26 is Z and "AB" is 1×26 + 2 = 28.
                Assert.Equal("Z", NamingConfigurationForm.NumberToLetter(26));
                Assert.Equal(28, NamingConfigurationForm.LetterToNumber("AB"));
            }
        }

        [Fact]
        public void NamingConfiguration_AnEmptyName_IsRefusedWithAMessage()
        {
            var dir = ExtentionsRuleParametersTests.SettingsFolder();
            using (var form = Naming(DoorFamily("Door-1")))
            using (var closer = DialogCloser.Start(f => f is NamingConfigurationForm))
            {
                Priv.Get<TextBox>(form, "customSeparatorTextbox").Text = "-";
                // With an empty name, OK returns nothing, shows a message, and writes no file to
                // the settings folder.
                Priv.Get<TextBox>(form, "customNameTextbox").Text = "";
                Priv.Get<Button>(form, "buttonOK").PerformClick();
                Assert.Null(form.ntnReturn);
                Assert.Contains(closer.Seen, t => t.StartsWith("globalCaptionMessage"));
            }
            Assert.Empty(Directory.GetFiles(dir));
        }

        /// <summary>
        /// Each row pairs a text with an id: Walls 1, Doors 2, Windows 3.
        /// </summary>
        private static readonly List<KeyValuePair<string, object>> Items = new List<KeyValuePair<string, object>>
        {
            new KeyValuePair<string, object>("Walls", 1), new KeyValuePair<string, object>("Doors", 2), new KeyValuePair<string, object>("Windows", 3),
        };

        [Fact]
        public void FormListSelector_ReturnsTheTickedRows_AndKeepsDisabledRowsUnticked()
        {
            // Row 0 is passed in the first index list and row 1 in the second. Row 0 (Walls, id 1)
            // comes back selected below without a tick in this test, and row 1 is the disabled
            // one.
            using (var form = new FormListSelector("Pick", Items, true, false, new[] { 0 }, new List<int> { 1 }, false, true))
            {
                form.Show(); Application.DoEvents();
                // The event asks to move row 1 from Unchecked to Checked. The handler sets
                // NewValue back to Unchecked.
                var tick = new ItemCheckEventArgs(1, CheckState.Checked, CheckState.Unchecked);
                Priv.Call(form, "listView_ItemCheck", form, tick);   // a disabled row: its tick is refused
                Assert.Equal(CheckState.Unchecked, tick.NewValue);
                Priv.Get<ListView>(form, "listView").Items[2].Checked = true;
                // Walls was ticked from the start and Windows is ticked here, so the ids are 1 and
                // 3.
                Assert.Equal(new object[] { 1, 3 }, form.SelectedIds.ToArray());
                Assert.Equal(new[] { "Walls", "Windows" }, form.SelectedTexts.ToArray());
            }
        }

        [Fact]
        public void FormListSelector_Sorted_KeepsTheGreyedRowUnticked()
        {
            using (var form = new FormListSelector("Pick", Items, true, true, null, new List<int> { 1 }, false, true))
            {
                form.Show(); Application.DoEvents();
                // Sorting moves the rows, so Doors is found by its text and its index is taken
                // from the list view.
                var doors = Priv.Get<ListView>(form, "listView").Items.Cast<ListViewItem>().Single(i => i.Text == "Doors");
                var tick = new ItemCheckEventArgs(doors.Index, CheckState.Checked, CheckState.Unchecked);
                Priv.Call(form, "listView_ItemCheck", form, tick);   // input row 1, greyed and sorted to the top
                Assert.Equal(CheckState.Unchecked, tick.NewValue);
            }
        }

        [Fact]
        public void FormListSelector_SingleSelect_ReturnsTheHighlightedRow()
        {
            // This overload selects one row: SelectedId is the id of the highlighted row.
            using (var form = new FormListSelector("Pick", Items))
            {
                form.Show(); Application.DoEvents();
                Priv.Get<ListView>(form, "listView").Items.Cast<ListViewItem>().First(i => i.Text == "Doors").Selected = true;
                Assert.Equal(2, form.SelectedId);
                Priv.Call(form, "OnClick", System.EventArgs.Empty);   // a click on the dialog's empty area
                // The click neither closes the dialog nor clears its selection.
                Assert.True(form.Visible);
                Assert.Equal(2, form.SelectedId);
                Priv.Get<Button>(form, "buttonOk").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }
    }
}
