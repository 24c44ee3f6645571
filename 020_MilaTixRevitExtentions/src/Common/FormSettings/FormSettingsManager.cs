using System.Windows.Forms;
using MilaTix.Utilities.AppDomainUtils;
using MilaTix.Utilities.SerializationUtils;

namespace MilaTix.Revit.Extentions.Common.FormSettings
{
    /// <summary>A form that keeps some of its settings (column widths...) between sessions.</summary>
    public interface ISettingsProvider
    {
        SerializableDictionary<string, object> Settings { get; set; }
    }

    /// <summary>Saves a form's settings to the component's settings folder (FormSettings\&lt;form name&gt;.xml) and loads them back.</summary>
    public static class FormSettingsManager
    {
        private static string FileName(Form form) => System.IO.Path.Combine("FormSettings", form.Name + ".xml");

        public static void SaveFormData(Form form)
        {
            if (form is ISettingsProvider provider && provider.Settings != null)
                ApplicationData.SerializeXml(provider.Settings, FileName(form));
        }

        public static void LoadFormData(Form form)
        {
            if (form is ISettingsProvider provider &&
                ApplicationData.DeserializeXml(typeof(SerializableDictionary<string, object>), FileName(form)) is SerializableDictionary<string, object> settings)
                provider.Settings = settings;
        }
    }
}
