// The add-in's progress window: one small window at a time, showing a caption, a status line and a bar that
// either counts steps or runs as a marquee. It is not modal; each change lets the window repaint.
using System.Drawing;
using System.Windows.Forms;

namespace MilaTix.ProgressBar
{
    public static class Progress
    {
        private static Form _form;
        private static Label _status;
        private static System.Windows.Forms.ProgressBar _bar;

        public static bool IsShown => _form != null && !_form.IsDisposed && _form.Visible;

        /// <summary>Shows the window with a caption; showCounter gives a counting bar, else a marquee.</summary>
        public static void Show(string caption, bool showCounter, bool showCancel)
        {
            Hide();
            _form = new Form
            {
                Text = caption, FormBorderStyle = FormBorderStyle.FixedToolWindow, ShowInTaskbar = false, TopMost = true,
                StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(360, 60), ControlBox = false,
            };
            _status = new Label { Dock = DockStyle.Top, Height = 24 };
            _bar = new System.Windows.Forms.ProgressBar { Dock = DockStyle.Bottom, Height = 22, Style = showCounter ? ProgressBarStyle.Continuous : ProgressBarStyle.Marquee };
            _form.Controls.Add(_status);
            _form.Controls.Add(_bar);
            WasCancelled = false;
            if (showCancel)
            {
                var cancel = new Button { Name = "buttonCancel", Text = Ac.Mui.Localization.GetString("buttonCancel"), Dock = DockStyle.Right, Width = 70 };
                cancel.Click += (s, e) => WasCancelled = true;
                _form.Controls.Add(cancel);
            }
            _form.Show();
            Application.DoEvents();
        }

        /// <summary>Shows the window with no caption.</summary>
        public static void Show(bool showCounter, bool showCancel) => Show(string.Empty, showCounter, showCancel);

        public static void SetStatus(string text)
        {
            if (!IsShown) return;
            _status.Text = text;
            Application.DoEvents();
        }

        /// <summary>Sets the number of steps of a counting bar and starts it at zero.</summary>
        internal static void SetMaximum(int steps)
        {
            if (!IsShown) return;
            _bar.Style = ProgressBarStyle.Continuous;
            _bar.Maximum = System.Math.Max(1, steps);
            _bar.Value = 0;
        }

        internal static void Step()
        {
            if (!IsShown) return;
            if (_bar.Value < _bar.Maximum) _bar.Value++;
            Application.DoEvents();
        }

        /// <summary>Whether the user clicked the window's Cancel since it was shown.</summary>
        public static bool WasCancelled { get; private set; }

        /// <summary>Makes the bar run as a marquee (no step count).</summary>
        public static void ProgressMargue()
        {
            if (IsShown) _bar.Style = ProgressBarStyle.Marquee;
        }

        public static void SetComment(string text) => SetStatus(text);

        public static void Hide()
        {
            if (_form != null && !_form.IsDisposed)
            {
                _form.Close();
                _form.Dispose();
            }
            _form = null;
        }
    }
}
