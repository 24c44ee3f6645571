/*
 * Lets the user pick a category and then search within the strings belonging to that category. The
 * category combo box lists the keys of Categories. Picking one looks up its Definition and binds
 * that Definition's strings from DefinitionNodes as the item list of the search combo box. Callers
 * set Categories and DefinitionNodes first and then call InitializeControl. That call fills the
 * categories and selects the first one, and the selection handler then loads the first search
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.UniformatClasificationReader.Controls
{
    public partial class TreeSearch : UserControl
    {
        private TreeView _treeView;
        private Dictionary<string, Definition> _categories;
        private Dictionary<Definition, List<string>> _definitionNodes;
        private Definition _searchDefinition;
        private bool _isLoaded = false;

        public TreeView TreeView
        {
            get { return _treeView; }
            set { _treeView = value; }
        }
        public Dictionary<string, Definition> Categories
        {
            get { return _categories; }
            set { _categories = value; }
        }
        public Dictionary<Definition, List<string>> DefinitionNodes
        {
            get { return _definitionNodes; }
            set { _definitionNodes = value; }
        }

        bool _loaded = true;

        /// <summary>
        /// Suggestions come from the combo box's own items, so nothing is suggested until a
        /// category selection has bound a node list as its data source.
        /// </summary>
        public TreeSearch()
        {
            InitializeComponent();
            comboBoxSearch.AutoCompleteMode = AutoCompleteMode.Suggest;
            comboBoxSearch.AutoCompleteSource = AutoCompleteSource.ListItems;

            _isLoaded = true;
        }

        private void comboBoxSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        private void comboBoxSearch_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Does nothing until both Categories and DefinitionNodes are set. The category list is
        /// rebuilt from Categories, and selecting index 0 loads the first definition's nodes.
        /// </summary>
        public void InitializeControl()
        {
            if (_categories != null && _definitionNodes != null)
            {
                comboBoxCategory.Items.Clear();
                foreach (var category in _categories)
                {
                    if (!comboBoxCategory.Items.Contains(category.Key))
                        comboBoxCategory.Items.Add(category.Key);
                }

                // Setting SelectedIndex below raises comboBoxCategory_SelectedIndexChanged at
                // once, so the flag stays false through that handler's load of the search list.
                _isLoaded = false;
                if (comboBoxCategory.Items.Count > 0)
                    comboBoxCategory.SelectedIndex = 0;
                _isLoaded = true;
            }
        }

        private void comboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A null SelectedItem, or a Definition that has no entry in DefinitionNodes,
                // throws here; the empty catch swallows it and leaves the previous search list
                // bound.
                _searchDefinition = _categories[comboBoxCategory.SelectedItem.ToString()];

                _isLoaded = false;
                comboBoxSearch.DataSource = _definitionNodes[_searchDefinition];
                _isLoaded = true;
            }
            catch
            { }
        }
    }
}
