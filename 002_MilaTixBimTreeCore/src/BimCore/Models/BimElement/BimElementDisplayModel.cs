namespace MilaTix.BimCore.Models.BimElement
{
    /// <summary>
    /// A grid row that shows one element.
    /// </summary>
    public class BimElementDisplayModel
    {
        public IBimElement Value { get; set; }
    }
}
