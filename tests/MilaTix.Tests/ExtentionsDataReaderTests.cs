/*
 * Tests for the data reader control. A sample catalog file is copied into a new temp folder and
 * opened into the control's data table and browser grid. An edited value is saved back to the
 * file, a save is refused while two rows are alike, and a file whose name lacks the required word
 * is refused. Sample supplies the file, Reader hosts the control on a shown form, and Invoke runs
 * the control's private menu handlers. The tests share the "020 settings folder" collection, so
 * they do not run in parallel with the other classes that use it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.DataReader;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, Common/Controls: the data reader (text rows read into the browser grid, written back).</summary>
    [Collection("020 settings folder")]
    public class ExtentionsDataReaderTests
    {
        private static string Sample()
        {
            // The value is thrown away; the property is only read here, before any file is copied.
            _ = TestSettingsFolder.Root;
            // Each call gets its own folder, named with a GUID in "N" format (32 hex digits, no
            // dashes). A test that edits its copy therefore never changes the file another test
            // reads.
            var dir = Path.Combine(Path.GetTempPath(), "MilaTixTests", "datareader" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The name contains "walls", so the test whose MustContainWord is "doors" sees this
            // file refused.
            var path = Path.Combine(dir, "catalog.walls.txt");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "datareader", "catalog.walls.txt"), path);
            return path;
        }

        private static (Form, DataReaderControl) Reader()
        {
            var form = new Form();
            // The UI application comes from the bid browser tests' model, so the reader works
            // against that document.
            var reader = new DataReaderControl { Dock = DockStyle.Fill, UiApp = ExtentionsBidBrowserTests.Model() };
            form.Controls.Add(reader);
            // The form is shown and its pending messages are pumped, so the control's handles
            // exist before a file is opened.
            form.Show();
            Application.DoEvents();
            return (form, reader);
        }

        /// <summary>
        /// Reflection finds a private instance handler by name and calls it with a null sender and
        /// EventArgs.Empty. A misspelt name makes GetMethod return null, and the call then throws
        /// NullReferenceException.
        /// </summary>
        private static void Invoke(DataReaderControl reader, string handler) =>
            typeof(DataReaderControl).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(reader, new object[] { null, EventArgs.Empty });

        [Fact]
        public void TextFileRowsAreReadIntoTheGridWithTooltipsAndAHiddenRowKey()
        {
            var (form, reader) = Reader();
            using (form)
            {
                reader.OpenFileFromString(Sample());
                Application.DoEvents();

                Assert.Equal(3, reader.dataTable.Rows.Count);
                Assert.Equal(new[] { "W-01", "W-02", "W-03" }, reader.dataTable.Rows.Cast<DataRow>().Select(r => (string)r["Code"]));
                // The third row's empty Fire Rating cell is read as an empty string, not as
                // DBNull.
                Assert.Equal("", reader.dataTable.Rows[2]["Fire Rating"]);
                Assert.Equal(new[] { "Code", "Description", "Fire Rating" }, reader._controlerFields);
                var grid = reader.bidBrowser.DataGridView;
                Assert.Equal(3, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
                // The row-key column stays in the grid but is hidden from the user.
                Assert.False(grid.Columns[DataReaderGlobalParameters.columnName_Guid].Visible);
                Assert.Equal("Minutes", grid.Columns["Fire Rating"].ToolTipText);

                // A file opened with it that has only some of the columns adds its rows.
                var first = Sample();
                var codesOnly = Path.Combine(Path.GetDirectoryName(first), "codes.walls.txt");
                // The second file has only a Code column: a header line, one line starting with
                // '#', then one data row.
                File.WriteAllText(codesOnly, "Code\n#Classification code\nW-04\n");
                // Both files are passed together. The result has four rows, not seven, so FillData
                // rebuilds the table from the files instead of adding to the rows already loaded.
                Priv.Call(reader, "FillData", new List<string> { first, codesOnly });
                Assert.Equal(new[] { "W-01", "W-02", "W-03", "W-04" }, reader.dataTable.Rows.Cast<DataRow>().Select(r => (string)r["Code"]));
            }
        }

        [Fact]
        public void SavingTheOpenedFileWritesEditedValuesBackButNotDuplicatedRows()
        {
            var path = Sample();
            var (form, reader) = Reader();
            using (form)
            {
                reader.OpenFileFromString(path);
                reader.dataTable.Rows[2]["Fire Rating"] = "90";
                Invoke(reader, "menuItemSaveOpendFile_Click");

                // The saved file is read again by a new DataReaderData, independent of the
                // control, so the check covers what actually reached the disk.
                var again = new DataReaderData(path);
                Assert.True(again.GoodFormat);
                var table = again.ToDataTable(reader.UiApp.ActiveUIDocument.Document);
                Assert.Equal("90", table.Rows[2]["Fire Rating"]);
                Assert.Equal("Minutes", again.ColumnsToolTipsDictionary["Fire Rating"]);

                // Two rows alike (apart from their row key) block the save with a message.
                reader.dataTable.Rows[1]["Code"] = "W-01";
                reader.dataTable.Rows[1]["Description"] = "Exterior wall";
                reader.dataTable.Rows[1]["Fire Rating"] = "60";
                // The closer handles dialogs whose owner is the test form; Seen collects their
                // texts, and exactly one must start with messageBoxCaptionMessage.
                using (var d = DialogCloser.Start(f => f == form))
                {
                    Invoke(reader, "menuItemSaveOpendFile_Click");
                    Assert.Single(d.Seen, s => s.StartsWith("messageBoxCaptionMessage"));
                }
                // W-02 is still in the file, so the refused save left the file unchanged.
                Assert.Contains("W-02", File.ReadAllText(path));

                // Rows alike only once their values are joined with spaces ("A B" "C" and "A" "B C") are not duplicates.
                reader.dataTable.Rows[0]["Code"] = "A B";
                reader.dataTable.Rows[0]["Description"] = "C";
                reader.dataTable.Rows[1]["Code"] = "A";
                reader.dataTable.Rows[1]["Description"] = "B C";
                using (var d = DialogCloser.Start(f => f == form))
                {
                    Invoke(reader, "menuItemSaveOpendFile_Click");
                    Assert.DoesNotContain(d.Seen, s => s.StartsWith("messageBoxCaptionMessage"));
                }
                Assert.Contains("B C", File.ReadAllText(path));
            }
        }

        [Fact]
        public void AFileNotNamedForTheReaderIsRefusedWithAMessage()
        {
            var (form, reader) = Reader();
            using (form)
            {
                // The sample's name contains "walls" but not "doors", so opening it is refused.
                reader.MustContainWord = "doors";
                using (var d = DialogCloser.Start(f => f == form))
                {
                    reader.OpenFileFromString(Sample());
                    Assert.Single(d.Seen, s => s.StartsWith("messageBoxCaptionMessage"));
                }
                // Neither a row nor an entry in the list of open files is left behind by the
                // refused file.
                Assert.Equal(0, reader.dataTable.Rows.Count);
                Assert.Empty(reader._openFiles);
            }
        }
    }
}
