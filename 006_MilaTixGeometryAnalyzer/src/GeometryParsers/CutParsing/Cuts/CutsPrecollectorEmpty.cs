/*
 * Satisfies ICutsPrecollector without inspecting the element or faces, returning the Cuts list as
 * set.
 */
using System.Collections.Generic;
using MilaTix.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using MilaTix.GeometryAnalyzer.Models;

namespace MilaTix.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    public class CutsPrecollectorEmpty : ICutsPrecollector
    {
        public List<CutInfo> Cuts { get; set; } = new List<CutInfo>();

        public List<CutInfo> CollectPossibleCuts(
            IParsedElement parsedElement,
            List<FaceInfo> allFacesCur)
        {
            // Returns the stored instance itself, so caller edits change Cuts.
            return Cuts;
        }
    }
}
