/*
 * Checks the category picker form against a document holding two walls and a door, plus a linked
 * document holding one more wall. The grid lists only the categories present, picking one through
 * the form's OK handler returns it, and its element list gathers the walls from both documents. A
 * second case asks only for a category the model lacks and expects a message box and a cancelled
 * form.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.Common.Forms;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, Common/Forms/SelectCategoryModify2: model categories picked, their elements read.</summary>
    [Collection("020 settings folder")]
    public class ExtentionsSelectCategoryTests
    {
        /// <summary>
        /// Three walls in all: the array names the main document twice, so it gets two walls, and
        /// the link gets one.
        /// </summary>
        private static UIApplication Model()
        {
            var app = new Autodesk.Revit.ApplicationServices.Application();
            var doc = new Document(app);
            var link = new Document(app);
            link.SaveAs(Path.Combine(Path.GetTempPath(), "milatix-i7-link.xml"));
            foreach (var d in new[] { doc, doc, link })
                d.AddElement(new Wall { Category = d.Settings.Categories.get_Item(BuiltInCategory.OST_Walls) });
            doc.AddElement(new FamilyInstance { Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors) });
            doc.AddElement(new RevitLinkInstance { LinkedDocument = link });
            return new UIApplication(app) { ActiveUIDocument = new UIDocument(doc) };
        }

        private static void Pick(SelectCategoryModify2 form, string category)
        {
            var grid = form.dataGrid;
            grid.ClearSelection();
            // Single throws unless exactly one row carries that category name; the private OK
            // handler then runs as a button click would.
            grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Category"].Value == category).Selected = true;
            Priv.Call(form, "btOK_Click", form, System.EventArgs.Empty);
        }

        [Fact]
        public void SelectCategory_PicksAModelCategory_AndReadsItsElementsFromTheModelAndItsLinks()
        {
            var uiApp = Model();
            var form = new SelectCategoryModify2(uiApp, true);
            form.Show(); Application.DoEvents();
            // Only categories with elements appear, Doors before Walls; Windows, absent from both
            // documents, is not listed.
            Assert.Equal(new[] { "Doors", "Walls" }, form.dataGrid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Category"].Value));
            Pick(form, "Walls");
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal(new[] { "Walls" }, form.SelectedCategories.Keys.ToArray());
            var elements = form.CategoryElements;
            // Two walls in the main document plus one in the link make 3.
            Assert.Equal(3, elements.Count);
            Assert.Equal(3, form.CategoryElements.Count);   // read again: no duplicates
            // The one wall from another document, the link's, is marked read-only.
            Assert.Single(elements, e => e.ReadOnly && e.Element.Document != uiApp.ActiveUIDocument.Document);
            form.Dispose();
        }

        [Fact]
        public void SelectCategory_WithOnlyUnavailableCategoriesAsked_SaysSoAndCancels()
        {
            var uiApp = Model();
            using (var closer = DialogCloser.Start(f => f is SelectCategoryModify2))
            {
                // No window is in the model, so none of the asked categories is available.
                var form = new SelectCategoryModify2(uiApp) { CategoryIds = new HashSet<long> { (long)BuiltInCategory.OST_Windows } };
                form.Show(); Application.DoEvents();
                Assert.Equal(DialogResult.Cancel, form.DialogResult);
                Assert.Contains(closer.Seen, s => s.StartsWith("messageBoxCaptionMessage"));
                form.Dispose();
            }
        }
    }
}
