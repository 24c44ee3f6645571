using System;
using System.IO;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Tests.Support
{
    /// <summary>
    /// Points the tools' settings folder (the "ApplicationData_ConfigsRootPath" setting the start-up sets) at a
    /// fresh folder under the temp folder, once for the whole test run, so no test writes to the user's settings.
    /// </summary>
    public static class TestSettingsFolder
    {
        private static readonly Lazy<string> _root = new Lazy<string>(() =>
        {
            var root = Path.Combine(Path.GetTempPath(), "MilaTixTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            return root;
        });

        /// <summary>The folder; set again on every use, since other tests point the setting elsewhere.</summary>
        public static string Root
        {
            get
            {
                ConfigAppDomain.SetValue("ApplicationData_ConfigsRootPath", _root.Value);
                return _root.Value;
            }
        }

        /// <summary>A new empty folder under the root.</summary>
        public static string NewFolder()
        {
            var folder = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
