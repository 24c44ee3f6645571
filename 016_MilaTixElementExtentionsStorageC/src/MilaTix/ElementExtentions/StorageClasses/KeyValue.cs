using System.Collections.Generic;
using System.Linq;

namespace MilaTix.ElementExtentions.StorageClasses
{
    /// <summary>A column name and a value as text: one condition of a grid filter.</summary>
    public class KeyValue
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public KeyValue()
        {
        }

        public KeyValue(string key, string value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>A copy of the list with copies of its items, or null for null.</summary>
        public static List<KeyValue> Clone(List<KeyValue> list)
        {
            return list?.Select(k => new KeyValue(k.Key, k.Value)).ToList();
        }
    }
}
