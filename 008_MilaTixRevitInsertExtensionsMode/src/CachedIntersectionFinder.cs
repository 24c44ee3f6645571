/*
 * Memoizes the two element searches of the base intersection finder for one instance. The first
 * call to each override runs the base query, materializes it into a list and stores it. Every
 * later call returns that stored list without checking its arguments. Nothing clears the caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MilaTix.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using MilaTix.Revit.InsertExtensions.Model.Base;
using MilaTix.Revit.InsertExtensions.Searching.ElementSearchers;

namespace MilaTix.Revit.InsertExtensions.Model
{
    public class CachedIntersectionFinder : IntersectionsFinder
    {
        #region Constructors

        public CachedIntersectionFinder(ElementHost elementHost, SDRule rule, IElementSearcher elementSearcher) : base(elementHost, rule, elementSearcher) { }
        #endregion
        
        #region Overrides

        
        /// <summary>
        /// Null until the first full query. After that it holds the results for the line, planes
        /// and directions passed on that first call.
        /// </summary>
        private List<Tuple<Element, Transform, Line, XYZ, Line>> _cachedAroundElements;
        private List<Tuple<Element, Transform>> _cachedAroundElementsLight;
        protected override IEnumerable<Tuple<Element, Transform, Line, XYZ, Line>> GetIntesectingElements(Line intersectionLine, List<Plane> elementPlanes, List<XYZ> intersectionSearchDirections) {
            if(_cachedAroundElements == null) {
                // ToList runs the base search once. An empty result still leaves a non-null list,
                // so it is cached too.
                _cachedAroundElements = base.GetIntesectingElements(intersectionLine, elementPlanes, intersectionSearchDirections).ToList();
            }
            
            // Each call returns the same list instance.
            return _cachedAroundElements;
        }

        protected override IEnumerable<Tuple<Element, Transform>> GetIntersectingElementsLight() {
            if(_cachedAroundElementsLight == null) {
                // Cached separately from the full query, so the two searches fill their caches
                // independently.
                _cachedAroundElementsLight = base.GetIntersectingElementsLight().ToList();
            }
            
            return _cachedAroundElementsLight;
        }
        #endregion
    }
}
