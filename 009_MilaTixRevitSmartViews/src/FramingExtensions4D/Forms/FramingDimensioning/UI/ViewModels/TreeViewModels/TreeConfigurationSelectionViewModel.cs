/*
 * Finds a name no existing entry uses by adding a counter; names are compared exactly, with case,
 * through a hash set.
 */
using System.Collections.Generic;
using System.Linq;

namespace MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    public class TreeConfigurationSelectionViewModel
    {
        /// <summary>The name, or the name with " 2", " 3"... when it is taken.</summary>
        public static string GetNonExestingName(string name, IEnumerable<string> existingNames)
        {
            var taken = new HashSet<string>(existingNames);
            var candidate = name;
            // The counter starts at 2. With name "Rule" and taken names "Rule" and "Rule 2", the
            // loop tries "Rule 2" and then "Rule 3", which is returned; an empty set gives back
            // "Rule" itself.
            for (int i = 2; taken.Contains(candidate); i++) candidate = name + " " + i;
            return candidate;
        }
    }
}
