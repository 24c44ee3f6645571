using System.Collections.Generic;
using MilaTix.GeometryAnalyzer.Models;

namespace MilaTix.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// Gathers the cuts that may lie on an element's faces before they are analysed.
    /// </summary>
    public interface ICutsPrecollector
    {
        List<CutInfo> CollectPossibleCuts(IParsedElement parsedElement, List<FaceInfo> allFacesCur);
    }
}
