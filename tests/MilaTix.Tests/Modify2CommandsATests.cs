/*
 * Exercises the grid context menu commands of the Modify elements dialog on a model of two walls
 * and two rooms, with two spaces added in one test. InDialog selects every element of a category,
 * opens the dialog inside a transaction and, through DialogCloser, runs the test's commands once
 * the dialog appears. It hands every other form to the answer callback and records the message box
 * texts. A failure inside the commands is held and rethrown after the transaction commits. Helpers
 * select cells, click menu items by name, pick rows in classification pickers and press buttons.
 * Each test then reads parameter values back from the model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using MilaTix.Revit.Extentions.UniformatClasificationReader.Forms;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>
    /// Part 020, Common/Controls/Modify2: the grid commands of the "Modify elements" dialog (Modify2CommonCommandsCntroller,
    /// files .cs to .3) as the dialog hosts them, shown modeless over a model of two walls and two rooms.
    /// </summary>
    [Collection("020 settings folder")]
    public class Modify2CommandsATests
    {
        /// <summary>
        /// The same library location the browser-screen tests use.
        /// </summary>
        private static readonly string Library = ExtentionsBrowserScreensTests.Library;

        /// <summary>
        /// Opens the dialog (modal, inside the calling command's transaction) over the elements of the category, runs the
        /// commands in it, then closes it; answer handles the dialogs the commands open. The message boxes' texts.
        /// </summary>
        private static List<string> InDialog(UIApplication uiApp, BuiltInCategory category, Action<MODIFY2_TEST> commands, Func<Form, bool> answer)
        {
            // Root is read only for the access itself, and its value is discarded.
            _ = TestSettingsFolder.Root;
            var doc = uiApp.ActiveUIDocument.Document;
            // Every non-type element of the category is selected before the dialog opens, so the
            // dialog works over all of them.
            uiApp.ActiveUIDocument.Selection.SetElementIds(new FilteredElementCollector(doc).OfCategory(category).WhereElementIsNotElementType().Select(e => e.Id).ToList());
            var boxes = new MessageBoxTexts();
            // An exception from commands is kept here rather than escaping the closer's callback.
            // It is rethrown only after the dialog has closed and the transaction committed.
            Exception failure = null;
            using (var t = new Transaction(doc, "command"))
            {
                t.Start();
                using (var form = new MODIFY2_TEST { FormController = new Modify2CommonCommandsCntroller(), BidLibraryLocation = Library })
                using (DialogCloser.Start(f =>
                {
                    boxes.Handler(f);
                    // boxes.Handler has already logged any message box text. Every form except the
                    // dialog itself then goes to answer.
                    if (!(f is MODIFY2_TEST m)) return answer(f);
                    try { commands(m); } catch (Exception e) { failure = e; }
                    return false;
                }))
                    form.ShowDialog(uiApp, "sp_m2a" + Guid.NewGuid().ToString("N") + ".xml");
                // Commit comes after the dialog closes, so the commands' changes are made within
                // this transaction.
                t.Commit();
            }
            // A failed assertion inside commands surfaces here as the test's own failure.
            if (failure != null) throw failure;
            return boxes.Texts;
        }

        private static UIApplication Model()
        {
            var app = new Autodesk.Revit.ApplicationServices.Application();
            var doc = new Document(app);
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                // Walls and rooms carry a Comments string holding their mark or name. Tests select
                // this column and read it back.
                foreach (var mark in new[] { "W1", "W2" })
                    doc.AddElement(new Wall { Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls) }).AddParameter("Comments", StorageType.String, mark);
                foreach (var name in new[] { "Office 1", "Office 2" })
                    doc.AddElement(new Room { Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Rooms), Name = name }).AddParameter("Comments", StorageType.String, name);
                t.Commit();
            }
            // The same Application object backs both the document and the UIApplication.
            return new UIApplication(app) { ActiveUIDocument = new UIDocument(doc) };
        }

        /// <summary>Selects the cells of the column in the rows (all rows when none are named).</summary>
        private static void SelectCells(MODIFY2_TEST form, string column, params int[] rows)
        {
            // With no rows named, the column's cell is selected in every row. Otherwise only the
            // listed row indexes are selected, and any earlier selection is cleared first.
            var grid = form.elementBrowser.bidBrowser.dataGridView;
            grid.ClearSelection();
            foreach (DataGridViewRow row in grid.Rows)
                if (rows.Length == 0 || rows.Contains(row.Index))
                    row.Cells[column].Selected = true;
        }

        private static void Click(MODIFY2_TEST form, string item) =>
            form.elementBrowser.bidBrowser.GridContextMenu.Items[item].PerformClick();

        /// <summary>Picks the row (by the value in the column) in a classification picker and confirms it.</summary>
        private static bool Pick(Form picker, string column, string value)
        {
            // The picker's bidBrowser is reached by name through Priv.Get, and its grid is found
            // by control name anywhere below it.
            var grid = Priv.Get<Control>(picker, "bidBrowser").Controls.Find("dataGridView", true).OfType<DataGridView>().First();
            grid.ClearSelection();
            // A null cell value compares as empty text. First throws if no row holds the value,
            // which fails the test inside the dialog.
            grid.Rows.Cast<DataGridViewRow>().First(r => (r.Cells[column].Value ?? "").ToString() == value).Cells[column].Selected = true;
            Priv.Get<Button>(picker, "buttonOK").PerformClick();
            return true;
        }

        private static bool Answer(Form box, string button)
        {
            // Buttons are searched for among the form's controls and their direct children. &
            // mnemonics are removed from the captions, so "OK" also matches "&OK".
            var b = box.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).OfType<Button>()
                .FirstOrDefault(x => x.Text.Replace("&", "") == button);
            // Returns false without clicking anything when no such button exists.
            if (b == null) return false;
            b.PerformClick();
            return true;
        }

        [Fact]
        public void Flat_Uniformat_code_picked_for_two_selected_rows_is_written_into_both_walls()
        {
            var uiApp = Model();
            List<string> items = null;
            var boxes = InDialog(uiApp, BuiltInCategory.OST_Walls, form =>
            {
                // The menu item names are captured while the dialog is open, so the test can check
                // below which commands it offers.
                items = form.elementBrowser.bidBrowser.GridContextMenu.Items.Cast<ToolStripItem>().Select(i => i.Name).ToList();
                SelectCells(form, "Comments", 0, 1);
                Click(form, "menuItemUniformatClassificationFlat");
            }, f => f is UniformatClassificationForm && Pick(f, "Code", "B2010"));

            // No message box appeared during the command.
            Assert.Empty(boxes);
            Assert.Contains("menuItemCCSSpaceFunctionClassification", items);
            Assert.Contains("menuItemCopyHostElementMark", items);
            var walls = new FilteredElementCollector(uiApp.ActiveUIDocument.Document).OfCategory(BuiltInCategory.OST_Walls).WhereElementIsNotElementType().ToList();
            // Both walls' Comments, the selected column, now hold the code picked in the flat
            // Uniformat picker.
            Assert.Equal(new[] { "B2010", "B2010" }, walls.Select(w => w.LookupParameter("Comments").AsString()));
        }

        [Fact]
        public void Menu_offers_the_CCS_classification_when_every_selected_row_is_a_room()
        {
            var uiApp = Model();
            var offered = new List<bool>();
            // Calls the controller's grid-menu Opening handler directly, with no sender, so
            // availability is set for the current selection without showing the menu.
            void Opening(MODIFY2_TEST form)
            {
                ((Modify2CommonCommandsCntroller)form.elementBrowser.controler).cmGrid_Opening(null, EventArgs.Empty);
                offered.Add(form.elementBrowser.bidBrowser.GridContextMenu.Items["menuItemCCSSpaceFunctionClassification"].Available);
            }
            // Two separate dialog sessions run, rooms first and then walls, and every extra form
            // is declined.
            InDialog(uiApp, BuiltInCategory.OST_Rooms, form => { SelectCells(form, "Comments"); Opening(form); }, f => false);
            InDialog(uiApp, BuiltInCategory.OST_Walls, form => { SelectCells(form, "Comments"); Opening(form); }, f => false);

            Assert.Equal(new[] { true, false }, offered);
        }

        [Fact]
        public void CCS_class_picked_for_the_selected_rooms_creates_its_shared_parameters_and_fills_them()
        {
            var uiApp = Model();
            var doc = uiApp.ActiveUIDocument.Document;
            List<string> columns = null;
            var boxes = InDialog(uiApp, BuiltInCategory.OST_Rooms, form =>
            {
                SelectCells(form, "Comments");
                Click(form, "menuItemCCSSpaceFunctionClassification");
                columns = form.elementBrowser._dataTable.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName).ToList();
            }, f => f is FormCCSSpaceFunctionClassification ? Pick(f, "SpaceClassDescription", "Office") : Answer(f, "OK"));

            // The only message is the notice that shared parameters were created; Answer presses
            // its OK.
            Assert.Equal(new[] { "messageSharedParametersCreatedNew" }, boxes);
            var rooms = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Rooms).WhereElementIsNotElementType().ToList();
            Assert.All(rooms, r =>
            {
                // BA is the code that goes with the Office class picked in the form.
                Assert.Equal("BA", r.LookupParameter("SpaceClassCode").AsString());
                Assert.Equal("Office", r.LookupParameter("SpaceClassDescription").AsString());
            });
            // The new parameter also appears as a grid column.
            Assert.Contains("SpaceClassCode", columns);
            // The walls were not selected, so they get no SpaceClassCode.
            Assert.Null(new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Walls).FirstElement().LookupParameter("SpaceClassCode"));
        }

        [Fact]
        public void CCS_creation_cancelled_at_the_confirmation_leaves_the_rooms_without_the_parameters()
        {
            var uiApp = Model();
            var boxes = InDialog(uiApp, BuiltInCategory.OST_Rooms, form =>
            {
                SelectCells(form, "Comments");
                Click(form, "menuItemCCSSpaceFunctionClassification");
            }, f => f is FormCCSSpaceFunctionClassification && Pick(f, "SpaceClassDescription", "Office"));

            // Here answer returns false for the message box, so its OK is never pressed. Without
            // that confirmation the rooms do not get the parameters.
            Assert.Equal(new[] { "messageSharedParametersCreatedNew" }, boxes);
            var room = new FilteredElementCollector(uiApp.ActiveUIDocument.Document).OfCategory(BuiltInCategory.OST_Rooms).FirstElement();
            Assert.Null(room.LookupParameter("SpaceClassCode"));
        }

        [Fact]
        public void CCS_command_without_selected_rows_says_so_and_creates_nothing()
        {
            var uiApp = Model();
            var boxes = InDialog(uiApp, BuiltInCategory.OST_Rooms, form =>
            {
                // With no grid cell selected, the command reports messageNoSelectedElementsInTable
                // and no room gains the parameter.
                form.elementBrowser.bidBrowser.dataGridView.ClearSelection();
                Click(form, "menuItemCCSSpaceFunctionClassification");
            }, f => f is FormCCSSpaceFunctionClassification && Pick(f, "SpaceClassDescription", "Office"));

            Assert.Equal(new[] { "messageNoSelectedElementsInTable" }, boxes);
            var room = new FilteredElementCollector(uiApp.ActiveUIDocument.Document).OfCategory(BuiltInCategory.OST_Rooms).FirstElement();
            Assert.Null(room.LookupParameter("SpaceClassCode"));
        }

        [Fact]
        public void Set_zone_to_a_new_zone_moves_both_selected_spaces_into_it_and_deletes_the_zone_left_empty()
        {
            var uiApp = Model();
            var doc = uiApp.ActiveUIDocument.Document;
            Zone old;
            using (var t = new Transaction(doc, "spaces"))
            {
                t.Start();
                // Both spaces start in zone Old, with a level and a Phase parameter set through
                // ROOM_PHASE.
                old = doc.AddElement(new Zone { Name = "Old" });
                var level = doc.AddElement(new Level { Name = "L1" });
                var phase = doc.AddElement(new Phase { Name = "New Construction" });
                foreach (var name in new[] { "S1", "S2" })
                {
                    var space = doc.AddElement(new Space { Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_MEPSpaces), Name = name, ZoneId = old.Id, LevelId = level.Id });
                    space.AddParameter("Comments", StorageType.String, name);
                    space.AddParameter("Phase", StorageType.ElementId, phase.Id, BuiltInParameter.ROOM_PHASE);
                }
                t.Commit();
            }
            InDialog(uiApp, BuiltInCategory.OST_MEPSpaces, form =>
            {
                SelectCells(form, "Comments", 0, 1);
                Click(form, "menuItemSetZone");
            }, f =>
            {
                if (f is MilaTix.Revit.Extentions.Forms.FormListSelector)
                {
                    // In the list selector the item whose text starts with "<" is chosen, and the
                    // name prompt that follows gets "North" for the new zone.
                    f.Controls.Find("listView", true).OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(i => i.Text.StartsWith("<")).Selected = true;
                    f.Controls.Find("buttonOk", true).OfType<Button>().Single().PerformClick();
                    return true;
                }
                if (!(f is FormGetValue name)) return false;
                name.tbValue.Text = "North";
                name.buttonOK.PerformClick();
                return true;
            });

            var spaces = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_MEPSpaces).WhereElementIsNotElementType().Cast<Space>().ToList();
            Assert.All(spaces, s => Assert.Equal("North", s.Zone.Name));
            // Old held only these two spaces, so moving them leaves it empty and it is deleted.
            Assert.Null(doc.GetElement(old.Id));
        }

        /// <summary>Gives both walls a number (Length 1 and 2, Offset 0) and a Mark (M1, M2).</summary>
        private static UIApplication WallsWithNumbers()
        {
            var uiApp = Model();
            var doc = uiApp.ActiveUIDocument.Document;
            using (var t = new Transaction(doc, "values"))
            {
                t.Start();
                // i numbers the walls in collector order. The first gets Length 1 and Mark M1, the
                // second Length 2 and M2.
                int i = 0;
                foreach (var wall in new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Walls).WhereElementIsNotElementType())
                {
                    i++;
                    // DataType is set to SpecTypeId.Length, which marks these values as lengths.
                    wall.AddParameter("Length", StorageType.Double, (double)i).Definition.DataType = SpecTypeId.Length;
                    wall.AddParameter("Offset", StorageType.Double, 0.0).Definition.DataType = SpecTypeId.Length;
                    wall.AddParameter("Mark", StorageType.String, "M" + i);
                }
                t.Commit();
            }
            return uiApp;
        }

        private static List<Element> Walls(UIApplication uiApp) =>
            new FilteredElementCollector(uiApp.ActiveUIDocument.Document).OfCategory(BuiltInCategory.OST_Walls).WhereElementIsNotElementType().ToList();

        [Fact]
        public void Copy_value_puts_the_picked_parameter_into_the_selected_column_of_both_walls()
        {
            var uiApp = WallsWithNumbers();
            InDialog(uiApp, BuiltInCategory.OST_Walls, form =>
            {
                SelectCells(form, "Comments", 0, 1);
                Click(form, "menuItemCopyValue");
            }, f =>
            {
                // Only the value picker has a listBoxItems list, so other forms return false.
                var list = f.Controls.Find("listBoxItems", true).OfType<ListBox>().SingleOrDefault();
                if (list == null) return false;
                // Mark is chosen as the source, so the selected Comments column receives M1 and
                // M2.
                list.SelectedItem = list.Items.Cast<MilaTix.Common.Model.DisplayModel<Parameter>>().Single(i => i.Name == "Mark");
                f.Controls.Find("buttonOK", true).OfType<Button>().Single().PerformClick();
                return true;
            });

            Assert.Equal(new[] { "M1", "M2" }, Walls(uiApp).Select(w => w.LookupParameter("Comments").AsString()));
        }

        [Fact]
        public void Calculate_value_writes_the_formula_result_into_both_walls_and_sits_after_the_coordinates_commands()
        {
            var uiApp = WallsWithNumbers();
            List<string> items = null;
            InDialog(uiApp, BuiltInCategory.OST_Walls, form =>
            {
                items = form.elementBrowser.bidBrowser.GridContextMenu.Items.Cast<ToolStripItem>().Select(i => i.Name).ToList();
                SelectCells(form, "Offset", 0, 1);
                Click(form, "miCalculateValue");
            }, f =>
            {
                if (!(f is MilaTix.Revit.Extentions.CalculateValue.CalculateValueWithFormulas)) return false;
                // The formula reads Length, so wall 1 (Length 1) gets 2 and wall 2 (Length 2) gets
                // 4 in Offset.
                Priv.Get<ComboBox>(f, "comboBoxParametersCalculateFormula").Text = "Length * 2";
                Priv.Get<Button>(f, "buttonCalculateFormula").PerformClick();
                return f.DialogResult == DialogResult.OK;   // else closed, as the user would
            });

            Assert.Equal(new[] { 2.0, 4.0 }, Walls(uiApp).Select(w => w.LookupParameter("Offset").AsDouble()));
            // Copy value must not be the first item, and calculate value must sit directly after
            // it.
            int copy = items.IndexOf("menuItemCopyValue");
            Assert.True(copy > 0);
            Assert.Equal("miCalculateValue", items[copy + 1]);
        }

        [Fact]
        public void Change_value_in_the_modal_dialog_refuses_text_writes_the_number_into_both_walls_and_keeps_the_selection()
        {
            var uiApp = WallsWithNumbers();
            List<string> selected = null;
            var boxes = InDialog(uiApp, BuiltInCategory.OST_Walls, form =>
            {
                SelectCells(form, "Offset", 0, 1);
                Click(form, "menuItemChangeValue");
                selected = form.elementBrowser.bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn.Name).ToList();
            }, f =>
            {
                if (!(f is FormGetValue value)) return false;
                // The text "abc" is refused first, which accounts for the single message box. Then
                // 3.5 in the current culture's number format is accepted.
                value.tbValue.Text = "abc";
                value.buttonOK.PerformClick();
                value.tbValue.Text = 3.5.ToString(System.Globalization.CultureInfo.CurrentCulture);
                value.buttonOK.PerformClick();
                return true;
            });

            Assert.Single(boxes);
            // Both Offset cells are still selected after the change.
            Assert.Equal(new[] { "Offset", "Offset" }, selected);
            // 3.5 mm (the model's display unit of length) in feet
            Assert.All(Walls(uiApp), w => Assert.Equal(3.5 / 304.8, w.LookupParameter("Offset").AsDouble(), 9));
        }

        [Fact]
        public void Delete_rows_then_OK_deletes_the_selected_rows_wall_from_the_model()
        {
            var uiApp = Model();
            string deleted = null;
            InDialog(uiApp, BuiltInCategory.OST_Walls, form =>
            {
                var grid = form.elementBrowser.bidBrowser.dataGridView;
                grid.ClearSelection();
                grid.Rows[0].Selected = true;
                // The deleted wall's Comments is read from row 0 first, so the test holds
                // whichever wall that row shows; the other wall is expected to remain.
                deleted = (string)grid.Rows[0].Cells["Comments"].Value;
                Click(form, "menuItemDeleteRows");
                // The deletion reaches the model once OK is pressed.
                form.buttonOK.PerformClick();
            }, f => false);

            Assert.Equal(new[] { deleted == "W1" ? "W2" : "W1" }, Walls(uiApp).Select(w => w.LookupParameter("Comments").AsString()));
        }

        [Fact]
        public void Browser_told_to_leave_out_calculate_value_and_copy_has_no_calculate_item_and_hides_copy_to_clipboard()
        {
            var uiApp = WallsWithNumbers();
            var doc = uiApp.ActiveUIDocument.Document;
            using (var form = new Form())
            {
                _ = TestSettingsFolder.Root;
                var sp = "sp_cv" + Guid.NewGuid().ToString("N") + ".xml";
                // The controller's grouping file name is built from the same unique settings name.
                var browser = new ElementBrowserModify2 { IncludeCalculateValue = false, IncludeCopy = false, controler = new ElementInfoControlerModify2("grouping_" + sp, sp) };
                form.Controls.Add(browser);
                string name = null;
                // Init gets the document, one ElementInfoCS per wall and an empty set, and returns
                // true when the browser is set up.
                Assert.True(browser.Init(uiApp, new List<Document> { doc }, Walls(uiApp).Select(w => new MilaTix.ElementExtentions.ElementInfoCS(w, false)).ToList(),
                    new HashSet<MilaTix.ElementExtentions.ElementInfoCS>(), null, false, ref name, false));
                var menu = browser.bidBrowser.GridContextMenu.Items;
                // No calculate item exists at all. Copy value stays, and the clipboard item is
                // present but hidden.
                Assert.Null(menu["miCalculateValue"]);
                Assert.NotNull(menu["menuItemCopyValue"]);
                Assert.False(menu["menuItemCopyToClipboard"].Visible);
            }
        }
    }
}
