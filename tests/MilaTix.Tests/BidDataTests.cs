/*
 * Builds a small Revit model in memory and drives the bid data control over it the way a user or a
 * hosting window would. Model creates three walls and two doors inside one committed transaction.
 * Control shows the control in a form and wires it up in a fixed order: document container, bid
 * data holder, content controllers, commands manager, then the tree. Each fact then acts through
 * menu handlers, buttons or dialogs answered by DialogCloser, and checks element parameters, grid
 * rows and whether a transaction was left open. The last two facts use CommandManager on its own,
 * with no control.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.BimTreeCore;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.BIDGUI;
using MilaTix.Revit.Extentions.BIDGUI.CommandManager;
using MilaTix.Revit.Extentions.BIDGUI.UserControls;
using MilaTix.Revit.Extentions.Common.Controls.DataReader;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, BIDGUI/: the bid data control, its command framework and its view control.</summary>
    [Collection("020 settings folder")]
    public class BidDataTests
    {
        /// <summary>Three walls (two types of one family) and two doors, each with a Mark and Comments.</summary>
        private class Model
        {
            /// <summary>
            /// Every element is added to this document inside the constructor's transaction, so it
            /// is no longer modifiable once the constructor returns.
            /// </summary>
            public Document Doc = new Document();
            public UIApplication UiApp;
            /// <summary>
            /// Index i holds the wall whose Mark is "W" + (3 - i). So Walls[0] is W3, Walls[1] is
            /// W2 and Walls[2] is W1. Facts that reach walls by index depend on this reversed
            /// order.
            /// </summary>
            public List<Wall> Walls = new List<Wall>();
            public List<FamilyInstance> Doors = new List<FamilyInstance>();
            /// <summary>
            /// These come from the document's own category settings, so the categories passed to
            /// BidDataHolder are the ones the elements carry.
            /// </summary>
            public Category WallsCategory, DoorsCategory;

            public Model()
            {
                WallsCategory = Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls);
                DoorsCategory = Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors);
                // The types, walls and doors are created in one transaction, and the commit at the
                // end leaves the document closed for the facts that assert IsModifiable is false.
                using (var t = new Transaction(Doc, "model"))
                {
                    t.Start();
                    var w200 = Doc.AddElement(new WallType { Name = "Basic 200", FamilyName = "Basic Wall", Category = WallsCategory });
                    var w300 = Doc.AddElement(new WallType { Name = "Basic 300", FamilyName = "Basic Wall", Category = WallsCategory });
                    var door = Doc.AddElement(new FamilySymbol { Name = "900x2100", FamilyName = "Door", Category = DoorsCategory });
                    for (int i = 0; i < 3; i++)
                    {
                        // Wall i runs along y at x = 10·i, and its box spans x from 10·i to 10·i +
                        // 1. For example, W2 (i = 1) spans 10..11 and W1 (i = 2) spans 20..21,
                        // which the section box fact relies on.
                        var w = Doc.AddElement(new Wall { Category = WallsCategory, Location = new LocationCurve(Line.CreateBound(new XYZ(10 * i, 0, 0), new XYZ(10 * i, 10, 0))),
                            BoundingBox = new BoundingBoxXYZ { Min = new XYZ(10 * i, 0, 0), Max = new XYZ(10 * i + 1, 10, 3) } });
                        // Walls 0 and 1 (W3, W2) get Basic 200, and wall 2 (W1) gets Basic 300,
                        // both in family Basic Wall.
                        w.ChangeTypeId(i < 2 ? w200.Id : w300.Id);
                        w.AddParameter("Mark", StorageType.String, "W" + (3 - i));
                        // Comments starts empty, so facts can tell written values from untouched
                        // ones by comparing against "".
                        w.AddParameter("Comments", StorageType.String, "");
                        Walls.Add(w);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        // Door i stands at x = i, y = 5, and both doors share the single 900x2100
                        // symbol.
                        var d = Doc.AddElement(new FamilyInstance { Category = DoorsCategory, Location = new LocationPoint(new XYZ(i, 5, 0)) });
                        d.ChangeTypeId(door.Id);
                        d.AddParameter("Mark", StorageType.String, "D" + i);
                        d.AddParameter("Comments", StorageType.String, "");
                        Doors.Add(d);
                    }
                    t.Commit();
                }
                // The control reaches the model only through this UI application. The selection
                // facts read the selection back from its ActiveUIDocument.
                UiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(Doc) };
            }
        }

        /// <summary>A host form running the control on the model's walls and doors, as a modeless host does.</summary>
        private static UcBidData Control(Model m, Form host)
        {
            _ = TestSettingsFolder.Root;
            var control = new UcBidData { Dock = DockStyle.Fill };
            host.Controls.Add(control);
            // The host is shown and its messages pumped before the control is wired, and a control
            // set up this way reports IsModeless true. DeleteW1InAModalDialog wires it under
            // ShowDialog instead, and there it reports false.
            host.Show();
            Application.DoEvents();
            control.DocumentHolder = new DocumentContainer(m.UiApp, false, true);
            // Only the walls and doors categories are loaded. FormDefaultParameters makes Mark and
            // Comments the grid's starting parameter columns.
            control.BidDataHolder = new BidDataHolder(control.DocumentHolder, new List<Category> { m.WallsCategory, m.DoorsCategory })
            {
                FormDefaultParameters = new List<string> { "Mark", "Comments" }
            };
            // Both file names are new on each call, so the saved parameter and grouping choices of
            // one fact are never read by another.
            control.InitializeContentControllers(false, false, true, "sp_" + Guid.NewGuid().ToString("N") + ".xml", "grouping_" + Guid.NewGuid().ToString("N") + ".xml");
            control.InitializeCommandsManager(null);
            // UpdateTree comes after the content controllers and commands manager have been set
            // up, and it fills both the tree and the grid. DoEvents then lets the queued UI work
            // finish before the facts read the grid.
            control.UpdateTree();
            Application.DoEvents();
            return control;
        }

        /// <summary>
        /// Reads one column's values in the grid's current row order, with null shown as "".
        /// Because row order is not fixed, callers sort the result or look rows up by Mark.
        /// </summary>
        private static List<string> Column(UcBidData c, string name) =>
            c.dataGridView.Rows.Cast<DataGridViewRow>().Select(r => (r.Cells[name].Value ?? "").ToString()).ToList();

        /// <summary>
        /// Clearing first leaves exactly the listed cells selected. It selects cells, not whole
        /// rows, which matters for deleting, as the fact on cells without a whole row shows.
        /// </summary>
        private static void SelectCells(UcBidData c, string column, params int[] rows)
        {
            c.dataGridView.ClearSelection();
            foreach (var r in rows) c.dataGridView.Rows[r].Cells[column].Selected = true;
        }

        /// <summary>
        /// Returns the grid index of the row with this Mark, or -1 if there is none, which would
        /// make a later Rows[...] access fail.
        /// </summary>
        private static int RowOf(UcBidData c, string mark) => Column(c, "Mark").IndexOf(mark);

        [Fact]
        public void BidData_SetUpOnADocument_GroupsTheElementsInTheTree_AndShowsTheirParametersInTheGrid()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                // The tree has one root with a node per category, then family, then type. For
                // walls that is Walls → Basic Wall → Basic 200 / Basic 300.
                var root = c.treeView.Nodes.Cast<TreeNode>().Single();
                Assert.Equal(new[] { "Doors", "Walls" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
                var walls = root.Nodes.Cast<TreeNode>().Single(n => n.Text == "Walls");
                var family = walls.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Basic Wall", family.Text);
                Assert.Equal(new[] { "Basic 200", "Basic 300" }, family.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
                Assert.Equal(new[] { "D0", "D1", "W1", "W2", "W3" }, Column(c, "Mark").OrderBy(x => x));
                Assert.True(c.dataGridView.Columns["Comments"].Visible);
                // The column that holds the element stays in the table but is hidden from the
                // user.
                Assert.False(c.dataGridView.Columns[BidDataHolder.ElementColumn].Visible);
                Assert.True(c.IsModeless);

                // Selecting a type node narrows the grid to that type's elements: Basic 200 holds
                // Walls[0] and Walls[1], which are marked W3 and W2.
                c.treeView.SelectedNode = family.Nodes.Cast<TreeNode>().Single(n => n.Text == "Basic 200");
                Application.DoEvents();
                Assert.Equal(new[] { "W2", "W3" }, Column(c, "Mark").OrderBy(x => x));
            }
        }
        /// <summary>Shows the control in a modal dialog and deletes W1's row there; true when the control ran modeless.</summary>
        private static bool DeleteW1InAModalDialog(Model m)
        {
            // Keeps true unless the Load handler runs and records the control's answer.
            bool modeless = true;
            using (var host = new Form())
            {
                // ShowDialog blocks until the form closes, so the whole setup and delete run
                // inside Load, under the modal message loop, with no prior host.Show.
                host.Load += (s, e) =>
                {
                    var c = new UcBidData { Dock = DockStyle.Fill };
                    host.Controls.Add(c);
                    _ = TestSettingsFolder.Root;
                    c.DocumentHolder = new DocumentContainer(m.UiApp, false, true);
                    // Only walls are loaded here, with Mark as the only default column.
                    c.BidDataHolder = new BidDataHolder(c.DocumentHolder, new List<Category> { m.WallsCategory }) { FormDefaultParameters = new List<string> { "Mark" } };
                    c.InitializeContentControllers(false, false, true, "sp_" + Guid.NewGuid().ToString("N") + ".xml", "g_" + Guid.NewGuid().ToString("N") + ".xml");
                    c.InitializeCommandsManager(null);
                    c.UpdateTree();
                    modeless = c.IsModeless;
                    // The whole row is selected, not a cell, because deleting works on selected
                    // rows.
                    c.dataGridView.Rows[RowOf(c, "W1")].Selected = true;
                    c.menuItemDeleteRows_Click(new ToolStripMenuItem("Delete rows"), EventArgs.Empty);
                    // Closing is queued with BeginInvoke so it runs after Load returns, which ends
                    // ShowDialog and lets the method return.
                    host.BeginInvoke(new Action(host.Close));
                };
                host.ShowDialog();
            }
            return modeless;
        }

        [Fact]
        public void BidData_RunModal_ChangesTheModelInTheHostsTransaction()
        {
            var m = new Model();
            using (var t = new Transaction(m.Doc, "host command"))
            {
                t.Start();
                // The control ran modal and deleted W1 (Walls[2]) inside the transaction the
                // caller opened. The rollback below brings the element back, showing no separate
                // transaction was committed.
                Assert.False(DeleteW1InAModalDialog(m));
                var id = m.Walls[2].Id;
                Assert.Null(m.Doc.GetElement(id));
                t.RollBack();
                Assert.NotNull(m.Doc.GetElement(id));
            }
        }

        [Fact]
        public void DeleteRows_DeletesTheRowsElementsFromTheModel_AndTellsTheHost()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                int afterDelete = 0;
                // Counts AfterDelete raises: the two selected rows below raise it once in total.
                c.AfterDelete += (s, e) => afterDelete++;
                c.dataGridView.Rows[RowOf(c, "W1")].Selected = true;
                c.dataGridView.Rows[RowOf(c, "D0")].Selected = true;
                c.menuItemDeleteRows_Click(new ToolStripMenuItem("Delete rows"), EventArgs.Empty);
                Assert.Null(m.Doc.GetElement(m.Walls[2].Id));
                Assert.Null(m.Doc.GetElement(m.Doors[0].Id));
                // Only the selected rows' elements go; W3 is still a valid object.
                Assert.True(m.Walls[0].IsValidObject);
                Assert.Equal(new[] { "D1", "W2", "W3" }, Column(c, "Mark").OrderBy(x => x));
                Assert.Equal(1, afterDelete);
                // After the delete the control has committed and closed its own transaction.
                Assert.False(m.Doc.IsModifiable);
                // The callback clicks OK on any dialog that has a buttonOK, and returns true for
                // that dialog or for the host form itself.
                using (DialogCloser.Start(f =>
                {
                    var ok = f.Controls.Find("buttonOK", true).OfType<Button>().FirstOrDefault();
                    ok?.PerformClick();
                    return f == host || ok != null;
                }))
                    c.ButtonSelectParameters.PerformClick();   // Select parameters, OK: the tree and grid are rebuilt
                // The rebuilt grid still lacks the deleted rows, so the deletion was made in the
                // model and not only in the grid.
                Assert.Equal(new[] { "D1", "W2", "W3" }, Column(c, "Mark").OrderBy(x => x));
            }
        }

        [Fact]
        public void DeleteRows_ARowAddedWithoutItsSourceRow_IsReportedToTheUser()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                // Clone copies the table's columns but no rows. The new row sets only Mark, so no
                // element stands behind it when AddNewDataRowsToGrid appends it.
                var added = ((DataTable)c.dataGridView.DataSource).Clone();
                var row = added.NewRow();
                row["Mark"] = "N1";
                added.Rows.Add(row);
                c.AddNewDataRowsToGrid(added);
                c.dataGridView.ClearSelection();
                c.dataGridView.Rows[RowOf(c, "N1")].Selected = true;
                var texts = new MessageBoxTexts();
                using (DialogCloser.Start(f => f == host || texts.Handler(f)))
                    c.menuItemDeleteRows_Click(new ToolStripMenuItem("Delete rows"), EventArgs.Empty);
                // Deleting that row produces exactly one message box, and its text is collected
                // instead of shown.
                Assert.Single(texts.Texts);
            }
        }

        [Fact]
        public void DeleteRows_RunModalWithoutAnOpenTransaction_TellsTheUserTheElementWasNotDeleted()
        {
            var m = new Model();
            var texts = new MessageBoxTexts();
            using (DialogCloser.Start(f => f.GetType() == typeof(Form) || texts.Handler(f)))   // the host stays open
                DeleteW1InAModalDialog(m);
            // With no transaction open around the modal dialog, W1 stays in the model, and one
            // message explains that.
            Assert.NotNull(m.Doc.GetElement(m.Walls[2].Id));
            Assert.Single(texts.Texts);
        }

        [Fact]
        public void ChangeValue_WritesTheTypedValueIntoTheSelectedRowsParameter()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                // a double-click on a header with no cell selected opens nothing
                c.dataGridView.ClearSelection();
                Priv.Call(c, "dataGridView_CellDoubleClick", c.dataGridView, new DataGridViewCellEventArgs(-1, -1));
                // These are the Comments cells of W2 and W3, which are Walls[1] and Walls[0]. W1
                // (Walls[2]) is left out, so it must stay "".
                SelectCells(c, "Comments", RowOf(c, "W2"), RowOf(c, "W3"));
                // Answers the value dialog by typing "checked" into textBoxValue and pressing OK.
                // It returns false for any form without that box.
                using (var d = DialogCloser.Start(f =>
                {
                    var box = f.Controls.Find("textBoxValue", true).OfType<TextBox>().FirstOrDefault();
                    if (box == null) return false;
                    box.Text = "checked";
                    f.Controls.Find("buttonOK", true).OfType<Button>().Single().PerformClick();
                    return true;
                }))
                    ((ToolStripMenuItem)c.CommandsController._contextMenuItems[GlobalConstants.menuItemChangeValue]).PerformClick();
                Assert.Equal("checked", m.Walls[0].LookupParameter("Comments").AsString());
                Assert.Equal("checked", m.Walls[1].LookupParameter("Comments").AsString());
                Assert.Equal("", m.Walls[2].LookupParameter("Comments").AsString());
                // The grid cell shows the written value as well, not only the element parameter.
                Assert.Equal("checked", Column(c, "Comments")[RowOf(c, "W2")]);
            }
        }

        [Fact]
        public void DrawTable_FillsItsDialogFromTheGrid_AndDrawsTheTableInADraftingView()
        {
            var m = new Model();
            using (var t = new Transaction(m.Doc, "types"))
            {
                // a Revit project always has text note types and a drafting view type; the form reads the first
                t.Start();
                m.Doc.AddElement(new ViewFamilyType { Name = "Drafting", ViewFamily = ViewFamily.Drafting });
                // Text Size is stored in feet, so 2.5 mm becomes 2.5 / 304.8 ≈ 0.0082.
                m.Doc.AddElement(new TextNoteType { Name = "2.5mm Arial" }).AddParameter("Text Size", StorageType.Double, 2.5 / 304.8);
                t.Commit();
            }
            using (var host = new Form())
            {
                var c = Control(m, host);
                var fields = new List<string>();
                using (DialogCloser.Start(f =>
                {
                    // Only the table format form is filled in here; the callback returns true for
                    // the host as well.
                    if (!(f is MilaTix.Revit.Extentions.DrawDataTable.TableDataFormatForm)) return f == host;
                    // Records the field list the form built from the grid before drawing, so the
                    // assertion can check that Mark is offered.
                    fields.AddRange(Priv.Get<ListBox>(f, "ListBoxFields").Items.Cast<string>());
                    Priv.Get<TextBox>(f, "TextBoxDraftingName").Text = "Bid table";
                    // Calls the draw handler directly with the drafting view's name already set.
                    Priv.Call(f, "ButtonDraw_Click", f, EventArgs.Empty);
                    return true;
                }))
                {
                    c.ButtonDrawTable.Visible = true;   // hidden until the host shows it
                    c.ButtonDrawTable.PerformClick();
                }
                Assert.Contains("Mark", fields);
                // Exactly one drafting view exists afterwards, carrying the typed name. The text
                // notes owned by it include W2's mark.
                var view = m.Doc.Elements.OfType<ViewDrafting>().Single();
                Assert.Equal("Bid table", view.Name);
                var texts = new FilteredElementCollector(m.Doc).WherePasses(new ElementOwnerViewFilter(view.Id)).OfClass(typeof(TextNote)).Cast<TextNote>().Select(n => n.Text);
                Assert.Contains("W2", texts);
                // Drawing leaves no transaction open.
                Assert.False(m.Doc.IsModifiable);
            }
        }

        [Fact]
        public void GeneralParameterCreation_ShowsAndOffersTheColumnsOfTheParametersItCreated()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                // W3 and W2 are Walls[0] and Walls[1], the two walls the callback gives the new
                // parameter.
                SelectCells(c, "Mark", RowOf(c, "W3"), RowOf(c, "W2"));
                using (DialogCloser.Start(f =>
                {
                    if (!(f is GeneralParameterCreatorForm creator)) return f == host;
                    // the form's own run (ExtentionsParameterCreatorGpTests) stood for: the parameter created on the selected walls
                    foreach (var w in m.Walls.Take(2)) w.AddParameter("Supplier", StorageType.String, "Stonecraft");
                    // Returning OK from the creator form makes the control refresh, so the new
                    // Supplier column appears, is visible and is listed in AllParameters.
                    creator.DialogResult = DialogResult.OK;
                    return true;
                }))
                    c.menuItemShowGeneralParameterCreationForm_Click(new ToolStripMenuItem("General parameters"), EventArgs.Empty);
                Assert.Equal("Stonecraft", Column(c, "Supplier")[RowOf(c, "W3")]);
                Assert.True(c.dataGridView.Columns["Supplier"].Visible);
                Assert.Contains("Supplier", c.BidDataHolder.AllParameters.Keys);
            }
        }

        [Fact]
        public void SortMark_NumbersTheSelectedElementsMarksByPlace()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                // All three walls are selected. Their marks are renumbered by place along x (0,
                // 10, 20), so W3, W2, W1 become 1, 2, 3 in Walls order. The unselected doors keep
                // D0.
                SelectCells(c, "Mark", RowOf(c, "W1"), RowOf(c, "W2"), RowOf(c, "W3"));
                c.menuItemSortMark_Click(new ToolStripMenuItem("Sort mark"), EventArgs.Empty);
                Assert.Equal(new[] { "1", "2", "3" }, m.Walls.Select(w => w.LookupParameter("Mark").AsString()));
                Assert.Equal("D0", m.Doors[0].LookupParameter("Mark").AsString());
                // The grid shows the new marks too.
                Assert.Contains("3", Column(c, "Mark"));
            }
        }

        [Fact]
        public void FilterBySelectedData_ShowsOnlyMatchingRows_AndRemoveFilterShowsAllAgain()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                // Selects the Type cell of the first Basic 200 row. Filtering then keeps the rows
                // whose Type equals that value, which are W2 and W3.
                SelectCells(c, "Type", Column(c, "Type").IndexOf("Basic 200"));
                // A null sender is accepted by both filter handlers.
                c.menuItemFilterBySelectedData_Click(null, EventArgs.Empty);
                Assert.Equal(new[] { "W2", "W3" }, Column(c, "Mark").OrderBy(x => x));
                c.menuItemRemoveFilter_Click(null, EventArgs.Empty);
                Assert.Equal(5, c.dataGridView.Rows.Count);
            }
        }

        [Fact]
        public void ExcelImport_ChangeValues_WritesTheEditedValuesByElementId_AndReportsANonNumericId()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                // The import table is shaped like an Excel sheet: the grid's columns plus a string
                // Id, without ParameterInfoList or the hidden element column.
                var table = ((DataTable)c.dataGridView.DataSource).Clone();
                table.Columns.Add("Id", typeof(string));
                table.Columns.Remove("ParameterInfoList");
                table.Columns.Remove(BidDataHolder.ElementColumn);
                table.Rows.Add(table.NewRow());   // an empty Id cell is passed over
                var row = table.NewRow();
                // The Id is the element id as decimal text; the row writes Comments on Doors[1]
                // only.
                row["Id"] = m.Doors[1].Id.Value.ToString();
                row["Comments"] = "from Excel";
                table.Rows.Add(row);
                var texts = new MessageBoxTexts();
                using (DialogCloser.Start(f => f == host || texts.Handler(f)))
                {
                    c.ChangeValues(table);
                    Assert.Equal("from Excel", m.Doors[1].LookupParameter("Comments").AsString());
                    Assert.Equal("", m.Doors[0].LookupParameter("Comments").AsString());
                    // A valid id writes its row and reports nothing, and the empty-Id row produces
                    // no message.
                    Assert.Empty(texts.Texts);
                    // The same row now carries a non-numeric Id, and the second run reports
                    // exactly one message.
                    row["Id"] = "D1";
                    c.ChangeValues(table);
                    Assert.Single(texts.Texts);
                }
            }
        }

        [Fact]
        public void Buttons_RaiseTheirEventsForTheHost_InPlaceOfTheirOwnAction()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                // Each button raises its own event once, in click order. The grid still has 5
                // rows, so none of them rebuilt or closed anything itself.
                var raised = new List<string>();
                c.OKClick += (s, e) => raised.Add("OK");
                c.CancelClick += (s, e) => raised.Add("Cancel");
                c.SelectCategoriesClick += (s, e) => raised.Add("Categories");
                c.ButtonOK.PerformClick();
                c.ButtonCancel.PerformClick();
                c.ButtonSelectCategories.PerformClick();
                Assert.Equal(new[] { "OK", "Cancel", "Categories" }, raised);
                Assert.Equal(5, c.dataGridView.Rows.Count);
            }
        }

        [Fact]
        public void SelectCategories_RebuildsTheTreeForTheCategoriesChosen()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                using (var d = DialogCloser.Start(f =>
                {
                    var list = f.Controls.Find("checkedListBoxCategories", true).OfType<CheckedListBox>().FirstOrDefault();
                    if (list == null) return false;
                    // Only the item whose text is Doors stays checked before OK.
                    for (int i = 0; i < list.Items.Count; i++) list.SetItemChecked(i, list.Items[i].ToString() == "Doors");
                    f.Controls.Find("buttonOK", true).OfType<Button>().Single().PerformClick();
                    return true;
                }))
                    c.ButtonSelectCategories.PerformClick();
                Application.DoEvents();
                // Below the single root only Doors remains, and the grid holds just the two doors.
                Assert.Equal(new[] { "Doors" }, c.treeView.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "D0", "D1" }, Column(c, "Mark").OrderBy(x => x));
            }
        }

        [Fact]
        public void CommandsController_EnablesSelectionCommandsOnlyWithASelection_AndViewCommandsIsolateAndUnhide()
        {
            var m = new Model();
            using (var t = new Transaction(m.Doc, "view"))
            {
                t.Start();
                m.Doc.ActiveView = m.Doc.AddElement(new ViewPlan { Name = "Floor" });
                t.Commit();
            }
            using (var host = new Form())
            {
                var c = Control(m, host);
                var items = c.CommandsController._contextMenuItems;
                c.dataGridView.ClearSelection();
                // Mono's grid doesn't raise SelectionChanged on ClearSelection; the controller is told as the grid would.
                c.CommandsController.dataGridView_SelectionChanged(c.dataGridView, EventArgs.Empty);
                // With nothing selected, both delete rows and unhide are disabled.
                Assert.False(items[GlobalConstants.menuItemDeleteRows].Enabled);
                Assert.False(items[GlobalConstants.menuItemUnhideHiddenElements].Enabled);
                // The menu strip carries a Sort item named stripMenuItemSort, which EnableCommand
                // reaches at the end.
                Assert.Contains(c.CommandsController.menuStrip.Items.Cast<ToolStripItem>(), i => i.Name == "stripMenuItemSort");

                SelectCells(c, "Mark", RowOf(c, "W1"));
                c.CommandsController.dataGridView_SelectionChanged(c.dataGridView, EventArgs.Empty);
                // Selecting a cell of W1's row is enough to enable delete rows, once the
                // controller is told of the selection change.
                Assert.True(items[GlobalConstants.menuItemDeleteRows].Enabled);

                ((ToolStripMenuItem)items[GlobalConstants.menuItemIsolateSelectedElementsInActiveView]).PerformClick();
                // Isolating W1 (Walls[2]) in the active plan hid the other walls: Walls[0] is
                // hidden and Walls[2] is not. Unhide is enabled once something is hidden.
                var view = m.Doc.ActiveView;
                Assert.True(m.Walls[0].IsHidden(view));
                Assert.False(m.Walls[2].IsHidden(view));
                Assert.True(items[GlobalConstants.menuItemUnhideHiddenElements].Enabled);

                ((ToolStripMenuItem)items[GlobalConstants.menuItemUnhideHiddenElements]).PerformClick();
                // Unhiding shows Walls[0] again, and no transaction is left open.
                Assert.False(m.Walls[0].IsHidden(view));
                Assert.False(m.Doc.IsModifiable);

                // Disabling the sort command by its GlobalConstants key disables the strip item
                // bound to it.
                c.CommandsController.EnableCommand(GlobalConstants.menuItemSort, false);
                Assert.False(c.CommandsController.menuStrip.Items.Cast<ToolStripItem>().Single(i => i.Name == "stripMenuItemSort").Enabled);
            }
        }

        [Fact]
        public void ElementViewControl_SyncsTheGridSelectionToTheModelsSelection()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                SelectCells(c, "Mark", RowOf(c, "W2"), RowOf(c, "D1"));
                // Copies the selected rows' elements into the model selection: W2 is Walls[1] and
                // D1 is Doors[1]. Both sides are sorted by id because order is not part of the
                // result.
                c._elementViewControl.SelectElementsInProject(true);
                Assert.Equal(new[] { m.Walls[1].Id, m.Doors[1].Id }.OrderBy(i => i.Value), m.UiApp.ActiveUIDocument.Selection.GetElementIds().OrderBy(i => i.Value));
            }
        }

        [Fact]
        public void DocumentContainer_IgnoresARollBackAfterTheCommit()
        {
            var m = new Model();
            // Used on its own with no control: a transaction is started, a Mark is set, then
            // CommitTransaction is called twice with a different first argument.
            var holder = new DocumentContainer(m.UiApp, false, true);
            holder.StartTransaction("Mark");
            m.Walls[0].LookupParameter("Mark").Set("X");
            holder.CommitTransaction(false, false);
            holder.CommitTransaction(true, false);
            // The second call leaves the committed value X in place, and no transaction stays
            // open.
            Assert.Equal("X", m.Walls[0].LookupParameter("Mark").AsString());
            Assert.False(m.Doc.IsModifiable);
        }

        [Fact]
        public void DeleteRows_WithCellsButNoWholeRowSelected_DeletesNothing()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                c.dataGridView.ClearSelection();
                // Only a cell of W1's row is selected, not the row itself.
                c.dataGridView.Rows[RowOf(c, "W1")].Cells["Mark"].Selected = true;
                c.menuItemDeleteRows_Click(new ToolStripMenuItem("Delete rows"), EventArgs.Empty);
                // The marks are unchanged in their original order, every wall is valid and the
                // grid still has 5 rows, so nothing was deleted.
                Assert.Equal(new[] { "W3", "W2", "W1" }, m.Walls.Select(w => w.LookupParameter("Mark").AsString()));
                Assert.True(m.Walls.All(w => w.IsValidObject));
                Assert.Equal(5, c.dataGridView.Rows.Count);
            }
        }

        [Fact]
        public void ConfigureGrouping_GroupsTheTreeByTheColumnsChosen()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                using (var d = DialogCloser.Start(f =>
                {
                    // Leaves only Type in the chosen grouping list, so the tree's first level
                    // becomes type names: 900x2100 for the doors, Basic 200 and Basic 300 for the
                    // walls.
                    var chosen = f.Controls.Find("listBoxSelected", true).OfType<ListBox>().FirstOrDefault();
                    if (chosen == null) return false;
                    chosen.Items.Clear();
                    chosen.Items.Add("Type");
                    f.Controls.Find("buttonOK", true).OfType<Button>().Single().PerformClick();
                    return true;
                }))
                    c.ButtonConfigureGrouping.PerformClick();
                Application.DoEvents();
                Assert.Equal(new[] { "900x2100", "Basic 200", "Basic 300" }, c.treeView.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
                Assert.Equal(5, c.dataGridView.Rows.Count);
            }
        }

        [Fact]
        public void SelectParameters_ShowsTheParametersTicked()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                using (var d = DialogCloser.Start(f =>
                {
                    var list = f.Controls.Find("checkedListBoxParameters", true).OfType<CheckedListBox>().FirstOrDefault();
                    if (list == null) return false;
                    // Ticks only Mark. Comments then leaves the grid's columns entirely, not only
                    // hidden, while all 5 rows remain.
                    for (int i = 0; i < list.Items.Count; i++) list.SetItemChecked(i, (string)list.Items[i] == "Mark");
                    f.Controls.Find("buttonOK", true).OfType<Button>().Single().PerformClick();
                    return true;
                }))
                    c.ButtonSelectParameters.PerformClick();
                Application.DoEvents();
                Assert.True(c.dataGridView.Columns.Contains("Mark"));
                Assert.False(c.dataGridView.Columns.Contains("Comments"));
                Assert.Equal(5, c.dataGridView.Rows.Count);
            }
        }

        [Fact]
        public void ExcelExportAndImport_RoundTripsTheGrid_AndImportedValuesGoToTheElements()
        {
            var m = new Model();
            var file = System.IO.Path.Combine(TestSettingsFolder.NewFolder(), "bid.xlsx");
            using (var host = new Form())
            {
                var c = Control(m, host);
                // The grid's data for Excel has one row per grid row (5). W3's Comments is edited
                // in it before export.
                var exported = MilaTix.Revit.Extentions.BIDGUI.Utils.BidDataUtils.GetDataForExcel(c.dataGridView);
                Assert.Equal(5, exported.Rows.Count);
                foreach (DataRow r in exported.Rows)
                    if ((string)r["Mark"] == "W3") r["Comments"] = "edited";
                MilaTix.Revit.ExcelReader.ExcelExportImport.Export.ExportToExcel(exported, file);

                var table = ((DataTable)c.dataGridView.DataSource).Clone();
                // The Id column is typed int here, unlike the string Id in the import fact above;
                // the imported file fills it.
                table.Columns.Add("Id", typeof(int));
                table.Columns.Remove("ParameterInfoList");
                table.Columns.Remove(BidDataHolder.ElementColumn);
                MilaTix.Revit.ExcelReader.ExcelExportImport.Import.ImportFromExcel(ref table, file);
                c.ChangeValues(table);
                // The import writes by element id, so only W3 (Walls[0]) gets "edited" and W2
                // keeps "".
                Assert.Equal("edited", m.Walls[0].LookupParameter("Comments").AsString());
                Assert.Equal("", m.Walls[1].LookupParameter("Comments").AsString());
            }
        }

        [Fact]
        public void ElementViewControl_ShowsTheSelectedRowsElements()
        {
            var m = new Model();
            using (var host = new Form())
            {
                var c = Control(m, host);
                SelectCells(c, "Mark", RowOf(c, "D1"));
                ((ToolStripMenuItem)c.CommandsController._contextMenuItems[GlobalConstants.menuItemShowElementById]).PerformClick();
                // With D1's cell selected, showing by id leaves exactly Doors[1] selected in the
                // model.
                Assert.Equal(new[] { m.Doors[1].Id }, m.UiApp.ActiveUIDocument.Selection.GetElementIds());
            }
        }

        [Fact]
        public void DynamicSectionBox_BoxesTheSelectedRowsElementsInThe3DView()
        {
            var m = new Model();
            using (var t = new Transaction(m.Doc, "view"))
            {
                t.Start();
                m.Doc.ActiveView = m.Doc.AddElement(new View3D { Name = "3D" });
                t.Commit();
            }
            using (var host = new Form())
            {
                var c = Control(m, host);
                // Sets up the section box helper after the control, with the active view being the
                // 3D view added above.
                c.InitializeDynamicSectionBox("", true);
                SelectCells(c, "Mark", RowOf(c, "W2"), RowOf(c, "W1"));
                // Checking the box fits the 3D view's section box around W2 and W1. Their boxes
                // span x 10..11 and 20..21, so the union gives Min.X 10 and Max.X 21, compared to
                // 6 decimals.
                c._dynamicSectionBoxCreator.CheckBoxSectionBox.Checked = true;
                var box = ((View3D)m.Doc.ActiveView).GetSectionBox();
                Assert.Equal(10, box.Min.X, 6);
                Assert.Equal(21, box.Max.X, 6);
                // Setting the section box leaves no transaction open.
                Assert.False(m.Doc.IsModifiable);
            }
        }

        [Fact]
        public void Command_BoundToMenuItemAndButton_RunsOnClick_AndPushesEnabledAndVisible()
        {
            var manager = new CommandManager();
            // Executors are registered under the full type name of the UI class they drive.
            manager.AddExecutor("System.Windows.Forms.ToolStripMenuItem", new ToolStripMenuItemCommandExecutor());
            manager.AddExecutor("System.Windows.Forms.Button", new ButtonCommandExecutor());
            int runs = 0;
            // The command's tag "cmd" matches the Tag set on the menu item and the button below.
            manager.Commands.Add(new Command("cmd", (s, e) => runs++));
            var child = new ToolStripMenuItem("child");
            var item = new ToolStripMenuItem("item") { Tag = "cmd" };
            item.DropDownItems.Add(new ToolStripSeparator());
            item.DropDownItems.Add(child);
            var button = new Button { Tag = "cmd" };
            // Both UI objects are bound to the command in a single Add, as an object array.
            manager.Commands["cmd"].UIInstances.Add(new object[] { item, button });

            item.PerformClick();
            button.PerformClick();
            // Clicking either bound object runs the command's handler once, so two clicks give 2
            // runs.
            Assert.Equal(2, runs);

            // Setting Enabled and Visible on the command pushes them to every bound object. The
            // menu item's drop-down child is disabled as well, even with a separator before it,
            // and hiding shows up as Available false on the menu item.
            manager.Commands["cmd"].Enabled = false;
            manager.Commands["cmd"].Visible = false;
            Assert.False(item.Enabled);
            Assert.False(child.Enabled);
            Assert.False(button.Enabled);
            Assert.False(item.Available);
            Assert.False(button.Visible);
        }

        [Fact]
        public void CommandManager_KeepsTheFirstExecutorOfAType_AndRefusesATagTwice()
        {
            var manager = new CommandManager();
            var first = new ButtonCommandExecutor();
            manager.AddExecutor("System.Windows.Forms.Button", first);
            // A second executor for the same type name leaves the first registered.
            manager.AddExecutor("System.Windows.Forms.Button", new ButtonCommandExecutor());
            // GetExecutor picks by the control's type, and a Label, having no registered executor,
            // gives null.
            Assert.Same(first, manager.GetExecutor(new Button()));
            Assert.Null(manager.GetExecutor(new Label()));

            manager.Commands.Add(new Command("cmd", null));
            // Adding a second command with the same tag throws ArgumentException.
            Assert.Throws<ArgumentException>(() => manager.Commands.Add(new Command("cmd", null)));
        }
    }
}
