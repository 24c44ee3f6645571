namespace MilaTix.Revit.Extentions.BIDGUI.CommandsController
{
    using MilaTix.BimTreeCore;
    using MilaTix.Revit.Extentions.BIDGUI.UserControls;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System;
    using System.Linq;
    using System.Text;
    
    public class BidDataCommandsController
    {
        private UcBidData _bidData;
        private Panel panel;
        public MenuStrip menuStrip;
        public ContextMenuStrip contextMenuStrip;

        public UcBidData BidData
        {
            get { return _bidData; }
            set
            {
                _bidData = value;

                // Handlers are attached only when the control and its grid exist. A null value, or
                // a control without a grid, is still stored but wires nothing.
                if (_bidData != null && _bidData.dataGridView != null)
                {
                    _bidData.dataGridView.SelectionChanged += dataGridView_SelectionChanged;
                    _bidData.BeforeSelectColumns += bidData_BeforeSelectColumns;
                    _bidData.AfterSelectColumns += bidData_AfterSelectColumns;
                }
            }
        }
        /// <summary>
        /// The base does nothing; derived controllers override this to react once columns are
        /// selected.
        /// </summary>
        public virtual void bidData_AfterSelectColumns(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// The base does nothing; derived controllers override this to react before columns are
        /// selected.
        /// </summary>
        public virtual void bidData_BeforeSelectColumns(object sender, EventArgs e)
        {
        }

        public bool ExecuteCommand = true;

        public CommandManager.CommandManager _commandManager = new CommandManager.CommandManager();

        #region Constructors

        public BidDataCommandsController()
        {
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="bidData"></param>
        public BidDataCommandsController(UcBidData bidData)
        {
            _bidData = bidData;

            _bidData.dataGridView.SelectionChanged += dataGridView_SelectionChanged;
            _bidData.BeforeSelectColumns += bidData_BeforeSelectColumns;
            _bidData.AfterSelectColumns += bidData_AfterSelectColumns;
        }

        /// <summary>
        /// Registers the available command executors. They define the functionality that can be triggered from the UI controls
        /// </summary>
        /// <param name="executors"></param>
        public void RegisterExecutors(List<CommandManager.CommandExecutor> executors)
        {
            // A null or empty list leaves the manager unchanged. Executors are keyed by their
            // executorName.
            if (executors != null && executors.Count > 0)
            {
                foreach (var executor in executors)
                {
                    _commandManager.AddExecutor(executor.executorName, executor);
                }
            }
        }

        #endregion //Constructors

        /// <summary>
        /// Creates a custom made context menu for the bid data control
        /// </summary>
        public void CreateContextMenu()
        {
            // Without a control and grid, contextMenuStrip stays null, and
            // InsertToolStripItemsToContextMenu then adds nothing when given it.
            if (_bidData != null && _bidData.dataGridView != null)
            {
                contextMenuStrip = new ContextMenuStrip();
                contextMenuStrip.Name = "contextMenuStrip";
                contextMenuStrip.Size = new System.Drawing.Size(210, 264);

                _bidData.dataGridView.ContextMenuStrip = contextMenuStrip;
            }
        }

        /// <summary>
        /// Creates custom UI panel that can accomodate a toollstrip menu.
        /// </summary>
        public void CreateSideMenuPlaceHolder()
        {
            // panel1
            panel = new Panel();
            menuStrip = new MenuStrip();

            // Layout is suspended while the panel is built and added. ResumeLayout(false) followed
            // by PerformLayout then runs a single layout pass. _bidData must be set before this
            // call.
            _bidData.tableLayoutPanelLeftSide.SuspendLayout();

            menuStrip.Dock = DockStyle.None;
            // The strip stacks items vertically. The containing panel scrolls (AutoScroll) when
            // the items exceed its height.
            menuStrip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            menuStrip.Location = new System.Drawing.Point(0, 0);
            menuStrip.Name = "menuStrip";
            menuStrip.AutoSize = true;
            menuStrip.Size = new System.Drawing.Size(0, 0);
            menuStrip.TabIndex = 0;
            menuStrip.Text = "menuStrip";

            panel.AutoScroll = true;
            panel.AutoSizeMode = AutoSizeMode.GrowOnly;
            panel.AutoSize = true;
            panel.Controls.Add(menuStrip);
            panel.Dock = DockStyle.Fill;
            panel.Location = new System.Drawing.Point(0, 0);
            panel.Name = "panel1";
            panel.TabIndex = 1;
            panel.Width = 200;

            // The panel goes into column 1, row 0 of the left-side table. Each call adds another
            // panel and replaces the menuStrip field.
            _bidData.tableLayoutPanelLeftSide.Controls.Add(panel, 1, 0);
            _bidData.tableLayoutPanelLeftSide.ResumeLayout(false);
            _bidData.tableLayoutPanelLeftSide.PerformLayout();
        }

        /// <summary>
        /// Add commands to the command stack
        /// </summary>
        public virtual void AddCommandsToCommandManager()
        {
            // Each command name is the same constant used as the Name and Tag of its menu item.
            // This must run before the Assign methods, which attach UI instances only to commands
            // that already exist.
            _commandManager.Commands.Add(
                new CommandManager.Command(
                    GlobalConstants.menuItemChangeValue,
                    _bidData.menuItemChangeValue_Click));

            _commandManager.Commands.Add(
                new CommandManager.Command(
                    GlobalConstants.menuItemDeleteRows,
                    _bidData.menuItemDeleteRows_Click));

            _commandManager.Commands.Add(
                new CommandManager.Command(
                    GlobalConstants.menuItemSelectColumn,
                    _bidData.menuItemSelectColumn_Click));

            _commandManager.Commands.Add(
                            new CommandManager.Command(
                                GlobalConstants.menuItemFilterBySelectedData,
                                _bidData.menuItemFilterBySelectedData_Click));

            _commandManager.Commands.Add(
                new CommandManager.Command(
                    GlobalConstants.menuItemDistinctValues,
                    _bidData.menuItemDistinctValues_Click));

            _commandManager.Commands.Add(
                new CommandManager.Command(
                    GlobalConstants.menuItemRemoveFilter,
                    _bidData.menuItemRemoveFilter_Click));

            _commandManager.Commands.Add(
                new CommandManager.Command(
                    GlobalConstants.menuItemSort,
                    _bidData.menuItemSort_Click));

            _commandManager.Commands.Add(
                new CommandManager.Command(
                    GlobalConstants.menuItemCopyToClipboard,
                    _bidData.menuItemCopyToClipboard_Click));
        }

        /// <summary>
        /// These dictionaries stay null until the matching Create method runs. The Assign and
        /// Insert methods check for null or empty, so calling them earlier does nothing.
        /// </summary>
        public Dictionary<string, ToolStripItem> _contextMenuItems;
        public Dictionary<string, Button> _buttons;
        public Dictionary<string, ToolStripItem> _menuStripItems;

        /// <summary>
        /// Create context menu items for the context menu of the dataGridView
        /// The default is to create all available context menu items, but inheriting
        /// proviers can override this implementation to create only those they are interested in.
        /// </summary>
        public virtual void CreateContextMenuItems()
        {
            // Name, Tag and dictionary key are all the same constant. Dictionary.Add throws if a
            // derived class adds a second item with an existing name.
            _contextMenuItems = new Dictionary<string, ToolStripItem>();

            var test = CreateToolStripMenuItem(GlobalConstants.menuItemChangeValue, GlobalConstants.menuItemChangeValue);

            _contextMenuItems.Add(test.Name, test);

            test = CreateToolStripMenuItem(GlobalConstants.menuItemDeleteRows, GlobalConstants.menuItemDeleteRows);

            _contextMenuItems.Add(test.Name, test);

            test = CreateToolStripMenuItem(GlobalConstants.menuItemSelectColumn, GlobalConstants.menuItemSelectColumn);

            _contextMenuItems.Add(test.Name, test);

            test = CreateToolStripMenuItem(GlobalConstants.menuItemFilterBySelectedData, GlobalConstants.menuItemFilterBySelectedData);

            _contextMenuItems.Add(test.Name, test);

            test = CreateToolStripMenuItem(GlobalConstants.menuItemDistinctValues, GlobalConstants.menuItemDistinctValues);

            _contextMenuItems.Add(test.Name, test);

            test = CreateToolStripMenuItem(GlobalConstants.menuItemRemoveFilter, GlobalConstants.menuItemRemoveFilter);

            _contextMenuItems.Add(test.Name, test);

            test = CreateToolStripMenuItem(GlobalConstants.menuItemSort, GlobalConstants.menuItemSort);

            _contextMenuItems.Add(test.Name, test);

            test = CreateToolStripMenuItem(GlobalConstants.menuItemCopyToClipboard, GlobalConstants.menuItemCopyToClipboard);

            _contextMenuItems.Add(test.Name, test);
        }

        /// <summary>
        /// Creates all buttons which can generate events for commands
        /// </summary>
        public virtual void CreateButtons()
        {
            // The base creates no buttons, so the base InsertButtonsToFlowLayoutPanel and
            // AssignButtonInstancesToCommandUiInstances find nothing to do. Derived controllers
            // fill this dictionary.
            _buttons = new Dictionary<string, Button>();

        }

        /// <summary>
        /// Creates all menu items which can generate events for commands
        /// </summary>
        public virtual void CreateMenuStripItemsFromContexMenuItems()
        {
            // The base leaves the side menu empty; derived controllers fill it, typically with
            // copies of the context items.
            _menuStripItems = new Dictionary<string, ToolStripItem>();

        }

        public virtual void CreateMenuStripItemsFromContextMenuItems(Dictionary<string, ToolStripItem> items)
        {

        }

        /// <summary>
        /// Assign the filled context menu items to the command stack UI instances
        /// </summary>
        public virtual void AssignMenuStripItemInstancesToCommandUiInstances()
        {
            // Only ToolStripMenuItem entries are attached, so separators stored in the dictionary
            // are never looked up by Tag.
            if (_contextMenuItems != null && _contextMenuItems.Count > 0)
            {
                foreach (var itemInstance in _contextMenuItems)
                {
                    if (itemInstance.Value != null && itemInstance.Value is ToolStripMenuItem)
                    {
                        // Every item reaching this lookup needs a non-null Tag, which the factory
                        // methods set from commandName. Items whose Tag names no registered
                        // command are skipped; for example, menuItemChangeValue is created as a
                        // context item but has no command in AddCommandsToCommandManager.
                        if (_commandManager.Commands.ContainsKey(itemInstance.Value.Tag.ToString()))
                        {
                            _commandManager.Commands[itemInstance.Value.Tag.ToString()].UIInstances
                                            .Add(new object[] { itemInstance.Value });
                        }

                        // Drop-down children are attached recursively, so nested items carrying
                        // the same command Tag are enabled and hidden together with their command.
                        if (itemInstance.Value is ToolStripMenuItem)
                        {
                            var menuStripItem = itemInstance.Value as ToolStripMenuItem;

                            if (menuStripItem != null && menuStripItem.DropDownItems != null && menuStripItem.DropDownItems.Count > 0)
                            {
                                AssignMenuStripItemInstancesToCommandUiInstances(menuStripItem.DropDownItems);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add all menu stip items to the underlying command manager instance
        /// </summary>
        /// <param name="toolStripItemCollection"></param>
        private void AssignMenuStripItemInstancesToCommandUiInstances(ToolStripItemCollection toolStripItemCollection)
        {
            if (toolStripItemCollection != null && toolStripItemCollection.Count > 0)
            {
                foreach (ToolStripItem itemInstance in toolStripItemCollection)
                {
                    // There is no ToolStripMenuItem filter here as there is at the top level, so
                    // every item in a drop-down collection needs a non-null Tag.
                    if (_commandManager.Commands.ContainsKey(itemInstance.Tag.ToString()))
                    {
                        _commandManager.Commands[itemInstance.Tag.ToString()].UIInstances
                                        .Add(new object[] { itemInstance });
                    }

                    if (itemInstance is ToolStripMenuItem)
                    {
                        var menuStripItem = itemInstance as ToolStripMenuItem;

                        if (menuStripItem != null && menuStripItem.DropDownItems != null && menuStripItem.DropDownItems.Count > 0)
                        {
                            AssignMenuStripItemInstancesToCommandUiInstances(menuStripItem.DropDownItems);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Assign each filled in BUTTONS UI instance to the command stack UI instances
        /// </summary>
        public virtual void AssignButtonInstancesToCommandUiInstances()
        {
            if (_buttons != null)
            {
                foreach (var itemInstance in _buttons)
                {
                    if (itemInstance.Value != null && itemInstance.Value != null)
                    {
                        // Every button needs a non-null Tag naming its command; buttons whose Tag
                        // is not a registered command are skipped.
                        if (_commandManager.Commands.ContainsKey(itemInstance.Value.Tag.ToString()))
                        {
                            _commandManager.Commands[itemInstance.Value.Tag.ToString()].UIInstances
                                            .Add(new object[] { itemInstance.Value });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Assign each filled in MENUSTRIP UI ITEM instance to the command stack UI instances
        /// </summary>
        public virtual void AssignMenuStripInstancesToCommandUiInstances()
        {
            if (_menuStripItems != null && _menuStripItems.Count > 0)
            {
                AssignMenuStripItemsToCommandUiInstances(_menuStripItems);
            }
        }


        /// <summary>
        /// Add all menu stip items to the underlying command manager instance
        /// </summary>
        /// <param name="menuStripItems"></param>
        private void AssignMenuStripItemsToCommandUiInstances(Dictionary<string, ToolStripItem> menuStripItems)
        {
            if (menuStripItems != null && menuStripItems.Count > 0)
            {
                foreach (var itemInstance in menuStripItems)
                {
                    if (itemInstance.Value != null && itemInstance.Value != null)
                    {
                        // Every top-level item needs a non-null Tag. Drop-down children are
                        // attached through the same recursive helper as the context menu.
                        if (_commandManager.Commands.ContainsKey(itemInstance.Value.Tag.ToString()))
                        {
                            _commandManager.Commands[itemInstance.Value.Tag.ToString()].UIInstances
                                            .Add(new object[] { itemInstance.Value });
                        }

                        if (itemInstance.Value is ToolStripMenuItem)
                        {
                            var menuStripItem = itemInstance.Value as ToolStripMenuItem;

                            if (menuStripItem != null && menuStripItem.DropDownItems != null && menuStripItem.DropDownItems.Count > 0)
                            {
                                AssignMenuStripItemInstancesToCommandUiInstances(menuStripItem.DropDownItems);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Insert the context menu items to the context menu in the given order
        /// </summary>
        /// <param name="contextMenu"></param>
        /// <param name="commandsToInsertAndTheirOrder"></param>
        public virtual void InsertToolStripItemsToContextMenu(ContextMenuStrip contextMenu, List<string> commandsToInsertAndTheirOrder)
        {
            if (contextMenu != null &&
                _contextMenuItems != null && _contextMenuItems.Count > 0)
            {
                // Items are placed in the order of the given list. Blank entries and names without
                // a created item are skipped, and each separator entry gets a new separator. The
                // list must be non-null once the menu and items exist.
                foreach (var command in commandsToInsertAndTheirOrder)
                {
                    if (!string.IsNullOrWhiteSpace(command))
                    {
                        if (command == GlobalConstants.menuItem_Separator)
                        {
                            contextMenu.Items.Add(CreateToolStripSeparator());
                        }
                        else if (_contextMenuItems.ContainsKey(command))
                        {
                            // A ToolStripItem belongs to one ToolStrip at a time, so the side menu
                            // gets copies made by CreatMenuStripItemFromToolStripItem rather than
                            // these instances.
                            contextMenu.Items.Add(_contextMenuItems[command]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Insert the buttons to the flow layout panel
        /// </summary>
        /// <param name="flowLayoutPanel"></param>
        public virtual void InsertButtonsToFlowLayoutPanel(FlowLayoutPanel flowLayoutPanel)
        {
            if (flowLayoutPanel != null && _buttons != null && _buttons.Count > 0)
            {
                // Buttons are added in the dictionary's enumeration order, not in a caller-given
                // order as for the menus.
                flowLayoutPanel.Controls.AddRange(_buttons.Values.ToArray());
            }
        }

        /// <summary>
        /// Insert menu stip items to menu strip control
        /// </summary>
        /// <param name="commandsOrder"></param>
        public virtual void InsertMenuStripItemsToMenuStripControl(List<string> commandsOrder)
        {
            if (menuStrip != null &&
                _menuStripItems != null && _menuStripItems.Count > 0)
            {
                // This follows the same ordering rules as the context menu: blank and unknown
                // names are skipped, and each separator entry is a new instance.
                foreach (var command in commandsOrder)
                {
                    if (!string.IsNullOrWhiteSpace(command))
                    {
                        if (command == GlobalConstants.menuItem_Separator)
                        {
                            menuStrip.Items.Add(CreateToolStripSeparator());
                        }
                        else if (_menuStripItems.ContainsKey(command))
                        {
                            menuStrip.Items.Add(_menuStripItems[command]);
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Creates a ToolStripSeperator
        /// </summary>
        /// <returns></returns>
        public ToolStripSeparator CreateToolStripSeparator()
        {
            // The counter is per controller and shared by both menus, so separator names stay
            // unique across them, for example toolStripSeparator1, toolStripSeparator2.
            toolStripSeparatorsCount++;
            return new ToolStripSeparator()
            {
                Name = "toolStripSeparator" + toolStripSeparatorsCount.ToString(),
                Size = new System.Drawing.Size(207, 6)
            };
        }

        public int toolStripSeparatorsCount = 0;

        /// <summary>
        /// Creates a ToolStripMenuItem
        /// </summary>
        /// <param name="name"></param>
        /// <param name="commandName">Name of the command this ToolStripMenuItem is associated with</param>
        /// <param name="mlCode"></param>
        /// <param name="text">Sometimes text is generic so we cannot use the mlCode approach</param>
        /// <returns></returns>
        public static ToolStripMenuItem CreateToolStripMenuItem(string name, string commandName, string mlCode = "", string text = "")
        {
            ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Name = name;
            toolStripMenuItem.Tag = commandName;
            toolStripMenuItem.Size = new System.Drawing.Size(210, 22);

            // Text precedence: explicit text, else the localized string for mlCode, else the
            // localized string for name. Whitespace-only text or mlCode counts as absent.
            if (!string.IsNullOrWhiteSpace(text))
            {
                toolStripMenuItem.Text = text;
            }
            else
            {
                toolStripMenuItem.Text = Ac.Mui.Localization.GetString(
                                        string.IsNullOrWhiteSpace(mlCode) ?
                                        name : mlCode);
            }

            return toolStripMenuItem;
        }

        /// <summary>
        /// Creates a button
        /// </summary>
        /// <param name="name"></param>
        /// <param name="commandName">Name of the command this ToolStripMenuItem is associated with</param>
        /// <param name="mlCode"></param>
        /// <param name="text">Sometimes text is generic so we cannot use the mlCode approach</param>
        /// <returns></returns>
        public static Button CreateButton(string name, string commandName, string mlCode = "", string text = "")
        {
            Button button = new Button();
            button.Name = name;
            button.Tag = commandName;
            button.AutoSize = true;
            button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            button.FlatStyle = FlatStyle.Flat;
            button.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button.Margin = new Padding(0, 0, 0, 1);
            button.Dock = DockStyle.Fill;
            button.MinimumSize = new System.Drawing.Size(80, 23);

            // This uses the same text precedence as CreateToolStripMenuItem. Fill docking and an
            // 80 by 23 minimum size give buttons a common width and height inside the panel.
            if (!string.IsNullOrWhiteSpace(text))
            {
                button.Text = text;
            }
            else
            {
                button.Text = Ac.Mui.Localization.GetString(
                                        string.IsNullOrWhiteSpace(mlCode) ?
                                        name : mlCode);
            }

            button.UseVisualStyleBackColor = true;

            return button;
        }

        /// <summary>
        /// Creates a ToolStripMenuItem
        /// </summary>
        /// <param name="name"></param>
        /// <param name="commandName">Name of the command this ToolStripMenuItem is associated with</param>
        /// <param name="mlCode"></param>
        /// <param name="addArrow">If the menu item is a root to a list of other menu items addeed arrow is true</param>
        /// <param name="text">Sometimes text is generic so we cannot use the mlCode approach</param>
        /// <returns></returns>
        public static ToolStripMenuItem CreatMenuStripItem(string name, string commandName, string mlCode = "", bool addArrow = false, string text = "")
        {
            ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();

            toolStripMenuItem.AutoSize = true;
            toolStripMenuItem.Name = name;
            toolStripMenuItem.Size = new System.Drawing.Size(210, 22);

            if (!string.IsNullOrWhiteSpace(text))
            {
                toolStripMenuItem.Text = text;
            }
            else
            {
                toolStripMenuItem.Text = Ac.Mui.Localization.GetString(
                                        string.IsNullOrWhiteSpace(mlCode) ?
                                        name : mlCode);
            }

            toolStripMenuItem.Tag = commandName;

            // The arrow marks an item that roots a submenu. It sits right of the text at its
            // resource size because ImageScaling is None.
            if (addArrow)
            {
                toolStripMenuItem.Image = MilaTix.Revit.Extentions.Properties.Resources.menuArrow;
                toolStripMenuItem.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
                toolStripMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            }

            toolStripMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            toolStripMenuItem.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            return toolStripMenuItem;
        }

        /// <summary>
        /// Creates a ToolStripMenuItem from a ToolStripMenuItemSource by copying
        /// all non-drop down sub items as well.
        /// </summary>
        /// <param name="menuItem"></param>
        /// <param name="addArrow"></param>
        /// <returns></returns>
        public static ToolStripMenuItem CreatMenuStripItemFromToolStripItem(ToolStripMenuItem menuItem, bool addArrow = false)
        {
            ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();

            toolStripMenuItem.AutoSize = true;
            // The copy's name swaps "menuItem" for "stripMenuItem", so "menuItemSort" becomes
            // "stripMenuItemSort" and stays distinct from the source. Text is copied already
            // localized and is not looked up again.
            toolStripMenuItem.Name = menuItem.Name.Replace("menuItem", "stripMenuItem");
            toolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            toolStripMenuItem.Text = menuItem.Text;

            //NOTE: Our naming convention here is to reference the stip menu
            //by using the MenuItem command name whith the word "menuItem" replaced
            //by the word "stripMenuItem"
            toolStripMenuItem.Tag = menuItem.Tag.ToString();

            if (addArrow)
            {
                toolStripMenuItem.Image = MilaTix.Revit.Extentions.Properties.Resources.menuArrow;
                toolStripMenuItem.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
                toolStripMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            }

            toolStripMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            toolStripMenuItem.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;

            // Children are copied only when addArrow is true, so a source with drop-down items
            // that is copied with addArrow false yields an item with no children.
            if (addArrow)
            {
                // Each drop-down entry is cast to ToolStripMenuItem, so the source drop-down must
                // hold only menu items. Each child gets an arrow only if it has children of its
                // own, and the recursion repeats that rule at every depth.
                foreach (ToolStripMenuItem subItem in menuItem.DropDownItems)
                {
                    var subMenuItem = CreatMenuStripItemFromToolStripItem(subItem as ToolStripMenuItem, subItem.DropDownItems != null && subItem.DropDownItems.Count > 0 ? true : false);

                    toolStripMenuItem.DropDownItems.Add(subMenuItem);
                }
            }

            return toolStripMenuItem;
        }

        /// <summary>
        /// Callend when the selection has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
        }



        public void EnableAllCommands(bool enable)
        {
            // This sets every registered command, including those without UI instances.
            foreach (var command in _commandManager.Commands.Commands)
            {
                command.Value.Enabled = enable;
            }
        }

        /// <summary>
        /// Hide UI instances of any command in the command manager, for which no relevent UI instances are to appear
        /// </summary>
        public virtual void HideCommands()
        {
            //Use this method to hide commands that are not relevent to the type of view in which you are using the control.
        }

        /// <summary>
        /// Hides the redundant toolstripseparators
        /// </summary>
        /// <returns></returns>
        protected void HideRedundantSeparators(ToolStripItemCollection toolStripItemCollection)
        {
            try
            {
                
                // Separators are first all shown and then the redundant ones are hidden again.
                // Starting from all visible means a separator hidden on an earlier pass reappears
                // once the items around it become visible.
                if (toolStripItemCollection != null && toolStripItemCollection.Count > 0)
                {
                    MilaTix.Utilities.GuiControlUtils.UnhideSeparators(toolStripItemCollection);
                }

                if (toolStripItemCollection != null && toolStripItemCollection.Count > 0)
                {
                    MilaTix.Utilities.GuiControlUtils
                                        .ClearOutMenuStripFromRedundantToolStripSeparators(toolStripItemCollection);
                }

            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Enables the execution of a given command
        /// </summary>
        /// <param name="commandName"></param>
        /// <param name="enable"></param>
        public void EnableCommand(string commandName, bool enable)
        {
            // Unknown command names are ignored.
            if (_commandManager.Commands.ContainsKey(commandName))
            {
                _commandManager.Commands[commandName].Enabled = enable;
            }
        }

        /// <summary>
        /// Sets the visible command.
        /// </summary>
        /// <param name="commandName">Name of the command.</param>
        /// <param name="visible">if set to <c>true</c> [visible].</param>
        protected void SetVisibleCommand(string commandName, bool visible)
        {
            try
            {
                // Unknown command names are ignored, and any exception from setting visibility is
                // discarded.
                if (_commandManager.Commands.ContainsKey(commandName))
                {
                    _commandManager.Commands[commandName].Visible = visible;
                }
            }
            catch (Exception)
            {

            }
        }

        #region Event handlers

        /// <summary>
        /// Empty command handler useful as default value for event handlers
        /// which call nonexisting or illegal handlers.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void EmptyCommandHandler(Object sender, EventArgs e)
        {
        }

        #endregion //Event handlers
    }
}
