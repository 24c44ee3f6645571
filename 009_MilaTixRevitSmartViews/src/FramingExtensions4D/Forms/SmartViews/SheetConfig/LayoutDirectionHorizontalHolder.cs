/*
 * Holds the horizontal direction choices and the chosen one for a sheet configuration.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MilaTix.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig
{
    /// <summary>The chosen horizontal direction and the choices.</summary>
    public class LayoutDirectionHorizontalHolder
    {
        /// <summary>
        /// Not written to XML, so only SelectedValue is stored with the configuration.
        /// </summary>
        [XmlIgnore]
        public List<LayoutDirectionHorizontal> AllValues { get; set; } = new List<LayoutDirectionHorizontal>();

        public LayoutDirectionHorizontal SelectedValue { get; set; }
    }
}
