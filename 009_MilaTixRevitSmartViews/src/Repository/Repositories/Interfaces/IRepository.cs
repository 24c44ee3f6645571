namespace MilaTix.Repository.Repositories.Interfaces
{
    public interface IRepository<T>
    {
        T Load();
        void Save(T item);
    }
}
