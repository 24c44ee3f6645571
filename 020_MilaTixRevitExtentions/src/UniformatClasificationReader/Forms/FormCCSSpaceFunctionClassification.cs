/*
 * Presents a picker dialog for a space-function classification. The data comes from either an XML
 * file in a library folder or a web service download. Either way it becomes a three-level tree of
 * CCSSEntry objects (class, subclass, synonym), which is flattened into a DataTable and handed,
 * together with the tree, to an embedded Bidbrowser2CCSS for browsing and searching. The Shown
 * handler picks the source from FromWeb; each source has its own XML schema and its own
 * FillUniformatEntries overload, and both then go through InitializeData to build the table and
 * set up the browser. The OK button returns the single chosen grid row through selectedRow and
 * DialogResult.OK. Window size is saved in static fields on closing and reapplied on the next
 * load, so every instance in the process shares it.
 */
using Ac.Mui;
using MilaTix.Revit.Extentions.UniformatClasificationReader.BidBrowserController;
using MilaTix.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.UniformatClasificationReader.Controls;
using MilaTix.Revit.Extentions.UniformatClasificationReader.CunecoCCSSpaceFunctionClassification;
using MilaTix.Utilities;
using MilaTix.Utilities.AppDomainUtils;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using CunecoClassification = MilaTix.Revit.Extentions.UniformatClasificationReader.CunecoCCSSpaceFunctionClassification.CCSSpaceFunctionClassification;
using CcsClassification = MilaTix.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification.CCSSpaceFunctionClassification;

namespace MilaTix.Revit.Extentions.UniformatClasificationReader.Forms
{
    /// <summary>
    /// Set the constructor arguments before showing the form, or set FromWeb, because nothing is
    /// loaded until the Shown event.
    /// </summary>
    public class FormCCSSpaceFunctionClassification : Form
    {
        #region Form size
        /// <summary>
        /// Last closed size, shared by all instances. Both stay 0 until a form of this type has
        /// closed once, and SetPosition reads 0 as no saved size.
        /// </summary>
        private static int height;
        private static int width;
        #endregion

        #region Public surface...
        private UIApplication _uiApp;
        private string _libraryLocationPath;
        private string _fileName;
        /// <summary>
        /// Flat table built by InitializeData from the entry tree and given to the browser; it is
        /// null if building the table threw.
        /// </summary>
        private DataTable _dt;
        private bool _isLoaded = false;
        /// <summary>
        /// Set by buttonOK_Click to the chosen grid row and cleared at each OK click; callers read
        /// it after the dialog returns OK.
        /// </summary>
        public DataGridViewRow selectedRow;
        /// <summary>
        /// Picks the data source in the Shown handler: true downloads from the web and falls back
        /// to the library file; false reads the local file named by the constructor arguments.
        /// </summary>
        public bool FromWeb { get; set; } = false;
        public List<CCSSEntry> UniformatEntries
        {
            get { return uniformatEntries; }
            set { uniformatEntries = value; }
        }
        /// <summary>
        /// Starts empty and is replaced, not appended to, by either FillUniformatEntries overload,
        /// but only when the source holds at least one top-level class.
        /// </summary>
        private List<CCSSEntry> uniformatEntries = new List<CCSSEntry>();


        /// <summary>
        /// When false, InitializeData still builds _dt but does not initialize the browser.
        /// </summary>
        public bool InitBidBrowser = true;
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanelSuper;
        private Bidbrowser2CCSS bidBrowser;
        private TableLayoutPanel tableLayoutPanelOKCancel;
        private Button buttonOK;
        private Button buttonCancel;
        private TreeSearchText treeSearch;
        #endregion

