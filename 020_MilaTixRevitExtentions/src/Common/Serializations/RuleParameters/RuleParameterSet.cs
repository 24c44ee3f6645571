using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using MilaTix.Revit.Extentions.Common.Forms;
using MilaTix.Revit.UnitUtilities;
using MilaTix.Utilities.AppDomainUtils;
using Document = Autodesk.Revit.DB.Document;

namespace MilaTix.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// A named set of rule parameters edited together in a grid (one row per parameter: Name, RuleParameter,
    /// Caption, Value) and saved, when it has a serialization name, as XML in the component's settings folder.
    /// </summary>
    public class RuleParameterSet
    {
        /// <summary>The table of a data set that holds the rows picked from it.</summary>
        public const string Selected_TableName = "Selected";

        public string Caption { get; set; }
        public int CaptionWidth { get; set; }
        public int ValueWidth { get; set; }
        [XmlIgnore] public string SerializationName { get; set; }
        /// <summary>The group picture: a folder of images and the one chosen.</summary>
        public RuleParameterSetResource Resource { get; set; }
        /// <summary>The size of the element type preview; none means no preview.</summary>
        public RuleParameterSetSize VisualisationSize { get; set; }
        /// <summary>The group pictures' names in the order they are offered.</summary>
        public List<string> PictureSort { get; set; } = new List<string>();
        public List<RuleParameter> RuleParameters { get; set; } = new List<RuleParameter>();

        public RuleParameter GetRuleParameter(string name) => RuleParameters.FirstOrDefault(p => p.Name == name);

        public string GetValueString(string name) => GetRuleParameter(name)?.ValueString;

        public double GetValueDouble(string name, double defaultValue = 0)
        {
            var text = GetValueString(name);
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out var v)) return v;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) return v;
            return defaultValue;
        }

        public bool GetValueBoolean(string name) => bool.TryParse(GetValueString(name), out var b) && b;

        public List<string> GetPictureSort() => PictureSort;

        public Size GetSize() => VisualisationSize == null ? Size.Empty : new Size(VisualisationSize.Width, VisualisationSize.Height);

        /// <summary>One row per parameter, in the set's order.</summary>
        public DataTable ToDataTable(Document document = null)
        {
            var table = new DataTable("RuleParameters");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("RuleParameter", typeof(RuleParameter));
            table.Columns.Add("Caption", typeof(string));
            table.Columns.Add("Value", typeof(object));
            foreach (var p in RuleParameters)
                table.Rows.Add(p.Name, p, string.IsNullOrEmpty(p.Caption) ? Ac.Mui.Localization.GetString(p.Name) : p.Caption, p.GetGridValue());
            return table;
        }

        /// <summary>Takes the values of the grid's table (row i = parameter i) into the set.</summary>
        public void Refresh(DataTable data, Document document = null)
        {
            for (int i = 0; i < RuleParameters.Count && i < data.Rows.Count; i++)
            {
                var p = RuleParameters[i];
                var value = data.Rows[i]["Value"];
                p.SetGridValue(value);
                if (MyUnit.IsValidUnitType(p.UnitType) && double.TryParse(p.ValueString, NumberStyles.Float, CultureInfo.CurrentCulture, out var d))
                    p.ValueDouble = MyUnit.CovertToAPI(d, document, p.UnitType);
                if (p.DataSource != null && !(value is DBNull))
                    p.DataSource.SelectedDisplayName = p.DataSource.GetDisplayName(value);
            }
        }

        /// <summary>Takes the values of a set control; false when they can't be read.</summary>
        public bool Refresh(RuleParameterSetControl control, Document document) => control.GetRuleParameterSet(document) != null;

        public void Serialize(string serializationName)
        {
            SerializationName = serializationName;
            ApplicationData.SerializeXml(this, FileName(serializationName));
        }


        private static string FileName(string serializationName) =>
            Path.HasExtension(serializationName) ? serializationName : serializationName + ".xml";
    }

    public class RuleParameterSetSize
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    /// <summary>The group picture of a set: the folder of images offered and the name of the one chosen.</summary>
    public class RuleParameterSetResource
    {
        public string Resource { get; set; }
        public string Value { get; set; }

        /// <summary>The chosen image, or a blank one.</summary>
        public Image GetImageDefault()
        {
            var file = string.IsNullOrEmpty(Resource) || !Directory.Exists(Resource) ? null :
                Directory.GetFiles(Resource).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Value);
            return file != null ? Image.FromFile(file) : new Bitmap(64, 64);
        }
    }
}
