using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace MilaTix.Tests.Support
{
    /// <summary>
    /// Answers the modal dialogs (message boxes, forms shown with ShowDialog) that the code under test opens: while it
    /// runs, every open form is closed as the user's Cancel, after its texts are kept in <see cref="Seen"/>.
    /// Optionally, a form can be handled by the test instead (to click its buttons).
    /// </summary>
    public sealed class DialogCloser : IDisposable
    {
        private readonly Thread _thread;
        private volatile bool _stop;
        private readonly Func<Form, bool> _handler;
        public List<string> Seen { get; } = new List<string>();

        private DialogCloser(Func<Form, bool> handler)
        {
            _handler = handler;
            _thread = new Thread(Run) { IsBackground = true };
            _thread.Start();
        }

        /// <summary>handler: runs on the form's own thread; return true when it has dealt with the form itself.</summary>
        public static DialogCloser Start(Func<Form, bool> handler = null) => new DialogCloser(handler);

        private static IEnumerable<string> Texts(Control c) =>
            new[] { c.Text }.Concat(c.Controls.Cast<Control>().SelectMany(Texts)).Where(t => !string.IsNullOrEmpty(t));

        private void Run()
        {
            var handled = new HashSet<Form>();
            while (!_stop)
            {
                Thread.Sleep(200);
                try
                {
                    foreach (var f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (!f.IsHandleCreated || !f.Visible || handled.Contains(f)) continue;
                        handled.Add(f);
                        f.BeginInvoke((Action)(() =>
                        {
                            lock (Seen) Seen.Add(string.Join(" | ", Texts(f)));
                            if (_handler == null || !_handler(f)) f.Close();
                        }));
                    }
                }
                catch (InvalidOperationException) { }
            }
        }

        public void Dispose()
        {
            _stop = true;
            _thread.Join();
        }
    }
}
