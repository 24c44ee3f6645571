/*
 * Builds a Revit element-selection dialog: it reads the active document's non-type elements into a
 * cached catalog, groups them into a checkable tree by an ordered list of grouping levels, and
 * shows how many catalogued elements match the checked nodes. Assigning Filter rebuilds the
 * grouping chain and then the tree, reusing the catalog once it is filled. Checking nodes only
 * clears the cached element list and category set, which are recomputed lazily on the next read.
 * Settings (grouping fields, checked data filters, expanded paths) round-trip through XML. Closing
 * stores the window geometry in static fields and saves settings to an application data file, and
 * loading reapplies both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Revit.Extentions.ElementsFilter.Forms;
using MilaTix.ElementExtentions;
using static MilaTix.Utilities.CollectionUtils;
using MilaTix.Utilities.SerializationUtils;
using MilaTix.Utilities.AppDomainUtils;
using Ac.Mui;
using static MilaTix.Revit.Extentions.Global.MyCategories;
using MessageBoxUtilities = MilaTix.Revit.Extentions.Utilities.MessageBoxUtilities;

namespace MilaTix.Revit.Extentions.ElementsFilter
{
	/// <summary>
	/// Форма для выбора элементов по типу раздела и категории
	/// </summary>
	public class FormElementFiltering
		: Form, IF1Help
	{
		/// <summary>
		/// Serializable snapshot of the dialog: grouping fields and checked data filters in
		/// FilterSettings, plus the tree paths that were expanded.
		/// </summary>
		public class ElementFilterFormSettings
		{
			public zaltezaChoosedCategories FilterSettings = new zaltezaChoosedCategories();
			public List<string> ExpandedTreePaths = new List<string>();
		}

        public enum ElementInfoTypeEnum
        {
            FromExtentions = 1,
        }

		#region private поля
		// Список элементов и их описания, выбранных через фильтр
		private List<ElementInfoCS> _selectedElementsInfo;

		/// <summary>
		/// Set only by the constructors taking a UIApplication; FormFilterTree reads the active
		/// document through it while the catalog is empty.
		/// </summary>
		private UIApplication _revitApp;

		// Используемый фильтр
		private IEnumerable<string> _filter;
		/// <summary>
		/// Every accepted element of the document, filled once while empty and reused by later tree
		/// rebuilds; SelectedElementsInfo filters this list rather than querying Revit again.
		/// </summary>
		private List<ElementInfoCS> _catalogCS = new List<ElementInfoCS>();

		// Корневой узел фильтра
		private GroupingNodeInfo filterRootNode;

		// Дерево элементов документа
		private TreeNode rootNode;

		// Скрываемые уровни фильтра
		private List<string> _stringFilterLevels = new List<string>();

		// Выбранные категории
		private HashSet<string> _selectedCategories;

		// Кэшированные выделенные фильтры при расширении условий фильтрации
		private IEnumerable<ElementFilterInfo> _elementFilters;

		/// <summary>
		/// Stays null until LoadSettings, CollectSettings, the Settings getter or the
		/// CategoriesAndGroups setter creates it.
		/// </summary>
		private ElementFilterFormSettings _filterFormSettings;

		/// <summary>
		/// Passed to IsElementOfModelCategory to decide which element categories enter the catalog.
		/// </summary>
		private CategorySetType _categoryType;

		/// <summary>
		/// поля, необходимые для Position формы
		/// </summary>
		private static int locationX;

		/// <summary>
		/// Static, so the geometry saved by one closed instance is reused by the next one opened;
		/// locationX equal to zero means nothing was saved.
		/// </summary>
		private static int locationY;
		private static int height;
		private static int width;

        private ElementInfoTypeEnum _elementInfoType = ElementInfoTypeEnum.FromExtentions;

		/// <summary>
		/// Хранить координаты окна
		/// </summary>
		private bool _persistLocation = true;
		#endregion

		#region constructors

        /// <summary>
        /// Builds and localizes the controls only; the Revit application and rootNode stay unset
        /// and no events beyond the designer's are wired.
        /// </summary>
        public FormElementFiltering()
        {
            InitializeComponent();

            // НАСТРОЙКА ЛОКАЛИЗАЦИИ------
            Localization.SetControlsText(this);
        }

		/// <summary>
		/// loadFormSettings is accepted but not read here; categoryType and elementInfoType are
		/// stored before the controls exist.
		/// </summary>
		public FormElementFiltering(
			UIApplication revitApplication,
			bool loadFormSettings = true,
			CategorySetType categoryType = CategorySetType.AllCategories,
            ElementInfoTypeEnum elementInfoType = ElementInfoTypeEnum.FromExtentions)
		{
			_revitApp = revitApplication;
			_categoryType = categoryType;
            _elementInfoType = elementInfoType;
			InitializeComponent();

            // НАСТРОЙКА ЛОКАЛИЗАЦИИ------
            Localization.SetControlsText(this);

			//Фиксация дерева категорий
			treeViewFilter.Nodes.Clear();
			// The designer already adds a root node, so the tree is cleared first to leave
			// rootNode as the single top node that every walk in this class starts from.
			rootNode = treeViewFilter.Nodes.Add(GlobalConstants.Global_AllElements);
			// By default the functionality level is hidden in the embedded filter control.
			_stringFilterLevels.Add(GlobalConstants.Global_Functionality);

			//Проверка на открытие справки
			this.HelpRequested += OpenHelp;
			// The embedded control's OK becomes a refresh button that rebuilds the tree through
			// ElementFilterControl1_OkClicked; its cancel button is hidden.
			ElementFilterControl1.buttonCancel.Visible = false;
            ElementFilterControl1.buttonOK.Text = Localization.GetString("buttonRefreshFilterData");
			ElementFilterControl1.OkClicked += ElementFilterControl1_OkClicked;
		}

		/// <summary>
		/// Chains to the first constructor with fixed defaults, then replaces the hidden-level
		/// list, so the functionality level is hidden only if hiddenLevels contains it.
		/// </summary>
		public FormElementFiltering(
			UIApplication revitApplication,
			IEnumerable<string> filterLevels,
			IEnumerable<ElementFilterInfo> elementFilters = null,
			List<string> hiddenLevels = null,
			bool loadFormSettings = true,
            ElementInfoTypeEnum elementInfoType = ElementInfoTypeEnum.FromExtentions)
			: this(revitApplication, loadFormSettings, CategorySetType.AllCategories, ElementInfoTypeEnum.FromExtentions)
		{
			_elementFilters = elementFilters;
            _stringFilterLevels = new List<string>();
            _elementInfoType = elementInfoType;
            if (hiddenLevels != null)
            {
                _stringFilterLevels.AddRange(hiddenLevels);
            }

			//Проверка на возможность применения фильтров к элементам из документа Revit
			if (filterLevels != null && filterLevels.Count() > 0)
			{
				// Assigning Filter builds the tree immediately, so this constructor may scan the
				// whole document.
				Filter = filterLevels;
                ElementFilterControl1.SetSelectedLevels(filterLevels);
			}

            // Applied even when no filter levels were given, so hidden levels take effect in every
            // case.
            ElementFilterControl1.HideLevels(_stringFilterLevels);
		}
		#endregion

		#region public свойства
		/// <summary>
		/// Хранить координаты окна
		/// </summary>
		public bool PersistLocation
		{
			get
			{
				return _persistLocation;
			}
			set
			{
				_persistLocation = value;
			}
		}


		/// <summary>
		/// Возвращает фильтры, относящиеся к установленным через дерево фильтра по категориям
		/// </summary>
		public IEnumerable<ElementFilterInfo> SelectedDataFilters
		{
			get
			{
				List<ElementFilterInfo> elementFilters = null;
				// Collects the tags of checked leaf nodes and widens them with the cached
				// _elementFilters through ElementFilter.ExtendFilters.
				IEnumerable<ElementFilterInfo> res = TreeNodeExtensions.GetLeafNodes(TreeNodeExtensions.GetOnlySelected(this.rootNode, true))
					.Select(node => (ElementFilterInfo)node.Tag);
				// When no checked leaf exists the property returns null, not an empty list;
				// callers such as CollectSettings test for null.
				if (res != null && res.FirstOrDefault() != null)
				{
					elementFilters = new List<ElementFilterInfo>();
					res = ElementFilter.ExtendFilters(res, _elementFilters);            
					elementFilters.AddRange(res);
				}
				return elementFilters;
			}
		}


		/// <summary>
		/// Возвращает список выбранных категорий
		/// </summary>
		public HashSet<string> SelectedCategories
		{
			get
			{
				// The set is cached until a check change, refresh, load or Check All/None sets the
				// field back to null.
				if (_selectedCategories == null)
				{
					HashSet<string> res = null;

					//Если есть выбранные элементы, то определяем их категории
					if (SelectedElementsInfo.Count > 0)
					{
						// Example: with grouping levels Section, Category, Type the category level
						// is 1, so GetTreeLevels gathers the checked children of each first-level
						// node.
						int categoryLevel = GetFilterTypeLevel(
                            GlobalConstants.Global_Category,
							this.filterRootNode);
						if (categoryLevel > -1)
						{
							//Категории как дерево
							res = GetTreeLevels(categoryLevel, true, this.rootNode);
						}
						else
						{
							//Категории как список
							res = new HashSet<string>();
							// When categories are not a tree level, they are read from the matched
							// elements themselves, skipping empty names.
							foreach (var item in SelectedElementsInfo)
							{
								if (!string.IsNullOrEmpty(item.Category))
								{
									res.Add(item.Category);
								}
							}
						}
					}
					else
					{
						res = new HashSet<string>();
					}

					_selectedCategories = res;
				}

				return _selectedCategories;
			}
		}


		/// <summary>
		/// Возвращает список описаний выбранных элементов
		/// </summary>
		public List<ElementInfoCS> SelectedElementsInfo
		{
			get
			{
				if (_selectedElementsInfo == null)
				{
					//Соберем фильтры, как в "Selected filter" для выделенных вручную узлов
					var filters = GetSelectedFilters(true, this.rootNode);
                    _selectedElementsInfo = FilterElements(filters);
				}

				return _selectedElementsInfo;
			}
		}


		/// <summary>
		/// Возвращает корневой узел
		/// </summary>
		public TreeNode RootTreeNode
		{
			get
			{
				return rootNode;
			}
		}


		/// <remarks>
		/// Установка фильтра предполагает использование уровней и формирование дерева фильтра
		/// </remarks>
		public IEnumerable<string> Filter
		{
			get
			{
				return this._filter;
			}
			set
			{
				// A List does not override Equals, so this compares references: assigning the same
				// instance is ignored, while a new list with equal content still triggers a
				// rebuild.
				if (!value.Equals(this._filter))
				{
					this._filter = value;

                    //Отображаем выбранные уровни фильтра в контроле
                    this.ElementFilterControl1.SetSelectedLevels(this._filter);

                    this.ElementFilterControl1.HideLevels(this._stringFilterLevels);

					//Создание на их основе дерева фильтра
					this.filterRootNode = ElementFilter.FormFilterList(this._filter);

				    FormFilterTree();

				    // Sorting follows the rebuild because FormFilterTree adds nodes in catalog
				    // order.
				    treeViewFilter.Sort();
				}
			}
		}


		/// <summary>
		/// Returns null while no settings object exists; the setter creates one and applies its
		/// field names as Filter, which rebuilds the tree.
		/// </summary>
		public zaltezaChoosedCategories CategoriesAndGroups
		{
			get
			{
				if (_filterFormSettings != null)
				{
					return _filterFormSettings.FilterSettings;
				}
				return null;
			}
			set
			{
				if (_filterFormSettings == null)
				{
					_filterFormSettings = new ElementFilterFormSettings();
				}
				_filterFormSettings.FilterSettings = value;

				List<string> filteringFields = new List<string>();
				foreach (var sgroup in this.CategoriesAndGroups.FilteringFields)
				{
					filteringFields.Add(sgroup.FieldName);
				}
				this.Filter = filteringFields;
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// With showExeption, deserialization errors are shown in a message box and field names are
		/// left as read; otherwise names are migrated. Returns true only when a settings object was
		/// obtained.
		/// </summary>
		public bool LoadSettings(string fileName, bool showExeption = false)
		{
			ElementFilterFormSettings filterFormSettings = null;
			if (showExeption)
			{
				Exception exception;
				filterFormSettings = Serializer.DeserializeXmlAndCatchExeption(typeof(ElementFilterFormSettings), fileName, out exception) as ElementFilterFormSettings;
				if (exception != null)
				{
					MessageBoxUtilities.ShowMessageWithTitle(
                        string.Format(Localization.GetString("messageLoadFilterError"), exception.Message),
                        this.Text, 
						MessageBoxIcon.Exclamation);
				}
			}
			else
			{
				filterFormSettings = Serializer.DeserializeXml(typeof(ElementFilterFormSettings), fileName) as ElementFilterFormSettings;
                if (filterFormSettings != null)
                {
                    foreach(var fS in filterFormSettings.FilterSettings.FilteringFields)
                    {
                        // Example: a stored field name "Category" becomes "globalCaptionCategory";
                        // names already containing the prefix are kept.
                        if (fS.FieldName.Contains("globalCaption") == false)
                        {
                            fS.FieldName = "globalCaption" + fS.FieldName;
                        }
                    }
                }
			}
			if (filterFormSettings != null)
			{
				// Очищаем кэшированные значения
				_selectedCategories = null;
				_selectedElementsInfo = null;

				Settings = filterFormSettings;
				return true;
			}
			return false;
		}


		/// <summary>
		/// A blank name does nothing; otherwise CollectSettings replaces _filterFormSettings with a
		/// fresh snapshot before it is written.
		/// </summary>
		public void SaveSettings(string fileName)
		{
			if (!string.IsNullOrWhiteSpace(fileName))
			{
				CollectSettings();
				if (_filterFormSettings != null)
				{
					Serializer.SerializeXml(_filterFormSettings, fileName);
				}
			}
		}
		#endregion


		#region private

		/// <summary>
		/// For each child the selected-descendant count is compared with the all-descendant count:
		/// 1 of 3 recurses into the child, while 3 of 3 or 0 of 3 falls through and adds the
		/// child's own tag if it is checked (or always when onlySelected is false). A fully checked
		/// branch is thus represented by one filter at its top.
		/// </summary>
		private HashSet<ElementFilterInfo> GetSelectedFilters(bool onlySelected, TreeNode rootNode)
		{
			// Tags from different branches are merged by ElementFilterInfo equality.
			HashSet<ElementFilterInfo> resultHashSet =
				new HashSet<ElementFilterInfo>(EqualityComparer<ElementFilterInfo>.Default);


			foreach (TreeNode node in rootNode.Nodes)
			{
				var childSelectedCount = TreeNodeExtensions.CountSelectedDescendantNodes(node);
				var childAllCount = TreeNodeExtensions.CountAllDescendantNodes(node);
				if ((childAllCount > 0) &&
					(childSelectedCount > 0) && (childSelectedCount != childAllCount))
				{
					// если есть хоть один выделенный нод, но не выделены все, то собираем условия
					var childGetSelectedFilters = GetSelectedFilters(onlySelected, node);
					foreach (var item in childGetSelectedFilters)
					{
						if (!resultHashSet.Contains(item))
						{
							resultHashSet.Add(item);
						}
					}

					continue;
				}

				if (!onlySelected || node.Checked)
				{
					// Tag is cast with as, so a node without an ElementFilterInfo tag contributes
					// null.
					if (!resultHashSet.Contains(node.Tag as ElementFilterInfo))
					{
						resultHashSet.Add(node.Tag as ElementFilterInfo);
					}
				}
			}

			return resultHashSet;
		}


		/// <summary>
		/// Выделяет ноды по фильтрам
		/// </summary>
		private void SelectNodesByFilters(TreeNode node, IEnumerable<ElementFilterInfo> filterInfoList, bool expandSelectedNodes)
		{
			// Depth-first search; on a match the node is checked with its children and parents,
			// and its subtree is not searched further.
			ElementFilterInfo elemenfilterInfo = (ElementFilterInfo)node.Tag;
			if (elemenfilterInfo != null)
			{
				foreach (ElementFilterInfo info in filterInfoList)
				{
					if (elemenfilterInfo.Equals(info))
					{
						node.Checked = true;
						node.checkNodes();
						node.checkParents();
						if (expandSelectedNodes)
						{
							// Expanding the parent's path makes the matched node visible.
							RootTreeNode.ExpandPath(node.Parent.FullPath);
						}
						return;
					}
				}
			}

			foreach (TreeNode childNode in node.Nodes)
			{
				SelectNodesByFilters(childNode, filterInfoList, expandSelectedNodes);
			}
		}


		/// <summary>
		/// Получает все уровни дерева на указанном уровне иерархии
		/// </summary>
		/// <param name="level">Уровень иерархии</param>
		/// <param name="onlyChecked">Только выделенные элементы на уровене иерархии</param>
		/// <param name="node">Узел. с которым начинаем</param>
		private HashSet<string> GetTreeLevels(long level, bool onlyChecked, TreeNode node)
		{
			// Level 0 returns the texts of node's direct children; each higher level descends one
			// generation, so level 2 from the root yields grandchildren of first-level nodes.
			// Equal texts from different branches merge into one entry.
			HashSet<string> resultValues = new HashSet<string>();

			if (level == 0)
			{
				foreach (TreeNode child in node.Nodes)
				{
					if (!onlyChecked || child.Checked)
					{
						resultValues.Add(child.Text);
					}
				}
			}
			else
			{
				foreach (TreeNode item in node.Nodes)
				{
					foreach (string value in GetTreeLevels(level - 1, onlyChecked, item))
					{
						resultValues.Add(value);
					}
				}
			}

			return resultValues;
		}


		/// <summary>
		/// Walks the NextLevelInfo chain and returns the zero-based position of typeString, or -1
		/// if it is absent. Example: chain Section, Category, Type searched for Category gives 0
		/// one step down, returned as 1.
		/// </summary>
		private int GetFilterTypeLevel(string typeString, GroupingNodeInfo levelInfo)
		{
			if (levelInfo.filterTypeString == typeString)
			{
				return 0;
			}
			else if (levelInfo.NextLevelInfo == null)
			{
				return -1;
			}
			else
			{
				int res = GetFilterTypeLevel(typeString, levelInfo.NextLevelInfo);
				if (res > -1)
				{
					return res + 1;
				}
				else
				{
					return -1;
				}
			}
		}


        /// <summary>
        /// Linear scan of the whole catalog; each element is tested against the full filter set,
        /// and an empty catalog yields an empty list.
        /// </summary>
        private List<ElementInfoCS> FilterElements(IEnumerable<ElementFilterInfo> filters)
        {
			List<ElementInfoCS> resultList = new List<ElementInfoCS>();

            foreach (ElementInfoCS elementInfo in _catalogCS)
            {
                if (ElementFilter.FilterElementMatch(elementInfo, filters))
                {
                    resultList.Add(elementInfo);
                }
            }
            return resultList;
        }


		/// <summary>
		/// Two modes: an empty catalog is filled from the document while the tree is built, and an
		/// existing catalog is only regrouped.
		/// </summary>
		private void FormFilterTree()
		{
			//Предварительно очищаем дерево
			rootNode.Checked = false;
			// Old nodes are removed first because ElementFilter.FormFilterTree only adds nodes.
			rootNode.Nodes.Clear();
			//Если список элементов не сформирован, собираем фильтрованный список элементов документа
			if (_catalogCS == null || _catalogCS.Count == 0)
			{
				Categories allRevitCategories = this._revitApp.ActiveUIDocument.Document.Settings.Categories;

				FilteredElementCollector fec = new FilteredElementCollector(this._revitApp.ActiveUIDocument.Document);
				int numberOfItm = 0;
				IList<Element> elems = null;
				int elemCount = 0;
				if (filterRootNode != null)
				{
					// Only instances, not element types, are read; ToElements materialises the
					// list so the total for the progress text is known.
					elems = fec.WhereElementIsNotElementType().ToElements();
					elemCount = elems.Count;

					foreach (Element elem in elems.ToList())
					{
                        // Progress text shows a running counter over the total, for example 5 of
                        // 1200.
                        ProgressUtilities.SetComment(
                            string.Format(Localization.GetString("globalCaptionItemsRead"), ++numberOfItm, elemCount), 
                            false);
						try
						{
							if (elem != null && elem.Category != null)
							{
								// Elements without a category, or whose category fails the test
								// for _categoryType, are skipped.
								if (
									(elem.Category.Id != null)
									&&
									IsElementOfModelCategory(elem, ref allRevitCategories, _categoryType))
								{
									ElementInfoCS elementInfo = new ElementInfoCS(elem, null, false, null, true);
									// Adds nodes for this element under rootNode following the
									// filterRootNode levels, then the element joins the catalog.
									ElementFilter.FormFilterTree(
										elementInfo, 
										filterRootNode, 
										ref rootNode, 
										this._elementFilters);
									_catalogCS.Add(elementInfo);
								}
							}
						}
						catch (Exception exc)
						{
							// On any error the catalog is emptied so the next call rescans, Revit
							// objects are disposed and the message shown; the tree keeps only the
							// nodes built so far.
							_catalogCS = new List<ElementInfoCS>();
							((IDisposable)fec).Dispose();
							if (allRevitCategories != null)
							{
								allRevitCategories.Dispose();
							}
							GC.Collect();
							MessageBox.Show(exc.Message);
							return;
						}
					}
				}

				// Collector and categories are disposed once the scan is finished.
				if (fec != null)
				{
					((IDisposable)fec).Dispose();
				}
				if (allRevitCategories != null)
				{
					allRevitCategories.Dispose();
				}
			}
			else if (filterRootNode != null && !string.IsNullOrWhiteSpace(filterRootNode.filterTypeString))
			{
				//Если уже есть список элементов, просто перестраиваем дерево по фильтру
				foreach (var elementProps in _catalogCS)
				{
					// Regrouping requires a grouping chain with a non-blank first level; otherwise
					// the tree stays empty.
					ElementFilter.FormFilterTree(
						elementProps,
						this.filterRootNode,
						ref this.rootNode,
						this._elementFilters);
				}
			}
		}


		/// <summary>
		/// Собирает настройки фильтра
		/// </summary>
		private void CollectSettings()
		{
			// Takes a new snapshot each time: grouping fields from the embedded control, checked
			// data filters, and expanded paths.
			_filterFormSettings = new ElementFilterFormSettings();
			_filterFormSettings.FilterSettings = new zaltezaChoosedCategories();
			// Группы
			if (!IsNullOrEmptyIList(this.ElementFilterControl1.SelectedFilter))
			{
				foreach (var filter in this.ElementFilterControl1.SelectedFilter)
				{
					_filterFormSettings.FilterSettings.FilteringFields.Add(new zaltezaChoosedCategoryGroupingField(filter));
				}
			}

			// Выбранные фильтры
			if (this.SelectedDataFilters != null)
			{
				_filterFormSettings.FilterSettings.dataFilters = this.SelectedDataFilters.ToList();
			}

			// Состояние дерева
			_filterFormSettings.ExpandedTreePaths = this.RootTreeNode.GetExpandedPaths();
		}


		/// <summary>
		/// Настройки формы фильтра
		/// </summary>
		public ElementFilterFormSettings Settings
		{
			// Lazily creates empty settings, so the getter never returns null.
			get
			{
				if (_filterFormSettings == null)
				{
					_filterFormSettings = new ElementFilterFormSettings();
				}
				return _filterFormSettings;
			}
			// A null value is ignored. The CategoriesAndGroups setter already rebuilds the tree,
			// and Filter is then assigned a new list, which rebuilds it again; nodes are checked
			// only after this last rebuild because each rebuild clears them.
			set
			{
				if (value != null)
				{
					this._filterFormSettings = value;

					List<string> _filterList = new List<string>();

					this.CategoriesAndGroups = this._filterFormSettings.FilterSettings;
					foreach (var fg in _filterFormSettings.FilterSettings.FilteringFields)
					{
						_filterList.Add(fg.FieldName);
					}

					this.ElementFilterControl1.SetSelectedLevels(_filterList);
					this.Filter = _filterList;

					if (_filterFormSettings.FilterSettings.dataFilters != null)
					{
						// Selected nodes are expanded only when the settings carry expanded paths.
						bool expandSelectedNodes = (this._filterFormSettings.ExpandedTreePaths != null)
							&& (this._filterFormSettings.ExpandedTreePaths.Count > 0);

						SelectNodesByFilters(this.rootNode, _filterFormSettings.FilterSettings.dataFilters,
							expandSelectedNodes);
					}
					// Updates the count label after the restored checks are applied.
					SetElementInfoType();

					if (this._filterFormSettings.ExpandedTreePaths != null)
					{
						foreach (var path in this._filterFormSettings.ExpandedTreePaths)
						{
							RootTreeNode.ExpandPath(path);
						}
					}
				}
			}
		}
		#endregion


		#region == Обработка событий ==
		/// <summary>
		/// _filterFormSettings may still be null here, in which case the Settings setter leaves the
		/// tree as built.
		/// </summary>
		private void fElementFiltering_Load(object sender, EventArgs e)
		{
			//Настройки, полученные из внешней формы или из файла по умолчанию
			_selectedCategories = null;
			_selectedElementsInfo = null;
			this.Settings = _filterFormSettings;
			SetPosition();
		}


		private void treeViewFilter_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// Programmatic checks report TreeViewAction.Unknown, so cascades from checkNodes and
			// checkParents do not rerun this handler's work.
			if (e.Action != TreeViewAction.Unknown)
			{
				e.Node.checkNodes();
				e.Node.checkParents();

				_selectedCategories = null;
				_selectedElementsInfo = null;

				SetElementInfoType();
			}
		}


		private void SetElementInfoType()
		{
            // Reading SelectedElementsInfo recomputes the list if a handler cleared it.
            labelElementCountNumber.Text = SelectedElementsInfo.Count().ToString();
		}


		private void checkAllButton_Click(object sender, EventArgs e)
		{
			this.rootNode.Checked = true;
			this.rootNode.checkNodes();
			_selectedCategories = null;
			_selectedElementsInfo = null;

            SetElementInfoType();
		}


		private void checknoneButton_Click(object sender, EventArgs e)
		{
			this.rootNode.Checked = false;
			this.rootNode.checkNodes();
			_selectedCategories = null;
			_selectedElementsInfo = null;
			// Nothing is checked, so the count is set to zero without filtering the catalog.
			this.labelElementCountNumber.Text = "0";
		}


		private void expandAllButton_Click(object sender, EventArgs e)
		{
			this.rootNode.ExpandAll();
		}


		private void collapseAllButton_Click(object sender, EventArgs e)
		{
			this.rootNode.Collapse();
		}


		private void okButton_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}


		private void ElementFilterControl1_OkClicked(object sender, EventArgs e)
		{
            if (ElementFilterControl1.SelectedFilter != null)
            {
                // Adopts the levels chosen in the control and rebuilds the tree; the new tree has
                // no checks, so the count is reset to zero.
                Filter = ElementFilterControl1.SelectedFilter;
                _selectedCategories = null;
                _selectedElementsInfo = null;
                labelElementCountNumber.Text = "0";
            }
		}


		private void ElementFilterControl1_CancelClicked(object sender, EventArgs e)
		{
			// Restores the control's level selection to the Filter currently in use.
			this.ElementFilterControl1.SetSelectedLevels(this.Filter);
		}


		private void btCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}


		private void btSaveFile_Click(object sender, EventArgs e)
		{
			if (this.SaveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				this.SaveSettings(this.SaveFileDialog1.FileName);
			}
		}


		private void btLoadFile_Click(object sender, EventArgs e)
		{
			if (this.OpenFileDialog1.ShowDialog() == DialogResult.OK)
			{
				this.LoadSettings(this.OpenFileDialog1.FileName, true);
			}
		}


		/// <summary>
		/// Geometry goes to the static fields for the next instance, then settings are written to
		/// the application's default filter file.
		/// </summary>
		private void fElementFiltering_FormClosing(object sender, FormClosingEventArgs e)
		{
			locationX = this.Location.X;
			locationY = this.Location.Y;
			height = this.Height;
			width = this.Width;
			CollectSettings();
            SaveSettings(ApplicationData.GetFileName(GlobalConstants.File_FilterFile, false));
		}


		private void SetPosition()
		{
			
		// Zero X is treated as nothing saved, so a window actually closed at X = 0 reopens at 100,
		// 100 with its designer size.
		if (locationX!=0){
			this.Location = new System.Drawing.Point(locationX, locationY);
			this.Size = new System.Drawing.Size(width, height);
			}
		else
			{ this.Location = new System.Drawing.Point(100, 100);}
			
		}


		/// <summary>
		/// Open Help
		/// </summary>    
		public void OpenHelp(object sender, HelpEventArgs hlpevent)
		{
			// Wired to HelpRequested in the main constructor.
			ConfigAppDomain.ShowHelp();
		}
		#endregion

		#region == Windows Form Designer generated code ==

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		internal Button buttonOK;
		internal Button buttonCollapseAll;
		internal Button buttonExpandAll;
		internal Button buttonCheckNone;
		internal Button buttonCheckAll;
		internal TreeView treeViewFilter;
        internal MilaTix.Revit.Extentions.ElementsFilter.Forms.ElementFilterControl ElementFilterControl1;
		internal Button buttonCancel;
		internal Button buttonLoadFile;
		internal Button buttonSaveFile;
		internal OpenFileDialog OpenFileDialog1;
		internal SaveFileDialog SaveFileDialog1;
		internal Label labelFilterConfiguration;
		internal Label labelElementCount;
		internal Label labelElementCountNumber;
        private TableLayoutPanel tableLayoutPanelElementsTable;
        private TableLayoutPanel tableLayoutPanelTotalCount;
        private TableLayoutPanel tableLayoutPanelButtonsTable;
        private TableLayoutPanel tableLayoutPanelFilterTable;
        private TableLayoutPanel tableLayoutPanelMain;
        private TableLayoutPanel tableLayoutPanelSuperMain;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel1;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the tree with its count label on the left, the button column in the middle, and
		/// the embedded filter control on the right, all inside nested table panels.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.TreeNode treeNodeRoot = new System.Windows.Forms.TreeNode("All elements");
			this.buttonLoadFile = new System.Windows.Forms.Button();
			this.buttonSaveFile = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCollapseAll = new System.Windows.Forms.Button();
			this.buttonExpandAll = new System.Windows.Forms.Button();
			this.buttonCheckNone = new System.Windows.Forms.Button();
			this.buttonCheckAll = new System.Windows.Forms.Button();
			this.treeViewFilter = new System.Windows.Forms.TreeView();
			this.OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.SaveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.labelFilterConfiguration = new System.Windows.Forms.Label();
			this.labelElementCount = new System.Windows.Forms.Label();
			this.labelElementCountNumber = new System.Windows.Forms.Label();
			this.tableLayoutPanelElementsTable = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanelTotalCount = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanelButtonsTable = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanelFilterTable = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanelSuperMain = new System.Windows.Forms.TableLayoutPanel();
			this.ElementFilterControl1 = new MilaTix.Revit.Extentions.ElementsFilter.Forms.ElementFilterControl();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanelElementsTable.SuspendLayout();
			this.tableLayoutPanelTotalCount.SuspendLayout();
			this.tableLayoutPanelButtonsTable.SuspendLayout();
			this.tableLayoutPanelFilterTable.SuspendLayout();
			this.tableLayoutPanelMain.SuspendLayout();
			this.tableLayoutPanelSuperMain.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonLoadFile
			// 
			this.buttonLoadFile.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.buttonLoadFile.AutoSize = true;
			this.buttonLoadFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonLoadFile.Location = new System.Drawing.Point(6, 328);
			this.buttonLoadFile.MinimumSize = new System.Drawing.Size(107, 23);
			this.buttonLoadFile.Name = "buttonLoadFile";
			this.buttonLoadFile.Size = new System.Drawing.Size(107, 23);
			this.buttonLoadFile.TabIndex = 17;
			this.buttonLoadFile.Text = "Load from File";
			this.buttonLoadFile.UseVisualStyleBackColor = true;
			this.buttonLoadFile.Click += new System.EventHandler(this.btLoadFile_Click);
			// 
			// buttonSaveFile
			// 
			this.buttonSaveFile.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.buttonSaveFile.AutoSize = true;
			this.buttonSaveFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonSaveFile.Location = new System.Drawing.Point(6, 299);
			this.buttonSaveFile.MinimumSize = new System.Drawing.Size(107, 23);
			this.buttonSaveFile.Name = "buttonSaveFile";
			this.buttonSaveFile.Size = new System.Drawing.Size(107, 23);
			this.buttonSaveFile.TabIndex = 16;
			this.buttonSaveFile.Text = "Save to File";
			this.buttonSaveFile.UseVisualStyleBackColor = true;
			this.buttonSaveFile.Click += new System.EventHandler(this.btSaveFile_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.buttonCancel.AutoSize = true;
			this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonCancel.Location = new System.Drawing.Point(3, 3);
			this.buttonCancel.MinimumSize = new System.Drawing.Size(107, 23);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(107, 23);
			this.buttonCancel.TabIndex = 20;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.buttonOK.AutoSize = true;
			this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonOK.Location = new System.Drawing.Point(3, 3);
			this.buttonOK.MinimumSize = new System.Drawing.Size(107, 23);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(107, 23);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.okButton_Click);
			// 
			// buttonCollapseAll
			// 
			this.buttonCollapseAll.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.buttonCollapseAll.AutoSize = true;
			this.buttonCollapseAll.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonCollapseAll.Location = new System.Drawing.Point(6, 180);
			this.buttonCollapseAll.MinimumSize = new System.Drawing.Size(107, 23);
			this.buttonCollapseAll.Name = "buttonCollapseAll";
			this.buttonCollapseAll.Size = new System.Drawing.Size(107, 23);
			this.buttonCollapseAll.TabIndex = 13;
			this.buttonCollapseAll.Text = "Collapse All";
			this.buttonCollapseAll.UseVisualStyleBackColor = true;
			this.buttonCollapseAll.Click += new System.EventHandler(this.collapseAllButton_Click);
			// 
			// buttonExpandAll
			// 
			this.buttonExpandAll.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.buttonExpandAll.AutoSize = true;
			this.buttonExpandAll.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonExpandAll.Location = new System.Drawing.Point(6, 151);
			this.buttonExpandAll.MinimumSize = new System.Drawing.Size(107, 23);
			this.buttonExpandAll.Name = "buttonExpandAll";
			this.buttonExpandAll.Size = new System.Drawing.Size(107, 23);
			this.buttonExpandAll.TabIndex = 12;
			this.buttonExpandAll.Text = "Expand all";
			this.buttonExpandAll.UseVisualStyleBackColor = true;
			this.buttonExpandAll.Click += new System.EventHandler(this.expandAllButton_Click);
			// 
			// buttonCheckNone
			// 
			this.buttonCheckNone.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.buttonCheckNone.AutoSize = true;
			this.buttonCheckNone.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonCheckNone.Location = new System.Drawing.Point(6, 32);
			this.buttonCheckNone.MinimumSize = new System.Drawing.Size(107, 23);
			this.buttonCheckNone.Name = "buttonCheckNone";
			this.buttonCheckNone.Size = new System.Drawing.Size(107, 23);
			this.buttonCheckNone.TabIndex = 11;
			this.buttonCheckNone.Text = "Check None";
			this.buttonCheckNone.UseVisualStyleBackColor = true;
			this.buttonCheckNone.Click += new System.EventHandler(this.checknoneButton_Click);
			// 
			// buttonCheckAll
			// 
			this.buttonCheckAll.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.buttonCheckAll.AutoSize = true;
			this.buttonCheckAll.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonCheckAll.Location = new System.Drawing.Point(6, 3);
			this.buttonCheckAll.MinimumSize = new System.Drawing.Size(107, 23);
			this.buttonCheckAll.Name = "buttonCheckAll";
			this.buttonCheckAll.Size = new System.Drawing.Size(107, 23);
			this.buttonCheckAll.TabIndex = 10;
			this.buttonCheckAll.Text = "Check All";
			this.buttonCheckAll.UseVisualStyleBackColor = true;
			this.buttonCheckAll.Click += new System.EventHandler(this.checkAllButton_Click);
			// 
			// treeViewFilter
			// 
			this.treeViewFilter.CheckBoxes = true;
			this.treeViewFilter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeViewFilter.Location = new System.Drawing.Point(3, 3);
			this.treeViewFilter.Name = "treeViewFilter";
			treeNodeRoot.Name = "rootTreeNode";
			treeNodeRoot.Text = "All elements";
			this.treeViewFilter.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
			treeNodeRoot});
			this.treeViewFilter.Size = new System.Drawing.Size(297, 492);
			this.treeViewFilter.TabIndex = 8;
			this.treeViewFilter.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFilter_AfterCheck);
			// 
			// OpenFileDialog1
			// 
			this.OpenFileDialog1.DefaultExt = "xml";
			this.OpenFileDialog1.Filter = "XML files|*.xml";
			this.OpenFileDialog1.Title = "Load filter";
			// 
			// SaveFileDialog1
			// 
			this.SaveFileDialog1.DefaultExt = "xml";
			this.SaveFileDialog1.Filter = "XML Files|*.xml";
			this.SaveFileDialog1.Title = "Save filter...";
			// 
			// labelFilterConfiguration
			// 
			this.labelFilterConfiguration.AutoSize = true;
			this.labelFilterConfiguration.BackColor = System.Drawing.SystemColors.Control;
			this.labelFilterConfiguration.Location = new System.Drawing.Point(3, 0);
			this.labelFilterConfiguration.Name = "labelFilterConfiguration";
			this.labelFilterConfiguration.Size = new System.Drawing.Size(94, 13);
			this.labelFilterConfiguration.TabIndex = 18;
			this.labelFilterConfiguration.Text = "Filter Configuration";
			// 
			// labelElementCount
			// 
			this.labelElementCount.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelElementCount.AutoSize = true;
			this.labelElementCount.Location = new System.Drawing.Point(3, 0);
			this.labelElementCount.Name = "labelElementCount";
			this.labelElementCount.Size = new System.Drawing.Size(125, 13);
			this.labelElementCount.TabIndex = 19;
			this.labelElementCount.Text = "Total Selected Elements:";
			// 
			// labelElementCountNumber
			// 
			this.labelElementCountNumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelElementCountNumber.AutoSize = true;
			this.labelElementCountNumber.Location = new System.Drawing.Point(134, 0);
			this.labelElementCountNumber.Name = "labelElementCountNumber";
			this.labelElementCountNumber.Size = new System.Drawing.Size(13, 13);
			this.labelElementCountNumber.TabIndex = 20;
			this.labelElementCountNumber.Text = "0";
			// 
			// tableLayoutPanelElementsTable
			// 
			this.tableLayoutPanelElementsTable.AutoSize = true;
			this.tableLayoutPanelElementsTable.ColumnCount = 1;
			this.tableLayoutPanelElementsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelElementsTable.Controls.Add(this.tableLayoutPanelTotalCount, 0, 1);
			this.tableLayoutPanelElementsTable.Controls.Add(this.treeViewFilter, 0, 0);
			this.tableLayoutPanelElementsTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelElementsTable.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanelElementsTable.Name = "tableLayoutPanelElementsTable";
			this.tableLayoutPanelElementsTable.RowCount = 2;
			this.tableLayoutPanelElementsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelElementsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelElementsTable.Size = new System.Drawing.Size(303, 517);
			this.tableLayoutPanelElementsTable.TabIndex = 21;
			// 
			// tableLayoutPanelTotalCount
			// 
			this.tableLayoutPanelTotalCount.AutoSize = true;
			this.tableLayoutPanelTotalCount.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelTotalCount.ColumnCount = 2;
			this.tableLayoutPanelTotalCount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelTotalCount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelTotalCount.Controls.Add(this.labelElementCount, 0, 0);
			this.tableLayoutPanelTotalCount.Controls.Add(this.labelElementCountNumber, 1, 0);
			this.tableLayoutPanelTotalCount.Location = new System.Drawing.Point(3, 501);
			this.tableLayoutPanelTotalCount.Name = "tableLayoutPanelTotalCount";
			this.tableLayoutPanelTotalCount.RowCount = 1;
			this.tableLayoutPanelTotalCount.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelTotalCount.Size = new System.Drawing.Size(150, 13);
			this.tableLayoutPanelTotalCount.TabIndex = 22;
			// 
			// tableLayoutPanelButtonsTable
			// 
			this.tableLayoutPanelButtonsTable.AutoSize = true;
			this.tableLayoutPanelButtonsTable.ColumnCount = 1;
			this.tableLayoutPanelButtonsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelButtonsTable.Controls.Add(this.tableLayoutPanel2, 0, 10);
			this.tableLayoutPanelButtonsTable.Controls.Add(this.buttonCheckAll, 0, 0);
			this.tableLayoutPanelButtonsTable.Controls.Add(this.tableLayoutPanel1, 0, 9);
			this.tableLayoutPanelButtonsTable.Controls.Add(this.buttonCheckNone, 0, 1);
			this.tableLayoutPanelButtonsTable.Controls.Add(this.buttonExpandAll, 0, 3);
			this.tableLayoutPanelButtonsTable.Controls.Add(this.buttonLoadFile, 0, 7);
			this.tableLayoutPanelButtonsTable.Controls.Add(this.buttonCollapseAll, 0, 4);
			this.tableLayoutPanelButtonsTable.Controls.Add(this.buttonSaveFile, 0, 6);
			this.tableLayoutPanelButtonsTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelButtonsTable.Location = new System.Drawing.Point(317, 3);
			this.tableLayoutPanelButtonsTable.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
			this.tableLayoutPanelButtonsTable.Name = "tableLayoutPanelButtonsTable";
			this.tableLayoutPanelButtonsTable.RowCount = 11;
			this.tableLayoutPanelButtonsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelButtonsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelButtonsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanelButtonsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelButtonsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelButtonsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanelButtonsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelButtonsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelButtonsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanelButtonsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelButtonsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelButtonsTable.Size = new System.Drawing.Size(119, 517);
			this.tableLayoutPanelButtonsTable.TabIndex = 22;
			// 
			// tableLayoutPanelFilterTable
			// 
			this.tableLayoutPanelFilterTable.AutoSize = true;
			this.tableLayoutPanelFilterTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelFilterTable.ColumnCount = 1;
			this.tableLayoutPanelFilterTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelFilterTable.Controls.Add(this.labelFilterConfiguration, 0, 0);
			this.tableLayoutPanelFilterTable.Controls.Add(this.ElementFilterControl1, 0, 1);
			this.tableLayoutPanelFilterTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelFilterTable.Location = new System.Drawing.Point(447, 3);
			this.tableLayoutPanelFilterTable.Name = "tableLayoutPanelFilterTable";
			this.tableLayoutPanelFilterTable.RowCount = 2;
			this.tableLayoutPanelFilterTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelFilterTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelFilterTable.Size = new System.Drawing.Size(193, 517);
			this.tableLayoutPanelFilterTable.TabIndex = 23;
			// 
			// tableLayoutPanelMain
			// 
			this.tableLayoutPanelMain.ColumnCount = 3;
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelElementsTable, 0, 0);
			this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelFilterTable, 2, 0);
			this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelButtonsTable, 1, 0);
			this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelMain.Location = new System.Drawing.Point(7, 7);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			this.tableLayoutPanelMain.RowCount = 1;
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelMain.Size = new System.Drawing.Size(643, 523);
			this.tableLayoutPanelMain.TabIndex = 24;
			// 
			// tableLayoutPanelSuperMain
			// 
			this.tableLayoutPanelSuperMain.AutoSize = true;
			this.tableLayoutPanelSuperMain.ColumnCount = 1;
			this.tableLayoutPanelSuperMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelSuperMain.Controls.Add(this.tableLayoutPanelMain, 0, 0);
			this.tableLayoutPanelSuperMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelSuperMain.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelSuperMain.Name = "tableLayoutPanelSuperMain";
			this.tableLayoutPanelSuperMain.Padding = new System.Windows.Forms.Padding(4);
			this.tableLayoutPanelSuperMain.RowCount = 1;
			this.tableLayoutPanelSuperMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelSuperMain.Size = new System.Drawing.Size(657, 537);
			this.tableLayoutPanelSuperMain.TabIndex = 25;
			// 
			// ElementFilterControl1
			// 
			this.ElementFilterControl1.AutoSize = true;
			this.ElementFilterControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ElementFilterControl1.CancelButtonVisible = false;
			this.ElementFilterControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ElementFilterControl1.Location = new System.Drawing.Point(3, 16);
			this.ElementFilterControl1.MinimumSize = new System.Drawing.Size(171, 278);
			this.ElementFilterControl1.Name = "ElementFilterControl1";
			this.ElementFilterControl1.Size = new System.Drawing.Size(187, 498);
			this.ElementFilterControl1.TabIndex = 0;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 0, 0);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 447);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(113, 29);
			this.tableLayoutPanel1.TabIndex = 26;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.AutoSize = true;
			this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel2.ColumnCount = 1;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.Controls.Add(this.buttonOK, 0, 0);
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 482);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(113, 29);
			this.tableLayoutPanel2.TabIndex = 27;
			// 
			// FormElementFiltering
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(657, 537);
			this.Controls.Add(this.tableLayoutPanelSuperMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Location = new System.Drawing.Point(50, 50);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(543, 451);
			this.Name = "FormElementFiltering";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Filter Elements";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fElementFiltering_FormClosing);
			this.Load += new System.EventHandler(this.fElementFiltering_Load);
			this.tableLayoutPanelElementsTable.ResumeLayout(false);
			this.tableLayoutPanelElementsTable.PerformLayout();
			this.tableLayoutPanelTotalCount.ResumeLayout(false);
			this.tableLayoutPanelTotalCount.PerformLayout();
			this.tableLayoutPanelButtonsTable.ResumeLayout(false);
			this.tableLayoutPanelButtonsTable.PerformLayout();
			this.tableLayoutPanelFilterTable.ResumeLayout(false);
			this.tableLayoutPanelFilterTable.PerformLayout();
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.tableLayoutPanelMain.PerformLayout();
			this.tableLayoutPanelSuperMain.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
    }
}
