/*
 * Drives the add-in's element browser dialogs against one small in-memory model built by Model.
 * Each test builds the model and opens a dialog. A DialogCloser callback runs while the modal
 * dialog is open, reads its controls and copies what it sees into locals, which are asserted after
 * ShowDialog returns. Controls are reached by designer name through Controls.Find or through the
 * forms' own members, so renaming one breaks these tests. The xUnit collection makes the tests
 * that share the "020 settings folder" collection run one after another, never side by side.
 */
using System.Collections.Generic;
using Color = System.Drawing.Color;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.Global;
using MilaTix.Revit.Extentions.BID.AnalyzeQuantities;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;
using ElementFilter = MilaTix.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter;
using MilaTix.Revit.Extentions.UValue;
using MilaTix.Revit.Extentions.UValue.ElementBrowserInh;
using MilaTix.Tests.Support;
using Xunit;
using InsertElementsForm = MilaTix.Revit.Extentions.InsertElements.ByCategory.InsertElements;

namespace MilaTix.Tests
{
    /// <summary>
    /// Part 020: the element browser dialogs of the U-value calculation (UValue/ModifyForm), the quantity analysis
    /// (BID/AnalyzeQuantities/FormAnalyseQuantities1) and the insertion by category (InsertElements/ByCategory).
    /// </summary>
    [Collection("020 settings folder")]
    public class ExtentionsBrowsersBrTests
    {
        /// <summary>Three wall types (Exterior 400 placed nowhere), two walls of Generic 200, one of Generic 300, a door.</summary>
        private static UIApplication Model()
        {
            // Root is read only for the getter's effect, before any sp_*.xml settings file is
            // opened; the value itself is discarded.
            _ = TestSettingsFolder.Root;
            var doc = new Document();
            var walls = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls);
            var doors = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors);
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                // Exterior 400 gets no wall below, so it is the one wall type that is not placed;
                // the tint and type-browser tests rely on that.
                var types = new[] { "Generic 200", "Generic 300", "Exterior 400" }
                    .Select(n => doc.AddElement(new WallType { Category = walls, Name = n, FamilyName = "Basic Wall" })).ToList();
                // Two walls of Generic 200 and one of Generic 300 make three wall instances, the
                // row count the quantity and selection tests expect.
                foreach (var type in new[] { types[0], types[0], types[1] })
                {
                    var wall = doc.AddElement(new Wall { Category = walls });
                    wall.ChangeTypeId(type.Id);
                    // The mark is W plus the element id, so each wall gets a distinct mark.
                    wall.AddParameter("Mark", StorageType.String, "W" + wall.Id.Value);
                }
                var symbol = doc.AddElement(new FamilySymbol { Category = doors, Name = "Single 900", FamilyName = "Door" });
                // The door gives the model a second category, which the refused-selection test
                // needs.
                doc.AddElement(new FamilyInstance { Category = doors }).ChangeTypeId(symbol.Id);
                t.Commit();
            }
            // The document is made the active one, and every helper below reads it through
            // ActiveUIDocument.
            return new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(doc) };
        }

        /// <summary>
        /// Only wall instances are returned; the three wall types are excluded by
        /// WhereElementIsNotElementType.
        /// </summary>
        private static List<Element> Walls(UIApplication uiApp) =>
            new FilteredElementCollector(uiApp.ActiveUIDocument.Document).OfCategory(BuiltInCategory.OST_Walls).WhereElementIsNotElementType().ToList();

        private static List<Document> Documents(UIApplication uiApp) => new List<Document> { uiApp.ActiveUIDocument.Document };

        [Fact]
        public void UValue_browser_tints_the_rows_of_the_types_placed_in_the_model()
        {
            var uiApp = Model();
            // The three wall types, wrapped as ElementInfoCS, are what the U-value browser lists.
            var types = new FilteredElementCollector(uiApp.ActiveUIDocument.Document).OfCategory(BuiltInCategory.OST_Walls)
                .WhereElementIsElementType().Select(e => new ElementInfoCS(e, true)).ToList();
            // This is the back colour expected on rows of types that have instances; it is
            // compared with ==, so alpha and RGB must match exactly.
            var tint = Color.FromArgb(255, 220, 231, 163);

            var tinted = new Dictionary<string, bool>();
            DialogResult result;
            using (var form = new ModifyForm(uiApp, Documents(uiApp), types, null, "sp_UValue.xml"))
            using (DialogCloser.Start(f =>
            {
                if (f is ModifyForm m)
                {
                    // Single throws if elementBrowser2 is missing or duplicated, which fails the
                    // test from inside the callback.
                    var browser = (ElementBrowser)m.Controls.Find("elementBrowser2", true).Single();
                    // Rows are keyed by type name, and a row counts as tinted if any one of its
                    // cells carries the tint.
                    foreach (DataGridViewRow row in browser.bidBrowser.DataGridView.Rows)
                        tinted[((ElementInfoCS)row.Cells[ElementsToDataTable.ElementColumnName].Value).Type] =
                            row.Cells.Cast<DataGridViewCell>().Any(c => c.Style.BackColor == tint);
                }
                // Nothing is clicked, and the dialog ends as Cancel, as asserted below.
                return false;
            }))
            {
                result = form.ShowDialog(uiApp, Documents(uiApp), types, new HashSet<ElementInfoCS>(),
                    new UValueElementInfoControler("grouping_sp_UValue.xml", "sp_UValue.xml"));
            }

            Assert.Equal(DialogResult.Cancel, result);
            // Generic 200 and Generic 300 have walls and Exterior 400 has none, so only Exterior
            // 400 stays untinted.
            Assert.Equal(new Dictionary<string, bool> { ["Generic 200"] = true, ["Generic 300"] = true, ["Exterior 400"] = false }, tinted);
        }

        [Fact]
        public void Quantity_analysis_lists_a_categorys_elements_and_reads_its_schedulable_fields()
        {
            var uiApp = Model();
            var walls = Walls(uiApp).Select(w => new ElementInfoCS(w, true)).ToList();

            string title = null;
            int rows = 0, fields = 0;
            // CheckForScheduleColumns is set before ShowDialog; the test then expects at least one
            // schedulable field to be read for the walls.
            using (var form = new FormAnalyseQuantities1(uiApp, new AnalyseQuantities1(), "sp_Walls.xml") { CheckForScheduleColumns = true })
            using (DialogCloser.Start(f =>
            {
                if (f is FormAnalyseQuantities1 q)
                {
                    var browser = (ElementBrowserAQ1)q.Controls.Find("elementBrowser", true).Single();
                    title = q.Text;
                    // The browser's internal _dataTable and _schedulableFields are read directly;
                    // the row count should equal the three walls passed in.
                    rows = browser._dataTable.Rows.Count;
                    fields = browser._schedulableFields.Count;
                }
                return false;
            }))
            {
                form.ShowDialog(Documents(uiApp), walls, new HashSet<ElementInfoCS>(), "sp_Walls.xml", null);
            }

            // The title ends with the category name of the listed elements.
            Assert.EndsWith(" - Walls", title);
            Assert.Equal(3, rows);
            Assert.True(fields > 0);
        }

        [Fact]
        public void Insert_elements_OK_on_selected_walls_returns_OK_with_their_types_in_the_type_browser()
        {
            var uiApp = Model();
            // This wall has no category and is added outside the model's transaction; it is put
            // first in the selection and must not reach the type browser.
            var loose = uiApp.ActiveUIDocument.Document.AddElement(new Wall());   // no category: passed over, also when the file is named
            // The selection is the loose wall plus the three model walls.
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { loose.Id }.Concat(Walls(uiApp).Select(w => w.Id)).ToList());

            List<string> symbols = null;
            string title = null;
            DialogResult result;
            using (var form = new InsertElementsForm())
            using (DialogCloser.Start(f =>
            {
                if (!(f is InsertElementsForm ie)) return false;
                title = ie.Text;
                // The type names from _allElements are sorted, so the check does not depend on the
                // browser's order.
                symbols = ie.elementBrowserSymbols._allElements.Select(e => e.Type).OrderBy(n => n).ToList();
                ((Button)ie.Controls.Find("buttonOK", true).Single()).PerformClick();
                return true;
            }))
            {
                result = form.ShowDialog(uiApp);
            }

            Assert.Equal(DialogResult.OK, result);
            Assert.EndsWith(" - Walls", title);
            // Only the types of selected walls appear: Exterior 400 is absent, and Generic 200
            // shows once despite having two walls.
            Assert.Equal(new[] { "Generic 200", "Generic 300" }, symbols);
        }

        [Fact]
        public void Insert_elements_types_entry_opens_with_every_wall_type()
        {
            var uiApp = Model();
            List<string> types = null;
            using (var form = new InsertElementsForm())
            using (DialogCloser.Start(f =>
            {
                if (f is InsertElementsForm ie)
                    types = ie.elementBrowser.GetGridViewElements().Select(e => e.Name).OrderBy(n => n).ToList();
                return false;
            }))
            {
                // With the second argument true, the types entry opens and lists every wall type,
                // placed or not.
                form.ShowDialog(uiApp, true);
            }

            Assert.Equal(new[] { "Exterior 400", "Generic 200", "Generic 300" }, types);
        }

        [Fact]
        public void Insert_elements_shows_the_users_selected_wall_selected_among_the_walls()
        {
            var uiApp = Model();
            // This is the middle wall of three, and the browser must select exactly its row.
            var wall = Walls(uiApp)[1];
            uiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> { wall.Id });
            List<ElementId> selected = null;
            int rows = 0;
            using (var form = new InsertElementsForm())
            using (DialogCloser.Start(f =>
            {
                if (!(f is InsertElementsForm ie)) return false;
                var grid = ie.elementBrowser.bidBrowser.DataGridView;
                rows = grid.Rows.Count;
                // Selected rows are read back through their elements' ids, so row order does not
                // matter.
                selected = grid.SelectedRows.Cast<DataGridViewRow>().Select(r => ((ElementInfoCS)r.Cells[ElementsToDataTable.ElementColumnName].Value).Element.Id).ToList();
                return false;
            }))
            {
                form.ShowDialog(uiApp);
            }

            Assert.Equal(3, rows);
            Assert.Equal(new[] { wall.Id }, selected);
        }

        [Fact]
        public void Insert_elements_field_groups_come_from_the_grouping_file_and_all_groups_adds_every_group()
        {
            // Root is read for the getter's effect before the grouping file is written.
            _ = TestSettingsFolder.Root;
            var controller = new ElementInfoControlerModify2("grouping_sp_Doors.xml", "sp_Doors.xml");
            // The chosen groups are written through the controller's filter for sp_Doors.xml
            // before the form reads them back.
            controller.GetFilter(out ElementFilter filter, out ElementFilterSelected selected);
            selected.Groups = new List<string> { "Host", "Costs" };
            filter.SerializeSelected(selected);

            using (var form = new InsertElementsForm())
            {
                // Common is added to the two chosen groups even though it was not among them.
                Assert.Equal(ElementFieldGroups.Common | ElementFieldGroups.Host | ElementFieldGroups.Costs, form.GetAgregattedGroups("sp_Doors.xml"));
                // With true, all six groups come back, whatever was chosen.
                Assert.Equal(ElementFieldGroups.Common | ElementFieldGroups.Architectural | ElementFieldGroups.Host | ElementFieldGroups.Mechanical
                    | ElementFieldGroups.Costs | ElementFieldGroups.Assembly, form.GetAgregattedGroups("sp_Doors.xml", true));
            }
        }

        [Fact]
        public void Insert_elements_refuses_a_selection_with_a_category_outside_CategoryIds_and_is_not_shown()
        {
            var uiApp = Model();
            // The selection holds every instance, three walls and the door, so one category falls
            // outside CategoryIds.
            uiApp.ActiveUIDocument.Selection.SetElementIds(new FilteredElementCollector(uiApp.ActiveUIDocument.Document)
                .WhereElementIsNotElementType().Select(e => e.Id).ToList());

            bool shown = false;
            DialogResult result;
            using (var form = new InsertElementsForm { CategoryIds = new HashSet<long> { (long)BuiltInCategory.OST_Walls } })
            using (var closer = DialogCloser.Start(f => { shown |= f is InsertElementsForm; return false; }))
            {
                result = form.ShowDialog(uiApp);
                // The closer saw exactly one window, and since shown stays false, that window was
                // not the insert form.
                Assert.Single(closer.Seen);
            }

            Assert.Equal(DialogResult.Cancel, result);
            Assert.False(shown);
        }
    }
}
