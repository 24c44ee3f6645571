/*
 * Tests the modify-elements dialog against the wall model that ExtentionsBidBrowserTests builds.
 * Each test selects elements and opens MODIFY2_TEST modally. A DialogCloser callback then reads or
 * drives the dialog while it is up, and the values it captures are asserted only after ShowDialog
 * returns. The callback returns false for the dialog itself, and those tests expect the dialog to
 * end with DialogResult.Cancel. Where it handles a prompt on its own, it clicks OK and returns
 * true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, Common/Controls: the "Modify elements" dialog (MODIFY2_TEST hosting ElementBrowserModify2).</summary>
    [Collection("020 settings folder")]
    public class ExtentionsModifyDialogTests
    {
        [Fact]
        public void Dialog_from_three_selected_walls_lists_them_grouped_by_the_walls_grouping_file_under_a_title_naming_walls_once()
        {
            var uiApp = ExtentionsBidBrowserTests.Model();
            var doc = uiApp.ActiveUIDocument.Document;
            var walls = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Walls).WhereElementIsNotElementType().ToList();
            uiApp.ActiveUIDocument.Selection.SetElementIds(walls.Select(w => w.Id).ToList());
            // Prepares the walls grouping before the dialog opens, with "Type Name" as the
            // grouping parameter, so the expected groups are the two wall type names.
            ExtentionsBidBrowserTests.Table(ExtentionsBidBrowserTests.Elements(uiApp), out var parameters);
            ExtentionsBidBrowserTests.Controller("Walls", parameters, "Type Name");

            // These locals are only filled inside the callback, because the dialog's controls can
            // be read only while it is showing.
            string title = null;
            int rows = 0;
            List<string> groups = null;
            DialogResult result;
            using (var form = new MODIFY2_TEST())
            using (DialogCloser.Start(f =>
            {
                if (f is MODIFY2_TEST m)
                {
                    title = m.Text;
                    rows = m.elementBrowser._dataTable.Rows.Count;
                    // Nodes[0] is the tree's root, so its child nodes are the groups.
                    groups = m.elementBrowser.bidBrowser.treeView.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToList();
                }
                return false;
            }))
            {
                result = form.ShowDialog(uiApp);
            }

            Assert.Equal(DialogResult.Cancel, result);
            Assert.EndsWith(" - Walls", title);
            // Splitting the title on " - " and requiring exactly one "Walls" part proves the
            // category name is not appended twice.
            Assert.Single(title.Split(new[] { " - " }, System.StringSplitOptions.None), p => p == "Walls");
            Assert.Equal(3, rows);
            // The groups are sorted before comparing, so the tree's own order is not part of the
            // check.
            Assert.Equal(new[] { "Generic 200", "Generic 300" }, groups.OrderBy(g => g));
        }

        [Fact]
        public void Dialog_refuses_a_selection_with_a_category_outside_CategoryIds_and_is_not_shown()
        {
            var uiApp = ExtentionsBidBrowserTests.Model();
            var doc = uiApp.ActiveUIDocument.Document;
            // Selects every element that has a category, so the selection holds categories other
            // than walls.
            uiApp.ActiveUIDocument.Selection.SetElementIds(new FilteredElementCollector(doc).WhereElementIsNotElementType()
                .Where(e => e.Category != null).Select(e => e.Id).ToList());
            long walls = (long)BuiltInCategory.OST_Walls;

            DialogResult result;
            bool shown = false;
            // CategoryIds limits the dialog to walls, which the mixed selection does not satisfy.
            using (var form = new MODIFY2_TEST { CategoryIds = new HashSet<long> { walls } })
            using (var closer = DialogCloser.Start(f => { shown |= f is MODIFY2_TEST; return false; }))
            {
                result = form.ShowDialog(uiApp);
                // Exactly one window reaches the closer, and since shown stays false, that window
                // is not the dialog.
                Assert.Single(closer.Seen);
            }

            Assert.Equal(DialogResult.Cancel, result);
            Assert.False(shown);
        }

        [Fact]
        public void Configuration_saved_as_with_the_dialogs_button_is_listed_refused_under_the_same_name_and_opened_with_its_sort()
        {
            var uiApp = ExtentionsBidBrowserTests.Model();
            var doc = uiApp.ActiveUIDocument.Document;
            uiApp.ActiveUIDocument.Selection.SetElementIds(new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Walls).WhereElementIsNotElementType().Select(w => w.Id).ToList());
            // A folder with a fresh GUID name keeps the saved configurations of this test apart
            // from every other run.
            var configurations = new MultiConfigurationController2(System.IO.Path.Combine(TestSettingsFolder.Root, "m2c" + System.Guid.NewGuid().ToString("N")));
            var boxes = new MessageBoxTexts();
            Form placedOn = null;
            List<string> listed = null, sort = null;
            using (var form = new MODIFY2_TEST { FormController = new ElementInfoControlerModify2(), FormMultiConfigurationController = configurations })
            using (DialogCloser.Start(f =>
            {
                // Every window goes through the message-box recorder first, so refusal texts are
                // collected in boxes.Texts.
                boxes.Handler(f);
                // The save-as name prompt gets "Walls by mark" and OK. Returning true marks it as
                // handled.
                if (f is FormGetValue name)
                {
                    name.tbValue.Text = "Walls by mark";
                    name.buttonOK.PerformClick();
                    return true;
                }
                if (!(f is MODIFY2_TEST m)) return false;
                // Records the form the save-as button sits on, to prove the button was placed on
                // the dialog.
                placedOn = configurations._buttonSaveAs.FindForm();
                configurations.SortFilterController = new SortFilterController { "Mark" };
                configurations._buttonSaveAs.PerformClick();
                // The second save under the same name is the one expected to be refused, which
                // gives the single recorded message box.
                configurations._buttonSaveAs.PerformClick();
                // The combo's first item has a null Value, so only one saved name follows it.
                listed = configurations._comboBoxSavedConfiguration.Items.Cast<System.Data.DataRowView>().Select(r => r["Value"] as string).ToList();
                // Clearing the sort controller first means any sort seen afterwards can only have
                // come from loading the saved configuration.
                configurations.SortFilterController = null;
                configurations._comboBoxSavedConfiguration.SelectedValue = "Walls by mark";
                sort = m.elementBrowser.bidBrowser.Sort;
                return false;
            }))
                form.ShowDialog(uiApp, "sp_m2c" + System.Guid.NewGuid().ToString("N") + ".xml");

            Assert.IsType<MODIFY2_TEST>(placedOn);
            Assert.Equal(new[] { null, "Walls by mark" }, listed);
            Assert.Single(boxes.Texts);
            Assert.Equal(new[] { "Mark" }, sort);
        }
    }
}
