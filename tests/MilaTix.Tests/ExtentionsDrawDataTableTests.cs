/*
 * Tests for the form that draws a DataGridView's contents as a table in a drafting view. Model
 * builds a document with a drafting view family type and a text note type. Grid builds a grid with
 * a string Mark column and a double Area column headed "Net Area". Draw runs the private draw
 * handler inside a transaction the caller opens, and Texts lists the text notes owned by a view.
 * The tests cover a total row with rounding, redrawing into the table of the same name, rejected
 * names and row limits. A last test covers the modeless path, where the draw is queued and later
 * runs in a transaction of its own.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using View = Autodesk.Revit.DB.View;
using MilaTix.Revit.Extentions.DrawDataTable;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, DrawDataTable: a grid's data drawn as a table in a drafting view.</summary>
    [Collection("020 settings folder")]
    public class ExtentionsDrawDataTableTests
    {
        private static UIApplication Model()
        {
            var doc = new Document();
            doc.AddElement(new ViewFamilyType { Name = "Drafting", ViewFamily = ViewFamily.Drafting });
            var type = doc.AddElement(new TextNoteType { Name = "2.5mm Arial" });
            // Revit stores lengths in feet, so 2.5 mm is given as 2.5 / 304.8 ≈ 0.0082 ft.
            type.AddParameter("Text Size", StorageType.Double, 2.5 / 304.8);
            return new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(doc) };
        }

        private static DataGridView Grid(Form host, params (string mark, double area)[] rows)
        {
            // Without the new-row placeholder, the grid's row count is exactly the rows added.
            var grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Mark", ValueType = typeof(string) });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Area", HeaderText = "Net Area", ValueType = typeof(double) });
            host.Controls.Add(grid);
            // The host is shown before the rows are added, so the grid has a handle when it fills.
            host.Show(); Application.DoEvents();
            // Rows.Add returns the new row's index, and that row's Area cell is given the double
            // value type.
            foreach (var r in rows) grid.Rows[grid.Rows.Add(r.mark, r.area)].Cells[1].ValueType = typeof(double);
            return grid;
        }

        private static void Draw(UIApplication uiApp, TableDataFormatForm form)
        {
            // Draw opens the transaction itself; the form does this only on the modeless path.
            using (var t = new Transaction(uiApp.ActiveUIDocument.Document, "table"))
            {
                t.Start();
                Priv.Call(form, "ButtonDraw_Click", form, System.EventArgs.Empty);
                t.Commit();
            }
        }

        private static string[] Texts(Document doc, View view) =>
            new FilteredElementCollector(doc).WherePasses(new ElementOwnerViewFilter(view.Id)).OfClass(typeof(TextNote)).Cast<TextNote>().Select(n => n.Text).ToArray();

        [Fact]
        public void TableDataFormat_DrawsTheGridWithATotal_ThenUpdatesTheTableOfTheSameName()
        {
            var uiApp = Model();
            var doc = uiApp.ActiveUIDocument.Document;
            using (var host = new Form())
            {
                // The areas add up to 10.25 + 4.5 + 1 = 15.75, which is the total checked below.
                var grid = Grid(host, ("R1", 10.25), ("R2", 4.5), ("R3", 1));
                using (var form = new TableDataFormatForm(grid, uiApp, "Table", null))
                {
                    form.Show(); Application.DoEvents();
                    Priv.Get<TextBox>(form, "TextBoxDraftingName").Text = "Room areas";
                    Priv.Get<ListBox>(form, "ListBoxFields").SelectedIndex = 2;
                    Priv.Get<CheckBox>(form, "checkBoxCalculateTotal").Checked = true;
                    Priv.Get<ComboBox>(form, "ComboBoxRounding").SelectedIndex = 2;   // two decimals
                    // Three grid rows plus the total row make the four rows counted.
                    Assert.Equal("4", Priv.Get<Label>(form, "labelNumberOfRows").Text);
                    Draw(uiApp, form);
                }
                var view = doc.Elements.OfType<ViewDrafting>().Single();
                Assert.Equal("Room areas", view.Name);
                var texts = Texts(doc, view);
                Assert.Contains("Net Area", texts);
                Assert.Contains("R2", texts);
                // Both sides use ToString("F2") in the current culture, so "15.75" is compared in
                // the same format the form produced.
                Assert.Contains(15.75.ToString("F2"), texts);
                Assert.Contains(4.5.ToString("F2"), texts);
                // The drawn notes and lines are gathered in a group named after the view, and at
                // least one member is a detail curve.
                var group = doc.Elements.OfType<Group>().Single();
                Assert.Equal("Room areas", group.Name);
                Assert.Contains(group.GetMemberIds(), id => doc.GetElement(id) is DetailCurve);

                // R1 becomes 20.0, so the update can be seen in the redrawn texts.
                grid.Rows[0].Cells[1].Value = 20.0;
                using (var form = new TableDataFormatForm(grid, uiApp, "Table", null))
                {
                    form.Show(); Application.DoEvents();
                    Priv.Get<RadioButton>(form, "radioButtonUpdate").Checked = true;
                    // In update mode the new form already offers the existing view of that name.
                    Assert.Equal("Room areas", Priv.Get<ComboBox>(form, "ComboBoxDraftingViews").Text);
                    Draw(uiApp, form);
                }
                // Updating reuses the view and its group. R1 appears once, so the old notes are
                // replaced, not duplicated.
                Assert.Single(doc.Elements.OfType<ViewDrafting>());
                texts = Texts(doc, view);
                Assert.Contains(20.0.ToString("F1"), texts);   // a new form starts at one decimal
                Assert.DoesNotContain("R4", texts);
                Assert.Equal(1, texts.Count(x => x == "R1"));
                Assert.Single(doc.Elements.OfType<Group>());
            }
        }

        [Fact]
        public void TableDataFormat_RowsPerSheetSplitTheTable_AndEmptyOrInvalidNamesDrawNothing()
        {
            var uiApp = Model();
            var doc = uiApp.ActiveUIDocument.Document;
            using (var host = new Form())
            {
                var grid = Grid(host, ("A", 1), ("B", 2), ("C", 3));
                // This overload gets no default name, so the first draw has an empty view name and
                // must be refused.
                using (var form = new TableDataFormatForm(grid, uiApp, null))
                {
                    form.Show(); Application.DoEvents();
                    // The closer handles dialogs owned by the table form or by the host. Each
                    // refused case must show one whose text starts with "Revit", and must create
                    // no view.
                    using (var closer = DialogCloser.Start(f => f is TableDataFormatForm || f == host))
                    {
                        Draw(uiApp, form);
                        Assert.NotEmpty(closer.Seen.Where(s => s.StartsWith("Revit")));
                    }
                    Assert.Empty(doc.Elements.OfType<ViewDrafting>());
                    // Each name is refused; "Table [1]" contains brackets and "x:y" contains a
                    // colon.
                    foreach (var bad in new[] { "Table [1]", "x:y" })
                        using (var closer = DialogCloser.Start(f => f is TableDataFormatForm || f == host))
                        {
                            Priv.Get<TextBox>(form, "TextBoxDraftingName").Text = bad;
                            Draw(uiApp, form);
                            Assert.NotEmpty(closer.Seen.Where(s => s.StartsWith("Revit")));
                        }
                    Assert.Empty(doc.Elements.OfType<ViewDrafting>());
                    using (var closer = DialogCloser.Start(f => f is TableDataFormatForm || f == host))
                    {
                        Priv.Get<TextBox>(form, "TextBoxDraftingName").Text = "Split";
                        Priv.Get<CheckBox>(form, "checkBoxMaximumNumberOfRows").Checked = true;
                        Priv.Get<TextBox>(form, "TextBoxMaximumNumberOfRows").Text = "x";   // not a number of rows
                        Draw(uiApp, form);
                        Assert.NotEmpty(closer.Seen.Where(s => s.StartsWith("Revit")));
                    }
                    Assert.Empty(doc.Elements.OfType<ViewDrafting>());
                    Priv.Get<TextBox>(form, "TextBoxDraftingName").Text = "Split";
                    Priv.Get<CheckBox>(form, "checkBoxMaximumNumberOfRows").Checked = true;
                    // At two rows per part, three rows are drawn as 2 + 1, so the header "Mark"
                    // appears twice.
                    Priv.Get<TextBox>(form, "TextBoxMaximumNumberOfRows").Text = "2";
                    Draw(uiApp, form);
                }
                var view = doc.Elements.OfType<ViewDrafting>().Single();
                Assert.Equal(2, Texts(doc, view).Count(t => t == "Mark"));
            }
        }
    
        [Fact]
        public void TableDataFormat_Modeless_DrawsWhenTheHostRunsTheQueuedTask_InItsOwnTransaction()
        {
            var uiApp = Model();
            var doc = uiApp.ActiveUIDocument.Document;
            // The list's Add method stands in for the host's queue: the form hands it the draw as
            // an action instead of running it.
            var queued = new System.Collections.Generic.List<System.Action>();
            using (var host = new Form())
            {
                var grid = Grid(host, ("A", 1), ("B", 2));
                // With initTransaction4Modless set, the queued action opens and commits its own
                // transaction.
                var form = new TableDataFormatForm(grid, uiApp, "Table", queued.Add) { initTransaction4Modless = true };
                form.Show(); Application.DoEvents();
                Priv.Get<TextBox>(form, "TextBoxDraftingName").Text = "Later";
                // Unlike Draw, no transaction is open here. Clicking hides the form and queues one
                // action, and draws nothing yet.
                Priv.Call(form, "ButtonDraw_Click", form, System.EventArgs.Empty);
                Assert.False(form.Visible);
                Assert.Empty(doc.Elements.OfType<ViewDrafting>());
                Assert.Single(queued);
                queued[0]();   // the host's idle time: no transaction is open
                var view = doc.Elements.OfType<ViewDrafting>().Single();
                Assert.Equal("Later", view.Name);
                Assert.Contains("B", Texts(doc, view));
                // Once the action has run, the document is no longer modifiable, so the action
                // closed the transaction it opened.
                Assert.False(doc.IsModifiable);
            }
        }
    }
}
