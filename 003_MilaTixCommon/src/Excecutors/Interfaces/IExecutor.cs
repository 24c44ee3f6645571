namespace MilaTix.Common.Excecutors.Interfaces
{
    /// <summary>
    /// Runs work where it may run (for model edits: inside the host's API context).
    /// </summary>
    public interface IExecutor<T>
    {
        void Execute(T task);
    }
}
