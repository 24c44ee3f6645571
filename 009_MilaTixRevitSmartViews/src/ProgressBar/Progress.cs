using System.Drawing;
using System.Windows.Forms;

namespace MilaTix.ProgressBar
{
    /// <summary>
    /// The progress window of a long job: its message, its status line and, when asked, a Cancel button. Pressing
    /// Cancel (or closing the window) marks the job as stopped by the user; the job checks WasTerminatedByUser.
    /// </summary>
    public static class Progress
    {
        private static Form _form;
        private static Label _message;
        private static Label _status;
        private static Button _cancel;
        private static bool _hiding;

        public static bool IsShown => _form != null && _form.Visible;

        public static bool WasTerminatedByUser { get; private set; }

        /// <summary>Shows the window with the message; resetTermination starts a new job (forgets an earlier Cancel).</summary>
        public static void Show(string message, bool resetTermination, bool showStatus = true)
        {
            if (resetTermination) WasTerminatedByUser = false;
            if (_form == null || _form.IsDisposed) Create();
            _message.Text = message;
            _status.Visible = showStatus;
            if (!_form.Visible) _form.Show();
            Application.DoEvents();
        }

        public static void ShowCancelButton()
        {
            if (_cancel == null) return;
            _cancel.Visible = true;
            Application.DoEvents();
        }

        public static void SetStatus(string status)
        {
            if (_status == null) return;
            _status.Text = status;
            Application.DoEvents();
        }

        /// <summary>Hides the window; resetTermination forgets a Cancel of the finished job.</summary>
        public static void Hide(bool resetTermination)
        {
            if (_form != null && !_form.IsDisposed)
            {
                _hiding = true;
                _form.Hide();
                _hiding = false;
            }
            if (resetTermination) WasTerminatedByUser = false;
        }

        private static void Create()
        {
            _form = new Form { Text = "", Width = 420, Height = 150, FormBorderStyle = FormBorderStyle.FixedDialog, ShowInTaskbar = false, TopMost = true, StartPosition = FormStartPosition.CenterScreen };
            _message = new Label { Location = new Point(12, 12), AutoSize = true };
            _status = new Label { Location = new Point(12, 40), AutoSize = true };
            _cancel = new Button { Text = "Cancel", Location = new Point(310, 75), Visible = false };
            _cancel.Click += (s, e) => WasTerminatedByUser = true;
            _form.FormClosing += (s, e) =>
            {
                if (_hiding) return;
                WasTerminatedByUser = true;
                e.Cancel = true;
                _form.Hide();
            };
            _form.Controls.Add(_message);
            _form.Controls.Add(_status);
            _form.Controls.Add(_cancel);
        }
    }
}
