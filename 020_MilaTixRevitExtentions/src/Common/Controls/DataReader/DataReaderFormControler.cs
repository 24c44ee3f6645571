using System.Collections.Generic;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;

namespace MilaTix.Revit.Extentions.Common.Controls.DataReader
{
    /// <summary>
    /// The data reader's browser controller: offers the columns read as grouping fields; the choice is kept in the
    /// data reader's filter file (one per file number "pn_N" when built with a number).
    /// </summary>
    public class DataReaderFormControler : BidBrowserControler
    {
        private readonly List<string> _fields;
        private readonly int _number;

        public bool InsertToConfigureOnlyYellowFields { get; set; }

        public DataReaderFormControler() : this(new List<string>())
        {
        }

        public DataReaderFormControler(List<string> fields) : this(fields, 0)
        {
        }

        public DataReaderFormControler(List<string> fields, int number)
        {
            _fields = fields ?? new List<string>();
            _number = number;
        }

        public string FilterFile => _number == 0
            ? GlobalParametersDataReader.XML_ReadDataConfigureFilter_DataFile
            : System.IO.Path.GetFileNameWithoutExtension(GlobalParametersDataReader.XML_ReadDataConfigureFilter_DataFile) + "_" + _number + ".xml";

        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string field in _fields)
            {
                if (!string.IsNullOrEmpty(field) && field != DataReaderGlobalParameters.columnName_Guid && !fields.ContainsKey(field))
                    fields.Add(field, "");
            }
            filter = new ElementFilter(FilterFile, fields);
            filterSelected = filter.DeserializeSelected();
        }
    }
}
