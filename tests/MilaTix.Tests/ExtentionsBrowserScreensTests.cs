using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.Forms.SharedParameterCreationManager;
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

        private static UIApplication EmptyModel() =>
            new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(new Document()) };

        [Fact]
        public void SharedParameterCreation_ReturnsTheTickedParametersOfTheOpenedFiles_SkippingAFileNotInTheFormat()
        {
            _ = TestSettingsFolder.Root;
            var notShared = Path.Combine(TestSettingsFolder.NewFolder(), "notes.txt");
            File.WriteAllText(notShared, "just some notes\n");
            var uiApp = EmptyModel();
            using (var form = new SharedParameterCreationManagerForm(uiApp, false))
            {
                form.InitialSharedParameterFiles = new List<string> { notShared, Shipped("Forms/SharedParameterCreationManager/SampleSharedParameters.txt") };
                form.Show(); Application.DoEvents();
                var grid = form.BidBrowser.DataGridView;
                Assert.Equal(3, grid.Rows.Count);
                var row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[SharedCreationManagerConstants.column_ParameterName].Value == "Ceiling Height");
                row.Cells[SharedCreationManagerConstants.column_Selected].Value = true;
                row.Cells[SharedCreationManagerConstants.column_IsInstance].Value = true;
                Priv.Get<Button>(form, "buttonOK").PerformClick();

                var created = form.GetSelectedParamasForCreation().Single();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(("Ceiling Height", "Dimensions", "2d8c3e4a-5f6b-4c7d-8e9f-90a1b2c3d4e5"), (created.Name, created.SharedGroupOwner, created.SharedGUID));
                Assert.Equal(SpecTypeId.Length, created.ParameterType);
                Assert.True(created.Instance);
                Assert.Equal("", uiApp.Application.SharedParametersFilename);
            }
        }
    }
}
