using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.BIDGUI.CommandManager;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, BIDGUI/: the bid data control, its command framework and its view control.</summary>
    public class BidDataTests
    {
        [Fact]
        public void Command_BoundToMenuItemAndButton_RunsOnClick_AndPushesEnabledAndVisible()
        {
            var manager = new CommandManager();
            manager.AddExecutor("System.Windows.Forms.ToolStripMenuItem", new ToolStripMenuItemCommandExecutor());
            manager.AddExecutor("System.Windows.Forms.Button", new ButtonCommandExecutor());
            int runs = 0;
            manager.Commands.Add(new Command("cmd", (s, e) => runs++));
            var child = new ToolStripMenuItem("child");
            var item = new ToolStripMenuItem("item") { Tag = "cmd" };
            item.DropDownItems.Add(child);
            var button = new Button { Tag = "cmd" };
            manager.Commands["cmd"].UIInstances.Add(new object[] { item, button });

            item.PerformClick();
            button.PerformClick();
            Assert.Equal(2, runs);

            manager.Commands["cmd"].Enabled = false;
            manager.Commands["cmd"].Visible = false;
            Assert.False(item.Enabled);
            Assert.False(child.Enabled);
            Assert.False(button.Enabled);
            Assert.False(item.Available);
            Assert.False(button.Visible);
        }

        [Fact]
        public void CommandManager_KeepsTheFirstExecutorOfAType_AndRefusesATagTwice()
        {
            var manager = new CommandManager();
            var first = new ButtonCommandExecutor();
            manager.AddExecutor("System.Windows.Forms.Button", first);
            manager.AddExecutor("System.Windows.Forms.Button", new ButtonCommandExecutor());
            Assert.Same(first, manager.GetExecutor(new Button()));
            Assert.Null(manager.GetExecutor(new Label()));

            manager.Commands.Add(new Command("cmd", null));
            Assert.Throws<ArgumentException>(() => manager.Commands.Add(new Command("cmd", null)));
        }
    }
}
