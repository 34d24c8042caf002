using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Repositories
{
    /// <summary>
    /// Reading and storing the single entity without a cancellation token, as the EP callers do.
    /// </summary>
    public static class EntityRepositoryExtensions
    {
        public static Task<TEntity> GetFromRepository<TEntity>(this IEntityRepository<TEntity> repository) where TEntity : class =>
            repository.GetFromRepository(CancellationToken.None);

        public static Task AddToRepository<TEntity>(this IEntityRepository<TEntity> repository, TEntity entity) where TEntity : class =>
            repository.AddToRepository(entity, CancellationToken.None);
    }
}
