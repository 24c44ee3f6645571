// Placeholder (helper m2c) for the shared-parameter creation (SharedParameters, helper gp writes it) as the Modify
// grid commands (Modify2CommonCommandsCntroller.6.cs) use it: they hand it no definitions, so it creates nothing.
// This file goes when the real SharedParameters is brought in.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Utilities
{
    public static class SharedParameters
    {
        /// <summary>A shared parameter to create (the real class holds its name, type and group).</summary>
        public class Definition
        {
        }

        /// <summary>The real SharedParameters holds the real one.</summary>
        public static void CreateSharedParametersNew(Document doc, string sharedParametersFile, string groupName,
            Dictionary<string, Definition> definitions, bool typeParameters, bool showMessages)
        {
        }
    }
}
