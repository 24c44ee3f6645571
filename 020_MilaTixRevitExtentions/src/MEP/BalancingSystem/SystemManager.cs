/*
 * Decides whether an MEP curve is a range pipe by looking at what its connectors are joined to: a
 * sprinkler directly, or a sprinkler one pipe fitting away. The private helpers match an element's
 * category id against a built-in category, and a null element or category never matches.
 */
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.MEP.BalancingSystem
{
    public static class SystemManager
    {
        /// <summary>
        /// A range pipe carries sprinklers: a sprinkler is connected to one of its ends, directly or through the
        /// fitting there.
        /// </summary>
        public static bool IsRangePipe(Element element)
        {
            // Any element that is not an MEPCurve is never a range pipe.
            MEPCurve pipe = element as MEPCurve;
            if (pipe == null)
                return false;
            foreach (Connector connector in pipe.ConnectorManager.Connectors)
            {
                foreach (Connector connected in connector.AllRefs)
                {
                    if (IsSprinkler(connected.Owner))
                        return true;
                    FamilyInstance fitting = connected.Owner as FamilyInstance;
                    // Only a pipe fitting with an MEP model is looked through, and only one level
                    // deep. Other owners are skipped.
                    if (fitting == null || fitting.MEPModel == null || !IsCategory(fitting, BuiltInCategory.OST_PipeFitting))
                        continue;
                    foreach (Connector fittingConnector in fitting.MEPModel.ConnectorManager.Connectors)
                        foreach (Connector beyond in fittingConnector.AllRefs)
                            if (IsSprinkler(beyond.Owner))
                                return true;
                }
            }
            return false;
        }

        private static bool IsSprinkler(Element element)
        {
            return IsCategory(element, BuiltInCategory.OST_Sprinklers);
        }

        private static bool IsCategory(Element element, BuiltInCategory category)
        {
            return element != null && element.Category != null && element.Category.Id.Value == (long)category;
        }
    }
}
