namespace MilaTix.BimCore.Enums
{
    /// <summary>
    /// How a parameter's value is had: read from the model, or computed by the program (never written back).
    /// </summary>
    public enum ParameterValueType
    {
        Stored,
        CalculatedField
    }
}
