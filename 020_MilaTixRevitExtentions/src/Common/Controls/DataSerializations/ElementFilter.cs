using System.Collections.Generic;

namespace MilaTix.Revit.Extentions.Common.Controls.DataSerializations
{
    /// <summary>A saved element filter: the fields it shows.</summary>
    public class ElementFilter
    {
        public List<Field> Fields { get; set; } = new List<Field>();
    }

    /// <summary>One field of a filter: its caption and the localization code the caption comes from.</summary>
    public class Field
    {
        public string Caption { get; set; }
        public string mlCode { get; set; }
    }
}
