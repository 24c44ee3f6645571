/*
 * Tests the forms that edit rule-parameter sets: FormRuleParameters, FormRuleParameterSetSet and
 * FormExtendedRuleParameters. Each test first points the configuration root at a new temporary
 * folder through SettingsFolder, so any saved set can be looked for as a file there. Set builds
 * the shared four-parameter set. The forms are shown modelessly and driven by writing grid cells
 * and clicking buttons reached through Priv. The edited set is checked after the form is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.Common.Forms;
using MilaTix.Revit.Extentions.Common.Serializations.RuleParameters;
using MilaTix.Tests.Support;
using MilaTix.Utilities.AppDomainUtils;
using System.Linq;
using MilaTix;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, Common/Forms: editing rule-parameter sets.</summary>
    [Collection("020 settings folder")]
    public class ExtentionsRuleParametersTests
    {
        /// <summary>
        /// Creates a new temporary folder and stores it as the configuration root in
        /// ConfigAppDomain, so sets saved by the forms land there. It returns the path so tests can
        /// inspect or count the files.
        /// </summary>
        internal static string SettingsFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "milatix-i7-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            ConfigAppDomain.SetValue("ApplicationData_ConfigsRootPath", dir);
            return dir;
        }

        /// <summary>
        /// The row order matters, since tests address rows by index. Row 0 is Elevation, a length.
        /// Row 1 is Group, a bool shown as a check box. Row 2 is Justification, a keyed choice. Row
        /// 3 is Title, which is read-only. A null serializationName gives a set that is never
        /// written to disk.
        /// </summary>
        internal static RuleParameterSet Set(string serializationName = null) => new RuleParameterSet
        {
            Caption = "Insert",
            SerializationName = serializationName,
            RuleParameters = new List<RuleParameter>
            {
                new RuleParameter { Name = "Elevation", Caption = "Elevation", ValueString = "900", UnitType = SpecTypeId.Length },
                new RuleParameter { Name = "Group", Caption = "Group", ValueString = "False", DataType = typeof(bool) },
                new RuleParameter { Name = "Justification", Caption = "Justification", ValueString = "L",
                    KeyValues = new List<RuleParameterKeyValue> { new RuleParameterKeyValue("L", "Left"), new RuleParameterKeyValue("R", "Right") } },
                new RuleParameter { Name = "Title", Caption = "Title", ValueString = "fixed", ReadOnly = true },
            },
        };

        [Fact]
        public void FormRuleParameters_OkWritesTheEditedValuesIntoTheSet_AndSavesIt()
        {
            var dir = SettingsFolder();
            var doc = new Document();
            var set = Set("insertRules");
            using (var form = new FormRuleParameters(set, "Rules", true, doc))
            {
                form.Show(); Application.DoEvents();
                var grid = form.dgData;
                Assert.IsType<DataGridViewCheckBoxCell>(grid.Rows[1].Cells["Value"]);
                Assert.IsType<DataGridViewComboBoxCell>(grid.Rows[2].Cells["Value"]);
                Assert.True(grid.Rows[3].ReadOnly);
                grid.Rows[0].Cells["Value"].Value = "1200";
                grid.Rows[1].Cells["Value"].Value = true;
                grid.Rows[2].Cells["Value"].Value = "R";   // shown as "Right"
                Priv.Get<Button>(form, "buttonOK").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            // GetValueDouble returns the value as typed, while ValueDouble is divided by 304.8,
            // the number of millimetres in a foot: 1200 becomes about 3.937.
            Assert.Equal(1200, set.GetValueDouble("Elevation"));
            Assert.Equal(1200 / 304.8, set.GetRuleParameter("Elevation").ValueDouble, 9);
            Assert.True(set.GetValueBoolean("Group"));
            Assert.Equal("R", set.GetValueString("Justification"));
            // The file is named after the set's SerializationName plus ".xml", inside the folder
            // set by SettingsFolder.
            var saved = File.ReadAllText(Path.Combine(dir, "insertRules.xml"));
            Assert.Contains("<ValueString>1200</ValueString>", saved);
        }

        [Fact]
        public void FormRuleParameters_AParameterFedByATable_OffersItsNames_AndKeepsThePickedOne()
        {
            SettingsFolder();
            var types = new System.Data.DataTable("Types");
            types.Columns.Add("Name");
            types.Columns.Add("Id");
            types.Rows.Add("Basic 200", "11");
            types.Rows.Add("Basic 300", "12");
            var data = new System.Data.DataSet();
            data.Tables.Add(types);
            var set = new RuleParameterSet
            {
                RuleParameters = new List<RuleParameter>
                {
                    new RuleParameter { Name = "WallType", Caption = "Wall type", DataSource = new DataSourceModel { DataSet = data, DataTableName = "Types", DisplayName = "Name", ValueName = "Id" } },
                },
            };
            using (var form = new FormRuleParameters(set, "Rules", true))
            {
                form.Show(); Application.DoEvents();
                // The combo cell starts on the first table row's Id "11". Picking "12" should
                // resolve back through the table to the display name "Basic 300".
                var cell = Assert.IsType<DataGridViewComboBoxCell>(form.dgData.Rows[0].Cells["Value"]);
                Assert.Equal("11", cell.Value);
                cell.Value = "12";
                Priv.Get<Button>(form, "buttonOK").PerformClick();
            }
            var p = set.GetRuleParameter("WallType");
            Assert.Equal("Basic 300", p.DataSource.SelectedDisplayName);
            Assert.Equal("12", p.ValueString);
            Assert.Equal("12", p.GetValueObject(p.ValueString));
        }

        [Fact]
        public void FormRuleParameters_WithoutASerializationName_OkOnlyUpdatesTheSet_AndCancelLeavesIt()
        {
            var dir = SettingsFolder();
            var set = Set();
            using (var form = new FormRuleParameters(set, null, false))
            {
                form.Show(); Application.DoEvents();
                form.dgData.Rows[0].Cells["Value"].Value = "50";
                // Cancel must leave the set's stored "900" untouched, even though the cell was
                // edited.
                Priv.Get<Button>(form, "buttonCancel").PerformClick();
            }
            Assert.Equal("900", set.GetValueString("Elevation"));
            using (var form = new FormRuleParameters(set, null, false))
            {
                form.Show(); Application.DoEvents();
                form.dgData.Rows[0].Cells["Value"].Value = "50";
                Priv.Get<Button>(form, "buttonOK").PerformClick();
            }
            Assert.Equal("50", set.GetValueString("Elevation"));
            // Without a SerializationName, OK updates the set but writes no file into the settings
            // folder.
            Assert.Empty(Directory.GetFiles(dir));
        }
    
        /// <summary>
        /// Builds count copies of Set, captioned "Set 0", "Set 1" and so on, so each control can be
        /// matched to its set by caption.
        /// </summary>
        private static RuleParameterSetSet Sets(int count)
        {
            var sets = new RuleParameterSetSet();
            for (int i = 0; i < count; i++)
            {
                var set = Set();
                set.Caption = "Set " + i;
                sets.Items.Add(set);
            }
            return sets;
        }

        [Fact]
        public void FormRuleParameterSetSet_ShowsEachSetInItsOwnControl_AndOkTakesTheirValues()
        {
            SettingsFolder();
            var sets = Sets(2);
            using (var form = new FormRuleParameterSetSet("Rules", sets, new Document()))
            {
                form.Show(); Application.DoEvents();
                // With two sets, the controls for indices 0 and 1 are shown and the one for index
                // 2 stays hidden.
                Assert.True(form.ruleParameterSetControl1.Visible);
                Assert.False(form.ruleParameterSetControl2.Visible);
                Assert.Equal("Set 1", Priv.Get<GroupBox>(form.ruleParameterSetControl1, "groupBoxData").Text);
                var grid0 = Priv.Get<DataGridView>(form.ruleParameterSetControl0, "dataGrid");
                var grid1 = Priv.Get<DataGridView>(form.ruleParameterSetControl1, "dataGrid");
                Assert.IsType<DataGridViewCheckBoxCell>(grid1.Rows[1].Cells["Value"]);
                // "abc" is not a valid length, so the first OK must leave the form open.
                grid0.Rows[0].Cells["Value"].Value = "abc";
                form.buttonOK.PerformClick();
                Assert.True(form.Visible);
                grid0.Rows[0].Cells["Value"].Value = "300";
                grid1.Rows[2].Cells["Value"].Value = "R";
                form.buttonOK.PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Assert.Equal(300, sets.Items[0].GetValueDouble("Elevation"));
            Assert.Equal(300 / 304.8, sets.Items[0].GetRuleParameter("Elevation").ValueDouble, 9);
            Assert.Equal("R", sets.Items[1].GetValueString("Justification"));
            // The second set's Elevation stays "900", which shows each grid writes only to its own
            // set.
            Assert.Equal("900", sets.Items[1].GetValueString("Elevation"));
        }

        [Fact]
        public void FormRuleParameterSetSet_MoreSetsThanControls_KeepsTheFormOpen_AndSaysWhy()
        {
            SettingsFolder();
            using (var form = new FormRuleParameterSetSet("Rules", Sets(4), new Document()))
            {
                form.Show(); Application.DoEvents();
                var boxes = new MessageBoxTexts();
                using (DialogCloser.Start(f => f == form || boxes.Handler(f)))
                {
                    // With four sets there are more sets than controls, so RefreshSets reports
                    // failure.
                    Assert.False(form.RefreshSets());
                    form.buttonOK.PerformClick();
                }
                Assert.True(form.Visible);
                // Two boxes are recorded across the RefreshSets call and the refused OK.
                Assert.Equal(2, boxes.Texts.Count);
            }
        }
    
        /// <summary>
        /// A minimal grid manager through which the form reads grid info and sets the lock state;
        /// IsLocked lets the test see what the lock button did.
        /// </summary>
        private class GridManager : MilaTix.Revit.Extentions.InsertElements.VirtualGrid.IVirtualGridManager
        {
            public bool IsLocked { get; set; }
            public MilaTix.Revit.Extentions.InsertElements.VirtualGrid.VirtualGridInfo GridInfo { get; } = new MilaTix.Revit.Extentions.InsertElements.VirtualGrid.VirtualGridInfo();
            public MilaTix.Revit.Extentions.InsertElements.VirtualGrid.VirtualGrid VGrid { get; set; }
            public Element Space { get; set; }
        }

        /// <summary>
        /// Finds the row by its Name cell and calls the form's private mouse-click handler on that
        /// row's Value cell with a left click. The button cells act through that handler, not
        /// through a Button control.
        /// </summary>
        private static void ClickValue(FormExtendedRuleParameters form, string parameter)
        {
            var grid = form.dgData;
            var row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Name"].Value == parameter);
            Priv.Call(form, "dgData_CellMouseClick", grid, new DataGridViewCellMouseEventArgs(grid.Columns["Value"].Index, row.Index, 1, 1,
                new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)));
        }

        /// <summary>
        /// Returns the Value cell of the named row as a string, or null when the cell is empty.
        /// </summary>
        private static string Value(FormExtendedRuleParameters form, string parameter) =>
            form.dgData.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Name"].Value == parameter).Cells["Value"].Value?.ToString();

        [Fact]
        public void FormExtendedRuleParameters_SpacingRowCountsTheGridPoints_LockFreezesIt_AndTheGridRowClosesTheForm()
        {
            SettingsFolder();
            var doc = new Document();
            // The space's bounding box is 10 by 6 by 3. Its X and Y sizes drive the point counts
            // below.
            var space = doc.AddElement(new Wall { Name = "Space 1", BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0, 0, 0), Max = new XYZ(10, 6, 3) } });
            var manager = new GridManager { Space = space, VGrid = new MilaTix.Revit.Extentions.InsertElements.VirtualGrid.VirtualGrid(space) };
            manager.GridInfo.Distance_X = 1;
            manager.GridInfo.Distance_Y = 1;
            var set = manager.GridInfo.CreateRuleParameterSet(doc, space, manager);
            // The validator accepts only positive values.
            using (var form = new FormExtendedRuleParameters(set, "Grid", true, doc, (n, v) => v > 0,
                MilaTix.Revit.Extentions.InsertElements.VirtualGrid.VirtualGridType.Rectangular, manager))
            {
                form.Show(); Application.DoEvents();
                Assert.Equal("False", Value(form, "Calculate_Array_Distance"));
                Assert.IsType<MilaTix.Revit.Extentions.Common.Controls.DataGridViewDisableButtonCell>(form.dgData.Rows[5].Cells["Value"]);
                // Spacings of 2 and 3 are entered as millimetre strings (2 × 304.8 and 3 × 304.8),
                // matching the length conversion checked in the first test.
                form.dgData.Rows[0].Cells["Value"].Value = (2 * 304.8).ToString();
                form.dgData.Rows[1].Cells["Value"].Value = (3 * 304.8).ToString();
                ClickValue(form, "calculateBySpacingButton");
                // The counts include both ends: 10 / 2 = 5 spaces give 6 points in X, and 6 / 3 =
                // 2 spaces give 3 points in Y.
                Assert.Equal("6", Value(form, "Calculater_Nr_Of_X"));
                Assert.Equal("3", Value(form, "Calculater_Nr_Of_Y"));
                Assert.True(Priv.Get<Button>(form, "buttonApply").Enabled);

                Priv.Get<Button>(form, "buttonLock").PerformClick();
                Assert.True(manager.IsLocked);
                Assert.True(form.dgData.ReadOnly);
                // While locked the grid is read-only, and clicking the create button must leave
                // the form open.
                ClickValue(form, "createVirtualGridButton");
                Assert.True(form.Visible);
                Priv.Get<Button>(form, "buttonLock").PerformClick();
                Assert.False(manager.IsLocked);
                Assert.True(Priv.Get<Button>(form, "buttonApply").Enabled);
                ClickValue(form, "createVirtualGridButton");
                // Once unlocked, the create-grid row closes the form with its own exit code and
                // DialogResult.Cancel.
                Assert.Equal(Global.FormExitCodes.CreateVirtualGridBtClick, form.ExitCode);
                Assert.Equal(DialogResult.Cancel, form.DialogResult);
            }
        }

        [Fact]
        public void FormExtendedRuleParameters_OkSavesTheSet_ARefusingValidatorKeepsItOpen_AndAdjustViewSaysSo()
        {
            var dir = SettingsFolder();
            var set = Set("extended");
            using (var form = new FormExtendedRuleParameters(set, "Rules", true, new Document(), (n, v) => true))
            {
                bool refuse = true;
                // A validator that sets e.Cancel refuses OK; refuse is flipped later to let the
                // second click through.
                form.ExternalFormValidator = (s, e) => e.Cancel = refuse;
                form.Show(); Application.DoEvents();
                form.dgData.Rows[0].Cells["Value"].Value = "450";
                Priv.Get<Button>(form, "buttonOK").PerformClick();
                Assert.True(form.Visible);
                // The refused OK has already written "450" into the set, but the set is saved only
                // when OK is accepted.
                Assert.Equal("450", set.GetValueString("Elevation"));
                Assert.False(File.Exists(Path.Combine(dir, "extended.xml")));   // refused values are not saved
                refuse = false;
                Priv.Get<Button>(form, "buttonOK").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Assert.Contains("<ValueString>450</ValueString>", File.ReadAllText(Path.Combine(dir, "extended.xml")));
            using (var form = new FormExtendedRuleParameters(Set(), "Rules", true, new Document(), (n, v) => true))
            {
                form.Show(); Application.DoEvents();
                // The adjust-view button reports its own exit code, which lets the caller tell it
                // apart from OK and Cancel.
                Priv.Get<Button>(form, "buttonAdjustView").PerformClick();
                Assert.Equal(Global.FormExitCodes.AdjustViewBtnClick, form.ExitCode);
            }
        }
    }
}
