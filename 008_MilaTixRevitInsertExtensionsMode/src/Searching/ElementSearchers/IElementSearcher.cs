using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using MilaTix.Revit.InsertExtensions.Model.Base;

namespace MilaTix.Revit.InsertExtensions.Searching.ElementSearchers
{
    /// <summary>
    /// Finds the elements lying around a host that the rule applies to, each with the transform
    /// from its own model into the host's (identity for the host's model, the link's for a link).
    /// </summary>
    public interface IElementSearcher
    {
        IEnumerable<Tuple<Element, Transform>> FindElementsAround(ElementHost elementHost, SDRule rule);
    }
}
