using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>A form hosting a browser that decides the row filter kept for a chosen tree node.</summary>
    public interface IBidBrowserForm
    {
        void SetRowFilter(TreeNode node);
    }

    /// <summary>Keeps the row filter of a browser's tree node in a saved configuration.</summary>
    public interface IBidBrowserSortFilterController
    {
        void SetRowFilter(BidBrowserModify2 bidBrowser, TreeNode node);
    }

    /// <summary>A form whose sort-filter controller keeps the browser's row filter.</summary>
    public interface IBidBrowserSortFilter2
    {
        IBidBrowserSortFilterController SortFilterController { get; }
    }

    /// <summary>The tag of a tree node that stands for a command of the host form rather than for rows.</summary>
    public class TreeViewNodeCommands
    {
        public string Command;

        public TreeViewNodeCommands(string command)
        {
            Command = command;
        }
    }

    /// <summary>A form that runs the command of a command node chosen in a browser's tree.</summary>
    public interface ITreeViewNodeCommandsProceeder
    {
        void AfterSelect(ref DataGridView dataGridView, TreeNode node);
    }
}
