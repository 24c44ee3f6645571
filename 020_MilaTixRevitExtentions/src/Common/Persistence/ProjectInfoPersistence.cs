using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Common.Persistence
{
    /// <summary>
    /// Pairs of keys and values kept in the model, in a text parameter of its project information
    /// ("key=value" entries separated by ";").
    /// </summary>
    public class ProjectInfoPersistence
    {
        protected readonly Document _document;
        protected readonly string _parameterName;

        public ProjectInfoPersistence(Document document, string parameterName)
        {
            _document = document;
            _parameterName = parameterName;
        }

        public Dictionary<string, string> Items { get; } = new Dictionary<string, string>();

        private Parameter Parameter => _document.ProjectInformation?.LookupParameter(_parameterName);

        /// <summary>Reads the pairs the model keeps; false when it has no place for them.</summary>
        public bool Deserialize()
        {
            var p = Parameter;
            if (p == null) return false;
            Items.Clear();
            foreach (var entry in (p.AsString() ?? "").Split(';').Where(e => e.Contains("=")))
            {
                var i = entry.IndexOf('=');
                Items[entry.Substring(0, i)] = entry.Substring(i + 1);
            }
            return true;
        }

        /// <summary>Writes the pairs into the model (inside the caller's transaction); false when it has no place for them.</summary>
        public bool Serialize(bool showErrors)
        {
            var p = Parameter;
            if (p == null || p.IsReadOnly)
            {
                if (showErrors) MilaTix.Revit.Extentions.Utilities.MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageProjectInformationNotAccessible", "Project information can not be changed."), System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }
            return p.Set(string.Join(";", Items.Select(i => i.Key + "=" + i.Value)));
        }
    }
}
