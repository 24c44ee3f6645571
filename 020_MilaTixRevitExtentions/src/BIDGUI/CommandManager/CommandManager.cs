/*
 * Keeps a registry of commands by tag and of executors by control type name, and builds WinForms
 * menu items for them. Executors are registered first, then commands are added, then menu items
 * are bound. Binding walks the menu items and their drop-downs; each item whose Tag matches a
 * command tag is added to that command's UI instances, which hooks the item's click through its
 * executor. Menu items are created with localized text, can be copied with arrow images, and are
 * inserted into a MenuStrip in a given tag order, with separators.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Ac.Mui;
using MilaTix.BimTreeCore;
using MilaTix.Revit.Extentions.Properties;
using MilaTix.Utilities;

namespace MilaTix.Revit.Extentions.BIDGUI.CommandManager
{
    public class CommandManager
    {
        /// <summary>
        /// Keys are full type names as returned by GetType().ToString(), for example
        /// System.Windows.Forms.ToolStripMenuItem. Values are CommandExecutor instances.
        /// </summary>
        private Hashtable _commandExecutors;
        public Hashtable CommandExecutors
        {
            get { return _commandExecutors; }
            set { _commandExecutors = value; }
        }

        private CommandList _commands;
        public CommandList Commands
        {
            get { return _commands; }
            set { _commands = value; }
        }

        public CommandManager()
        {
            _commands = new CommandList(this);
            _commandExecutors = new Hashtable();
        }

        public void AddExecutor(object uiControl, CommandExecutor uiControlTypeCommandExecutor)
        {
            // Keys the executor by the runtime type name of the sample control, so one control
            // registers the executor for every control of exactly that type.
            AddExecutor(uiControl.GetType().ToString(), uiControlTypeCommandExecutor);
        }

        /// <summary>
        /// Registers the Executor for the defined type
        /// </summary>
        /// <param name="uiControlTypeName">eg System.Windows.Forms.Button</param>
        /// <param name="uiControlTypeCommandExecutor">The Executor that handles the commands of this type</param>
        public void AddExecutor(string uiControlTypeName, CommandExecutor uiControlTypeCommandExecutor)
        {
            try
            {
                // A type name that is already registered keeps its first executor; later calls for
                // the same name are ignored.
                if (!_commandExecutors.ContainsKey(uiControlTypeName))
                {
                    _commandExecutors.Add(uiControlTypeName, uiControlTypeCommandExecutor);
                }
            }
            catch { }
        }

        public CommandExecutor GetExecutor(object uiControl)
        {
            // Matching is by exact type name, so a subclass of a registered control type gets no
            // executor and the result is null.
            return GetExecutor(uiControl.GetType().ToString());
        }

        /// <summary>
        /// reurns the Executor for the defined type
        /// </summary>
        /// <param name="uiControlTypeName">eg System.Windows.Forms.Button</param>
        /// <returns>CommandExecutor, eg System.Windows.Forms.Button executor</returns>
        public CommandExecutor GetExecutor(string uiControlTypeName)
        {
            CommandExecutor executor = null;
            if (_commandExecutors.ContainsKey(uiControlTypeName))
            {
                executor = _commandExecutors[uiControlTypeName] as CommandExecutor;
            }
            return executor;
        }

        public void AddCommands(List<Command> splitCommands)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(splitCommands))
            {
                // CommandList.Add sets each command's Manager. A duplicate tag makes it throw,
                // which stops the ForEach with the earlier commands already added.
                splitCommands.ForEach(x => Commands.Add(x));
            }
        }
        public void AssignMenuStripItemInstancesToCommandUiInstances(Dictionary<string, ToolStripMenuItem> menuItems)
        {
            if (menuItems != null && menuItems.Count > 0)
            {
                foreach (KeyValuePair<string, ToolStripMenuItem> menuItem in menuItems)
                {
                    if (menuItem.Value != null && menuItem.Value != null)
                    {

                        // Matching uses the item's Tag text against the command tags. Items made
                        // by CreateToolStripMenuItem carry the command name there.
                        if (Commands.ContainsKey(menuItem.Value.Tag.ToString()))
                        {
                            // Adding to UIInstances triggers OnInsertComplete, which finds the
                            // executor for the item's type and subscribes its click to the
                            // command.
                            Commands[menuItem.Value.Tag.ToString()].UIInstances.Add(new object[] { menuItem.Value });
                        }

                        if (menuItem.Value != null)
                        {
                            if (menuItem.Value.DropDownItems != null && menuItem.Value.DropDownItems.Count > 0)
                            {
                                // Recurses into nested drop-downs, so submenu entries get bound as
                                // well.
                                AssignMenuStripItemInstancesToCommandUiInstances(menuItem.Value.DropDownItems);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Applies the same binding to a drop-down collection. Every ToolStripItem is checked by
        /// Tag, but only ToolStripMenuItem entries are descended into.
        /// </summary>
        private void AssignMenuStripItemInstancesToCommandUiInstances(ToolStripItemCollection toolStripItemCollection)
        {
            if (toolStripItemCollection != null && toolStripItemCollection.Count > 0)
            {
                foreach (ToolStripItem toolStripItem in toolStripItemCollection)
                {
                    if (Commands.ContainsKey(toolStripItem.Tag.ToString()))
                    {
                        Commands[toolStripItem.Tag.ToString()].UIInstances.Add(new object[] { toolStripItem });
                    }
                    if (toolStripItem is ToolStripMenuItem)
                    {
                        ToolStripMenuItem toolStripMenuItem = toolStripItem as ToolStripMenuItem;
                        if (toolStripMenuItem != null && toolStripMenuItem.DropDownItems != null && toolStripMenuItem.DropDownItems.Count > 0)
                        {
                            AssignMenuStripItemInstancesToCommandUiInstances(toolStripMenuItem.DropDownItems);
                        }
                    }
                }
            }
        }


        public void InsertMenuStripItemsToMenuStripControl(List<string> commandsOrder, MenuStrip menuStrip, Dictionary<string, ToolStripMenuItem> menuStripItems)
        {
            // One counter is shared by all separators of this call, so their names are numbered 1,
            // 2, 3 in order.
            int toolStripSeparatorsCount = 0;
            if (menuStrip != null && menuStripItems != null && menuStripItems.Count > 0)
            {
                // Items go into the strip in the order of commandsOrder. Blank tags and tags
                // missing from menuStripItems are skipped, and each separator constant inserts a
                // new separator. Example: [A, separator, B, separator] gives A,
                // toolStripSeparator1, B, toolStripSeparator2.
                foreach (string itemTag in commandsOrder)
                {
                    if (!string.IsNullOrWhiteSpace(itemTag))
                    {
                        if (itemTag == GlobalConstants.menuItem_Separator)
                        {
                            menuStrip.Items.Add(CreateToolStripSeparator(ref toolStripSeparatorsCount));
                        }
                        else
                        {
                            if (menuStripItems.ContainsKey(itemTag))
                            {
                                menuStrip.Items.Add(menuStripItems[itemTag]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tag holds the command name that binding matches against. Text is the explicit text when
        /// given; otherwise it is the localized string for mlCode, or for name when mlCode is
        /// blank.
        /// </summary>
        public static ToolStripMenuItem CreateToolStripMenuItem(string name, string commandName, string mlCode = "", string text = "")
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.AutoSize = true;
            menuItem.Name = name;
            menuItem.Tag = commandName;
            menuItem.Size = new System.Drawing.Size(210, 22);
            if (!string.IsNullOrWhiteSpace(text))
            {
                menuItem.Text = text;
            }
            else
            {
                // Example: name "menuItemRefreshView" with no mlCode and no text looks up
                // "menuItemRefreshView".
                menuItem.Text = Localization.GetString(string.IsNullOrWhiteSpace(mlCode) ? name : mlCode);
            }
            menuItem.TextAlign = ContentAlignment.MiddleLeft;

            return menuItem;
        }

        /// <summary>
        /// Copies name, text and tag into a new item, with "menuItem" in the name replaced by
        /// "stripMenuItem", so "menuItemX" becomes "stripMenuItemX". Children are copied only when
        /// addArrow is true.
        /// </summary>
        public static ToolStripMenuItem CreatMenuStripItemFromToolStripItem(ToolStripMenuItem menuItem, bool addArrow = false)
        {
            ToolStripMenuItem stripMenuItem = new ToolStripMenuItem();
            stripMenuItem.AutoSize = true;
            stripMenuItem.Name = menuItem.Name.Replace("menuItem", "stripMenuItem");
            stripMenuItem.Size = new System.Drawing.Size(210, 22);
            stripMenuItem.Text = menuItem.Text;
            stripMenuItem.Tag = menuItem.Tag.ToString();
            if (addArrow)
            {
                stripMenuItem.Image = Resources.menuArrow;
                stripMenuItem.ImageAlign = ContentAlignment.MiddleRight;
                stripMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            }
            stripMenuItem.TextAlign = ContentAlignment.MiddleLeft;
            stripMenuItem.TextImageRelation = TextImageRelation.TextBeforeImage;
            if (addArrow)
            {
                // Each child is copied recursively and gets an arrow only when it has its own
                // drop-down, so leaf entries have no image.
                foreach (ToolStripMenuItem item in menuItem.DropDownItems)
                {
                    ToolStripMenuItem stripMenuItem_ = CreatMenuStripItemFromToolStripItem(item, (item.DropDownItems != null && item.DropDownItems.Count > 0 ? true : false));
                    stripMenuItem.DropDownItems.Add(stripMenuItem_);
                }
            }
            return stripMenuItem;
        }
        /// <summary>
        /// The caller's counter is incremented before naming, so the first separator is
        /// toolStripSeparator1 and the counter then reads 1.
        /// </summary>
        public ToolStripSeparator CreateToolStripSeparator(ref int toolStripSeparatorsCount)
        {
            toolStripSeparatorsCount += 1;
            ToolStripSeparator toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            toolStripSeparator.Name = "toolStripSeparator" + toolStripSeparatorsCount.ToString();
            toolStripSeparator.Size = new System.Drawing.Size(207, 6);
            return toolStripSeparator;
        }
    }
}
