// The add-in's progress window: one small window at a time, showing a caption, a status line and a bar that
// either counts steps or runs as a marquee, with a Cancel button when asked for. It is not modal; each change lets
// the window repaint. Cancel (or closing the window) marks the run as terminated by the user.
using System.Drawing;
using System.Windows.Forms;

namespace MilaTix.ProgressBar
{
    public static class Progress
    {
        private static Form _form;
        private static Label _status;
        private static System.Windows.Forms.ProgressBar _bar;
        private static Button _cancel;
        private static bool _hiding;

        public static bool IsShown => _form != null && !_form.IsDisposed && _form.Visible;

        /// <summary>True once the user pressed Cancel or closed the window; cleared by Hide(true).</summary>
        public static bool WasTerminatedByUser { get; private set; }

        public static void Show(string caption) => Show(caption, false, false);

        public static void Show(bool showCounter, bool showCancel) => Show(string.Empty, showCounter, showCancel);

        public static void Show(string caption, bool showCounter, bool showCancel = false)
        {
            if (!IsShown) Create();
            _form.Text = caption;
            _bar.Style = showCounter ? ProgressBarStyle.Continuous : ProgressBarStyle.Marquee;
            _cancel.Visible = showCancel;
            Application.DoEvents();
        }

        public static void ShowCancelButton()
        {
            if (!IsShown) return;
            _cancel.Visible = true;
            Application.DoEvents();
        }

        public static void SetStatus(string text)
        {
            if (!IsShown) return;
            _status.Text = text;
            Application.DoEvents();
        }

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

        /// <summary>Makes the bar run as a marquee (no step count).</summary>
        public static void ProgressMargue()
        {
            if (IsShown) _bar.Style = ProgressBarStyle.Marquee;
        }

        public static void SetComment(string text) => SetStatus(text);

        public static void Hide(bool resetTermination = false)
        {
            if (_form != null && !_form.IsDisposed)
            {
                _hiding = true;
                _form.Close();
                _form.Dispose();
                _hiding = false;
            }
            _form = null;
            if (resetTermination) WasTerminatedByUser = false;
        }

        private static void Create()
        {
            _form = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow, ShowInTaskbar = false, TopMost = true,
                StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(360, 86), ControlBox = false,
            };
            _status = new Label { Dock = DockStyle.Top, Height = 24 };
            _bar = new System.Windows.Forms.ProgressBar { Dock = DockStyle.Top, Height = 22 };
            _cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, Visible = false };
            _cancel.Click += (s, e) => WasTerminatedByUser = true;
            _form.FormClosing += (s, e) =>
            {
                if (_hiding) return;
                WasTerminatedByUser = true;
            };
            _form.Controls.Add(_cancel);
            _form.Controls.Add(_bar);
            _form.Controls.Add(_status);
            _form.Show();
        }
    }
}
