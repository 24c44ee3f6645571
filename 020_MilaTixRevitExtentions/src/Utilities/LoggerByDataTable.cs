using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Utilities
{
    /// <summary>A log of the problems met while working on many elements, shown to the user at the end (when there are any).</summary>
    public static class LoggerByDataTable
    {
        private static readonly List<string> _lines = new List<string>();

        public static IReadOnlyList<string> Lines => _lines;

        /// <summary>Starts a new log.</summary>
        public static void Init(bool withTime, bool withLevel, bool showAtOnce) => _lines.Clear();

        public static void WriteLine(string line) => _lines.Add(line);

        /// <summary>Writes each element's message, as a line.</summary>
        public static void WriteLines(List<MilaTix.ElementExtentions.ExtentionClasses.ElementAndMessage> lines) => _lines.AddRange(lines.Select(l => l.Message));

        /// <summary>Shows the lines written (modally with modal), if any.</summary>
        public static void Show(bool modal) => Show(MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), modal);

        /// <summary>The same, under that caption.</summary>
        public static void Show(string caption, bool modal)
        {
            if (_lines.Count == 0) return;
            var form = new Form { Text = caption, Width = 600, Height = 300 };
            form.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = string.Join("\r\n", _lines) });
            if (modal) form.ShowDialog(); else form.Show();
        }

        public static void Dispose() => _lines.Clear();
    }
}
