using System;

namespace MilaTix.Global
{
    /// <summary>The groups of fields read for an element; two names stand for some groups.</summary>
    [Flags]
    public enum ElementFieldGroups
    {
        None = 0,
        Common = 1,
        Architectural = 2,
        Architecture = Architectural,
        Host = 4,
        Mechanical = 8,
        MEP = Mechanical,
        Cost = 16,
        Costs = Cost,
        Assembly = 32,
    }
}
