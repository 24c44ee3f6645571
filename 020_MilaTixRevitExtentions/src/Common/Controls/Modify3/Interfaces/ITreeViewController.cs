using System.Collections.Generic;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify3.Interfaces
{
    /// <summary>Builds a browser's tree in its own way in place of the grouping by fields.</summary>
    public interface ITreeViewController
    {
        void UpdateTree(List<string> groupFields);
    }
}
