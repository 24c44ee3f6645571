using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.Common.Controls.SwingDirection.Config;
using MilaTix.Revit.Extentions.Common.Controls.SwingDirection.Forms;

namespace MilaTix.Revit.Extentions.Common.Controls.SwingDirection
{
    /// <summary>
    /// Writes doors' swing direction (a left or a right mark), or family instances' flipped/mirrored state, into a text
    /// parameter, after the user confirmed the marks in the swing direction dialog.
    /// </summary>
    public static class SwingDirection
    {
        /// <summary>
        /// Shows the dialog, then writes each family instance's mark. A door type counts as right-handed (left-handed when
        /// the standard is inversed); a mirrored instance swings the other way. In flip mode the first mark is written for
        /// an instance that is not mirrored, the second for a mirrored one. On success the list holds the elements written.
        /// </summary>
        /// <param name="markLeft">The left (flip mode: not mirrored) mark the dialog starts with; "L" when null.</param>
        /// <param name="markRight">The right (flip mode: mirrored) mark the dialog starts with; "R" when null.</param>
        /// <param name="hideSwingDirectionStandard">The dialog hides the door standard choice.</param>
        /// <param name="caption">The dialog's title (its own when null).</param>
        /// <param name="flipMode">Writes the mirrored state instead of the swing direction.</param>
        /// <param name="globalMode">The dialog counts all elements ("All") instead of the number given.</param>
        public static bool Write(Document document, Category category, string parameterName, ref List<Element> elements, string markLeft, string markRight,
            bool hideSwingDirectionStandard, string caption, bool flipMode, bool globalMode)
        {
            var config = new SDConfig
            {
                CategoryName = category?.Name,
                ParameterName = parameterName,
                MarkLeft = markLeft ?? "L",
                MarkRight = markRight ?? "R"
            };
            using (var form = new FormSDConfig(ref config, globalMode, elements.Count, hideSwingDirectionStandard))
            {
                if (caption != null) form.Text = caption;
                if (form.ShowDialog() != DialogResult.OK) return false;
            }

            var written = new List<Element>();
            foreach (var instance in elements.OfType<FamilyInstance>())
            {
                var p = instance.LookupParameter(parameterName);
                if (p == null || p.IsReadOnly || p.StorageType != StorageType.String) continue;
                bool second = flipMode ? instance.Mirrored : !(config.InversedSwingDirection ^ instance.Mirrored);
                if (p.Set(second ? config.MarkRight : config.MarkLeft)) written.Add(instance);
            }
            if (written.Count == 0) return false;
            elements = written;
            return true;
        }

        /// <summary>The command is offered for door instances of the active model only.</summary>
        public static bool SetSetSwingDirectionMenu(List<Element> elements, Autodesk.Revit.UI.UIApplication uiApp) =>
            elements != null && elements.Count > 0 && elements.TrueForAll(e => e is FamilyInstance && e.Category != null && e.Category.Id.Value == (long)BuiltInCategory.OST_Doors
                && MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, e.Document));
    }
}
