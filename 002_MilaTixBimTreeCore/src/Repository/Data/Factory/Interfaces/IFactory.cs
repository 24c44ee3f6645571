/*
 * Builds a T with no arguments; each implementer decides what it builds.
 */
namespace MilaTix.Repository.Data.Factory.Interfaces
{
    public interface IFactory<T>
    {
        T Construct();
    }
}
