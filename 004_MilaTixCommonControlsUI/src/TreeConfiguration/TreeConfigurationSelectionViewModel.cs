using System.Collections.Generic;
using System.Linq;

namespace MilaTix.CommonControls.UI.TreeConfiguration
{
    public class TreeConfigurationSelectionViewModel
    {
        /// <summary>
        /// The base name, or the base name followed by the lowest number from 1 not yet taken.
        /// </summary>
        public static string GetNonExestingName(string baseName, IEnumerable<string> existingNames)
        {
            var names = new HashSet<string>(existingNames);
            if (!names.Contains(baseName)) return baseName;
            return Enumerable.Range(1, int.MaxValue).Select(i => $"{baseName} {i}").First(n => !names.Contains(n));
        }
    }
}
