namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.System.Repositories
{
    using PRIRONOR.Certificates.Shared.Repositories;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
    using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
    using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;
    using PRIRONOR.Certificates.TCC.Infrastructure.Common.Repositories;

    /// <summary>
    ///     Repository of SystemAggregate
    /// </summary>
    public sealed class SystemRepository : AggregateRepository<SystemAggregate>, ISystemRepository
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SystemRepository"/> class.
        /// </summary>
        /// <param name="repository">The entity repository.</param>
        /// <param name="temporaryStorage">The temporary storage.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="repository"/> or
        /// <paramref name="temporaryStorage"/>
        /// </exception>
        public SystemRepository(IEntityRepository<SystemAggregate> repository, ITemporaryStorageRetrieveService<SystemAggregate> temporaryStorage)
            : base(repository, temporaryStorage)
        {
        }
    }
}
