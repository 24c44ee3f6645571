namespace MilaTix.Common.Model
{
    /// <summary>What a list shows of any value: its id and the name shown.</summary>
    public class DisplayModel
    {
        public string Uid { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A value as a list or grid shows it: its id, the name shown, and the value itself.
    /// </summary>
    public class DisplayModel<T> : DisplayModel
    {
        public T Value { get; set; }

        public DisplayModel(string uid, string name, T value)
        {
            Uid = uid;
            Name = name;
            Value = value;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
