using System.Collections.Generic;
using System.Linq;

namespace MilaTix.ElementExtentions.StorageClasses
{
    /// <summary>A column name and a value as text: one condition of a row filter.</summary>
    public class KeyValue
    {
        public KeyValue()
        {
        }

        public KeyValue(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }
        public string Value { get; set; }

        public static List<KeyValue> Clone(List<KeyValue> list) =>
            list == null ? new List<KeyValue>() : list.Select(k => new KeyValue(k.Key, k.Value)).ToList();
    }
}
