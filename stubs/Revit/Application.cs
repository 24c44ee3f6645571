// Stand-in for the host CAD program's API (Autodesk.Revit.ApplicationServices, Attributes): the session that
// opens model files. Not the real API.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

// The members the host's API lacks are internal: the tests, the host example and the maker's libraries' stand-in use them.
[assembly: InternalsVisibleTo("MilaTix.Tests")]
[assembly: InternalsVisibleTo("RevitHost")]
[assembly: InternalsVisibleTo("Ac")]

namespace Autodesk.Revit.ApplicationServices
{
    public enum LanguageType { Unknown = -1, English_USA = 0, German = 1, Spanish = 2, French = 3, Italian = 4, Dutch = 5, Chinese_Simplified = 6, Chinese_Traditional = 7, Japanese = 8, Korean = 9, Russian = 10, Czech = 11, Polish = 12, Hungarian = 13, Brazilian_Portuguese = 14, English_GB = 15 }

    public partial class Application
    {
        private readonly List<Autodesk.Revit.DB.Document> _documents = new List<Autodesk.Revit.DB.Document>();
        internal Application() { }
        public string VersionNumber { get; internal set; } = "2024";
        public string VersionName => "Host " + VersionNumber;
        public string VersionBuild => VersionNumber + "0000_0000";
        public string SubVersionNumber => VersionNumber + ".0";
        /// <summary>
        /// Here this is the Windows user name; in the host it is the login id of the signed-in
        /// Autodesk account, not the Windows account.
        /// </summary>
        public string LoginUserId { get; internal set; } = Environment.UserName;
        public string Username => LoginUserId;
        public LanguageType Language { get; internal set; } = LanguageType.English_USA;
        public string SharedParametersFilename { get; set; } = "";
        internal IList<Autodesk.Revit.DB.Document> Documents => _documents;

        public Autodesk.Revit.DB.Document OpenDocumentFile(string path)
        {
            var doc = Autodesk.Revit.DB.ModelFile.Read(path, this);
            _documents.Add(doc);
            return doc;
        }

        /// <summary>
        /// The template path is ignored here and the new document starts empty; the host builds the
        /// project from that template.
        /// </summary>
        public Autodesk.Revit.DB.Document NewProjectDocument(string templatePath)
        {
            var doc = new Autodesk.Revit.DB.Document(this);
            _documents.Add(doc);
            return doc;
        }
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Automatic = 0, Manual = 1, ReadOnly = 2 }
    public enum RegenerationOption { Automatic = 0, Manual = 1 }
    public enum JournalingMode { UsingCommandData = 0, NoCommandData = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute { public TransactionAttribute(TransactionMode mode) { Mode = mode; } public TransactionMode Mode { get; } }
    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute { public RegenerationAttribute(RegenerationOption option) { Option = option; } public RegenerationOption Option { get; } }
    [AttributeUsage(AttributeTargets.Class)]
    public class JournalingAttribute : Attribute { public JournalingAttribute(JournalingMode mode) { Mode = mode; } public JournalingMode Mode { get; } }
}
