/*
 * Reads one shared-parameter file by pointing the application's SharedParametersFilename at it,
 * opening it, and restoring the previous file name in finally, even when opening throws.
 * Definitions from every group are kept in file order, optionally limited to a list of data types.
 * ToDataTable then turns them into rows for the grid, with hidden columns carrying the definition
 * object, its GUID, the file path and the data type. When the file cannot be opened, goodFormat is
 * false, the list stays empty and a message appears only if asked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.Extentions.Forms.SharedParameterCreationManager
{
    /// <summary>
    /// The definitions of one shared-parameter file, read through the host (the session's shared-parameter file is
    /// pointed at the file for the read and set back after). goodFormat is false when the host cannot read the file.
    /// </summary>
    public class SharedParameterCreationManagerData
    {
        public bool goodFormat;
        private readonly string _filePath;
        /// <summary>
        /// Used only in ToDataTable, where together with the caller's flag it decides whether the
        /// unit and value columns are added.
        /// </summary>
        private readonly bool _returnOnlySelectedRows;
        private readonly List<ExternalDefinition> _definitions = new List<ExternalDefinition>();

        public SharedParameterCreationManagerData(UIApplication uiApp, string filePath, bool returnOnlySelectedRows,
            List<ForgeTypeId> parameterTypesFilter, bool showMessage)
        {
            _filePath = filePath;
            _returnOnlySelectedRows = returnOnlySelectedRows;
            var app = uiApp.Application;
            // Saved before redirecting, so the session's own shared-parameter file is put back
            // afterwards.
            string previous = app.SharedParametersFilename;
            DefinitionFile file = null;
            try
            {
                app.SharedParametersFilename = filePath;
                // Any exception here is swallowed, leaving file null. That is treated the same as
                // the host returning no file.
                file = app.OpenSharedParameterFile();
            }
            catch { }
            finally
            {
                // Runs on success and on failure alike, so the session setting is restored either
                // way.
                app.SharedParametersFilename = previous;
            }

            goodFormat = file != null;
            if (!goodFormat)
            {
                if (showMessage)
                {
                    MessageBox.Show(string.Format(Localization.GetString("messageBadFormat"), filePath), ConfigAppDomain.GetComponentDisplayName(),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // Leaves _definitions empty, so ToDataTable then returns a table with columns and
                // no rows.
                return;
            }

            foreach (DefinitionGroup group in file.Groups)
            {
                foreach (ExternalDefinition definition in group.Definitions.OfType<ExternalDefinition>())
                {
                    // A null or empty filter keeps every definition. Otherwise a definition's data
                    // type must appear in the list.
                    if (parameterTypesFilter == null || parameterTypesFilter.Count == 0 || parameterTypesFilter.Contains(definition.GetDataType()))
                    {
                        _definitions.Add(definition);
                    }
                }
            }
        }

        /// <summary>One row per definition, none ticked; the unit and value columns only when the caller returns
        /// only the ticked rows and asks for them.</summary>
        public DataTable ToDataTable(bool includeParameterUnitsAndValueColumns, bool markAllRowsAsInstance)
        {
            // For example, (true, true) adds the four extra columns. If either flag is false, none
            // of them are added and the rows skip those cells.
            bool withValues = _returnOnlySelectedRows && includeParameterUnitsAndValueColumns;
            DataTable table = new DataTable();
            table.Columns.Add(SharedCreationManagerConstants.column_Selected, typeof(bool));
            table.Columns.Add(SharedCreationManagerConstants.column_FileName, typeof(string));
            table.Columns.Add(SharedCreationManagerConstants.column_Group, typeof(string));
            table.Columns.Add(SharedCreationManagerConstants.column_ParameterName, typeof(string));
            table.Columns.Add(SharedCreationManagerConstants.column_ParameterType, typeof(string));
            table.Columns.Add(SharedCreationManagerConstants.column_ParameterGroup, typeof(string));
            table.Columns.Add(SharedCreationManagerConstants.column_IsInstance, typeof(bool));
            if (withValues)
            {
                table.Columns.Add(SharedCreationManagerConstants.column_ParameterUnits, typeof(string));
                table.Columns.Add(SharedCreationManagerConstants.column_ParameterValue, typeof(string));
                table.Columns.Add(SharedCreationManagerConstants.column_BuiltInUnits, typeof(object));
                table.Columns.Add(SharedCreationManagerConstants.column_BuiltInStorageType, typeof(object));
            }
            // The hidden columns are added in every case, since each row is filled with them
            // below.
            table.Columns.Add(SharedCreationManagerConstants.column_GUID, typeof(string));
            table.Columns.Add(SharedCreationManagerConstants.column_ParameterDefinition, typeof(object));
            table.Columns.Add(SharedCreationManagerConstants.column_FilePath, typeof(string));
            table.Columns.Add(SharedCreationManagerConstants.column_BuiltInType, typeof(object));

            foreach (ExternalDefinition definition in _definitions)
            {
                DataRow row = table.NewRow();
                row[SharedCreationManagerConstants.column_Selected] = false;
                // Only the name part of the path, without its directory, is shown here. The full
                // path goes into FilePath.
                row[SharedCreationManagerConstants.column_FileName] = Path.GetFileName(_filePath);
                row[SharedCreationManagerConstants.column_Group] = definition.OwnerGroup.Name;
                row[SharedCreationManagerConstants.column_ParameterName] = definition.Name;
                row[SharedCreationManagerConstants.column_ParameterType] = LabelUtils.GetLabelForSpec(definition.GetDataType());
                // Every row gets the same IsInstance value, taken from the caller's flag.
                row[SharedCreationManagerConstants.column_IsInstance] = markAllRowsAsInstance;
                if (withValues)
                {
                    // ParameterUnits starts as an empty string. ParameterValue and BuiltInUnits
                    // are left DBNull by this method.
                    row[SharedCreationManagerConstants.column_ParameterUnits] = "";
                    row[SharedCreationManagerConstants.column_BuiltInStorageType] = StorageTypeOf(definition.GetDataType());
                }
                row[SharedCreationManagerConstants.column_GUID] = definition.GUID.ToString();
                // The row carries the definition object itself in an object-typed column, next to
                // its GUID as text.
                row[SharedCreationManagerConstants.column_ParameterDefinition] = definition;
                row[SharedCreationManagerConstants.column_FilePath] = _filePath;
                row[SharedCreationManagerConstants.column_BuiltInType] = definition.GetDataType();
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// Maps a spec to its storage type: text gives String, Yes/No gives Integer, material gives
        /// ElementId, and any other spec gives Double.
        /// </summary>
        private static StorageType StorageTypeOf(ForgeTypeId spec)
        {
            if (spec == SpecTypeId.String.Text) return StorageType.String;
            if (spec == SpecTypeId.Boolean.YesNo) return StorageType.Integer;
            if (spec == SpecTypeId.Reference.Material) return StorageType.ElementId;
            return StorageType.Double;
        }
    }
}