        #region Constructors...
        /// <summary>
        /// Do not use this constructor - it exists because of the window designer
        /// </summary>
        public FormCCSSpaceFunctionClassification()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor for form
        /// </summary>
        public FormCCSSpaceFunctionClassification(UIApplication uiApp, string libraryLocationPath, string fileName) : this()
        {
            // These values are only read later, in the Shown handler and RetrieveDataFromWeb. With
            // the designer constructor they stay null, so the local branch shows the not-found
            // message and closes.
            _uiApp = uiApp;
            _libraryLocationPath = libraryLocationPath;
            _fileName = fileName;
        }
        #endregion

        #region OnLoading...
        private void FormCCSSpaceFunctionClassification_Load(object sender, EventArgs e)
        {
            // Removes the change-value and delete-rows menu items and their separators from the
            // browser, so this picker offers no editing actions.
            bidBrowser.menuItemChangeValue.Visible = false;
            bidBrowser.menuItemDeleteRows.Visible = false;
            bidBrowser.toolStripSeparator1.Visible = false;
            bidBrowser.toolStripSeparator3.Visible = false;

            // Places the form at the mouse and localizes control texts before SetPosition restores
            // the stored size.
            MyGUI.SetFormLocationByMouse(this);
            Localization.SetControlsText(this);
            SetPosition();
        }

