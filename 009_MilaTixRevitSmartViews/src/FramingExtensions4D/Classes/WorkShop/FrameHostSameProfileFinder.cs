using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop
{
    public static class FrameHostSameProfileFinder
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The hosts of the same category and shape as the host (itself included): the same distances between the
        /// corners of their outline (sorted lists of equal length, equal within a tolerance).
        /// </summary>
        public static List<Element> SViewsFindWithSameProfile(UIDocument uiDoc, ElementId hostId, List<Element> hosts, Dictionary<ElementId, List<double>> outlineProperties)
        {
            var host = hosts.FirstOrDefault(h => h.Id == hostId);
            if (host == null || !outlineProperties.TryGetValue(hostId, out var props)) return new List<Element>();
            return hosts.Where(h => h.Category?.Id == host.Category?.Id
                                    && outlineProperties.TryGetValue(h.Id, out var other)
                                    && other.Count == props.Count
                                    && other.Zip(props, (a, b) => Math.Abs(a - b) <= Tolerance).All(x => x))
                        .ToList();
        }
    }
}
