namespace MilaTix.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Loads and saves one stored item.
    /// </summary>
    public interface IRepository<T>
    {
        T Load();
        void Save(T item);
    }
}
