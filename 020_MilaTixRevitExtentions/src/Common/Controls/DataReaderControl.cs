/*
 * Hosts a grid of parameter rows read from one or more text files, or from an Excel file in
 * ExcelMode, and lets the user open, merge, save, filter and copy-paste them. Opening goes through
 * FillData or the Excel branch: each builds dataTable, records the paths in _openFiles, builds a
 * DataReaderFormControler and hands table and controller to bidBrowser.Init. InitParameters then
 * persists every non-guid column as the selected-parameter list in an XML application-data file.
 * DataGridView_DataSourceChanged reads that selection to decide which columns are visible. The XML
 * selection files are deleted at construction and before each new open, so a stale selection never
 * carries over to another file.
 */
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Common.Controls.DataReader;
using MilaTix.Utilities.AppDomainUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Revit.UnitUtilities.HelperUtilities;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Common.Controls
{  
    public partial class DataReaderControl : UserControl
    {
        #region Fields
        /// <summary>
        /// Copy of dataTable taken right after a load or a merged Add; nothing in this control
        /// reads it back.
        /// </summary>
        DataTable InitialDataTable = new DataTable();
        /// <summary>
        /// One ParameterInfo per non-guid column of the current table, rebuilt by InitParameters;
        /// LoadSelectedParameters falls back to it when no selection file exists.
        /// </summary>
        private List<ParameterInfo> _defaultParameters = new List<ParameterInfo>();
        /// <summary>
        /// Paths whose rows are in dataTable, in load order. Index 0 is the file "Save" writes to,
        /// and a count above one disables that item.
        /// </summary>
        public List<string> _openFiles = new List<string>();
        /// <summary>
        /// Column names that drive the controller, taken from the file reader or from the Excel
        /// filter settings, and reused when the controller is rebuilt for an initial Excel file.
        /// </summary>
        public List<string> _controlerFields = new List<string>();
        /// <summary>
        /// Guid values of the grid rows visible just before Configure, used afterwards to filter
        /// the reconfigured grid back to the same rows.
        /// </summary>
        private HashSet<string> _currentDataGridRows = new HashSet<string>();

        public string InitialDirectoryPath = string.Empty;
        public string InitialFilePath = string.Empty;
        /// <summary>
        /// Set to false once InitializeDataTableForInitialFile has run without taking its text-file
        /// path, which returns before clearing it.
        /// </summary>
        private bool openInitialFile = true;
        /// <summary>
        /// When true, the text-mode "Open..." command behaves as "Open template directory...".
        /// </summary>
        public bool OnOpenOpenTemplateLibrary;

        public DataTable dataTable;
        /// <summary>
        /// Reader of the most recent file loaded; its SaveToFile writes every save, so saving
        /// before any file has loaded leaves it null.
        /// </summary>
        DataReaderData fd;
        /// <summary>
        /// Passed to bidBrowser.Init on every (re)bind; rebuilt for each new file set so its fields
        /// match the loaded table.
        /// </summary>
        DataReaderFormControler controler;
        /// <summary>
        /// Names of the columns to show; besides these, only group fields stay visible in the grid.
        /// </summary>
        List<string> selectedParameters;
        Dictionary<string, ParameterInfo> commonParameters;
        Dictionary<string, ParameterInfo> allParameters;
        /// <summary>
        /// Name of the application-data XML file that stores the parameter selection between the
        /// select dialog and the grid.
        /// </summary>
        private string _XmlSelectedParametersFile = GlobalParametersDataReader.XML_DataReaderSelectedParameters_DataFile;
        private Dictionary<string, DataReaderParameterInfo> _dataReaderParameterInfo = new Dictionary<string, DataReaderParameterInfo>();
        /// <summary>
        /// Dialog filter used by Open, Add and template-directory browsing; the Save dialogs set
        /// their own text filter.
        /// </summary>
        public string Filter = "TXT files (*.txt)|*.txt";
        private Dictionary<string, string> columnsToolTipsDictionary;
        /// <summary>
        /// Full "pn_&lt;n&gt;" name segment from the last file name whose number converted.
        /// </summary>
        public string PN_NumberString;
        /// <summary>
        /// Number parsed from a "pn_&lt;n&gt;" file-name segment; any value but zero makes FillData
        /// build the numbered controller.
        /// </summary>
        public int PN_NumberInt;
        /// <summary>
        /// Group object returned for a "pg_" file-name segment; kept unchanged when the lookup
        /// returns null.
        /// </summary>
        public object PG_ParameterGroup;
        public bool ExcelMode;
        public bool DisableButtons;
        public bool UseProjectInfoFilter;
        public string LibraryDirectory;

        protected ToolStripMenuItem miCopy;
        protected ToolStripMenuItem miPaste;

        /// <summary>
        /// Cells captured by Copy; Paste writes their values relative to the smallest row and
        /// column index among them.
        /// </summary>
        List<DataGridViewCell> cells;
        int minRowIndex;
        int minColumnIndex;
        #endregion

        #region Properties

        /// <summary>
        /// Handed to the controller only when a "pn_" number was found, since only that branch sets
        /// InsertToConfigureOnlyYellowFields.
        /// </summary>
        public bool InsertOnlyYellowFieldsToConfigure { get; set; }
        ///// <summary>
        ///// Information about parameters which could be inserted into datatable in case
        ///// If production data is present we will ignore recomendation paarameter Pset value.
        ///// </summary>
        public Dictionary<string, DataReaderParameterInfo> DataReaderParameterInfo {
            // FillData replaces this from the file reader, while the Excel open assigns the
            // backing field directly.
            get { return _dataReaderParameterInfo; }
            set { _dataReaderParameterInfo = value; }
        }

        /// <summary>
        /// Source of the active document passed to the reader, the table conversion and the grid;
        /// file loading needs it set first.
        /// </summary>
        public UIApplication UiApp { get; set; }
        /// <summary>
        /// When set, every chosen file name must contain this word (case-insensitive) in its
        /// second-to-last dot-separated segment or the load is cancelled.
        /// </summary>
        public string MustContainWord { get; set; }

        #endregion

        /// <summary>
        /// Raised by FillData after a text load with null sender and arguments; the Add and Excel
        /// paths do not raise it.
        /// </summary>
        public event EventHandler FileSourceChanged;

        #region Initialize
        public DataReaderControl()
        {
            // The designer controls must exist before the localization and context-menu setup
            // below touch bidBrowser and the menu items.
            InitializeComponent();

            // Clears any parameter selection and filter left in application data so the first
            // table starts with every column selected.
            DeleteXmlDataConfigurationSelectionFiles();
            Ac.Mui.Localization.SetControlsText(this);
            
            // Default controller with no fields, used if Add binds the grid before any open has
            // built a file-specific one.
            controler = new DataReaderFormControler();

            //////////////////////
            /// Language
            /// 
            menuItemFile.Text = Ac.Mui.Localization.GetString("menuItemFile");
            // Menu captions are overwritten with localized strings after SetControlsText, so these
            // keys win over its result.
            menuItemOpen.Text = Ac.Mui.Localization.GetString("menuItemOpen");
            menuItemSave.Text = Ac.Mui.Localization.GetString("menuItemSave");
            menuItemSaveOpendFile.Text = Ac.Mui.Localization.GetString("menuItemSaveOpendFile");
            menuItemAdd.Text = Ac.Mui.Localization.GetString("menuItemAdd");
            menuItemSaveView.Text = Ac.Mui.Localization.GetString("menuItemSaveView");
            menuItemOpenTemplateDirectory.Text = Ac.Mui.Localization.GetString("menuItemOpenTemplateDirectory");

            /////////////////////
            /// CONTEXT MENU
            /// 
            this.miCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.miCopy.Name = "menuItemCopy";
            this.miCopy.Size = new System.Drawing.Size(203, 22);
            this.miCopy.Text = Ac.Mui.Localization.GetString("menuItemCopy");
            this.miCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            this.miCopy.ShortcutKeys = Keys.Control | Keys.C;
            // Copy and paste are added to the grid's own context menu, and their shortcut keys
            // fire them through that menu.
            bidBrowser.GridContextMenu.Items.Add(this.miCopy);

            this.miPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.miPaste.Name = "menuItemPaste";
            this.miPaste.Size = new System.Drawing.Size(203, 22);
            this.miPaste.Text = Ac.Mui.Localization.GetString("menuItemPaste");
            this.miPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
            this.miPaste.ShortcutKeys = Keys.Control | Keys.V;
            bidBrowser.GridContextMenu.Items.Add(this.miPaste);

            // Every rebind of the grid reapplies tooltips, column visibility and the element
            // count.
            bidBrowser.DataGridView.DataSourceChanged += new EventHandler(DataGridView_DataSourceChanged);

            bidBrowser.GenericButton.Text = Ac.Mui.Localization.GetString("buttonSelectParameters");
            // The grid's generic button opens the parameter selection dialog.
            bidBrowser.GenericButton.Click += new System.EventHandler(GenericButton_Click);

            // These two handlers keep the visible row subset across a Configure: rows are recorded
            // before and refiltered after.
            bidBrowser.BeforeConfigure += new System.EventHandler(bidBrowser_BeforeConfigure);
            bidBrowser.AfterConfigure += new System.EventHandler(bidBrowser_AfterConfigure);


        }
        #endregion

        #region Events
        /// <summary>
        /// Text mode delegates to FillDataInPlaceOfOpenFiles, which replaces the open set; Excel
        /// mode reads one workbook, and only a non-null table replaces the current state.
        /// </summary>
        private void menuItemOpen_Click(object sender, EventArgs e)
        {
            if (!ExcelMode)
            {
                // With the template library option set, the plain Open command goes to the library
                // directory instead of an empty start path.
                if (OnOpenOpenTemplateLibrary)
                {
                    menuItemOpenTemplateDirectory_Click(sender, e);
                    return;
                }

                string[] FileNames = BrowseUtilities.BrowseForFilePaths("", Filter, false);

                if (FileNames != null && FileNames.Count() > 0)
                {
                    try
                    {
                        // Failure to delete the selection files is ignored so opening still goes
                        // ahead.
                        DeleteXmlDataConfigurationSelectionFiles();
                    }
                    catch { }

                    FillDataInPlaceOfOpenFiles(FileNames.ToList());

                    // An initial file that still exists and has not yet been replaced is swapped
                    // for the first chosen file, so later lookups of InitialFilePath point at it.
                    if (openInitialFile && !string.IsNullOrEmpty(InitialFilePath) && System.IO.File.Exists(InitialFilePath))
                    {
                        InitialFilePath = FileNames.ElementAt(0);
                    }
                }
            }
            else if (ExcelMode)
            {
                // Excel mode lets the user pick a single path, and loading goes ahead only if that
                // file exists.
                string FullFilePath = BrowseUtilities.BrowseForFilePath("", Filter, true, false, "");

                if (!string.IsNullOrWhiteSpace(FullFilePath) && System.IO.File.Exists(FullFilePath))
                {
                    List<string> filterSettingsList = new List<string>();
                    Dictionary<string, DataReaderParameterInfo> DataReaderParameterInfo = null;

                    // The reader fills the filter settings and parameter info through the ref
                    // arguments along with returning the table.
                    System.Data.DataTable _dataTable = ExcelReadFunctions
                     .OpenExcelFileAndExtractRequiredDataForDataReader(FullFilePath, ref filterSettingsList, ref DataReaderParameterInfo);

                    if (_dataTable != null)
                    {
                        // An Excel workbook always becomes the only open file.
                        _openFiles.Clear();
                        _openFiles.Add(FullFilePath);

                        try
                        {
                            DeleteXmlDataConfigurationSelectionFiles();
                        }
                        catch { }

                        dataTable = _dataTable;
                        // Parameters are initialized from the new table before the grid is bound,
                        // so the selection file exists when DataSourceChanged runs.
                        InitParameters(dataTable);
                        _dataReaderParameterInfo = DataReaderParameterInfo;
                        _controlerFields = filterSettingsList;
                        //CONTROLER WITH RIGHT BUTTONS
                        controler = new DataReaderFormControler(filterSettingsList);
                        bidBrowser.Init(UiApp, _dataTable, controler);
                    }
                }
            }
        }

        /// <summary>
        /// Browses in LibraryDirectory, falling back to the user's documents folder, and replaces
        /// the open set with the chosen files.
        /// </summary>
        private void menuItemOpenTemplateDirectory_Click(object sender, EventArgs e)
        {
            string DefaultPath = LibraryDirectory;

            try
            {
                // A missing library directory falls back to the personal folder; if that is
                // missing too, the command does nothing.
                if (!System.IO.Directory.Exists(DefaultPath))
                {
                    DefaultPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    if (!System.IO.Directory.Exists(DefaultPath))
                        return;
                }
            }
            catch { }

            // The path can only still be missing here if the check above threw;
            // InitialDirectoryPath is then used when it exists.
            if (!System.IO.Directory.Exists(DefaultPath) && !string.IsNullOrEmpty(InitialDirectoryPath) && System.IO.Directory.Exists(InitialDirectoryPath))
            {
                DefaultPath = InitialDirectoryPath;
            }

            string[] FileNames = BrowseUtilities.BrowseForFilePaths(DefaultPath, Filter, false);

            if (FileNames != null && FileNames.Count() > 0)
            {
                // Unlike the Open command, a failure here is not caught.
                DeleteXmlDataConfigurationSelectionFiles();

                FillDataInPlaceOfOpenFiles(FileNames.ToList());
            }
        }

        /// <summary>
        /// The open files and the table are cleared before FillData, so the new files are the only
        /// ones listed. If FillData rejects the files, the previous list, table and reader are
        /// restored.
        /// </summary>
        private void FillDataInPlaceOfOpenFiles(List<string> fileNames)
        {
            // Copies, not references, of the prior list are needed because _openFiles itself is
            // cleared and refilled by FillData.
            List<string> previousOpenFiles = new List<string>(_openFiles);
            DataTable previousDataTable = dataTable;
            DataReaderData previousFd = fd;
            _openFiles.Clear();
            dataTable = new DataTable();

            FillData(fileNames);
            // FillData adds to _openFiles only after the first file passes the name check and has
            // a good format, so an empty list means the whole load was rejected.
            if (_openFiles.Count == 0)
            {
                _openFiles.AddRange(previousOpenFiles);
                dataTable = previousDataTable;
                fd = previousFd;
            }
        }

        /// <summary>
        /// Merges more files into the current table without replacing it. A file is merged only if
        /// it is not already open and its columns all exist in dataTable; otherwise a message names
        /// it and it is skipped.
        /// </summary>
        private void menuItemAdd_Click(object sender, EventArgs e)
        {
            // Ends as the format result of the last file that was not already open; the grid is
            // rebound only when it is true, or when every file was a duplicate.
            bool dontCancelWhileClickingCancel = true;

            string[] FileNames = BrowseUtilities.BrowseForFilePaths("", Filter, false);
            if (FileNames != null && FileNames.Count() > 0)
            {
                // Same file-name check as FillData: any failing name stops the whole Add before
                // anything is merged.
                if (!string.IsNullOrEmpty(MustContainWord))
                {
                    for (int f = 0; f < FileNames.Length; f++)
                    {
                        // Example: "C:\x\a.pn_12.pg_text.walls.txt" splits into five parts, so
                        // "walls" must contain the word, "pg_text" is looked up as a group and
                        // "pn_12" gives PN_NumberInt 12.
                        string[] check = FileNames[f].Split('.');
                        if (check.Length > 2)
                        {
                            if (!check[check.Length - 2].ToLower().Contains(MustContainWord.ToLower()))
                            {
                                MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageMustContainWord"), MustContainWord), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }

                            if (check.Length > 4)
                            {
                                // Three segments before the extension exist only when there are at
                                // least five parts, hence the length check above.
                                if (check[check.Length - 3].ToLower().StartsWith("pg_"))
                                {
                                    object PG_PG_ParameterGroup = UnitTypeEnumerator.GetParameterGroup(check[check.Length - 3].ToLower());
                                    if (PG_PG_ParameterGroup != null)
                                        PG_ParameterGroup = PG_PG_ParameterGroup;
                                }

                                if (check[check.Length - 4].ToLower().StartsWith("pn_"))
                                {
                                    string[] strparts = check[check.Length - 4].Split('_');
                                    // Only names of the form "pn_<digits>" with a single
                                    // underscore are parsed; "pn_1_2" is ignored.
                                    if (strparts.Length == 2)
                                    {
                                        try
                                        {
                                            // Convert.ToInt16 throws on non-digits or on values
                                            // outside -32768..32767, so "pn_40000" shows the
                                            // warning and keeps the previous number.
                                            PN_NumberInt = Convert.ToInt16(strparts[1]);
                                            PN_NumberString = check[check.Length - 4];
                                        }
                                        catch (Exception)
                                        {
                                            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageFailedToConvertStringToInt"), strparts[1]), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A name with fewer than three dot-separated parts cannot carry the
                            // required word and cancels the Add.
                            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageMustContainWord"), MustContainWord), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                }

                for (int i = 0; i < FileNames.Length; i++)
                {
                    if (!_openFiles.Contains(FileNames[i]))
                    {
                        fd = new DataReaderData(FileNames[i]);
                        dontCancelWhileClickingCancel = fd.GoodFormat;
                        if (fd.GoodFormat)
                        {
                            // Each file is converted against the active document before its
                            // columns are compared.
                            var tempDataTable = fd.ToDataTable(UiApp.ActiveUIDocument.Document);

                            // Tooltips come from the file read last, replacing those of earlier
                            // files.
                            this.columnsToolTipsDictionary = fd.ColumnsToolTipsDictionary;

                            // Extra columns in dataTable are fine; only columns of the new file
                            // that are missing from dataTable reject it.
                            bool containall = true;
                            foreach (DataColumn column in tempDataTable.Columns)
                            {
                                if (!dataTable.Columns.Contains(column.ColumnName))
                                    containall = false;
                            }

                            if (containall)
                            {
                                _openFiles.Add(FileNames[i]);

                                foreach (DataRow dr in tempDataTable.Rows)
                                {
                                    var row = dataTable.NewRow();

                                    foreach (DataColumn c in tempDataTable.Columns)
                                    {
                                        // Cells are copied by column name, so a column order that
                                        // differs between the files does not matter, and columns
                                        // absent from the new file stay empty.
                                        row[c.ColumnName] = dr[c.ColumnName];
                                    }

                                    dataTable.Rows.Add(row);
                                }
                                // Refreshed after each merged file so it holds the combined rows.
                                InitialDataTable = dataTable.Copy();
                            }
                            else
                            {
                                MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageNotSameType"), FileNames[i]), Ac.Mui.Localization.GetString("messageBoxCaptionMessage")
                                    , MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageAlreadyOpen"), FileNames[i]), Ac.Mui.Localization.GetString("messageBoxCaptionMessage")
                            , MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                if (dontCancelWhileClickingCancel)
                    bidBrowser.Init(UiApp, dataTable, controler);
            }
        }

        /// <summary>
        /// Writes the whole current table, including rows hidden by filtering, to a new file
        /// through the last reader's SaveToFile.
        /// </summary>
        private void menuItemSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "TXT files (*.txt)|*.txt";
            saveFileDialog1.FilterIndex = 1;

            // Start in the documents folder when one is defined; otherwise let the dialog restore
            // its previous directory.
            if (!string.IsNullOrEmpty(Environment.GetFolderPath(Environment.SpecialFolder.Personal)))
            {
                saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            else
            {
                saveFileDialog1.RestoreDirectory = true;
            }

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    fd.SaveToFile(dataTable, saveFileDialog1.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Saves only the rows the grid currently shows. It takes the grid's DataSource table,
        /// copies its rows by column name into a table shaped like dataTable and writes that.
        /// </summary>
        private void menuItemSaveView_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "TXT files (*.txt)|*.txt";
            saveFileDialog1.FilterIndex = 1;

            if (!string.IsNullOrEmpty(Environment.GetFolderPath(Environment.SpecialFolder.Personal)))
            {
                saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            else
            {
                saveFileDialog1.RestoreDirectory = true;
            }

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                DataTable filteredData = (DataTable)bidBrowser.DataGridView.DataSource;

                DataTable newDataTable = new DataTable();

                // The schema comes from dataTable, so the saved file has every column even when
                // the view's source has fewer.
                foreach (DataColumn column in dataTable.Columns)
                {
                    newDataTable.Columns.Add(column.ColumnName, column.DataType);
                }

                foreach (DataRow dr in filteredData.Rows)
                {
                    DataRow row = newDataTable.NewRow();

                    foreach (DataColumn c in filteredData.Columns)
                    {
                        row[c.ColumnName] = dr[c.ColumnName];
                    }

                    newDataTable.Rows.Add(row);
                }

                // Only the write is guarded; a failure while copying the rows is not caught here.
                try
                {
                    fd.SaveToFile(newDataTable, saveFileDialog1.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }

            }
        }

        /// <summary>
        /// Writes the table back to the first open file, but only if no two rows are equal when the
        /// guid column is ignored; otherwise it lists the duplicate keys and writes nothing.
        /// </summary>
        private void menuItemSaveOpendFile_Click(object sender, EventArgs e)
        {
            try
            {
                HashSet<string> hsUnique = new HashSet<string>();
                HashSet<string> hsDublicated = new HashSet<string>();

                // The row key joins every value except the "guid" column (name compared
                // case-insensitively), each followed by a space; a backslash or space inside a value
                // is escaped with a backslash, so ("A B", "1") gives "A\ B 1 " and cannot match
                // ("A", "B 1"). Rows that differ only in their guid count as duplicates.
                foreach (DataRow dr in dataTable.Rows)
                {
                    string concatenatedRow = string.Empty;
                    foreach (DataColumn dc in dataTable.Columns)
                    {
                        if (dc.ColumnName.ToLower().Equals("guid"))
                            continue;

                        concatenatedRow += dr[dc].ToString().Replace("\\", "\\\\").Replace(" ", "\\ ") + " ";
                    }

                    // The first time a key is seen it goes into hsUnique; any later sight adds it
                    // once to hsDublicated, so each repeated row is listed once however many
                    // copies exist.
                    if (!hsUnique.Contains(concatenatedRow))
                    {
                        try
                        {
                            hsUnique.Add(concatenatedRow);
                        }
                        catch
                        {
                        }
                        continue;
                    }
                    else
                    {
                        if (!hsDublicated.Contains(concatenatedRow))
                        {
                            try
                            {
                                hsDublicated.Add(concatenatedRow);
                            }
                            catch
                            {
                            }
                        }
                        continue;
                    }
                }

                if (hsDublicated != null && hsDublicated.Count > 0)
                {
                    string strLogDuplicatedRows = string.Empty;

                    foreach (var str in hsDublicated)
                    {
                        // Each duplicate is listed as "- " followed by its escaped key and a line
                        // break.
                        strLogDuplicatedRows += "-" + " " + str + "\n";
                    }
                    MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageDublicatedRow"), strLogDuplicatedRows), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // An empty _openFiles makes this index throw, and the catch below shows the
                // exception text instead of writing.
                fd.SaveToFile(dataTable, _openFiles[0]);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Open File
        /// </summary>
        public void OpenFileFromString(string filePath)
        {
            // A missing path is ignored silently, leaving the current table and file list
            // untouched.
            if (!System.IO.File.Exists(filePath))
            {
                return;
            }

            // Unlike the menu commands, nothing is restored if FillData rejects the file: the list
            // stays empty and dataTable stays the new empty table.
            if (_openFiles != null)
            {
                _openFiles.Clear();
            }

            try
            {
                DeleteXmlDataConfigurationSelectionFiles();
            }
            catch { }

            dataTable = new DataTable();
            FillData(new List<string>() { filePath });
        }

        /// <summary>
        /// The first file decides the reader, the columns and the controller; the other files are
        /// merged into it under the same column rule as Add. Only a good-format first file rebinds
        /// the grid, enables the save and add items and raises FileSourceChanged.
        /// </summary>
        private void FillData(List<string> FileNames)
        {
            /// Check if contain word is correct if the values specified in the design settings
            if (!string.IsNullOrEmpty(MustContainWord))
            {
                for (int f = 0; f < FileNames.Count; f++)
                {
                    // Same segment rules as in Add: second-to-last part must hold the word, third-
                    // and fourth-to-last may carry "pg_" and "pn_" settings.
                    string[] check = FileNames[f].Split('.');
                    if (check.Length > 2)
                    {
                        if (!check[check.Length - 2].ToLower().Contains(MustContainWord.ToLower()))
                        {
                            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageMustContainWord"), MustContainWord), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            // One failing name cancels the whole load. The callers have already
                            // cleared _openFiles and replaced dataTable with an empty table (the
                            // open commands then restore their previous ones), and the grid is not
                            // rebound.
                            return;
                        }

                        if (check.Length > 4)
                        {
                            if (check[check.Length - 3].ToLower().StartsWith("pg_"))
                            {
                                object PG_PG_ParameterGroup = UnitTypeEnumerator.GetParameterGroup(check[check.Length - 3].ToLower());
                                if (PG_PG_ParameterGroup != null)
                                    PG_ParameterGroup = PG_PG_ParameterGroup;
                            }

                            if (check[check.Length - 4].ToLower().StartsWith("pn_"))
                            {
                                string[] strparts = check[check.Length - 4].Split('_');
                                if (strparts.Length == 2)
                                {
                                    try
                                    {
                                        // The number stays at its earlier value when conversion
                                        // fails; only a successful parse replaces both fields.
                                        PN_NumberInt = Convert.ToInt16(strparts[1]);
                                        PN_NumberString = check[check.Length - 4];
                                    }
                                    catch (Exception)
                                    {
                                        MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageFailedToConvertStringToInt"), strparts[1]), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageMustContainWord"), MustContainWord), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        // A path with fewer than three dot-separated parts fails the word check
                        // outright.
                        return;
                    }
                }
            }

            // With the project-info filter, the first file is read against the active document;
            // the later files always use the plain reader.
            if (UseProjectInfoFilter)
            {
                fd = new DataReaderData(UiApp.ActiveUIDocument.Document, FileNames[0]);
            }
            else
            {
                fd = new DataReaderData(FileNames[0]);
            }

            // A badly formatted first file ends the load with _openFiles empty, which the open
            // commands treat as rejection.
            if (fd.GoodFormat)
            {
                DataReaderParameterInfo = fd.DataReaderParameterInfo;
                dataTable = fd.ToDataTable(UiApp.ActiveUIDocument.Document);

                this.columnsToolTipsDictionary = fd.ColumnsToolTipsDictionary;

                this._controlerFields = fd.ControlerFields;
                // Zero means no "pn_" number has been parsed by this control, so the plain
                // controller is built and the yellow-fields flag is not passed on.
                if (PN_NumberInt == 0)
                    controler = new DataReaderFormControler(_controlerFields);
                else
                {
                    controler = new DataReaderFormControler(_controlerFields, PN_NumberInt);
                    controler.InsertToConfigureOnlyYellowFields = InsertOnlyYellowFieldsToConfigure;
                }

                // _openFiles gets the first path only now, after the format check passed.
                InitialDataTable = dataTable.Copy();
                _openFiles.Add(FileNames[0]);
                for (int i = 1; i < FileNames.Count; i++)
                {
                    // fd is replaced for each extra file, so later saves go through the reader of
                    // the last file in the list.
                    fd = new DataReaderData(FileNames[i]);
                    var tempDataTable = fd.ToDataTable(UiApp.ActiveUIDocument.Document);

                    bool containall = true;
                    foreach (DataColumn column in tempDataTable.Columns)
                    {
                        // Here too only columns of the extra file that are missing from dataTable
                        // reject it.
                        if (!dataTable.Columns.Contains(column.ColumnName))
                            containall = false;
                    }

                    if (containall)
                    {
                        _openFiles.Add(FileNames[i]);
                        foreach (DataRow dr in tempDataTable.Rows)
                        {
                            var row = dataTable.NewRow();

                            foreach (DataColumn c in tempDataTable.Columns)
                            {
                                row[c.ColumnName] = dr[c.ColumnName];
                            }

                            dataTable.Rows.Add(row);
                        }
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageNotSameType"), FileNames[i]), Ac.Mui.Localization.GetString("messageBoxCaptionMessage")
                           , MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }

                // Raised before the grid is rebound, so listeners see the new dataTable and
                // _openFiles but the old grid contents.
                if (FileSourceChanged != null)
                    FileSourceChanged(null, null);

                // Read Parameters
                InitParameters(dataTable);

                // DataBrowser
                bidBrowser.Init(UiApp, dataTable, controler);

                //FormMenu
                menuItemSave.Enabled = true;
                // The add and save-as items start disabled in the designer and are enabled only
                // after a successful text load.
                menuItemSaveView.Enabled = true;
                menuItemAdd.Enabled = true;
            }
        }

        private void DeleteXmlDataConfigurationSelectionFiles()
        {
            // Both the stored parameter selection and the stored configure filter are removed.
            ApplicationData.DeleteFile(_XmlSelectedParametersFile);
            ApplicationData.DeleteFile(GlobalParametersDataReader.XML_ReadDataConfigureFilter_DataFile);
        }

        /// <summary>
        /// Opens the selection dialog with every column, an empty common set and the saved
        /// selection; on OK it persists the choice and reruns the visibility update on the current
        /// grid.
        /// </summary>
        private void GenericButton_Click(object sender, EventArgs e)
        {
            SelectElementsForm selectParameters = new SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());

            selectParameters.ShowDialog();

            if (selectParameters.DialogResult == DialogResult.OK)
            {
                SaveSelectedParameters(selectParameters.SelectedParameters);
                selectedParameters = new List<string>(selectParameters.SelectedParameters.Select(x => x.Name));

                // Called directly because the data source does not change, so the grid event would
                // not fire by itself.
                DataGridView_DataSourceChanged(bidBrowser.DataGridView, e);
            }
        }

        /// <summary>
        /// Restricts the reconfigured grid to the rows whose guid was recorded before Configure;
        /// with nothing recorded the grid is left unfiltered.
        /// </summary>
        private void bidBrowser_AfterConfigure(object sender, EventArgs e)
        {
            if (this._currentDataGridRows != null && this._currentDataGridRows.Count > 0)
            {
                bidBrowser.FilterRows(a =>
                {
                    // Each grid item is cast to a DataRow and its guid cell to a string.
                    return _currentDataGridRows.Contains((string)((DataRow)a)[DataReaderGlobalParameters.columnName_Guid]);
                });
            }
        }

        /// <summary>
        /// Snapshots the guid of every grid row just before Configure, for the filter applied
        /// afterwards.
        /// </summary>
        private void bidBrowser_BeforeConfigure(object sender, EventArgs e)
        {
            if (this._currentDataGridRows == null)
            {
                this._currentDataGridRows = new HashSet<string>();
            }
            if (this._currentDataGridRows != null)
            {
                this._currentDataGridRows.Clear();
                /// Store elements current state
                /// 
                foreach (DataGridViewRow row in this.bidBrowser.dataGridView.Rows)
                {
                    // Without a guid column no rows are recorded, so the later filter is skipped.
                    if (this.bidBrowser.dataGridView.Columns.Contains(DataReaderGlobalParameters.columnName_Guid))
                    {
                        this._currentDataGridRows.Add((string)row.Cells[DataReaderGlobalParameters.columnName_Guid].Value);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every data-source change and after a parameter selection: sets tooltips, hides
        /// the guid column, shows only selected or grouped columns and updates the element count.
        /// </summary>
        private void DataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                // Tooltip text
                if (this.columnsToolTipsDictionary != null && this.columnsToolTipsDictionary.Count > 0)
                {
                    if (this.columnsToolTipsDictionary.ContainsKey(column.Name))
                    {
                        column.ToolTipText = this.columnsToolTipsDictionary[column.Name];
                    }
                }

                // The guid column is matched case-insensitively and always hidden, even when it is
                // selected.
                if (column.Name.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid.ToLower()))
                    column.Visible = false;
                else
                    column.Visible = selectedParameters.Contains(column.Name) || bidBrowser.GroupFields.Contains(column.Name);
            }

            // The count is the grid's row count, which can include the new-row placeholder when
            // the grid allows adding rows.
            labelNumberOfElements.Text = Ac.Mui.Localization.GetString("labelNumberOfElements") + dataGridView.Rows.Count.ToString();
        }

        /// <summary>
        /// Columns whose names contain the ID header, other than group fields, are shaded pink and
        /// made read-only, so Paste skips their cells.
        /// </summary>
        private void SetColors()
        {
            foreach (DataGridViewColumn column in bidBrowser.DataGridView.Columns)
            {
                if (column.Name.Contains(DataReaderGlobalParameters.header_ID) && !bidBrowser.GroupFields.Contains(column.Name))
                {
                    bidBrowser.DataGridView.Columns[column.Name].DefaultCellStyle.BackColor = Color.LightPink;
                    bidBrowser.DataGridView.Columns[column.Name].ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the full parameter set from the table's columns, stores it as the selection and
        /// reads it back, so a new table starts with every non-guid column visible.
        /// </summary>
        private void InitParameters(DataTable dataTable)
        {
            allParameters = new Dictionary<string, ParameterInfo>();
            _defaultParameters = new List<ParameterInfo>();

            foreach (DataColumn column in dataTable.Columns)
            {
                if (!column.ColumnName.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid))
                {
                    _defaultParameters.Add(new ParameterInfo(column.ColumnName, false, "BID Grouping", string.Empty));
                    allParameters.Add(column.ColumnName, new ParameterInfo(column.ColumnName, false, "BID Grouping", string.Empty));
                }
            }

            // Writing the defaults first means the reload below finds a file and returns this same
            // list.
            SaveSelectedParameters(_defaultParameters);
            List<ParameterInfo> list = LoadSelectedParameters();
            if (list != null)
            {
                selectedParameters = new List<string>(list.Select(x => x.Name));
            }

            // No common parameters are produced here, so the dialog always receives an empty set.
            commonParameters = new Dictionary<string, ParameterInfo>();

            bidBrowser.GenericButton.Visible = true;
        }

        /// <summary>
        /// Returns the stored selection; without a file it stores and returns the defaults; on any
        /// error, or with neither file nor defaults, it returns null.
        /// </summary>
        private List<ParameterInfo> LoadSelectedParameters()
        {
            try
            {
                if (System.IO.File.Exists(ApplicationData.GetFilePath(_XmlSelectedParametersFile)))
                {
                    List<ParameterInfo> list = (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _XmlSelectedParametersFile);
                    return list;
                }
                else if (_defaultParameters != null && _defaultParameters.Count > 0)
                {
                    // Writing the defaults first lets the deserializer return them as the
                    // selection and update selectedParameters in one step.
                    SaveSelectedParameters(this._defaultParameters);

                    List<ParameterInfo> list = (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _XmlSelectedParametersFile);
                    selectedParameters = new List<string>(list.Select(x => x.Name));
                    return list;
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// The parameter shadows the field of the same name; only the XML file is written here.
        /// </summary>
        private void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
        {
            try
            {
                ApplicationData.SerializeXml(selectedParameters, _XmlSelectedParametersFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Runs when the grid loads: applies button and Excel menu restrictions, then opens
        /// InitialFilePath if nothing is open yet.
        /// </summary>
        private void bidBrowser_Load(object sender, EventArgs e)
        {
            DisableBidBrowserButtons();

            if (ExcelMode)
            {
                DisableMenuItemsForDataReader();
            }

            if ((_openFiles == null) || (_openFiles != null && _openFiles.Count == 0))
            {
                InitializeDataTableForInitialFile();
            }
        }

        /// <summary>
        /// In ExcelMode every file command except Open is hidden and disabled, so a workbook can
        /// only be replaced, not merged or written back.
        /// </summary>
        private void DisableMenuItemsForDataReader()
        {
            // Disable - Select Pre-Configured File...
            if (this.menuItemOpenTemplateDirectory != null)
            {
                this.menuItemOpenTemplateDirectory.Enabled = false;
                this.menuItemOpenTemplateDirectory.Visible = false;
            }

            // Disable - Save
            if (this.menuItemSave != null)
            {
                this.menuItemSave.Enabled = false;
                this.menuItemSave.Visible = false;
            }

            // Disable - Save Current View As...
            if (this.menuItemSaveView != null)
            {
                this.menuItemSaveView.Enabled = false;
                this.menuItemSaveView.Visible = false;
            }

            // Disable - Add File...
            if (this.menuItemAdd != null)
            {
                this.menuItemAdd.Enabled = false;
                this.menuItemAdd.Visible = false;
            }

            // Disable - Save File
            if (this.menuItemSaveOpendFile != null)
            {
                this.menuItemSaveOpendFile.Enabled = false;
                this.menuItemSaveOpendFile.Visible = false;
            }
        }

        /// <summary>
        /// With DisableButtons set, the grouping, draw, export and selection buttons are disposed,
        /// which also removes them from their parent; failures are ignored.
        /// </summary>
        private void DisableBidBrowserButtons()
        {
            if (this.DisableButtons)
            {
                if (this.bidBrowser.buttonConfigureGrouping != null)
                {
                    try
                    {
                        this.bidBrowser.buttonConfigureGrouping.Dispose();
                    }
                    catch { }
                }

                if (this.bidBrowser.buttonDrawTable != null)
                {
                    try
                    {
                        this.bidBrowser.buttonDrawTable.Dispose();
                    }
                    catch { }
                }

                if (this.bidBrowser.buttonExportToExcel != null)
                {
                    try
                    {
                        this.bidBrowser.buttonExportToExcel.Dispose();
                    }
                    catch { }
                }

                if (this.bidBrowser.GenericButton != null)
                {
                    try
                    {
                        this.bidBrowser.GenericButton.Dispose();
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Loads InitialFilePath once if it exists. Text mode goes through FillData; Excel mode
        /// binds whatever dataTable already holds, since no file is read here.
        /// </summary>
        public void InitializeDataTableForInitialFile()
        {
            if (openInitialFile && !string.IsNullOrEmpty(InitialFilePath) && System.IO.File.Exists(InitialFilePath))
            {
                if (!ExcelMode)
                {
                    List<string> selectedInitialFile = new List<string>();
                    selectedInitialFile.Add(InitialFilePath);

                    ///Opens the selected *.txt file and process the file in code.
                    FillData(selectedInitialFile);
                    // Returning here leaves openInitialFile true, so a later call would load the
                    // same file again.
                    return;
                }
                else if (ExcelMode)
                {
                    // The path is recorded as open without reading it; the table and controller
                    // fields must already have been supplied.
                    _openFiles.Add(InitialFilePath);

                    // Read Parameters
                    InitParameters(dataTable);

                    // Selected data can only be seen if the config is called 
                    controler = new DataReaderFormControler(_controlerFields);
                    bidBrowser.Init(UiApp, dataTable, controler);
                }
            }
            // Reached after an Excel bind or when there is no usable initial file, so this path is
            // tried only once.
            openInitialFile = false;
        }

        /// <summary>
        /// Enables the "Save" item only for a single open file in text mode; the catch keeps the
        /// menu opening if this fails.
        /// </summary>
        private void menuItemFile_DropDownOpening(object sender, EventArgs e)
        {
            // If there are more than 1 opened file or the _openFiles variables is null then disable save button 
            try
            {
                // More than one open file disables Save because only the first path would be
                // written.
                if ( _openFiles == null || (_openFiles != null && _openFiles.Count > 1))
                {
                    menuItemSaveOpendFile.Enabled = false;
                }
                else if (!ExcelMode)
                {
                    menuItemSaveOpendFile.Enabled = true;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Records references to the selected cells and the top-left corner of the selection;
        /// values are read at paste time, not now.
        /// </summary>
        private void menuItemCopy_Click(object sender, System.EventArgs e)
        {
            cells = new List<DataGridViewCell>();
            minRowIndex = int.MaxValue;
            minColumnIndex = int.MaxValue;

            foreach (DataGridViewCell dgvcell in this.bidBrowser.DataGridView.SelectedCells)
            {
                if (dgvcell.ColumnIndex < minColumnIndex)
                    minColumnIndex = dgvcell.ColumnIndex;
                if (dgvcell.RowIndex < minRowIndex)
                    minRowIndex = dgvcell.RowIndex;

                cells.Add(dgvcell);
            }
        }

        /// <summary>
        /// Pastes only when exactly one target cell is selected, shifting each copied cell by its
        /// offset from the copied top-left corner.
        /// </summary>
        private void menuItemPaste_Click(object sender, System.EventArgs e)
        {
            if (this.bidBrowser.DataGridView.SelectedCells.Count == 1 && cells != null)
            {
                var firstCell = this.bidBrowser.DataGridView.SelectedCells[0];

                foreach (DataGridViewCell cell in cells)
                {
                    // Example: cells copied at (row 2, col 1) and (row 3, col 2) give minimum row
                    // 2 and column 1; pasting at (5, 4) writes (5, 4) and (6, 5).
                    int tmpColumnIndex = firstCell.ColumnIndex + cell.ColumnIndex - minColumnIndex;
                    int tmpRowIndex = firstCell.RowIndex + cell.RowIndex - minRowIndex;

                    // Targets that fall outside the grid are skipped, so a block pasted near the
                    // edge is cut off instead of failing.
                    if (tmpColumnIndex >= 0 && tmpColumnIndex < this.bidBrowser.DataGridView.ColumnCount && tmpRowIndex < this.bidBrowser.DataGridView.RowCount && tmpRowIndex >= 0)
                    {
                        DataGridViewCell insertCell = this.bidBrowser.DataGridView.Rows[tmpRowIndex].Cells[tmpColumnIndex];
                        // Read-only cells, such as the pink ID columns, keep their values.
                        if (insertCell.ReadOnly == false)
                            insertCell.Value = cell.Value;
                    }
                }
            }
        }

        #endregion
    }
}
