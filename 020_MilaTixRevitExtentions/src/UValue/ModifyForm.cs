/*
 * Wraps an element browser grid in a dialog for choosing elements to calculate. The first
 * constructor sets localized texts, and the second one also stores the Revit application, its
 * active document and the document list. The ShowDialog overload initializes the browser and only
 * shows the form if that succeeds. On load the form gathers every category, family and type triple
 * in the model and tints the grid rows that match one of them. Sorting or rebinding the grid
 * repaints the rows. The window's position and size are kept in static fields, so the next
 * instance in the same process reopens where the last one closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Common;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Forms;
using MilaTix.Revit.Extentions.UValue.Utils;
using MilaTix.Revit.Extentions.Utilities;
using Color = System.Drawing.Color;


namespace MilaTix.Revit.Extentions.UValue
{

    public partial class ModifyForm : Form, IF1Help
    {
        /// <summary>
        /// These three are set only by the second constructor and stay null when only the
        /// single-argument constructor runs.
        /// </summary>
        private UIApplication _uiApp;
        private Document _document;
        private UIDocument _uidoc;
        private ToolStripMenuItem commandCalculateUValue;
        private ToolStripMenuItem commandConfigureUValue;

        private List<Element> _selectedElementsInGrid;
        /// <summary>
        /// Filled in ModifyForm_Load; SetColors does nothing while this list is null or empty.
        /// </summary>
        private List<ElementCategoryFamilyType> _modelElements;
        private List<Document> _allDocuments;

        /// <summary>
        /// Must be assigned before InitializeComponent, because the designer code passes it to the
        /// element browser's constructor.
        /// </summary>
        private string _selectedParameterFileName;

        public ModifyForm(string selectedParameterFileName)
        {
            _selectedParameterFileName = selectedParameterFileName;
            InitializeComponent();
            Localization.SetControlsText(this);
            Localization.SetControlText(this.elementBrowser2.bidBrowser);
            // If a localized text lookup fails, the exception is swallowed and the buttons keep
            // the designer texts "OK" and "Cancel".
            try
            {
                this.buttonOk.Text = Localization.GetString("buttonOK");
                this.buttonCancel.Text = Localization.GetString("buttonCancel");
            }
            catch
            { }
        }

        /// <summary>
        /// Chains to the first constructor, so the controls already exist and are localized before
        /// the Revit references are stored.
        /// </summary>
        public ModifyForm(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, string selectedParameterFileName) : this(selectedParameterFileName)
        {
            _allDocuments = allDocuments;
            _uiApp = uiApp;
            _document = uiApp.ActiveUIDocument.Document;
            // A separate UIDocument wrapper is built around the active document.
            _uidoc = new UIDocument(_document);
        }

        /// <summary>
        /// When the browser's Init returns false, the dialog is never shown and Cancel is returned,
        /// so callers handle both outcomes the same way.
        /// </summary>
        public DialogResult ShowDialog(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, ElementBrowserInh.UValueElementInfoControler valueElementInfoControler, Autodesk.Revit.DB.BuiltInCategory predefinedCategoty = BuiltInCategory.INVALID, bool sortTreeView = false)
        {
            SelectCategoryInh categoryDefiner = new SelectCategoryInh(uiApp, null);
            if (!this.elementBrowser2.Init(uiApp, allDocuments, elements, selectedElements, categoryDefiner, valueElementInfoControler, false, true, sortTreeView))
            {
                return DialogResult.Cancel;
            }

            return this.ShowDialog();
        }

        public void HideExportoExcelButton()
        {
            // Missing controls or failures are ignored, so calling this before the browser is
            // built does not throw.
            try
            {
                elementBrowser2.bidBrowser.buttonExportToExcel.Visible = false;
                elementBrowser2.bidBrowser.buttonConfigureGrouping.Visible = false;
            }
            catch { }
        }

        private void ModifyForm_Load(object sender, EventArgs e)
        {
            // The browser's category name is appended to the localized title.
            this.Text += this.elementBrowser2.CategoryName;
            this.SetPosition();

            try
            {
              elementBrowser2.bidBrowser.btGeneric1.Visible = false;
              elementBrowser2.bidBrowser.btGeneric1.Enabled = false;
            }
            catch { }

           
            // Rows are repainted after every sort and data-source change, so the tint follows the
            // rows that are currently shown.
            elementBrowser2.bidBrowser.dataGridView.Sorted += DataGridView_Sorted;
            elementBrowser2.bidBrowser.dataGridView.DataSourceChanged += DataGridView_DataSourceChanged;

            // The model triples are loaded before the first SetColors call, which depends on them.
            _modelElements = ElementGetter.GetAllModelCategoriesFamiliesAndTypes(_uiApp);
            SetColors();

        }

        /// <summary>
        /// Returns the index of the first separator, for example 2 for [item, item, separator]. It
        /// also returns 0 when there is no separator, which looks the same as a separator at index
        /// 0.
        /// </summary>
        internal int GetFirstMenuSeparatorIndex(ToolStripItemCollection toolStripItemCollection)
        {
            for (int i = 0; i < toolStripItemCollection.Count; i++)
            {
                if (toolStripItemCollection[i] is ToolStripSeparator)
                {
                    return i;
                }
            }
            return 0;
        }

        private void DataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            this.SetColors();
        }

        private void DataGridView_Sorted(object sender, EventArgs e)
        {
            this.SetColors();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Collects the ElementInfoCS of the rows the grid currently shows and of every row in the
        /// underlying table. It then re-initializes the browser with all elements, marking the grid
        /// rows as selected, and hides every other row.
        /// </summary>
        private void FilterData()
        {

            // A HashSet drops duplicates, and the filter's Contains check runs in constant time.
            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();
            foreach (DataGridViewRow row in elementBrowser2.BidBrowser.DataGridView.Rows)
            {
                ElementInfoCS cell = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                selectedElements.Add(cell);
            }

            List<ElementInfoCS> el = new List<ElementInfoCS>();
            for (int i = 0; i < elementBrowser2.BidBrowser.DataTable.Rows.Count; i++)
            {
                ElementInfoCS elementInfoCS = elementBrowser2.BidBrowser.DataTable.Rows[i]["ZALTEZAElementHid"] as ElementInfoCS;
                el.Add(elementInfoCS);
            }
            elementBrowser2.Init(this._uiApp, this._allDocuments, el, selectedElements);
            elementBrowser2.BidBrowser.FilterRows((Object row) => { return selectedElements.Contains((ElementInfoCS)((DataRow)row)["ZALTEZAElementHid"]); });
        }

        /// <summary>
        /// Static, so every ModifyForm instance shares these values and they outlive the form that
        /// saved them.
        /// </summary>
        private static int locationX = 0;
        private static int locationY = 0;
        private static int formHeight;
        private static int formWidth;
        private void ModifyForm_FormClosing(object sender, EventArgs e)
        {
            // Saved on every close, whatever the dialog result.
            var bounds = this.WindowState == FormWindowState.Minimized ? this.RestoreBounds : this.Bounds;
            locationX = bounds.X;
            locationY = bounds.Y;
            formHeight = bounds.Height;
            formWidth = bounds.Width;
        }

        void SetPosition()
        {
            // An X of 0 means "nothing saved yet". A form closed exactly at X = 0 therefore
            // reopens at (100, 100) with its designer size.
            if (locationX != 0)
            {
                this.Location = new System.Drawing.Point(locationX, locationY);
                this.Size = new Size(formWidth, formHeight);
            }
            else
            {
                this.Location = new System.Drawing.Point(100, 100);
            }
        }

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.ShowHelp();
        }

        /// <summary>
        /// Compares each row's element with the model triples, ignoring case through ToLower. For
        /// example, Walls / Basic Wall / Generic 200 matches walls / basic wall / generic 200. Rows
        /// with an empty category, family or type are never tinted. Rows without a match are left
        /// unchanged.
        /// </summary>
        private void SetColors()
        {
            if (_modelElements != null && _modelElements.Count > 0)
            {
                if (elementBrowser2 != null && elementBrowser2.bidBrowser != null)
                {
                    if (elementBrowser2.bidBrowser.dataGridView != null && elementBrowser2.bidBrowser.dataGridView.Rows.Count > 0)
                    {
                        foreach (DataGridViewRow row in elementBrowser2.bidBrowser.DataGridView.Rows)
                        {
                            // The check guards against a grid that has no ZALTEZAElementHid column,
                            // where indexing the cell by that name would throw.
                            if (elementBrowser2.bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid"))
                            {

                                bool isSet = false;
                                if (row.Cells["ZALTEZAElementHid"].Value is ElementInfoCS)
                                {
                                    ElementInfoCS elementInfo = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
                                    if (elementInfo != null && !string.IsNullOrEmpty(elementInfo.Category)
                                        && !string.IsNullOrEmpty(elementInfo.Family)
                                        && !string.IsNullOrEmpty(elementInfo.Type))
                                    {

                                        // The scan continues after a match; only the fact that at
                                        // least one triple matched is used.
                                        for (int i = 0; i < _modelElements.Count; i++)
                                        {
                                            if (_modelElements[i] != null
                                                && elementInfo.Category.ToLower().Equals(_modelElements[i].elementCategory.ToLower())
                                                && elementInfo.Family.ToLower().Equals(_modelElements[i].familyName.ToLower())
                                                && elementInfo.Type.ToLower().Equals(_modelElements[i].familyType.ToLower()))
                                            {
                                                isSet = true;
                                            }

                                        }
                                    }

                                }
                                if (isSet)
                                {
                                    foreach (DataGridViewCell cell in row.Cells)
                                    {
                                        // Cells in grouping columns are skipped, so only the data
                                        // cells of the row get the tint.
                                        if (!elementBrowser2.bidBrowser.GroupFields.Contains(cell.OwningColumn.Name))
                                        {
                                            // Opaque pale yellow-green (red 220, green 231, blue
                                            // 163).
                                            cell.Style.BackColor = Color.FromArgb(255, 220, 231, 163);
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
