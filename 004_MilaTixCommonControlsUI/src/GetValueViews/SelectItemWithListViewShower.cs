/*
 * Builds a Windows Forms dialog on the fly: the view model's items fill a list, an OK button sits
 * below it, and the picked item is written back into the view model so a later Show starts on it.
 */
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

        public T Show() => Show(320);

        /// <summary>width: the window's width (no narrower than 320).</summary>
        public T Show(double width)
        {
            // A narrower request is raised, so Show(200) gives a window 320 wide; the form is
            // disposed when the dialog ends.
            using (var form = new Form { Text = _caption, Width = System.Math.Max(320, (int)width), Height = 400, StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false })
            {
                var list = new ListBox { Name = "listBoxItems", Dock = DockStyle.Fill };
                // The list shows each item through ToString, which gives its Name.
                list.Items.AddRange(_viewModel.Items.Cast<object>().ToArray());
                if (_viewModel.SelectedItem != null) list.SelectedItem = _viewModel.SelectedItem;
                var ok = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(list);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                // Setting DialogResult on the modal form closes it, so a double-click accepts just
                // as OK does.
                list.DoubleClick += (s, e) => { form.DialogResult = DialogResult.OK; };
                // Closing the window, or pressing OK with nothing selected, gives default(T),
                // which is null for a reference type.
                if (form.ShowDialog() != DialogResult.OK || !(list.SelectedItem is DisplayModel<T> picked)) return default(T);
                _viewModel.SelectedItem = picked;
                return picked.Value;
            }
        }
    }
}
