using System.Collections.Generic;

namespace MilaTix.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>An entry of the Uniformat / OmniClass classification.</summary>
    public class UniformatEntry
    {
        public UniformatEntry(string code, string title, int level, string categoryId, string line, UniformatEntry parent)
        {
            Code = code;
            Title = title;
            Level = level;
            CategoryId = categoryId;
            Line = line;
            Parent = parent;
        }

        public string Code { get; }
        public string Title { get; }
        public int Level { get; }
        /// <summary>The built-in category id the file gives (may be empty).</summary>
        public string CategoryId { get; }
        /// <summary>The file's line the entry was read from.</summary>
        public string Line { get; }
        public UniformatEntry Parent { get; }
        public List<UniformatEntry> Childs { get; } = new List<UniformatEntry>();
    }
}
