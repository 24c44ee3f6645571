// Stand-in for the third-party SuperToolTip (Elsehemy): a tooltip with a body text and a footer picture, shown for
// the grid cells it was given. Only the members the program calls. Not the real library.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elsehemy.Windows.Forms;

namespace Elsehemy
{
    /// <summary>What one tooltip shows.</summary>
    public class SuperToolTipInfo
    {
        public string BodyText { get; set; }
        public Font BodyFont { get; set; }
        public Image FooterImage { get; set; }
        public bool ShowFooter { get; set; }
    }

    /// <summary>A tooltip's content and whether it is shown at all.</summary>
    public class SuperToolTipInfoWrapper
    {
        public SuperToolTipInfo SuperToolTipInfo { get; set; }
        public bool UseSuperToolTip { get; set; }
    }

    /// <summary>Shows the tooltip set for a grid cell while the mouse is over that cell.</summary>
    public class SuperToolTip : Component
    {
        private readonly Dictionary<DataGridViewCell, SuperToolTipInfoWrapper> _cells = new Dictionary<DataGridViewCell, SuperToolTipInfoWrapper>();
        private SuperToolTipWindow _window;

        public SuperToolTip(IContainer container) { container?.Add(this); }

        /// <summary>The grid whose cells carry tooltips.</summary>
        public void SetDG(DataGridView grid)
        {
            grid.CellMouseEnter += (s, e) =>
            {
                if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
                var cell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                if (_cells.TryGetValue(cell, out var w) && w.UseSuperToolTip && w.SuperToolTipInfo != null)
                {
                    Hide();
                    _window = new SuperToolTipWindow(w.SuperToolTipInfo);
                    _window.Location = Cursor.Position + new Size(16, 16);
                    _window.Show();
                }
            };
            grid.CellMouseLeave += (s, e) => Hide();
        }

        /// <summary>Sets (or, with UseSuperToolTip false, clears) the tooltip of a cell.</summary>
        public void SetSuperStuff(DataGridViewCell cell, SuperToolTipInfoWrapper info)
        {
            if (info == null || !info.UseSuperToolTip) _cells.Remove(cell);
            else _cells[cell] = info;
        }

        private void Hide()
        {
            _window?.Close();
            _window = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Hide();
            base.Dispose(disposing);
        }
    }
}

namespace Elsehemy.Windows.Forms
{
    /// <summary>The borderless window a tooltip is drawn in: the body text, then the footer picture.</summary>
    public class SuperToolTipWindow : Form
    {
        public SuperToolTipWindow(SuperToolTipInfo info)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = SystemColors.Info;
            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(4) };
            panel.Controls.Add(new Label { Text = info.BodyText ?? "", Font = info.BodyFont ?? Font, AutoSize = true, MaximumSize = new Size(400, 0) });
            if (info.ShowFooter && info.FooterImage != null)
                panel.Controls.Add(new PictureBox { Image = info.FooterImage, SizeMode = PictureBoxSizeMode.AutoSize });
            Controls.Add(panel);
        }

        protected override bool ShowWithoutActivation => true;
    }
}
