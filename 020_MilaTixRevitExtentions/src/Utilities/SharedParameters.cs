using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.Extentions.Utilities
{
    /// <summary>
    /// The program's shared parameters: definitions taken from (or added to) a shared-parameter file and bound to
    /// categories of a document. A file given by name only lives in the application data folder. Each call leaves its
    /// outcome in the static members (names created, names found existing, names not created, error), which callers
    /// read right after it.
    /// </summary>
    public class SharedParameters
    {
        /// <summary>The program's own shared-parameter file (in the application data folder).</summary>
        public const string tools4RevitSharedFile = "T4R_SharedParameters.txt";

        /// <summary>The group used when a caller names none.</summary>
        public const string DefaultGroupName = "General Parameters";

        /// <summary>Names bound by the last call, one a line.</summary>
        public static string CreatedParameters { get; private set; } = string.Empty;
        /// <summary>Names the document held already, one a line.</summary>
        public static string ExistingParameters { get; private set; } = string.Empty;
        public static List<string> ExistingParametersList { get; private set; } = new List<string>();
        public static List<string> NotCreatedParameters { get; private set; } = new List<string>();
        /// <summary>Empty when the shared-parameter file could be used.</summary>
        public static string ErrorMessage { get; private set; } = string.Empty;

        /// <summary>A parameter to have: its name, value kind, the categories it is bound to, the group it shows in
        /// (a group id; null: Data) and whether it is an instance parameter (false, or type true: a type
        /// parameter).</summary>
        public class Definition
        {
            public Definition(string name, ForgeTypeId parameterType, CategorySet categorySet, object parameterGroup, bool isInstance = true, bool isType = false)
            {
                Name = name;
                ParameterType = parameterType ?? SpecTypeId.String.Text;
                CategorySet = categorySet ?? new CategorySet();
                ParameterGroup = parameterGroup as ForgeTypeId ?? GroupTypeId.Data;
                IsInstance = isInstance && !isType;
            }

            public string Name { get; }
            public ForgeTypeId ParameterType { get; }
            public CategorySet CategorySet { get; }
            public ForgeTypeId ParameterGroup { get; }
            public bool IsInstance { get; }
        }

        /// <summary>
        /// Sorts the definitions into those the document has (bound, or a parameter of an element of their
        /// categories) and those it has not. ErrorMessage is set when the file can't be read (a missing file is
        /// made first when createFileIfMissing).
        /// </summary>
        public static void CheckSharedParameters(Document doc, string sharedParametersFile, string groupName, Dictionary<string, Definition> definitions,
            bool showMessage, bool createFileIfMissing)
        {
            Reset();
            string path = ResolveFile(sharedParametersFile, false, createFileIfMissing);
            if (ReadFile(doc, path) == null)
            {
                ErrorMessage = string.Format(Ac.Mui.Localization.GetString("messageSharedParametersFileBadFormat", "The shared parameter file {0} can't be read."), path);
            }
            foreach (var kv in definitions ?? new Dictionary<string, Definition>())
            {
                if (ExistsInDocument(doc, kv.Value))
                {
                    ExistingParametersList.Add(kv.Key);
                    ExistingParameters += kv.Key + "\n";
                }
                else
                {
                    NotCreatedParameters.Add(kv.Key);
                }
            }
            if (showMessage && !string.IsNullOrEmpty(ErrorMessage))
                MessageBox.Show(ErrorMessage, ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Binds each definition the document lacks: its definition is taken from the file (any group), or, when
        /// canOverride, added to the group (made when missing) of the file (made when missing). useGivenFile: the
        /// file is a full path (a user's file) rather than a name in the application data folder. extendBindings: a
        /// parameter the document has bound already gets the definition's categories too. hidden / readOnly: the
        /// definitions added are not visible / not editable by the user. The document must be modifiable.
        /// </summary>
        public static void CreateSharedParametersNew(Document doc, string sharedParametersFile, string groupName, Dictionary<string, Definition> definitions,
            bool showMessage = false, bool canOverride = true, bool useGivenFile = false, bool extendBindings = false, bool hidden = false, bool readOnly = false)
        {
            Reset();
            if (definitions == null || definitions.Count == 0)
                return;
            if (string.IsNullOrEmpty(groupName))
                groupName = DefaultGroupName;

            string path = ResolveFile(sharedParametersFile, useGivenFile, canOverride);
            var app = doc.Application;
            string previous = app.SharedParametersFilename;
            try
            {
                app.SharedParametersFilename = path;
                DefinitionFile file = File.Exists(path) ? app.OpenSharedParameterFile() : null;
                if (file == null)
                {
                    ErrorMessage = string.Format(Ac.Mui.Localization.GetString("messageSharedParametersFileBadFormat", "The shared parameter file {0} can't be read."), path);
                    NotCreatedParameters.AddRange(definitions.Keys);
                }
                else
                {
                    foreach (var kv in definitions)
                        Create(doc, file, groupName, kv.Key, kv.Value, canOverride, extendBindings, hidden, readOnly);
                }
            }
            finally
            {
                app.SharedParametersFilename = previous;
            }

            if (showMessage)
            {
                string message = string.Format(Ac.Mui.Localization.GetString("messageSharedParametersExist"), string.IsNullOrEmpty(ExistingParameters) ? " - \n" : ExistingParameters)
                    + "\n" + string.Format(Ac.Mui.Localization.GetString("messageSharedParametersCreatedNew"), string.IsNullOrEmpty(CreatedParameters) ? " - \n" : CreatedParameters)
                    + (string.IsNullOrEmpty(ErrorMessage) ? "" : "\n" + ErrorMessage);
                MessageBox.Show(message, ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private static void Create(Document doc, DefinitionFile file, string groupName, string name, Definition wanted, bool canOverride, bool extendBindings,
            bool hidden, bool readOnly)
        {
            Autodesk.Revit.DB.Definition bound = BoundDefinition(doc, name);
            if (bound != null || ExistsInDocument(doc, wanted))
            {
                if (bound != null && extendBindings && doc.ParameterBindings.get_Item(bound) is ElementBinding binding)
                {
                    CategorySet categories = new CategorySet();
                    foreach (Category c in binding.Categories) categories.Insert(c);
                    foreach (Category c in wanted.CategorySet) categories.Insert(c);
                    doc.ParameterBindings.ReInsert(bound, NewBinding(doc, binding is InstanceBinding, categories), wanted.ParameterGroup);
                }
                ExistingParametersList.Add(name);
                ExistingParameters += name + "\n";
                return;
            }

            ExternalDefinition definition = file.Groups.SelectMany(g => g.Definitions).OfType<ExternalDefinition>().FirstOrDefault(d => d.Name == name);
            if (definition == null && canOverride)
            {
                DefinitionGroup group = file.Groups.get_Item(groupName) ?? file.Groups.Create(groupName);
                definition = (ExternalDefinition)group.Definitions.Create(new ExternalDefinitionCreationOptions(name, wanted.ParameterType)
                {
                    Visible = !hidden,
                    UserModifiable = !readOnly
                });
            }
            if (definition == null || definition.GetDataType() != wanted.ParameterType)
            {
                NotCreatedParameters.Add(name);
                if (definition != null)
                    ErrorMessage += string.Format(Ac.Mui.Localization.GetString("messageSharedParameterOtherType", "{0}: the shared parameter file holds it with another type."), name) + "\n";
                return;
            }

            if (doc.ParameterBindings.Insert(definition, NewBinding(doc, wanted.IsInstance, wanted.CategorySet), wanted.ParameterGroup))
                CreatedParameters += name + "\n";
            else
                NotCreatedParameters.Add(name);
        }

        private static ElementBinding NewBinding(Document doc, bool instance, CategorySet categories) =>
            instance ? (ElementBinding)doc.Application.Create.NewInstanceBinding(categories) : doc.Application.Create.NewTypeBinding(categories);

        private static Autodesk.Revit.DB.Definition BoundDefinition(Document doc, string name)
        {
            DefinitionBindingMapIterator it = doc.ParameterBindings.ForwardIterator();
            while (it.MoveNext())
                if (it.Key.Name == name)
                    return it.Key;
            return null;
        }

        private static bool ExistsInDocument(Document doc, Definition definition)
        {
            if (BoundDefinition(doc, definition.Name) != null)
                return true;
            var categoryIds = new HashSet<ElementId>(definition.CategorySet.Cast<Category>().Select(c => c.Id));
            return new FilteredElementCollector(doc).WhereElementIsNotElementType().ToElements()
                .Concat(new FilteredElementCollector(doc).WhereElementIsElementType().ToElements())
                .Any(e => e.Category != null && categoryIds.Contains(e.Category.Id) && e.LookupParameter(definition.Name) != null);
        }

        /// <summary>The file's full path; a missing file is made (empty) when allowed.</summary>
        private static string ResolveFile(string sharedParametersFile, bool useGivenFile, bool createIfMissing)
        {
            string path = useGivenFile || Path.IsPathRooted(sharedParametersFile ?? "") ? sharedParametersFile : ApplicationData.GetFileName(sharedParametersFile);
            if (createIfMissing && !string.IsNullOrEmpty(path) && !File.Exists(path))
            {
                File.WriteAllLines(path, new[] { "# This is a shared parameter file.", "*META\tVERSION\tMINVERSION", "META\t2\t1", "*GROUP\tID\tNAME",
                    "*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION" });
            }
            return path;
        }

        private static DefinitionFile ReadFile(Document doc, string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            var app = doc.Application;
            string previous = app.SharedParametersFilename;
            try
            {
                app.SharedParametersFilename = path;
                return app.OpenSharedParameterFile();
            }
            finally
            {
                app.SharedParametersFilename = previous;
            }
        }

        private static void Reset()
        {
            CreatedParameters = string.Empty;
            ExistingParameters = string.Empty;
            ExistingParametersList = new List<string>();
            NotCreatedParameters = new List<string>();
            ErrorMessage = string.Empty;
        }
    }
}
