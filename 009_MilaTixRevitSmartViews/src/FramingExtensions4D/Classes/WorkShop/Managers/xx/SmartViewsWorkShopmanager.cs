using System;
using System.IO;
using System.Xml.Serialization;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    /// <summary>A named view configuration, kept as "&lt;GUID&gt;.xml" in the view configurations folder.</summary>
    public class SmartViewsWorkShopmanager : IWorkShopmanager
    {
        public string ConfigurationName { get; set; } = "";
        public string GUID { get; set; } = "";

        /// <summary>A configuration that comes with the tool (the default one), as opposed to one the user made.</summary>
        public bool IsPedefinedConfig { get; set; }

        public SmartViewConfig SmartViewsConfig { get; set; }

        /// <summary>The file's name in the configurations folder.</summary>
        public string FileName => GUID + ".xml";

        /// <summary>Writes the configuration into the folder (the view configurations folder when none is given).</summary>
        public void Persist(string folder)
        {
            if (string.IsNullOrEmpty(GUID)) GUID = Guid.NewGuid().ToString().ToUpperInvariant();
            if (string.IsNullOrEmpty(folder)) folder = MilaTix.Revit.SmartViews.Mark.SmartViewsSetupRepository.GetPathToConfigs();
            Directory.CreateDirectory(folder);
            using (var stream = File.Create(Path.Combine(folder, FileName)))
            {
                new XmlSerializer(typeof(SmartViewsWorkShopmanager)).Serialize(stream, this);
            }
        }
    }
}
