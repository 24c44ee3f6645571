using System.Collections.Generic;
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.Utilities;

namespace MilaTix.Revit.Extentions.Common.Controls.DataReader
{
    /// <summary>Creates the project parameters a data table's columns name.</summary>
    public static class DataReaderSharedParametersManager
    {
        /// <summary>
        /// Binds the columns' definitions (taken from, or added to, the file's group) to the category; in a
        /// transaction of its own when the document has none open. showMessage: the created and existing names are
        /// shown.
        /// </summary>
        public static void CreateSharedParametersFromColumns(Document document, BuiltInCategory builtInCategory, string sharedParametersFile, string groupName,
            Dictionary<string, SharedParameters.Definition> definitions, bool showMessage)
        {
            using (Transaction transaction = document.IsModifiable ? null : new Transaction(document, "Create parameters " + builtInCategory))
            {
                transaction?.Start();
                SharedParameters.CreateSharedParametersNew(document, sharedParametersFile, groupName, definitions, showMessage);
                transaction?.Commit();
            }
        }
    }
}
