/*
 * Contract for exporters that write a list of CNC elements out to a named export folder.
 */
#nullable enable
using System.Collections.Generic;
using MilaTix.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace MilaTix.ElementExtentions.StorageClasses.CNC
{
    public interface ICncExporter
    {
        /// <summary>
        /// filePath is passed by ref so an implementation can replace the caller's path; omitting
        /// cncType gives SimpleLog.
        /// </summary>
        void ExportData<T>
        (
            List<T> trussMembers,
            ref string filePath,
            string exportFolderName,
            CncType cncType = CncType.SimpleLog
        )
        where T : CNCElement;
    }
}
