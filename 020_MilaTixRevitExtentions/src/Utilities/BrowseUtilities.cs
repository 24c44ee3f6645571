using System.IO;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Utilities
{
    /// <summary>File choosers of the data reader.</summary>
    public static class BrowseUtilities
    {
        /// <summary>The files the user picks (null when cancelled); starts in initialDirectory when it exists.</summary>
        public static string[] BrowseForFilePaths(string initialDirectory, string filter, bool checkFileExists)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = filter, Multiselect = true, CheckFileExists = checkFileExists })
            {
                if (!string.IsNullOrEmpty(initialDirectory) && Directory.Exists(initialDirectory))
                    dialog.InitialDirectory = initialDirectory;
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileNames : null;
            }
        }

        /// <summary>The file the user picks ("" when cancelled), first offering fileName in initialDirectory.</summary>
        public static string BrowseForFilePath(string initialDirectory, string filter, bool checkFileExists, bool checkPathExists, string fileName)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = filter, CheckFileExists = checkFileExists, CheckPathExists = checkPathExists, FileName = fileName ?? "" })
            {
                if (!string.IsNullOrEmpty(initialDirectory) && Directory.Exists(initialDirectory))
                    dialog.InitialDirectory = initialDirectory;
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : string.Empty;
            }
        }
    }
}
