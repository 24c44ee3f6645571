using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.DrawDataTable;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    [Collection("Modal dialogs")]
    public class DrawDataTableTests
    {
        private static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        [Fact]
        public void AGridIsDrawnAsATableOfTextsInANewDraftingView_WithItsTotal_AndOfferedForUpdate()
        {
            var doc = new Document();
            var uiApp = new UIApplication(null) { ActiveUIDocument = new UIDocument(doc) };
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                doc.AddElement(new ViewFamilyType { Name = "Drafting View", ViewFamily = ViewFamily.Drafting });
                var text = doc.AddElement(new TextNoteType { Name = "2.5mm Arial" });
                text.AddParameter("Text Size", StorageType.Double, 2.5 / 304.8, BuiltInParameter.TEXT_SIZE);
                t.Commit();
            }
            var data = new DataTable();
            data.Columns.Add("Mark", typeof(string));
            data.Columns.Add("Length", typeof(double));
            data.Rows.Add("P1", 1.25);
            data.Rows.Add("P2", 2.5);
            data.Rows.Add("P3", 4.0);
            using (var host = new Form())
            {
                var grid = new DataGridView { DataSource = data, Dock = DockStyle.Fill, AllowUserToAddRows = false };
                host.Controls.Add(grid);
                host.Show();

                using (var t = new Transaction(doc, "table"))
                {
                    t.Start();
                    var form = new TableDataFormatForm(grid, uiApp, null);
                    form.Show();
                    Field<TextBox>(form, "TextBoxDraftingName").Text = "Pipe table";
                    Field<ListBox>(form, "ListBoxFields").SelectedIndex = 2;
                    Field<CheckBox>(form, "checkBoxCalculateTotal").Checked = true;
                    Field<Button>(form, "buttonOK").PerformClick();
                    t.Commit();
                }

                var view = new FilteredElementCollector(doc).OfClass(typeof(ViewDrafting)).Cast<Autodesk.Revit.DB.View>().Single();
                Assert.Equal("Pipe table", view.Name);
                var group = new FilteredElementCollector(doc).OfClass(typeof(Group)).Cast<Group>().Single();
                Assert.Equal(("Pipe table", view.Id), (group.Name, group.OwnerViewId));
                var texts = new FilteredElementCollector(doc).OfClass(typeof(TextNote)).Cast<TextNote>().Select(n => n.Text).ToList();
                // header, three rows (each with its number) and the total of Length
                Assert.Equal(new[] { "globalCaptionRowNumber", "Mark", "Length", "1", "P1", "1.25", "2", "P2", "2.5", "3", "P3", "4", "Total", "7.75" }, texts);
                Assert.All(group.GetMemberIds(), id => Assert.Equal(view.Id, doc.GetElement(id).OwnerViewId));

                var again = new TableDataFormatForm(grid, uiApp, null);
                again.Show();
                Assert.True(Field<RadioButton>(again, "radioButtonUpdate").Enabled);
                Assert.Equal(new object[] { "Pipe table" }, Field<ComboBox>(again, "ComboBoxDraftingViews").Items.Cast<object>());
                again.Close();
            }
        }
    }
}
