using System;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>The text searched for in a classification tree: a text box; the browser narrows its tree as it changes.</summary>
    public class TreeSearchText : UserControl
    {
        private readonly TextBox textBoxSearch = new TextBox { Name = "textBoxSearch", Dock = DockStyle.Fill };

        public TreeSearchText()
        {
            Controls.Add(textBoxSearch);
            textBoxSearch.TextChanged += (s, e) => SearchChanged?.Invoke(this, EventArgs.Empty);
        }

        public string SearchText => textBoxSearch.Text;

        public event EventHandler SearchChanged;
    }
}
