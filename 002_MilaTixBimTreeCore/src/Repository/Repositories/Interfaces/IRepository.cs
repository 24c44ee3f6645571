namespace MilaTix.Repository.Repositories.Interfaces
{
    /// <summary>
    /// One stored item: Load gives it (default when nothing is stored), Save replaces it.
    /// </summary>
    public interface IRepository<T>
    {
        T Load();
        void Save(T item);
    }
}
