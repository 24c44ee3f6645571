namespace MilaTix.Common.Excecutors.Interfaces
{
    /// <summary>
    /// Runs work in a context of its own (for one, inside the host's external event).
    /// </summary>
    public interface IExecutor<T>
    {
        void Execute(T work);
    }
}
