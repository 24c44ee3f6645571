// Stand-in for the host CAD program's API (Autodesk.Revit.DB): assemblies, failure handling options of a
// transaction. Plain in-memory objects; not the real API.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>An assembly of model elements; its type name is unique among the assemblies of the document.</summary>
    public partial class AssemblyInstance : Element
    {
        internal AssemblyInstance() { }
        private string _assemblyTypeName;
        private readonly List<ElementId> _memberIds = new List<ElementId>();

        /// <summary>Groups the elements (all of the document, at least one) in a new assembly named after the naming category.</summary>
        public static AssemblyInstance Create(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId)
        {
            if (assemblyMemberIds == null || assemblyMemberIds.Count == 0 || assemblyMemberIds.Any(id => document.GetElement(id) == null))
                throw new Exceptions.ArgumentException("The members must be elements of the document.");
            // Only the members are checked here; the host also throws when the naming category is
            // not valid for an assembly of those members, while an unknown category here just
            // gives the stem "Assembly ".
            Category naming = Category.GetCategory(document, namingCategoryId);
            var assembly = new AssemblyInstance { Category = Category.GetCategory(document, BuiltInCategory.OST_Assemblies) };
            assembly._memberIds.AddRange(assemblyMemberIds);
            document.CreateElement(assembly);
            string stem = (naming?.Name ?? "Assembly") + " ";
            int i = 1;
            while (document.Elements.OfType<AssemblyInstance>().Any(a => a._assemblyTypeName == stem + i)) i++;
            assembly._assemblyTypeName = stem + i;
            assembly.Name = assembly._assemblyTypeName;
            return assembly;
        }

        public ICollection<ElementId> GetMemberIds() => _memberIds.ToList();

        public string AssemblyTypeName
        {
            get => _assemblyTypeName;
            set
            {
                if (string.IsNullOrWhiteSpace(value) || !NamingUtils.IsValidName(value) || Document.Elements.OfType<AssemblyInstance>().Any(a => a != this && a._assemblyTypeName == value))
                    throw new Exceptions.ArgumentException("The assembly type name is empty, not valid or already used.");
                _assemblyTypeName = value;
                Name = value;
            }
        }
    }

    /// <summary>Names of elements and types: none holds a character the host refuses.</summary>
    public static class NamingUtils
    {
        public static bool IsValidName(string name) => name != null && name.IndexOfAny(@"\:{}[]|;<>?`~".ToCharArray()) < 0 && !name.Any(char.IsControl);
    }

    public enum FailureSeverity { None = 0, Warning = 1, Error = 2, DocumentCorruption = 3 }
    public enum FailureProcessingResult { Continue = 0, ProceedWithCommit = 1, WaitForUserInput = 2, ProceedWithRollBack = 3 }

    /// <summary>A failure a transaction met.</summary>
    public partial class FailureMessageAccessor
    {
        private readonly FailureSeverity _severity;
        private readonly string _description;
        internal FailureMessageAccessor(FailureSeverity severity, string description) { _severity = severity; _description = description; }
        public FailureSeverity GetSeverity() => _severity;
        public string GetDescriptionText() => _description;
    }

    /// <summary>The failures of a transaction being committed; warnings deleted here are not shown.</summary>
    public partial class FailuresAccessor
    {
        private readonly List<FailureMessageAccessor> _messages;
        internal FailuresAccessor(List<FailureMessageAccessor> messages) { _messages = messages; }
        public IList<FailureMessageAccessor> GetFailureMessages() => _messages.ToList();
        public void DeleteWarning(FailureMessageAccessor message) { if (message.GetSeverity() == FailureSeverity.Warning) _messages.Remove(message); }
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public partial class FailureHandlingOptions
    {
        public IFailuresPreprocessor FailuresPreprocessor { get; private set; }
        public bool ClearAfterRollback { get; private set; }
        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor) { FailuresPreprocessor = preprocessor; return this; }
        public FailureHandlingOptions SetClearAfterRollback(bool clear) { ClearAfterRollback = clear; return this; }
    }

    public partial class Transaction
    {
        private FailureHandlingOptions _failureHandlingOptions = new FailureHandlingOptions();
        public void SetName(string name) => Name = name;
        public FailureHandlingOptions GetFailureHandlingOptions() => _failureHandlingOptions;
        /// <summary>
        /// A null argument puts back default options here; the host's API methods throw
        /// ArgumentNullException for null arguments.
        /// </summary>
        public void SetFailureHandlingOptions(FailureHandlingOptions options) => _failureHandlingOptions = options ?? new FailureHandlingOptions();
    }
}
