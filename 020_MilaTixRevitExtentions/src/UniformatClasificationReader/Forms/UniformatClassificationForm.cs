/*
 * Loads a tab-separated classification file from the library folder into a tree of UniformatEntry
 * objects and a DataTable, hands both to the embedded browser, and returns the code and level
 * values of the row the user picks. The constructor stores the Revit application, folder and file
 * name. Load hides the browser's editing menu items and restores the last closed size. Shown then
 * opens the file, or warns and closes. ReadKeyNotes takes the first kept line as a root and
 * ReadLines recurses over the rest, both sharing the cursor field i. Callers set isFlat,
 * LevelTitleString and SelectedElementCategoryName before showing the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.UniformatClasificationReader.BidBrowserController;
using Autodesk.Revit.DB;
using System.Data;
using Autodesk.Revit.UI;
using Ac.Mui;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Utilities.AppDomainUtils;
using System.Linq;

namespace MilaTix.Revit.Extentions.UniformatClasificationReader.Forms
{
    public partial class UniformatClassificationForm : System.Windows.Forms.Form
    {
        private Autodesk.Revit.UI.UIApplication _uiApp = null;
        private string _libraryLocationPath = null;
        /// <summary>
        /// Category table of the document active at construction; numeric ids from a line's fourth
        /// field are cast to BuiltInCategory and looked up here.
        /// </summary>
        Autodesk.Revit.DB.Categories _categories;
        public string codeValue = null;
        /// <summary>
        /// Filled only when OK finds a row: each level column title maps to its cell text, plus the
        /// code column; null otherwise.
        /// </summary>
        public Dictionary<string, string> SelectedRowCodes = null;
        public string SelectedElementCategoryName;
        /// <summary>
        /// Distinct names of the categories resolved while reading, rebuilt on each load and sorted
        /// when the filter combo box is first filled.
        /// </summary>
        public List<string> FileCategoryNames = null;
        /// <summary>
        /// Root entries only; deeper entries hang off their parent's Childs list.
        /// </summary>
        List<UniformatEntry> uniformatEntries = new List<UniformatEntry>();
        /// <summary>
        /// Lines that split into exactly four tab fields; filled only while empty, so the file is
        /// read once per form instance.
        /// </summary>
        List<string> lines = new List<string>();
        int i = 1;
        public bool FilterDataByCategories = false;
        /// <summary>
        /// False while lists are rebuilt, so programmatic selection in the filter combo box does
        /// not trigger a tree update.
        /// </summary>
        private bool _isLoaded;
        private string _fileName;
        private DataTable _dt;
        /// <summary>
        /// Level number to column title, collected in the first pass; the DataTable gets one column
        /// per entry, and OK reads cells back by these titles.
        /// </summary>
        public Dictionary<int, string> LevelNameDic = new Dictionary<int, string>();
        /// <summary>
        /// Every category id resolved while reading, keyed by id; nothing in this form clears it
        /// between loads.
        /// </summary>
        public Dictionary<int, Category> OpenedFileCategories = new Dictionary<int, Category>();
        public bool isFlat { get; set; }
        public string LevelTitleString { get; set; }
        /// <summary>
        /// Public so a caller can rename the code column before loading; it is passed to the
        /// browser only in non-flat mode.
        /// </summary>
        public string Column_Code = GlobalParameters.Column_Code;
        public UniformatClassificationForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Reads the active document's category settings immediately, so uiApp must have an active
        /// UI document.
        /// </summary>
        public UniformatClassificationForm(Autodesk.Revit.UI.UIApplication uiApp, string libraryLocationPath, string fileName) : this()
        {
            this._uiApp = uiApp;
            _categories = uiApp.ActiveUIDocument.Document.Settings.Categories;
            this._libraryLocationPath = libraryLocationPath;
            this._fileName = fileName;

        }
        private void UniformatClassificationForm_Load(object sender, EventArgs e)
        {
            // Hiding the change-value and delete-row items and their separators leaves the browser
            // as a pick-only list.
            bidBrowser.menuItemChangeValue.Visible = false;
            bidBrowser.menuItemDeleteRows.Visible = false;
            bidBrowser.toolStripSeparator1.Visible = false;
            bidBrowser.toolStripSeparator3.Visible = false;
            MyGUI.SetFormLocationByMouse(this);
            Localization.SetControlsText(this);
            SetPosition();
        }
        private void UniformatClassificationForm_Shown(object sender, EventArgs e)
        {
            // When uiApp is null but a folder is given, neither branch loads anything and the form
            // stays open with an empty browser.
            if (_uiApp != null && !string.IsNullOrEmpty(_libraryLocationPath))
            {
                string filePath = Path.Combine(_libraryLocationPath, _fileName);

                if (File.Exists(filePath))
                {
                    ReadKeyNotes(filePath);
                }
                else
                {
                    MessageBox.Show(string.Format(Localization.GetString("messageFileNotFoud"), filePath), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Close();
                }
            }

            // Separate check for an empty folder path; the message can show only the file name
            // because there is no full path.
            if (string.IsNullOrEmpty(_libraryLocationPath))
            {               
                MessageBox.Show(string.Format(Localization.GetString("messageFileNotFoud"), _fileName), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Close();
            }
        }
        private void ReadKeyNotes(string path)
        {
            i = 1;

            // Read only when the cache is empty; a later call reuses the lines from the first
            // read.
            if (lines == null || lines != null && lines.Count == 0)
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Fields are used as code, title, level and category id, in that order.
                        string[] array = line.Split('\t');
                        int level = 1;
                        // Levels are gathered from every line with at least three fields,
                        // including lines later dropped for not having four. A level that does not
                        // parse adds nothing. Flat mode gathers no levels.
                        if (!isFlat && array.Length > 2 && int.TryParse(array[2].Trim(), out level))
                        {
                            if (!LevelNameDic.ContainsKey(level))
                            {
                                LevelNameDic.Add(level, GlobalParameters.GetLevelNameTitle(LevelTitleString, level));
                            }
                        }
                        // A line with code, title and level but no trailing tab has three fields,
                        // so it registers its level but is dropped; a trailing tab adds an empty
                        // fourth field and the line is kept.
                        if (array.Length == 4)
                            lines.Add(line);
                    }
                }
            }

            if (lines != null && lines.Count > 0)
            {
                _isLoaded = false;
                // Reset for each load; it becomes true only if a resolved category name equals
                // SelectedElementCategoryName and that name is not the all-categories entry.
                FilterDataByCategories = false;
                bidBrowser.treeView.Nodes.Clear();
                uniformatEntries = new List<UniformatEntry>();
                FileCategoryNames = new List<string>();

                // Column layout: one string column per level title, or a single title column when
                // flat, then the category and code columns.
                _dt = new DataTable();
                if (!isFlat)
                {
                    foreach (KeyValuePair<int, string> entry in LevelNameDic)
                    {
                        _dt.Columns.Add(entry.Value, typeof(string));
                    }
                }
                else
                {
                    _dt.Columns.Add(GlobalParameters.Column_Title, typeof(string));
                }
                
                _dt.Columns.Add(GlobalParameters.Column_Category, typeof(string));
                _dt.Columns.Add(Column_Code, typeof(string));
                string[] array = lines[0].Split('\t');
                int level2 = 1;
                // int.TryParse writes 0 on failure, so an unparsable level becomes 0, not the
                // initial 1.
                int.TryParse(array[2].Trim(), out level2);
                // The first kept line becomes a root with no parent, whatever its level.
                UniformatEntry mask = new UniformatEntry(array[0], array[1], level2, array[3], lines[0], null);
                uniformatEntries.Add(mask);

                DataRow row = _dt.NewRow();
                // A category field that is not numeric or not found in the document leaves the
                // row's category cell empty; lookup errors are swallowed.
                if (!string.IsNullOrEmpty(array[3]))
                {
                    try
                    {
                        int _cat_id = 0;
                        if (int.TryParse(array[3], out _cat_id))
                        {
                            Category cat = null;
                            try
                            {
                                cat = _categories.get_Item((BuiltInCategory)_cat_id);
                            }
                            catch
                            {
                                cat = null;
                            }
                            if (cat != null && !OpenedFileCategories.ContainsKey(_cat_id))
                            {
                                OpenedFileCategories.Add(_cat_id, cat);
                            }
                            if (cat != null)
                            {
                                try
                                {
                                    if (!string.IsNullOrEmpty(SelectedElementCategoryName) && !SelectedElementCategoryName.Equals(GlobalParameters.All_CategoryName) && !FilterDataByCategories)
                                    {
                                        if (!string.IsNullOrEmpty(cat.Name))
                                        {
                                            if (SelectedElementCategoryName.Equals(cat.Name))
                                            {
                                                FilterDataByCategories = true;
                                            }
                                        }
                                    }
                                }
                                catch { }

                                row[GlobalParameters.Column_Category] = cat.Name;

                                if (!FileCategoryNames.Contains(cat.Name))
                                {
                                    FileCategoryNames.Add(cat.Name);
                                }
                            }
                        }
                    }
                    catch { }
                }

                // Each row fills only the column for its own level. Example: code A10, title
                // Foundations, level 2 puts "A10 - Foundations" in the level-2 column and A10 in
                // the code column, leaving the other level columns empty.
                row[Column_Code] = array[0];
                if (isFlat)
                {
                    row[GlobalParameters.Column_Title] = array[0] + " - " + array[1];
                }
                else
                {
                    row[GlobalParameters.GetLevelNameTitle(LevelTitleString,level2)] = array[0] + " - " + array[1];
                }

                _dt.Rows.Add(row);

                // Consumes the remaining lines from index i; when the first line is at level 1,
                // later level-1 roots are added from inside this call.
                ReadLines(mask, 1);

                if (uniformatEntries != null && uniformatEntries.Count > 0)
                {
                    // With no match in the file, the browser is told to show all categories.
                    if (!FilterDataByCategories)
                    {
                        SelectedElementCategoryName = GlobalParameters.All_CategoryName;
                    }
                    
                    bidBrowser.SelectedCategoryForFilter = SelectedElementCategoryName;
                    bidBrowser.FilterDataByCategories = FilterDataByCategories;
                    bidBrowser.UniformatReader = true;
                    bidBrowser.UniformatEntries = uniformatEntries;
                    bidBrowser.isFlat = isFlat;
                    bidBrowser.LevelTitle = LevelTitleString;
                    if (!isFlat)
                    {
                        bidBrowser.Column_Code = Column_Code;
                    }
                    bidBrowser.Init(_uiApp, _dt, new BidBrowserControler());
                }

                // Filled only on the first load; later loads keep the existing items.
                if (comboBoxCategoryFilter.Items.Count == 0)
                {
                    if (FileCategoryNames != null && FileCategoryNames.Count > 0)
                    {
                        FileCategoryNames = FileCategoryNames.OrderBy(x => x).ToList();
                        comboBoxCategoryFilter.Items.Add(GlobalParameters.All_CategoryName);
                        foreach (var item in FileCategoryNames)
                        {
                            comboBoxCategoryFilter.Items.Add(item);
                        }
                        if (FilterDataByCategories)
                        {
                            comboBoxCategoryFilter.SelectedItem = SelectedElementCategoryName;
                        }
                        else
                        {
                            comboBoxCategoryFilter.SelectedItem = GlobalParameters.All_CategoryName;
                        }
                    }
                    else
                    {
                        // No categories were resolved, so the filter is fixed on the
                        // all-categories entry.
                        comboBoxCategoryFilter.Enabled = false;
                        comboBoxCategoryFilter.Items.Add(GlobalParameters.All_CategoryName);
                        comboBoxCategoryFilter.SelectedItem = GlobalParameters.All_CategoryName;
                    }
                }

                _isLoaded = true;
            }

        }

        private void ReadLines(UniformatEntry entry, int level)
        {
            for (int j = i; j < lines.Count; j++)
            {
                // A recursive call may have moved i past j; resyncing keeps a line from being
                // processed twice.
                if (i != j)
                {
                    j = i;
                }
                if (j < lines.Count)
                {
                    string[] array = lines[j].Split('\t');
                    int lvl1 = 1;
                    int.TryParse(array[2].Trim(), out lvl1);
                    // Any greater level counts as a child, so a jump from level 1 to level 3 still
                    // nests directly under the level-1 entry.
                    if (lvl1 > entry.Level)
                    {
                        UniformatEntry mask = new UniformatEntry(array[0], array[1], lvl1, array[3], lines[j], entry);
                        DataRow row = _dt.NewRow();
                        if (!string.IsNullOrEmpty(array[3]))
                        {
                            try
                            {
                                int _cat_id = 0;
                                if (int.TryParse(array[3], out _cat_id))
                                {
                                    Category cat = null;
                                    try
                                    {
                                        cat = _categories.get_Item((BuiltInCategory)_cat_id);
                                    }
                                    catch
                                    {
                                        cat = null;
                                    }
                                    if (cat != null && !OpenedFileCategories.ContainsKey(_cat_id))
                                    {
                                        OpenedFileCategories.Add(_cat_id, cat);
                                    }
                                    if (cat != null)
                                    {
                                        try
                                        {
                                            if (!string.IsNullOrEmpty(SelectedElementCategoryName) && !SelectedElementCategoryName.Equals(GlobalParameters.All_CategoryName) && !FilterDataByCategories)
                                            {
                                                if (!string.IsNullOrEmpty(cat.Name))
                                                {
                                                    if (SelectedElementCategoryName.Equals(cat.Name))
                                                    {
                                                        FilterDataByCategories = true;
                                                    }
                                                }
                                            }
                                        }
                                        catch { }
                                        row[GlobalParameters.Column_Category] = cat.Name;
                                        if (!FileCategoryNames.Contains(cat.Name))
                                        {
                                            FileCategoryNames.Add(cat.Name);
                                        }
                                    }
                                }
                            }
                            catch { }
                        }

                        row[Column_Code] = array[0];
                        if (isFlat)
                        {
                            row[GlobalParameters.Column_Title] = array[0] + " - " + array[1];                                
                        }
                        else
                        {
                            row[GlobalParameters.GetLevelNameTitle(LevelTitleString, lvl1)] = array[0] + " - " + array[1];
                        }
                        
                        _dt.Rows.Add(row);

                        entry.Childs.Add(mask);
                        // Advance the shared cursor before recursing, so the child's call starts
                        // at the following line.
                        i++;
                        ReadLines(mask, lvl1);
                    }
                    else if (lvl1 == entry.Level)
                    {
                        // A sibling below level 1 ends this subtree; the parent's loop picks it
                        // up.
                        if (lvl1 != 1)
                        {
                            break;
                        }
                        // A level-1 line found at level 1 starts a new root; recursion continues
                        // inside the current call, so call depth grows with the number of roots.
                        UniformatEntry mask = new UniformatEntry(array[0], array[1], lvl1, array[3], lines[j], null);
                        uniformatEntries.Add(mask);
                        DataRow row = _dt.NewRow();
                        int rootCategoryId;
                        // Unlike child lines, a later root's category is resolved only for its
                        // row. It is not added to FileCategoryNames or OpenedFileCategories and
                        // does not set FilterDataByCategories.
                        Category rootCategory = int.TryParse(array[3], out rootCategoryId) ? _categories.get_Item((BuiltInCategory)rootCategoryId) : null;
                        row[GlobalParameters.Column_Category] = rootCategory != null ? rootCategory.Name : "";
                        row[Column_Code] = array[0];
                        if (isFlat)
                        {
                            row[GlobalParameters.Column_Title] = array[0] + " - " + array[1];                                
                        }
                        else
                        {
                            row[GlobalParameters.GetLevelNameTitle(LevelTitleString, lvl1)] = array[0] + " - " + array[1];
                        }
                        _dt.Rows.Add(row);
                        i++;
                        ReadLines(mask, lvl1);
                    }
                    else if (lvl1 < entry.Level)
                    {
                        // A shallower line belongs to an ancestor, so return and let that call
                        // handle it.
                        break;
                    }
                }

            }
        }

        private void comboBoxCategoryFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoaded)
            {
                try
                {
                    if (comboBoxCategoryFilter != null
                        && comboBoxCategoryFilter.Items != null
                        && comboBoxCategoryFilter.Items.Count > 0
                        && !string.IsNullOrEmpty(comboBoxCategoryFilter.SelectedItem.ToString()))
                    {
                        SelectedElementCategoryName = comboBoxCategoryFilter.SelectedItem.ToString();
                        bidBrowser.SelectedCategoryForFilter = SelectedElementCategoryName;
                        // Any pick, including the all-categories entry, turns filtering on and
                        // rebuilds the browser tree for the chosen name.
                        FilterDataByCategories = true;
                        bidBrowser.FilterDataByCategories = FilterDataByCategories;
                        bidBrowser.UpdateTree();
                    }

                }
                catch { }
            }           
        }

        /// <summary>
        /// Uses exactly one selected row, or else the row of exactly one selected cell. Otherwise
        /// it prompts: OK returns with the dialog still open so the user can reselect, while Cancel
        /// sets the result to Cancel.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            SelectedRowCodes = null;
            DataGridViewRow selectedRow = null;
            if (bidBrowser.dataGridView.SelectedRows.Count == 1)
            {
                selectedRow = bidBrowser.dataGridView.SelectedRows[0];
            }
            else if (bidBrowser.dataGridView.SelectedCells.Count == 1)
            {
                selectedRow = bidBrowser.dataGridView.SelectedCells[0].OwningRow;
            }
            else if (MessageBox.Show(Localization.GetString("messagePleaseSelectOnlyOneRow"), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
            {
                return;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }

            if (selectedRow != null)
            {
                codeValue = selectedRow.Cells[Column_Code].Value.ToString();
                SelectedRowCodes = new Dictionary<string, string>();
                // Cells are read back by level title, and unset cells hold DBNull, whose text is
                // empty. Example: the level-2 row "A10 - Foundations" maps that title to the text,
                // the other titles to empty, and the code key to A10. The flat first pass adds no
                // titles, so only the code key is added.
                if (LevelNameDic != null && LevelNameDic.Count > 0)
                {
                    foreach (KeyValuePair<int, string> entry in LevelNameDic)
                    {
                        // A title with no matching column throws and is skipped, one level at a
                        // time.
                        try
                        {
                            if (!SelectedRowCodes.ContainsKey(entry.Value))
                            {
                                SelectedRowCodes.Add(entry.Value, selectedRow.Cells[entry.Value].Value.ToString());
                            }

                        }
                        catch (Exception) { }
                    }
                }
                // A duplicate key, for instance a level title equal to the code column name,
                // throws here and is swallowed.
                try
                {
                    SelectedRowCodes.Add(Column_Code, selectedRow.Cells[Column_Code].Value.ToString());
                }
                catch (Exception) { }
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }            
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        
        /// <summary>
        /// Static, so the size of whichever instance closed last is reused by the next instance in
        /// the same process.
        /// </summary>
        private static int height;
        private static int width;

        private void UniformatClassificationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            height = this.Height;
            width = this.Width;
        }

        private void SetPosition()
        {
            // Both stay zero until some instance has closed, which keeps the designer size on the
            // first show.
            if (width != 0 && height != 0)
            {
                this.Size = new System.Drawing.Size(width, height);
            }
        }
    }
}
