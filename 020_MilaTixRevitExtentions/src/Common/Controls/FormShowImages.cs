/*
 * Shows a folder's images as large icons so one can be picked, with files named in sortedKeys
 * first, in that order. Each file's name without extension is both its image key and its item key,
 * which is how GetImage maps the single selected item back to its image.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>Offers the images of a folder (in the given order first) to pick one; OK on a double click.</summary>
    public class FormShowImages : Form
    {
        public ListView ListViewImages;
        private readonly ImageList _images;

        public FormShowImages(string resource, Size imageSize, string selectedKey, bool showText, List<string> sortedKeys)
        {
            // ImageList sides are capped at 256 pixels, so a 300x100 request becomes 256x100.
            _images = new ImageList { ImageSize = new Size(System.Math.Min(256, imageSize.Width), System.Math.Min(256, imageSize.Height)) };
            ListViewImages = new ListView { Dock = DockStyle.Fill, MultiSelect = false, LargeImageList = _images, View = View.LargeIcon };
            var files = string.IsNullOrEmpty(resource) || !Directory.Exists(resource) ? new string[0] : Directory.GetFiles(resource);
            var order = sortedKeys ?? new List<string>();
            // Unlisted files sort last and keep their directory order, so sortedKeys [b, a] over
            // files a, b, c gives b, a, c.
            foreach (var file in files.OrderBy(f => { var i = order.IndexOf(Path.GetFileNameWithoutExtension(f)); return i < 0 ? int.MaxValue : i; }))
            {
                Image image;
                // Files that fail to load as images are skipped.
                try { image = Image.FromFile(file); } catch { continue; }
                var key = Path.GetFileNameWithoutExtension(file);
                _images.Images.Add(key, image);
                var item = ListViewImages.Items.Add(key, showText ? key : "", key);
                item.Selected = key == selectedKey;
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            ListViewImages.DoubleClick += (s, e) => { if (ListViewImages.SelectedItems.Count == 1) { DialogResult = DialogResult.OK; Close(); } };
            Controls.Add(ListViewImages);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>The picked image.</summary>
        public Image GetImage() => ListViewImages.SelectedItems.Count == 1 ? _images.Images[ListViewImages.SelectedItems[0].ImageKey] : null;
    }
}
