/*
 * Writes one sheet configuration as an XML file named by its GUID. XmlSerializer stores its public
 * properties, so the name, id, layout rules and view choices are saved together, while members
 * marked XmlIgnore are left out.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using MilaTix.Revit.SmartViews.SheetConfiguration.DataModels;

namespace MilaTix.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig
{
    /// <summary>A named sheet configuration: how views are laid out on sheets, and which views.</summary>
    public class SheetConfigurationWorkShopManager : IWorkShopmanager
    {
        public string ConfigurationName { get; set; } = "";
        public string GUID { get; set; } = "";
        public LayoutRules LayoutRules { get; set; } = new LayoutRules();
        public SheetViewsSelection SelectedViews { get; set; } = new SheetViewsSelection();

        public void Persist(string folder)
        {
            // A configuration without an id gets a new upper-case GUID here, which also fixes its
            // file name. Later saves reuse that id and overwrite the same file.
            if (string.IsNullOrEmpty(GUID)) GUID = Guid.NewGuid().ToString().ToUpperInvariant();
            // An empty folder falls back to the sheet configuration repository's path.
            if (string.IsNullOrEmpty(folder)) folder = MilaTix.Revit.SmartViews.SheetConfiguration.SheetConfigurationRepository.GetPathToConfigs();
            Directory.CreateDirectory(folder);
            // File.Create replaces any existing file with this name.
            using (var stream = File.Create(Path.Combine(folder, GUID + ".xml")))
            {
                new XmlSerializer(typeof(SheetConfigurationWorkShopManager)).Serialize(stream, this);
            }
        }
    }
}