        private void FormCCSSpaceFunctionClassification_Shown(object sender, EventArgs e)
        {
            // Loading runs in Shown rather than Load, so the window is already on screen while the
            // file or web data is read.
            if (!FromWeb)
            {
                // The local file is read only when both the Revit application and a library path
                // are present. When the path is set but _uiApp is null, neither block below runs
                // and the form stays open with no data.
                if (_uiApp != null && !string.IsNullOrEmpty(_libraryLocationPath))
                {
                    string filePath = Path.Combine(_libraryLocationPath, _fileName);
                    if (File.Exists(filePath))
                    {
                        ReadFile(filePath);
                        InitializeData();
                    }
                    else
                    {
                        // Close does not leave this method. The following check is false here
                        // because the path is non-empty, so nothing else runs after closing.
                        MessageBox.Show(string.Format(Localization.GetString("messageFileNotFoud"), filePath), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Close();
                    }
                }
                // Handles a missing library path, reporting the bare file name because there is no
                // folder to combine it with.
                if (string.IsNullOrEmpty(_libraryLocationPath))
                {
                    MessageBox.Show(string.Format(Localization.GetString("messageFileNotFoud"), _fileName), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Close();
                    return;
                }
            }
            else
            {
                // RetrieveDataFromWeb fills UniformatEntries itself. The check skips browser
                // initialization when neither the download nor the library fallback produced any
                // classes.
                RetrieveDataFromWeb();
                if (UniformatEntries != null && UniformatEntries.Count > 0)
                {
                    InitializeData();
                }
            }
        }

        /// <summary>
        /// Downloads the classification and validates it by deserializing it. It then saves it to
        /// the library folder, or to a temporary file if that save fails, and reads it back from
        /// disk. If any step fails, it falls back to the copy already in the library folder.
        /// Whatever could be read is passed to FillUniformatEntries, and the temporary file is
        /// deleted at the end.
        /// </summary>
        public void RetrieveDataFromWeb()
        {
            CunecoClassification classification = new CunecoClassification();
            string filePath = Path.Combine(_libraryLocationPath, GlobalParameters.File_CunecoClassificationFileName);
            // Save target used only when writing to the library path fails.
            string filePathTemp = ApplicationData.GetFileName(GlobalParameters.File_CunecoClassificationFileNameTMP, ApplicationData.FileExistsAction.IncrementFileName);
            bool fileExists = false;

            try
            {
                // Any exception from here on (network, parsing, schema check, or the second save)
                // goes to the outer catch, which reports it and leaves fileExists false so the
                // library file is tried.
                var httpWebRequest = (HttpWebRequest)WebRequest.Create("https://ccs.bips.dk/api/concepts/?language=da-DK&fallbacklanguage=en-GB&format=xml");
                httpWebRequest.Headers.Add("ApiKey", "YOUR_API_KEY");
                httpWebRequest.Method = "GET";
                httpWebRequest.ContentType = "text/html";
                var response = (HttpWebResponse)httpWebRequest.GetResponse();
                // The whole response is parsed and read as the classification before anything is
                // written, so malformed XML or a document of another schema fails here and leaves the
                // existing library file untouched.
                var streamReader = XDocument.Load(XmlReader.Create(response.GetResponseStream()));
                new System.Xml.Serialization.XmlSerializer(classification.GetType()).Deserialize(streamReader.CreateReader());

                // Saving to the library path keeps a copy for later offline use. If that save
                // fails, filePath switches to the temp file, so the read-back and the fallback
                // both use the file that was actually written.
                try
                {
                    streamReader.Save(filePath);
                }
                catch
                {
                    filePath = filePathTemp;
                    streamReader.Save(filePath);
                }

                classification = new CunecoClassification();

                try
                {
                    // Reads the saved file back instead of reusing the parsed document, so the
                    // entries match what is on disk. A read failure gives null, which keeps
                    // fileExists false and triggers the fallback read of the same path.
                    classification = (CunecoClassification)ApplicationData.DeserializeXmlFromPath(classification.GetType(), filePath, false);
                }
                catch
                {
                    classification = null;
                }

                response.Close();
                if (classification != null)
                    fileExists = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Connection to Cuneco web service failed.\n{0}.\nFile from library will be opened.", ex.Message), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Fallback read of filePath, which is the library file unless the save had switched it
            // to the temp file. A missing file gives only an information message, and
            // UniformatEntries keeps its previous contents.
            if (!fileExists)
            {
                if (File.Exists(filePath))
                {
                    classification = new CunecoClassification();

                    try
                    {
                        classification = (CunecoClassification)ApplicationData.DeserializeXmlFromPath(classification.GetType(), filePath, false);
                    }
                    catch
                    {
                        classification = null;
                    }
                }
                else
                {
                    MessageBox.Show(string.Format("Cuneco classification file '{0}' was not found", filePath), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            if (classification != null)
                InvokeDataReading(classification);

            // Runs on every path, including a failed download, so the temp file does not survive
            // this call even when it was the one just read.
            InputOutputUtilities.DeleteFile(filePathTemp);
        }
        private void InvokeDataReading(CunecoClassification cunecoCssClassification)
        {
            if (cunecoCssClassification != null)
            {
                FillUniformatEntries(cunecoCssClassification);
            }
        }
        /// <summary>
        /// Builds the tree from the downloaded schema. Each top-level class becomes a CLASS entry
        /// with a new random GUID, its object classes become SUBCLASS children, and their synonym
        /// concepts become SYNONIM grandchildren. Danish descriptions are used.
        /// </summary>
        private void FillUniformatEntries(CunecoClassification classification)
        {
            if (classification != null && classification.ClassPrimary != null && classification.ClassPrimary.Count() > 0)
            {
                UniformatEntries = new List<CCSSEntry>();
                foreach (CCSSpaceFunctionClassificationClassPrimary c in classification.ClassPrimary)
                {
                    if (c != null)
                    {
                        CCSSEntry entry = new CCSSEntry(Guid.NewGuid().ToString(), c.ID, c.Code, c.DescriptionDK, Definition.CLASS, null);
                        // IFDGUID is copied only when the source has one.
                        if (c.IFDGUID != null)
                            entry.IFDGUID = c.IFDGUID;
                        if (c.ObjectClass != null && c.ObjectClass.Count() > 0)
                        {
                            entry.Childs = new List<CCSSEntry>();
                            // Childs must exist before FillSubClasses adds to it, which is why the
                            // list is created just above. The ref argument is never reassigned;
                            // children are added through it.
                            FillSubClasses(ref entry, c.ObjectClass);
                        }
                        UniformatEntries.Add(entry);
                    }
                }
            }
        }

        private void FillSubClasses(ref CCSSEntry classEntry, CCSSpaceFunctionClassificationClassPrimaryObjectClass[] cCSSpaceFunctionClassificationClassSubclass)
        {
            foreach (CCSSpaceFunctionClassificationClassPrimaryObjectClass c in cCSSpaceFunctionClassificationClassSubclass)
            {
                if (c != null)
                {
                    // The parent link points to the class entry, so a subclass can reach its class
                    // from the tree.
                    CCSSEntry entry = new CCSSEntry(Guid.NewGuid().ToString(), c.ID, c.Code, c.DescriptionDK, Definition.SUBCLASS, classEntry);
                    if (c.IFDGUID != null)
                        entry.IFDGUID = c.IFDGUID;

                    if (c.Synonym != null && c.Synonym.Count() > 0)
                    {
                        entry.Childs = new List<CCSSEntry>();
                        FillSynonimsAsChildOfSubClass(ref entry, c.Code, c.Synonym);
                    }

                    classEntry.Childs.Add(entry);
                }
            }
        }

        /// <summary>
        /// Synonym entries get empty ID and Code, take their text from the synonym description, and
        /// inherit the subclass IFDGUID when it is set.
        /// </summary>
        private void FillSynonimsAsChildOfSubClass(ref CCSSEntry subEntry, string code, CCSSpaceFunctionClassificationClassPrimaryObjectClassSynonymConcept[] cCSSpaceFunctionClassificationClassSubclassSynonym)
        {
            foreach (CCSSpaceFunctionClassificationClassPrimaryObjectClassSynonymConcept c in cCSSpaceFunctionClassificationClassSubclassSynonym)
            {
                if (c != null)
                {
                    CCSSEntry entry = new CCSSEntry(Guid.NewGuid().ToString(), "", "", c.Description, Definition.SYNONIM, subEntry);
                    if (subEntry.IFDGUID != null)
                        entry.IFDGUID = subEntry.IFDGUID;
                    subEntry.Childs.Add(entry);
                }
            }
        }
        #endregion

        #region Callbacks...
        /// <summary>
        /// Resolves one row: a single selected row is used directly; otherwise a single selected
        /// cell stands for its row. Any other selection, such as none or several rows, goes to the
        /// prompt below.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // null reference to be cleared
            selectedRow = null;

            // determine selected row to return
            if (this.bidBrowser.dataGridView.SelectedRows.Count == 1)
            {
                // one row selected directly
                selectedRow = this.bidBrowser.dataGridView.SelectedRows[0];
            }
            else if (this.bidBrowser.dataGridView.SelectedCells.Count == 1)
            {
                // one cell selected, then the row of the cell is the selected row
                selectedRow = this.bidBrowser.dataGridView.SelectedCells[0].OwningRow;
            }
            else
            {
                // OK on this prompt keeps the dialog open for another try; Cancel closes it with
                // DialogResult.Cancel and leaves selectedRow null.
                if (MessageBox.Show(Localization.GetString("messagePleaseSelectOnlyOneRow"), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    return;
                this.DialogResult = DialogResult.Cancel;
            }

            // Setting DialogResult on a modally shown form closes it, and the caller then reads
            // selectedRow.
            if (selectedRow != null)
                this.DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion

        #region Intern supporting functions for OnLoading
        /// <summary>
        /// Reads the local-schema file. Any deserialization error is swallowed and gives null, so
        /// UniformatEntries is not touched and InitializeData finds only what it held before.
        /// </summary>
        private void ReadFile(string s)
        {
            MilaTix.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification.CCSSpaceFunctionClassification scfc = new MilaTix.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification.CCSSpaceFunctionClassification();
            try
            {
                scfc = (Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification.CCSSpaceFunctionClassification)ApplicationData.DeserializeXmlFromPath(scfc.GetType(), s, false);
            }
            catch
            {
                scfc = null;
            }

            if (scfc != null)
            {
                FillUniformatEntries(scfc);
            }
        }

        /// <summary>
        /// Requires at least one entry. It builds the flat table, then gives the browser the table,
        /// the entry tree and the search box. A table build failure (null) leaves the browser
        /// uninitialized.
        /// </summary>
        public void InitializeData()
        {
            if (UniformatEntries != null && UniformatEntries.Count > 0)
            {
                _dt = FormDataTableFromEntries(uniformatEntries);
                if (_dt != null && InitBidBrowser)
                {
                    bidBrowser.CCSSEntries = uniformatEntries;
                    bidBrowser.treeSearch = treeSearch;
                    bidBrowser.UniformatReader = true;
                    // Uses the GUID column as the browser's code column. Codes repeat across rows
                    // (a subclass row and its synonym rows share the subclass code), while every
                    // class, subclass and synonym row has its own GUID.
                    bidBrowser.Column_Code = GlobalParameters.column_GUID;

                    bidBrowser.Init(_uiApp, _dt, new BidBrowserControler());
                }
            }
        }

        /// <summary>
        /// Form a Data table from entries.
        /// </summary>
        public DataTable FormDataTableFromEntries(List<CCSSEntry> uniformatEntries)
        {
            // column names
            DataTable dt = new DataTable();
            // An exception while adding columns or rows discards the whole table and returns null.
            try
            {
                dt.Columns.Add(GlobalParameters.column_CCSMainClassCode, typeof(string));
                dt.Columns.Add(GlobalParameters.column_CCSSpaceClassCode, typeof(string));
                dt.Columns.Add(GlobalParameters.column_CCSSpaceMainClassDescription, typeof(string));
                dt.Columns.Add(GlobalParameters.column_CCSSpaceClassDescription, typeof(string));
                dt.Columns.Add(GlobalParameters.column_CCSClassCodeAndDescription, typeof(string));
                dt.Columns.Add(GlobalParameters.column_CCSSubClassCodeAndDescription, typeof(string));
                dt.Columns.Add(GlobalParameters.column_ID, typeof(string));
                dt.Columns.Add(GlobalParameters.column_GUID, typeof(string));

                foreach (CCSSEntry entry in UniformatEntries)
                {
                    if (entry != null)
                    {
                        // A class row repeats its own values in both levels. For example, code A
                        // with description Hall gives A, A, Hall, Hall, "A - Hall", "A - Hall",
                        // its ID and its GUID.
                        dt.Rows.Add(new object[] { entry.Code, entry.Code, entry.Description, entry.Description, entry.Code + " - " + entry.Description, entry.Code + " - " + entry.Description, entry.ID, entry.GUID });
                        if (entry.Childs != null && entry.Childs.Count > 0)
                            AddSubClasesData(ref dt, entry.Childs, entry);
                    }
                }
            }
            catch
            {
                dt = null;
            }

            return dt;
        }

        private void AddSubClasesData(ref DataTable dt, List<CCSSEntry> subclasses, CCSSEntry c)
        {
            foreach (CCSSEntry sub in subclasses)
            {
                if (sub != null)
                {
                    // A subclass row carries its class in the main-class columns. For example, A1
                    // "Foyer" under A "Hall" gives A, A1, Hall, Foyer, "A - Hall", "A1 - Foyer".
                    dt.Rows.Add(new object[] { c.Code, sub.Code, c.Description, sub.Description, c.Code + " - " + c.Description, sub.Code + " - " + sub.Description, sub.ID, sub.GUID });
                    if (sub.Childs != null && sub.Childs.Count > 0)
                        AddSynonimData(ref dt, sub.Childs, sub, c);
                }
            }
        }
        private void AddSynonimData(ref DataTable dt, List<CCSSEntry> synonimes, CCSSEntry sub, CCSSEntry c)
        {
            foreach (CCSSEntry synonim in synonimes)
            {
                if (synonim != null)
                {
                    // A synonym row reuses the subclass code and ID but shows its own text and
                    // GUID. For example, "Lobby" under A1 gives A, A1, Hall, Lobby, "A - Hall",
                    // "A1 - Lobby", A1's ID and the synonym's GUID.
                    dt.Rows.Add(new object[] { c.Code, sub.Code, c.Description, synonim.Description, c.Code + " - " + c.Description, sub.Code + " - " + synonim.Description, sub.ID, synonim.GUID });
                }
            }
        }
        /// <summary>
        /// Same tree building as the web overload, but for the local file schema: it reads Class
        /// and Subclass with plain descriptions and sets no IFDGUID. If the file has no classes,
        /// the previous entries are kept.
        /// </summary>
        private void FillUniformatEntries(CcsClassification classification)
        {
            if (classification != null && classification.Class != null && classification.Class.Count() > 0)
            {
                UniformatEntries = new List<CCSSEntry>();
                foreach (CCSSpaceFunctionClassificationClass c in classification.Class)
                {
                    if (c != null)
                    {
                        CCSSEntry entry = new CCSSEntry(Guid.NewGuid().ToString(), c.ID, c.Code, c.Description, Definition.CLASS, null);
                        if (c.Subclass != null && c.Subclass.Count() > 0)
                        {
                            entry.Childs = new List<CCSSEntry>();
                            FillSubClasses(ref entry, c.Subclass);
                        }
                        UniformatEntries.Add(entry);
                    }
                }
            }
        }

        private void FillSubClasses(ref CCSSEntry classEntry, CCSSpaceFunctionClassificationClassSubclass[] cCSSpaceFunctionClassificationClassSubclass)
        {
            foreach (CCSSpaceFunctionClassificationClassSubclass c in cCSSpaceFunctionClassificationClassSubclass)
            {
                if (c != null)
                {
                    CCSSEntry entry = new CCSSEntry(Guid.NewGuid().ToString(), c.ID, c.Code, c.Description, Definition.SUBCLASS, classEntry);

                    if (c.Synonym != null && c.Synonym.Count() > 0)
                    {
                        entry.Childs = new List<CCSSEntry>();
                        FillSynonimsAsChildOfSubClass(ref entry, c.Code, c.Synonym);
                    }

                    classEntry.Childs.Add(entry);
                }
            }
        }

        private void FillSynonimsAsChildOfSubClass(ref CCSSEntry subEntry, string code, CCSSpaceFunctionClassificationClassSubclassSynonym[] cCSSpaceFunctionClassificationClassSubclassSynonym)
        {
            foreach (CCSSpaceFunctionClassificationClassSubclassSynonym c in cCSSpaceFunctionClassificationClassSubclassSynonym)
            {
                if (c != null)
                {
                    // Local synonyms take their text from Concept and get empty ID and Code.
                    CCSSEntry entry = new CCSSEntry(Guid.NewGuid().ToString(), "", "", c.Concept, Definition.SYNONIM, subEntry);
                    subEntry.Childs.Add(entry);
                }
            }
        }
        #endregion

        #region Form position processing
        /// <summary>
        /// Saves the size on every close, whether through OK, Cancel or an early Close from the
        /// Shown handler.
        /// </summary>
        private void FormCCSSpaceFunctionClassification_FormClosing(object sender, FormClosingEventArgs e)
        {
            height = this.Height;
            width = this.Width;
        }

        private void SetPosition()
        {
            // Zero means no form of this type has closed yet in this process, so the designer size
            // is kept.
            if (width != 0 && height != 0)
            {
                this.Size = new System.Drawing.Size(width, height);
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// Disposes designer components, then the form's base resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the search box sits in an auto-sized top row and the browser fills the
        /// rest. The OK/Cancel panel goes into the browser's own button panel at column 5 rather
        /// than onto the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelSuper = new TableLayoutPanel();
            this.bidBrowser = new Bidbrowser2CCSS();
            this.treeSearch = new TreeSearchText();
            this.tableLayoutPanelOKCancel = new TableLayoutPanel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.tableLayoutPanelSuper.SuspendLayout();
            this.tableLayoutPanelOKCancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSuper
            // 
            this.tableLayoutPanelSuper.AutoSize = true;
            this.tableLayoutPanelSuper.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelSuper.ColumnCount = 1;
            this.tableLayoutPanelSuper.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelSuper.Controls.Add(this.treeSearch, 0, 0);
            this.tableLayoutPanelSuper.Controls.Add(this.bidBrowser, 0, 1);
            this.tableLayoutPanelSuper.Dock = DockStyle.Fill;
            this.tableLayoutPanelSuper.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelSuper.Name = "tableLayoutPanelSuper";
            this.tableLayoutPanelSuper.RowCount = 2;
            this.tableLayoutPanelSuper.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelSuper.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelSuper.Size = new System.Drawing.Size(764, 405);
            this.tableLayoutPanelSuper.TabIndex = 0;
            // 
            // treeSearch
            // 
            this.treeSearch.Anchor = AnchorStyles.Left;
            this.treeSearch.Name = "treeSearch";
            this.treeSearch.TabIndex = 2;
            this.treeSearch.Margin = new Padding(6, 3, 3, 3);
            this.treeSearch.Size = new System.Drawing.Size(200, 21);
            // 
            // bidBrowser
            // 
            this.bidBrowser.DataTable = null;
            this.bidBrowser.Dock = DockStyle.Fill;
            this.bidBrowser.Location = new System.Drawing.Point(3, 3);
            this.bidBrowser.tableLayoutPanelButtons.Controls.Add(this.tableLayoutPanelOKCancel, 5, 0);
            this.bidBrowser.Name = "bidBrowser";
            this.bidBrowser.Size = new System.Drawing.Size(758, 399);
            this.bidBrowser.TabIndex = 0;
            // 
            // tableLayoutPanelOKCancel
            // 
            this.tableLayoutPanelOKCancel.Anchor = AnchorStyles.Right;
            this.tableLayoutPanelOKCancel.Padding = new Padding(this.tableLayoutPanelOKCancel.Padding.Left, 0, this.tableLayoutPanelOKCancel.Padding.Right, 0);
            this.tableLayoutPanelOKCancel.AutoSize = true;
            this.tableLayoutPanelOKCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelOKCancel.ColumnCount = 2;
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonOK, 0, 0);
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonCancel, 1, 0);
            this.tableLayoutPanelOKCancel.Location = new System.Drawing.Point(585, 371);
            this.tableLayoutPanelOKCancel.Name = "tableLayoutPanelOKCancel";
            this.tableLayoutPanelOKCancel.RowCount = 1;
            this.tableLayoutPanelOKCancel.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelOKCancel.Size = new System.Drawing.Size(172, 29);
            this.tableLayoutPanelOKCancel.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Left;
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(3, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Left;
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(89, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // FormCCSSpaceFunctionClassification
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 405);
            this.FormClosing += new FormClosingEventHandler(this.FormCCSSpaceFunctionClassification_FormClosing);
            this.Controls.Add(this.tableLayoutPanelSuper);
            this.Name = "FormCCSSpaceFunctionClassification";
            this.ShowIcon = false;
            this.Text = "CCS Space Function Classification";
            this.Load += new EventHandler(this.FormCCSSpaceFunctionClassification_Load);
            this.Shown += new EventHandler(this.FormCCSSpaceFunctionClassification_Shown);
            this.tableLayoutPanelSuper.ResumeLayout(false);
            this.tableLayoutPanelOKCancel.ResumeLayout(false);
            this.tableLayoutPanelOKCancel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
