using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.Common.Controls.DataReader;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.Extentions.Common.Normatives
{
    /// <summary>
    /// The normative parameters of a category kept in the library folder: one parameter table per category, named
    /// with a prefix and ending in the category ("PV_M_Walls.OST_Walls.xlsx"), as the general parameter creator reads
    /// them. Creating them on elements runs that creator on the table, in the caller's transaction.
    /// </summary>
    public class NormativeData
    {
        private readonly UIApplication _uiApp;
        private readonly string _libraryLocation;
        private readonly IWin32Window _owner;

        public NormativeData(UIApplication uiApp, string libraryLocation, IWin32Window owner)
        {
            _uiApp = uiApp;
            _libraryLocation = libraryLocation;
            _owner = owner;
        }

        /// <summary>The id of the category whose table is used.</summary>
        public long CategoryId { get; set; }
        /// <summary>The elements the parameters are created and filled on.</summary>
        public List<Element> Elements { get; set; }

        /// <summary>
        /// Creates the parameters of the category's table (the library's file starting with the prefix) on the
        /// elements. Cancelled when the library holds no table for the category; Failed when the creator did not run.
        /// </summary>
        public Result ManageData(string prefix, string formName)
        {
            var categoryName = ((BuiltInCategory)CategoryId).ToString();
            var file = Directory.Exists(_libraryLocation)
                ? Directory.GetFiles(_libraryLocation, prefix + "*").OrderBy(f => f)
                    .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).EndsWith("." + categoryName))
                : null;
            if (file == null)
            {
                MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageFileNotFoud"), prefix + "*." + categoryName),
                    ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return Result.Cancelled;
            }
            using (var frm = new GeneralParameterCreatorForm(_uiApp, formName, Elements, Path.GetDirectoryName(file), file) { AutoRun = true })
            {
                frm.ShowDialog(_owner);
                return frm.CreateProjectParametersRun ? Result.Succeeded : Result.Failed;
            }
        }
    }
}
