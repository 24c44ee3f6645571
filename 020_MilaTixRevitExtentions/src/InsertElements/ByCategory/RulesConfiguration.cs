namespace MilaTix.Revit.Extentions.InsertElements.ByCategory
{
    /// <summary>
    /// The choices an insertion rule is made of. Rule parameters keep them as numbers (the enum values), so the order
    /// of the members is part of the saved rules.
    /// </summary>
    public class RulesConfiguration
    {
        /// <summary>What the inserted family is placed on.</summary>
        public enum HostType { LocationPoint, Line, Ceiling, Wall, Face, AreaPlan, Room, PreviousHost, Space, Area, Floor, BasedPoint }

        /// <summary>Which related elements a rule takes.</summary>
        public enum DistributionBy { ByCategory, ByApprovedFamily, ByApprovedTypeInstance }

        /// <summary>Where the elements are laid out: at the tapped element, along its wall, around its room.</summary>
        public enum DistributionOn { Tapped, Wall, Room }

        /// <summary>How the points of a run are spaced.</summary>
        public enum LayoutRule { FixedSpacing, EqualSpacing, FixedDistance, MaxNumber }

        /// <summary>Which side of the host the elements are laid out on.</summary>
        public enum LayoutDirection { Inside, Outside, Inverse }

        /// <summary>One rule of the configuration: the kind of host its family is inserted on.</summary>
        public class RulesConfigurationItem
        {
            public HostType InsertFamilyType { get; set; }
        }
    }
}
