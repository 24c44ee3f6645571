/*
 * Keeps the swing direction dialog's bounds in a static field for the rest of the session,
 * alongside the settings the general manager saves to file; loading restores them only after a
 * save has run.
 */
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Common.FormSettings
{
    /// <summary>Keeps the window place and size of the swing direction dialog between sessions.</summary>
    public static class FormSettingsManagerSetSwingDirection
    {
        private static System.Drawing.Rectangle? _bounds;

        public static void SaveFormData(Form form)
        {
            _bounds = form.Bounds;
            FormSettingsManager.SaveFormData(form);
        }

        public static void LoadFormData(Form form)
        {
            if (_bounds.HasValue)
            {
                // Manual placement keeps the form's start position setting from moving it away
                // from the restored bounds when it is shown.
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = _bounds.Value;
            }
            FormSettingsManager.LoadFormData(form);
        }
    }
}
