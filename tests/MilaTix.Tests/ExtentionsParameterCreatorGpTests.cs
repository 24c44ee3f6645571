/*
 * Tests parameter creation from data-file rows, the grouping dialog and the text-parameter getter.
 * Each test runs on a new project document that Walls fills with walls and one door. The creator
 * forms are shown modelessly. Their private click handlers are invoked through reflection. Message
 * boxes are recorded by MessageBoxTexts inside a DialogCloser, and Messages reads them after
 * pumping the message loop. Grouping tests write their own grouping file through
 * GroupingController and open the dialog modally, driving it from the closer callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.DataReader;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;
using MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Tests.Support;
using MilaTix.Utilities.AppDomainUtils;
using Xunit;
using Color = System.Drawing.Color;
using KnownColor = System.Drawing.KnownColor;

namespace MilaTix.Tests
{
    /// <summary>Part 020, Common/Controls: parameters created from data rows, the grouping dialog, the text parameters getter.</summary>
    [Collection("020 settings folder")]
    public class ExtentionsParameterCreatorGpTests
    {
        /// <summary>
        /// Copies a fixture from the Data/ParameterCreator folder in the test output into a new
        /// temporary folder with a GUID name and returns the copy's path. Each test therefore works
        /// on its own file.
        /// </summary>
        private static string DataFile(string name)
        {
            // The value is discarded; it is read only for whatever getting the property sets up
            // before the file is copied.
            _ = TestSettingsFolder.Root;
            var dir = Path.Combine(Path.GetTempPath(), "MilaTixTests", "parametercreator" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, name);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "ParameterCreator", name), path);
            return path;
        }

        /// <summary>
        /// Builds a new project document holding count walls with Mark values W1, W2, and so on,
        /// plus one door of the Doors category. For example, count 3 gives the marks W1, W2 and W3.
        /// It returns a UIApplication whose active document is that project.
        /// </summary>
        private static UIApplication Walls(int count, out List<Element> walls, out Element door)
        {
            var app = new Autodesk.Revit.ApplicationServices.Application();
            var doc = app.NewProjectDocument("");
            var category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls);
            walls = new List<Element>();
            for (int i = 0; i < count; i++)
            {
                var wall = doc.AddElement(new Wall { Category = category });
                wall.AddParameter("Mark", StorageType.String, "W" + (i + 1));
                walls.Add(wall);
            }
            door = doc.AddElement(new FamilyInstance { Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors) });
            return new UIApplication(app) { ActiveUIDocument = new UIDocument(doc) };
        }

        // The texts of the message boxes shown (the creator form itself is left open).
        private static List<string> Messages(DialogCloser dialogs, MessageBoxTexts texts)
        {
            // The loop is pumped, then the thread waits half a second, then the loop is pumped
            // again, so that boxes raised by the click have time to reach the closer.
            Application.DoEvents();
            System.Threading.Thread.Sleep(500);
            Application.DoEvents();
            // The list is copied under a lock because the handler can add to it while it is being
            // read.
            lock (texts.Texts) return texts.Texts.ToList();
        }

        /// <summary>
        /// Calls the form's private create handler directly, with a null sender and empty
        /// arguments, as a button click would.
        /// </summary>
        private static void ClickCreate(GeneralParameterCreatorForm form) =>
            typeof(GeneralParameterCreatorForm).GetMethod("buttonCreateProjectParameters_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { null, EventArgs.Empty });

        [Fact]
        public void RowOfATextFileCreatesItsColumnsAsSharedParametersAndWritesItsValuesToTheSelectedElements()
        {
            var uiApp = Walls(3, out var walls, out _);
            var doc = uiApp.ActiveUIDocument.Document;
            var texts = new MessageBoxTexts();
            // Only the first two walls are handed to the form; the third stays outside the
            // selection.
            using (var form = new GeneralParameterCreatorForm(uiApp, "Create parameters", walls.Take(2).ToList()))
            using (var dialogs = DialogCloser.Start(f => f is GeneralParameterCreatorForm || texts.Handler(f)))
            {
                form.Show();
                form.dataReader.OpenFileFromString(DataFile("Walls.OST_Walls.txt"));
                Application.DoEvents();
                var grid = form.dataReader.bidBrowser.DataGridView;
                // A dark-gray header marks a file column that does not yet exist as a parameter;
                // after creation it returns to the Control color.
                Assert.Equal(Color.DarkGray, grid.Columns["Fire Class"].HeaderCell.Style.BackColor);

                grid.ClearSelection();
                // Exactly one row must have Supplier "Stonecraft". It becomes the only selected
                // row, so its values are the ones written.
                grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Supplier"].Value == "Stonecraft").Selected = true;
                // No transaction is open, as when a grid command shows the dialog.
                ClickCreate(form);

                // The one message tells what was created (the keys stand for the texts: no translations here).
                Assert.Equal(new[] { "messageSharedParametersExist\nmessageSharedParametersCreatedNew" }, Messages(dialogs, texts));
                Assert.True(form.CreateProjectParametersRun);
                foreach (var wall in walls.Take(2))
                {
                    Assert.Equal("EI 90", wall.LookupParameter("Fire Class").AsString());
                    Assert.Equal("Stonecraft", wall.LookupParameter("Supplier").AsString());
                    Assert.True(wall.LookupParameter("Fire Class").IsShared);
                }
                // The third wall is of the bound category: it has the parameter, but no value was written to it.
                Assert.Null(walls[2].LookupParameter("Fire Class").AsString());
                // The shared-parameter file must now contain the "General Parameters" group and a
                // TEXT definition for Fire Class.
                var file = File.ReadAllLines(ApplicationData.GetFileName(SharedParameters.tools4RevitSharedFile));
                Assert.Contains(file, l => l.StartsWith("GROUP\t") && l.EndsWith("\tGeneral Parameters"));
                Assert.Contains(file, l => l.StartsWith("PARAM\t") && l.Contains("\tFire Class\tTEXT\t"));
                Assert.Equal(Color.FromKnownColor(KnownColor.Control), grid.Columns["Fire Class"].HeaderCell.Style.BackColor);
            }
        }

        [Fact]
        public void WizardOk_AppliesTheSelectedRowToTheElements()
        {
            var uiApp = Walls(2, out var walls, out _);
            var texts = new MessageBoxTexts();
            using (var form = new GeneralParameterCreatorFormWithWizzard(uiApp, "Create parameters", walls))
            using (var dialogs = DialogCloser.Start(f => f is GeneralParameterCreatorFormWithWizzard || texts.Handler(f)))
            {
                form.Show();
                form.dataReader.OpenFileFromString(DataFile("Walls.OST_Walls.txt"));
                Application.DoEvents();
                var grid = form.dataReader.bidBrowser.DataGridView;
                grid.ClearSelection();
                grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Supplier"].Value == "Stonecraft").Selected = true;
                typeof(GeneralParameterCreatorFormWithWizzard).GetMethod("buttonOk_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, EventArgs.Empty });
                // Called only to pump the message loop and let any boxes be handled; the returned
                // texts are not checked.
                Messages(dialogs, texts);

                Assert.Equal(DialogResult.OK, form.DialogResult);
                // Both walls given to the wizard receive the selected row's Supplier value.
                Assert.All(walls, w => Assert.Equal("Stonecraft", w.LookupParameter("Supplier").AsString()));
            }
        }

        [Fact]
        public void AnElementOfAnotherCategoryStopsTheCreationWithAMessage()
        {
            var uiApp = Walls(1, out var walls, out var door);
            var texts = new MessageBoxTexts();
            // Adding the door gives the element list two categories, which the walls file refuses.
            using (var form = new GeneralParameterCreatorForm(uiApp, "Create parameters", new List<Element> { walls[0], door }))
            using (var dialogs = DialogCloser.Start(f => f is GeneralParameterCreatorForm || texts.Handler(f)))
            {
                form.Show();
                form.dataReader.OpenFileFromString(DataFile("Walls.OST_Walls.txt"));
                Application.DoEvents();
                form.dataReader.bidBrowser.DataGridView.Rows[0].Selected = true;
                ClickCreate(form);

                Assert.Equal(new[] { "messageWrogFileCategory" }, Messages(dialogs, texts));
                Assert.Null(walls[0].LookupParameter("Fire Class"));
                // No binding may be left in the document, so the refusal comes before any
                // parameter is created.
                Assert.Equal(0, uiApp.ActiveUIDocument.Document.ParameterBindings.Size);
                Assert.False(form.CreateProjectParametersRun);
            }
        }
    
        /// <summary>
        /// Only Mark and Finish are expected. Mark is made a text parameter. Wall Id is text but
        /// read-only, and Height is a length, so both are dropped. Finish exists only on the second
        /// wall yet is still listed for the category. Door Code belongs to the door's category.
        /// </summary>
        [Fact]
        public void TextParametersGetterListsTheEditableVisibleInstanceTextParametersOfTheCategory()
        {
            var uiApp = Walls(2, out var walls, out var door);
            var doc = uiApp.ActiveUIDocument.Document;
            using (var t = new Transaction(doc, "parameters"))
            {
                t.Start();
                foreach (var wall in walls)
                {
                    wall.LookupParameter("Mark").Definition.SetDataType(SpecTypeId.String.Text);
                    var id = wall.AddParameter("Wall Id", StorageType.String, "x");
                    id.Definition.SetDataType(SpecTypeId.String.Text);
                    id.IsReadOnly = true;
                    wall.AddParameter("Height", StorageType.Double, 3.0).Definition.SetDataType(SpecTypeId.Length);
                }
                walls[1].AddParameter("Finish", StorageType.String, "").Definition.SetDataType(SpecTypeId.String.Text);
                door.AddParameter("Door Code", StorageType.String, "").Definition.SetDataType(SpecTypeId.String.Text);
                t.Commit();
            }

            var found = InstaceTextParametersGetter.GetAllVisibleInstanceParameters(doc, walls[0].Category, SpecTypeId.String.Text);

            Assert.Equal(new[] { "Finish", "Mark" }, found.Keys.OrderBy(k => k));
            Assert.True(found["Mark"].Instance);
        }

        [Fact]
        public void TextParameterPickedFromNoneWhenTheListIsCancelled()
        {
            var uiApp = Walls(1, out var walls, out _);
            using (var t = new Transaction(uiApp.ActiveUIDocument.Document, "parameters"))
            {
                t.Start();
                walls[0].LookupParameter("Mark").Definition.SetDataType(SpecTypeId.String.Text);
                t.Commit();
            }
            string name;
            // A closer with no callback dismisses the parameter list, which the getter treats as a
            // cancel and answers with an empty string.
            using (var dialogs = DialogCloser.Start())
                name = InstaceTextParametersGetter.GetTextParameter(uiApp.ActiveUIDocument.Document, walls[0].Category);

            Assert.Equal("", name);
        }
    
        /// <summary>
        /// Writes a grouping file whose only field is groupBy, under a GUID-based name. It returns
        /// a controller built from that grouping file and a matching "sp_" file name.
        /// </summary>
        private static ElementInfoControler4SelectedParameters GroupingController(string groupBy)
        {
            _ = TestSettingsFolder.Root;
            var name = "grouping" + Guid.NewGuid().ToString("N");
            var selected = new ElementFilterSelected();
            selected.Fields.Add(groupBy);
            selected.Serialize("grouping_sp_" + name + ".xml");
            return new ElementInfoControler4SelectedParameters("grouping_sp_" + name + ".xml", "sp_" + name + ".xml");
        }

        [Fact]
        public void GroupingDialogGroupsTheWallsByTheParameterOfItsGroupingFile()
        {
            var uiApp = Walls(3, out var walls, out _);
            var doc = uiApp.ActiveUIDocument.Document;
            // Walls 0 and 2 get "EI 60" and wall 1 gets "EI 90", so the groups should hold two
            // walls and one wall. Note is read-only only on wall 1.
            using (var t = new Transaction(doc, "ratings"))
            {
                t.Start();
                walls[0].AddParameter("Fire Rating", StorageType.String, "EI 60");
                walls[1].AddParameter("Fire Rating", StorageType.String, "EI 90");
                foreach (var w in walls) w.AddParameter("Note", StorageType.String, "n").IsReadOnly = w == walls[1];
                walls[2].AddParameter("Fire Rating", StorageType.String, "EI 60");
                t.Commit();
            }
            var elements = walls.Select(w => new ElementInfoCS(w, false)).ToList();
            List<string> groups = null;
            var locked = new List<string>();
            DialogResult result;
            using (var form = new FormModifyElementsGroupingByParameters(uiApp, "Group walls", GroupingController("Fire Rating")))
            using (DialogCloser.Start(f =>
            {
                if (!(f is FormModifyElementsGroupingByParameters shown)) return false;
                var tree = shown.elementBrowser.bidBrowser.TreeView;
                groups = new List<string>();
                // Selecting each group node fills the grid with that group's walls, so the row
                // count after selection is the group's size, for example "EI 60:2".
                foreach (TreeNode node in tree.Nodes[0].Nodes)
                {
                    tree.SelectedNode = node;
                    groups.Add(node.Text + ":" + shown.elementBrowser.bidBrowser.DataGridView.Rows.Count);
                    // walls have no view name; a read-only parameter's cell is still locked
                    var cell = shown.elementBrowser.bidBrowser.DataGridView.Rows[0].Cells["Note"];
                    _ = cell.FormattedValue;
                    // A group is recorded as locked when the Note cell of its first row is
                    // read-only. Only the EI 90 group holds the wall with the read-only Note.
                    if (cell.ReadOnly) locked.Add(node.Text);
                }
                ((Button)shown.Controls.Find("buttonOK", true)[0]).PerformClick();
                return true;
            }))
            {
                // All three walls are passed, with the first one as the preselected element.
                result = form.ShowDialog(new List<Document> { doc }, elements, new HashSet<ElementInfoCS> { elements[0] });
                Assert.True(form.IsLoaded);
                // The data table still holds all three walls after the dialog closes, not just one
                // group.
                Assert.Equal(3, form.GetElementBrowser().GetDataTable().Rows.Count);
            }

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(new[] { "EI 60:2", "EI 90:1" }, groups.OrderBy(g => g));
            Assert.Equal(new[] { "EI 90" }, locked);
        }

        [Fact]
        public void GroupingDialogIsNotShownWithoutElements()
        {
            var uiApp = Walls(1, out _, out _);
            using (var form = new FormModifyElementsGroupingByParameters(uiApp, "Group walls", GroupingController("Mark")))
            using (var dialogs = DialogCloser.Start())
            {
                // With an empty element list the dialog returns Cancel before loading, so the
                // closer sees no window at all.
                var result = form.ShowDialog(new List<Document> { uiApp.ActiveUIDocument.Document }, new List<ElementInfoCS>(), new HashSet<ElementInfoCS>());

                Assert.Equal(DialogResult.Cancel, result);
                Assert.False(form.IsLoaded);
                Assert.Empty(dialogs.Seen);
            }
        }
    }
}
