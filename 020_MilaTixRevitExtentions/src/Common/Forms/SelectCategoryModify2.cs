/*
 * A dialog that lets the user pick one or more Revit categories and then collects the elements of
 * those categories. On load, GetAllCategories gets the category list from
 * CategoryUtils.ChooseCategory. If CategoryIds is set, the list is narrowed to those ids, and the
 * form cancels and closes when nothing is left. Clicking OK copies the selected grid rows into
 * SelectedCategories keyed by category name. Reading CategoryElements then builds element entries
 * either from the Elements list, when it has items, or by collecting instances of each selected
 * category in every document from DocumentUtils.GetAllDocuments, marking elements from other
 * documents read-only. Window position and size are kept in static fields, so every instance opens
 * where the last one was closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.Utilities;
using MilaTix.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Common.Forms
{
    public  class SelectCategoryModify2 : FormShowData
    {
        protected  bool _multiSelect;
        protected  UIApplication _uiApp;
        protected  Autodesk.Revit.DB.Document _dbDocument;
        protected  Dictionary<string, Category> _categories;
        private Dictionary<string, Category> _selectedCategories;
        private List<Element> _elements;
        protected List<ElementInfoCS> _categoryElements;
        private List<Autodesk.Revit.DB.Document> _allDocuments;
        private string _categoryName;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Category ids as whole numbers, compared through IntOrLong and cast to BuiltInCategory
        /// for the warning text.
        /// </summary>
        public HashSet<long> CategoryIds;
        /// <summary>
        /// Shared by all instances: zero means no instance has been closed yet in this session.
        /// </summary>
        private static int locationX;
        private static int locationY;
        private static int height;
        private static int width;

        public Dictionary<string, Category> SelectedCategories
        {
            get { return _selectedCategories; }
            set { _selectedCategories = value; }
        }

        public List<Element> Elements
        {
            get { return _elements; }
            set { _elements = value; }
        }

        /// <summary>
        /// Rebuilt on every read, so each access clears and refills the list and, on the document
        /// path, runs the element collectors again.
        /// </summary>
        public List<ElementInfoCS> CategoryElements
        {
            get
            {
                if (_elements != null && _elements.Count > 0)
                {
                    GetCategoryElementsFromPickedElements();
                    return _categoryElements;
                }
                else
                {
                    GetCategoryElements();
                    return _categoryElements;
                }
            }
        }

        /// <summary>
        /// _multiSelect is always false at this point because the chained constructors set it only
        /// afterwards, so every form starts single-select with the single title. The constructors
        /// taking multiSelect then switch the grid and the title back.
        /// </summary>
        private SelectCategoryModify2()
        {
            InitializeComponent();
            if (!this.DesignMode)
            {
                this.Text = Ac.Mui.Localization.GetString("SelectCategoryForm");
                //на разовый подбор вывести другую надпись
                if (!_multiSelect)
                {
                    dataGrid.MultiSelect = false;
                    this.Text = Ac.Mui.Localization.GetString("SelectCategoryFormSingle");
                }
            }
        }

        public SelectCategoryModify2(UIApplication uiApp) : this()
        {
            _uiApp = uiApp;
            _dbDocument = _uiApp.ActiveUIDocument.Document;
        }

        public SelectCategoryModify2(Autodesk.Revit.DB.Document document) : this()
        {           
            _dbDocument = document;
            
        }

        public SelectCategoryModify2(Autodesk.Revit.DB.Document document, bool multiSelect) : this(document)
        {
            _multiSelect = multiSelect;
            if (_multiSelect)
            {
                dataGrid.MultiSelect = true;
                this.Text = Ac.Mui.Localization.GetString("SelectCategoryForm");
            }
        }

        public SelectCategoryModify2(UIApplication uiApp, bool multiSelect) : this()
        {
            _uiApp = uiApp;
            _dbDocument = _uiApp.ActiveUIDocument.Document;
            _multiSelect = multiSelect;
            if (_multiSelect)
            {
                dataGrid.MultiSelect = true;
                this.Text = Ac.Mui.Localization.GetString("SelectCategoryForm");
            }
        }

        public Dictionary<string, Category> GetSelectedCategories()
        {
            return _selectedCategories;
        }

        protected virtual void SetDefaultItems()
        {
        }

        /// <summary>
        /// ChooseCategory fills _elements through the ref argument, but the list is then replaced
        /// by an empty one. After this call CategoryElements takes the document path unless
        /// Elements is set from outside.
        /// </summary>
        public virtual void GetAllCategories()
        {
            _allDocuments = DocumentUtils.GetAllDocuments(_dbDocument);
            _categories = new Dictionary<string, Category>();
            _elements = new List<Element>(); 
            _categories = CategoryUtils.ChooseCategory(_uiApp, ref _elements);
            _elements = new List<Element>();//очищаем список, чтобы потом не было конфликта.
            // Filter step: a category is kept only if it is non-null and its id is in CategoryIds.
            // If none matches, the requested ids are listed in a message and the dictionary is
            // emptied, which makes the Load handler close the form with Cancel.
            if (_categories != null && _categories.Count > 0 && CategoryIds != null && CategoryIds.Count > 0)
            {
                var selCat = new Dictionary<string, Category>();
                foreach (var item in _categories)
                {
                    if (item.Value != null && item.Value.Id != null && CategoryIds.Contains(item.Value.Id.IntOrLong()))
                    {
                        selCat.Add(item.Key, item.Value);
                    }
                }
                if (selCat != null && selCat.Count > 0)
                {
                    _categories.Clear();
                    _categories = selCat;
                }
                else
                {
                    string cats = string.Empty;
                    foreach (var item in CategoryIds)
                    {
                        var categ = (BuiltInCategory)item;
                        cats = cats + " - " + categ.ToString() + "\n";
                    }
                    MessageBox.Show(string.Format( Ac.Mui.Localization.GetString("messageMissingCategories"), cats), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    _categories.Clear();
                }
            }
            if (_categories != null && _categories.Count > 0)
            {
                // Rebuilds the dictionary in key order using the default string comparer.
                _categories = _categories.OrderBy(kv => kv.Key).ToDictionary(k => k.Key, k => k.Value);
            }
        }

        /// <summary>
        /// The first column holds the Category object itself and is hidden; the second shows the
        /// name and sorts the view. btOK_Click reads the object back from the CategoryElement
        /// column, so that column name must stay as it is.
        /// </summary>
        protected void PopulateCategoryList(Dictionary<string, Category> categories)
        {
            if (categories != null)
            {
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("CategoryElement", typeof(Category));
                dataTable.Columns.Add("Category");
                dataTable.DefaultView.Sort = "Category";
                foreach (var item in categories)
                {
                    dataTable.Rows.Add(new object[] {item.Value, item.Key});
                }
                dataGrid.DataSource = dataTable.DefaultView;
                dataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                InitalizeDataGrid(new[] {false, true}, new[] {10, 300},
                    new[] {"CategoryElement", Ac.Mui.Localization.GetString("globalCaptionCategory")},
                    true);
                this.Width = 300;
            }
        }

        /// <summary>
        /// Example: the first form opens at (100, 100) with its designer size. If it is closed at
        /// (300, 200) with a size of 400 x 500, the next form opens there with that size. A form
        /// closed at X = 0 counts as never placed.
        /// </summary>
        protected void SetPosition()
        {
            if (locationX != 0)
            {
                this.Location = new System.Drawing.Point(locationX, locationY); //Стартовая позиция формы
                this.Size = new Size(width, height); //Ставим размер формы
            }
            else
            {
                this.Location = new System.Drawing.Point(100, 100);
            }
        }

        protected virtual void SelectCategoryModify2_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = this.Location.X;
            locationY = this.Location.Y;
            height = this.Height;
            width = this.Width;
        }

        /// <summary>
        /// Close is called during Load when there is nothing to show, but positioning and
        /// SetDefaultItems still run after it in this handler.
        /// </summary>
        protected virtual void SelectCategoryModify2_Load(object sender, EventArgs e)
        {
            GetAllCategories();
            if (_categories != null && _categories.Count > 0)
            {
                PopulateCategoryList(_categories);
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            SetPosition();
            SetDefaultItems();
        }

        /// <summary>
        /// Nothing happens when no row is selected, so the form stays open. For each selected row
        /// the category is stored under its Name, and DialogResult OK and Close are set inside the
        /// loop. A row with no category, or a name already added, throws inside the try and is
        /// skipped without notice. The loop also needs _elements to be non-null, which
        /// GetAllCategories ensures.
        /// </summary>
        protected override void btOK_Click(object sender, System.EventArgs e)
        {
            var dgvSelectedRows = dataGrid.SelectedRows;
            if (dgvSelectedRows != null)
            {
                _categoryElements = new List<ElementInfoCS>();
                _selectedCategories = new Dictionary<string, Category>();
                Category category = null;
                if (_categories != null && _categories.Count > 0 && _elements != null)
                {
                    foreach (DataGridViewRow dataRow in dgvSelectedRows)
                    {
                        try
                        {
                            category = dataRow.Cells["CategoryElement"].Value as Category; 
                            var pickedCategory = new KeyValuePair<string, Category>(category.Name, category);
                            if (_multiSelect)
                            {
                                _categoryName = pickedCategory.Key;
                                _selectedCategories.Add(pickedCategory.Key, pickedCategory.Value);
                            }
                            else
                            {
                                _categoryName = pickedCategory.Key;
                                _selectedCategories.Add(pickedCategory.Key, pickedCategory.Value);
                            }
                            DialogResult = DialogResult.OK;
                            this.Close();
                        }
                        catch
                        {
                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends to _categoryElements without clearing it, for a single category across all
        /// documents. The read-only check compares each document with the active document of
        /// _uiApp.
        /// </summary>
        private void SetCategoryElements(KeyValuePair<string, Category> category)
        {          
                if (_dbDocument != null)
                {              
                    _allDocuments = ElementUtils.DocumentUtils.GetAllDocuments(_dbDocument);             
                }
                else if(_uiApp != null)
                {
                    _allDocuments = ElementUtils.DocumentUtils.GetAllDocuments(_uiApp.ActiveUIDocument.Document);                   
                }
                if (_allDocuments != null)
                {
                    foreach (Autodesk.Revit.DB.Document doc in _allDocuments)
                    {
                        foreach (Element elem in new FilteredElementCollector(doc).OfCategoryId(category.Value.Id).WhereElementIsNotElementType())
                        {
                            var item = new ElementInfoCS(elem, true);
                            if (_uiApp.ActiveUIDocument.Document.PathName != doc.PathName)
                            {
                                item.ReadOnly = true;
                            }
                            _categoryElements.Add(item);
                        }
                    }
                }            
        }


        /// <summary>
        /// _dbDocument is preferred over the UI application when finding the documents. An element
        /// counts as editable only if its document's PathName equals that of the active document
        /// (from _uiApp when present, otherwise _dbDocument). Elements from other documents in the
        /// list are marked ReadOnly.
        /// </summary>
        private void GetCategoryElements()
        {
            if (_categoryElements == null)
            {
                _categoryElements = new List<ElementInfoCS>();
            }
            _categoryElements.Clear();
            if (_dbDocument != null)
            {
                _allDocuments = ElementUtils.DocumentUtils.GetAllDocuments(_dbDocument);
            }
            else if (_uiApp != null)
            {
                _allDocuments = ElementUtils.DocumentUtils.GetAllDocuments(_uiApp.ActiveUIDocument.Document);
            }
            if (_allDocuments != null && _selectedCategories != null)
            {
                foreach (var selectedCategory in _selectedCategories)
                {
                    foreach (Autodesk.Revit.DB.Document doc in _allDocuments)
                        foreach (Element elem in new FilteredElementCollector(doc).OfCategoryId(selectedCategory.Value.Id).WhereElementIsNotElementType())
                        {
                            var item = new ElementInfoCS(elem, true);
                            if ((_uiApp != null ? _uiApp.ActiveUIDocument.Document : _dbDocument).PathName != doc.PathName)
                            {
                                item.ReadOnly = true;
                            }
                            _categoryElements.Add(item);
                        }
                }
            }
        }

        /// <summary>
        /// Uses only the elements already in Elements, filtered by category id for each selected
        /// category. No read-only marking is done on this path.
        /// </summary>
        private void GetCategoryElementsFromPickedElements()
        {
            if (_categoryElements == null)
            {
                _categoryElements = new List<ElementInfoCS>();
            }
            _categoryElements.Clear();
            if (_selectedCategories != null)
            {
                foreach (var selectedCategory in _selectedCategories)
                {
                    foreach (var elem in _elements.Where(elem => elem.Category.Id == selectedCategory.Value.Id))
                    {
                        var item = new ElementInfoCS(elem, true);
                        _categoryElements.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the designer components container before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SelectCategoryModify2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(495, 352);
            this.Name = "SelectCategoryModify2";
            this.Text = "SelectCategoryModify2";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectCategoryModify2_FormClosing);
            this.Load += new System.EventHandler(this.SelectCategoryModify2_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
