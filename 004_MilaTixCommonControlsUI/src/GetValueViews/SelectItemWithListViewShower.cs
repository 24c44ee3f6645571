using System.Linq;
using System.Windows.Forms;
using MilaTix.Common.Model;

namespace MilaTix.CommonControls.UI.GetValueViews
{
    /// <summary>Asks the user to pick one of the values (a list of their names under a caption); the value picked, or the default when cancelled.</summary>
    public class SelectItemWithListViewShower<T>
    {
        private readonly SelectItemViewModel<T> _viewModel;
        private readonly string _caption;

        public SelectItemWithListViewShower(SelectItemViewModel<T> viewModel, string caption, bool allowEmpty = false)
        {
            _viewModel = viewModel;
            _caption = caption;
        }

        public T Show() => Show(0);

        /// <param name="nameColumnWidth">The least width of the list of names.</param>
        public T Show(double nameColumnWidth)
        {
            using (var form = new Form { Text = _caption, Width = 320, Height = 400, StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false })
            {
                var list = new ListBox { Name = "listBoxItems", Dock = DockStyle.Fill, MinimumSize = new System.Drawing.Size((int)nameColumnWidth, 0) };
                list.Items.AddRange(_viewModel.Items.Cast<object>().ToArray());
                if (_viewModel.SelectedItem != null) list.SelectedItem = _viewModel.SelectedItem;
                var ok = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(list);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                list.DoubleClick += (s, e) => { form.DialogResult = DialogResult.OK; };
                if (form.ShowDialog() != DialogResult.OK || !(list.SelectedItem is DisplayModel<T> picked)) return default(T);
                _viewModel.SelectedItem = picked;
                return picked.Value;
            }
        }
    }
}
