using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.MEP.BalancingSystem
{
    /// <summary>
    /// One element of a walked piping system (pipe, fitting, sprinkler or fixture) with the elements after it
    /// downstream, the pressure drops found for it and what the walk and the calculations learnt about it.
    /// </summary>
    public class SystemTreeElement
    {
        /// <summary>A node of the tree, added to the children of parent when there is one.</summary>
        public SystemTreeElement(Element element, SystemTreeElement parent)
        {
            Element = element;
            Parent = parent;
            Childs = new List<SystemTreeElement>();
            if (parent != null)
                parent.Childs.Add(this);
        }

        /// <summary>Null for a point of the system with no element (an invisible point).</summary>
        public Element Element { get; }
        public SystemTreeElement Parent { get; }
        public List<SystemTreeElement> Childs { get; }

        /// <summary>The element's id; InvalidElementId for a point with no element.</summary>
        public ElementId Id
        {
            get
            {
                return Element != null ? Element.Id : ElementId.InvalidElementId;
            }
        }

        /// <summary>A junction of the system that no element stands for.</summary>
        public bool InvisiblePoint { get; set; }
        /// <summary>Pressure drop of the element, in internal units.</summary>
        public double PressureDrop { get; set; }
        /// <summary>Pressure drop from the start of the system to this element, in internal units.</summary>
        public double TotalLineDrop { get; set; }
        public PipeFixtureInformation PipeFixtureInformation { get; set; }
        public bool DesignPoint { get; set; }
        public SystemTreeElementAdditionalInfo SystemTreeElementAdditionalInfo { get; set; }
        /// <summary>The element sits on the same connector of its parent pipe as its siblings so marked (older walker).</summary>
        public bool directConnectionToPipe { get; set; }
        /// <summary>Order of the element along its parent among the directly connected siblings (older walker).</summary>
        public int orderNumber { get; set; }
    }
}
