/*
 * Holds the vertical direction choices and the chosen one for a sheet configuration.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MilaTix.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig
{
    /// <summary>The chosen vertical direction and the choices.</summary>
    public class LayoutDirectionVerticalHolder
    {
        /// <summary>
        /// Not written to XML, so only SelectedValue is stored.
        /// </summary>
        [XmlIgnore]
        public List<LayoutDirectionVertical> AllValues { get; set; } = new List<LayoutDirectionVertical>();

        public LayoutDirectionVertical SelectedValue { get; set; }
    }
}
