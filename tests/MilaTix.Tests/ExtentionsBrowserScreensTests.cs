/*
 * Drives the screens that embed the element browser, namely shared-parameter creation and two
 * classification pickers, each shown in a real form and worked through its private controls with
 * Priv.Get. Shipped finds sample files beside the code by starting from this source file's path,
 * given by CallerFilePath, and Library asks the installed package for its library folder.
 * EmptyModel supplies an application with an empty document. For the download test, LocalService
 * is registered for one address prefix, so the form's web requests reach a local HttpListener that
 * sends back a canned reply.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ac.AppApi.Models;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.Forms.SharedParameterCreationManager;
using MilaTix.Revit.Extentions.UniformatClasificationReader;
using MilaTix.Revit.Extentions.UniformatClasificationReader.Forms;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020: the screens hosting the element browser (shared-parameter creation, classification pickers, U-value).</summary>
    [Collection("020 settings folder")]
    public class ExtentionsBrowserScreensTests
    {
        /// <summary>A file shipped beside the code of part 020 (found from this source file's folder).</summary>
        internal static string Shipped(string relativePath, [CallerFilePath] string thisFile = "") =>
            Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "020_MilaTixRevitExtentions", "src", relativePath));

        /// <summary>The installed component's library folder, as the program finds it (the package the build lays out).</summary>
        internal static string Library =>
            LibraryUtilities.GetInstalledLibraryLocation(CurrentPackage.InstalledPackage.Components.Single(c => c.AssemblyName == "MilaTix").LibraryLocation);

        /// <summary>
        /// An application whose active document holds no elements, for screens that need no model
        /// content.
        /// </summary>
        private static UIApplication EmptyModel() =>
            new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(new Document()) };

        [Fact]
        public void SharedParameterCreation_ReturnsTheTickedParametersOfTheOpenedFiles_SkippingAFileNotInTheFormat()
        {
            _ = TestSettingsFolder.Root;
            // A plain text file that is not in the shared-parameter format, placed in a fresh
            // folder.
            var notShared = Path.Combine(TestSettingsFolder.NewFolder(), "notes.txt");
            File.WriteAllText(notShared, "just some notes\n");
            var uiApp = EmptyModel();
            using (var form = new SharedParameterCreationManagerForm(uiApp, false))
            {
                // The text file is listed first; it is skipped, and only the sample file supplies
                // rows.
                form.InitialSharedParameterFiles = new List<string> { notShared, Shipped("Forms/SharedParameterCreationManager/SampleSharedParameters.txt") };
                form.Show(); Application.DoEvents();
                var grid = form.BidBrowser.DataGridView;
                // The sample file yields three parameters.
                Assert.Equal(3, grid.Rows.Count);
                Assert.True(Priv.Get<ToolStripMenuItem>(form, "menuItemAdd").Enabled);
                var row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[SharedCreationManagerConstants.column_ParameterName].Value == "Ceiling Height");
                row.Cells[SharedCreationManagerConstants.column_Selected].Value = true;
                row.Cells[SharedCreationManagerConstants.column_IsInstance].Value = true;
                Priv.Get<Button>(form, "buttonOK").PerformClick();

                // Only the ticked row comes back, with its name, group and GUID taken from the
                // sample file.
                var created = form.GetSelectedParamasForCreation().Single();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(("Ceiling Height", "Dimensions", "2d8c3e4a-5f6b-4c7d-8e9f-90a1b2c3d4e5"), (created.Name, created.SharedGroupOwner, created.SharedGUID));
                // Ceiling Height is read as a length parameter, and the ticked instance box sets
                // Instance.
                Assert.Equal(SpecTypeId.Length, created.ParameterType);
                Assert.True(created.Instance);
                // The application's shared-parameter file setting is still empty after reading the
                // files.
                Assert.Equal("", uiApp.Application.SharedParametersFilename);
            }

            // Built from a table the caller read, OK returns the ticked row of that table.
            var table = new SharedParameterCreationManagerData(uiApp, Shipped("Forms/SharedParameterCreationManager/SampleSharedParameters.txt"), false, null, false).ToDataTable(false, false);
            using (var form = new SharedParameterCreationManagerForm(uiApp, table, null, false))
            {
                form.Show(); Application.DoEvents();
                var row = form.BidBrowser.DataGridView.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[SharedCreationManagerConstants.column_ParameterName].Value == "Ceiling Height");
                row.Cells[SharedCreationManagerConstants.column_Selected].Value = true;
                Priv.Get<Button>(form, "buttonOK").PerformClick();
                // GetSelectedRowsForCreation returns the ticked rows of the table the caller
                // passed in.
                Assert.Equal("Ceiling Height", form.GetSelectedRowsForCreation.Single()[SharedCreationManagerConstants.column_ParameterName]);
            }
        }

        [Fact]
        public void UniformatClassification_ShowsTheEntriesOfTheSelectionsCategory_AndReturnsThePickedCode()
        {
            var uiApp = EmptyModel();
            // The picker starts as a tree with the Doors category chosen, and Level is used as the
            // level title.
            using (var form = new UniformatClassificationForm(uiApp, Library, GlobalParameters.File_uniformatClassification)
            { isFlat = false, LevelTitleString = "Level", SelectedElementCategoryName = "Doors" })
            {
                form.Show(); Application.DoEvents();
                var browser = Priv.Get<MilaTix.Revit.Extentions.UniformatClasificationReader.BidBrowserController.Bidbrowser2Uniformat>(form, "bidBrowser");
                var root = browser.treeView.Nodes[0];
                // For Doors the tree has two top-level nodes.
                Assert.Equal(new[] { "B - Shell", "C - Interiors" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                var grid = browser.dataGridView;
                Assert.Equal(new[] { "B2030", "C1020" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[GlobalParameters.Column_Code].Value.ToString()).OrderBy(x => x));

                // Choosing Walls in the category filter reloads the tree and grid for that
                // category.
                Priv.Get<ComboBox>(form, "comboBoxCategoryFilter").SelectedItem = "Walls";
                Assert.Contains("B - Shell", browser.treeView.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                var walls = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[GlobalParameters.Column_Code].Value.ToString() == "B2010");
                grid.ClearSelection();
                walls.Cells[GlobalParameters.Column_Code].Selected = true;
                Priv.Get<Button>(form, "buttonOK").PerformClick();
                Assert.Equal("B2010", form.codeValue);
                // SelectedRowCodes keys each level by the level title plus a number, and its value
                // is the code followed by its description.
                Assert.Equal("B2010 - Exterior Walls", form.SelectedRowCodes["Level 3"]);
            }
        }

        [Fact]
        public void UniformatClassification_WithTheFileMissing_WarnsAndCloses()
        {
            var uiApp = EmptyModel();
            // A new empty folder has no classification file; the closer handles the warning that
            // follows.
            using (var d = DialogCloser.Start())
            using (var form = new UniformatClassificationForm(uiApp, TestSettingsFolder.NewFolder(), GlobalParameters.File_uniformatClassification))
            {
                form.Show(); Application.DoEvents();
                // After the warning the form is hidden and no code is picked.
                Assert.False(form.Visible);
                Assert.Null(form.codeValue);
                Assert.NotEmpty(d.Seen);
            }
        }

        /// <summary>
        /// Reads the space-function classification from the installed library folder.
        /// </summary>
        private static FormCCSSpaceFunctionClassification CcsForm() =>
            new FormCCSSpaceFunctionClassification(EmptyModel(), Library,
                GlobalParameters.File_CCSSpaceFunctionClassification);

        [Fact]
        public void CcsSpaceFunction_ReadsTheLibraryFile_SearchNarrowsTheTree_AndReturnsThePickedRow()
        {
            using (var form = CcsForm())
            {
                form.Show(); Application.DoEvents();
                var browser = Priv.Get<MilaTix.Revit.Extentions.UniformatClasificationReader.BidBrowserController.Bidbrowser2CCSS>(form, "bidBrowser");
                // The library file yields eight rows.
                Assert.Equal(8, browser.dataGridView.Rows.Count);
                // Typing into the search box narrows the tree to the branches that match.
                Priv.Get<TextBox>(Priv.Get<TreeSearchText>(form, "treeSearch"), "textBoxSearch").Text = "workroom";
                var root = browser.treeView.Nodes[0];
                Assert.Equal("B - Work", root.Nodes.Cast<TreeNode>().Single().Text);
                Assert.Equal("BA - Office", root.Nodes[0].Nodes.Cast<TreeNode>().Single().Text);
                var row = browser.dataGridView.Rows.Cast<DataGridViewRow>().Single();
                browser.dataGridView.ClearSelection();
                row.Cells[GlobalParameters.column_CCSSpaceClassCode].Selected = true;
                Priv.Get<Button>(form, "buttonOK").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                // selectedRow keeps the picked grid row, whose class description is read back.
                Assert.Equal("BA - Workroom", form.selectedRow.Cells[GlobalParameters.column_CCSSubClassCodeAndDescription].Value);
            }
        }

        /// <summary>Sends the service's requests to a listener on this machine, bypassing any proxy.</summary>
        private sealed class LocalService : IWebRequestCreate
        {
            internal static string Url;
            /// <summary>
            /// Every request is sent to Url, whatever address was asked for, with no proxy.
            /// </summary>
            public WebRequest Create(System.Uri uri) { var r = WebRequest.CreateHttp(Url); r.Proxy = null; return r; }
        }
        /// <summary>
        /// The prefix is registered once, when the class's static fields are set up; the test
        /// asserts the result.
        /// </summary>
        private static readonly bool Redirected = WebRequest.RegisterPrefix("https://ccs.bips.dk/", new LocalService());

        [Fact]
        public void CcsSpaceFunction_ADownloadNotInTheSchema_LeavesTheLibraryCopy()
        {
            var library = TestSettingsFolder.NewFolder();
            var copy = Path.Combine(library, GlobalParameters.File_CunecoClassificationFileName);
            // The library copy holds one primary class, B with description Work.
            File.WriteAllText(copy, "<CCSSpaceFunctionClassification><ClassPrimary ID=\"1\" Code=\"B\" DescriptionDK=\"Work\" /></CCSSpaceFunctionClassification>");
            var port = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            // Binding to port 0 gets a free port from the system; the port is released so the
            // listener can take it.
            port.Start(); LocalService.Url = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/"; port.Stop();
            using (var listener = new HttpListener())
            using (var d = DialogCloser.Start())
            using (var form = new FormCCSSpaceFunctionClassification(EmptyModel(), library, GlobalParameters.File_CCSSpaceFunctionClassification))
            {
                listener.Prefixes.Add(LocalService.Url); listener.Start();
                // The single request is answered with a concept list that does not fit the schema.
                listener.BeginGetContext(ar =>
                {
                    var c = listener.EndGetContext(ar);
                    var body = System.Text.Encoding.UTF8.GetBytes("<Concepts><Concept /></Concepts>");
                    c.Response.OutputStream.Write(body, 0, body.Length); c.Response.Close();
                }, null);
                Assert.True(Redirected);
                form.RetrieveDataFromWeb();
                // The download is not accepted, so the entries still come from the library copy.
                Assert.Equal("B", form.UniformatEntries.Single().Code);
            }
            // After the form is disposed, the library file still holds its original content.
            Assert.Contains("Work", File.ReadAllText(copy));
        }

        [Fact]
        public void CcsSpaceFunction_OkWithNoRowChosen_AsksAndCancels()
        {
            using (var d = DialogCloser.Start())
            using (var form = CcsForm())
            {
                form.Show(); Application.DoEvents();
                // With no grid selection, OK has no row to return.
                Priv.Get<MilaTix.Revit.Extentions.UniformatClasificationReader.BidBrowserController.Bidbrowser2CCSS>(form, "bidBrowser").dataGridView.ClearSelection();
                Priv.Get<Button>(form, "buttonOK").PerformClick();
                // A question is shown, then the form cancels with no row chosen.
                Assert.NotEmpty(d.Seen);
                Assert.Null(form.selectedRow);
                Assert.Equal(DialogResult.Cancel, form.DialogResult);
            }
        }
    }
}
