namespace MilaTix.BimCore.Enums
{
    /// <summary>
    /// Where a parameter's value comes from. The names are written into stored parameter keys
    /// ("Name-Source--1-Id"), so they must not change.
    /// </summary>
    public enum ParameterSource
    {
        Instance,
        InstanceDerived,
        Calculated,
        Custom,
        ProjectShared,
        Type,
        TypeDerived,
        ProjectSharedFamily,
        TypeShared,
        TypeSharedDerived,
        GlobalFamily,
        Global,
        GlobalDerived,
        GlobalSharedFamily,
        GlobalShared,
        GlobalSharedDerived,
        PairedParameter,
        InstanceShared,
        InstanceSharedDerived,
        BuiltIn,
        ServiceData
    }
}
