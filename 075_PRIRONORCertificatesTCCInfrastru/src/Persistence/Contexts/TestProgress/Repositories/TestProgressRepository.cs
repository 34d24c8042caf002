using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.TestProgress;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Repositories;
using PRIRONOR.Certificates.TCC.Infrastructure.Common.Repositories;
using NorreRo.Common.Domain.Titrators.Abstractions;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Repositories
{
    /// <summary>
    /// Repository for <see cref="TestProgressAggregate"/>.
    /// </summary>
    public sealed class TestProgressRepository: AggregateRepository<TestProgressAggregate>, ITestProgressRepository, IRepository
    {
        #region Constructors

        /// <inheritdoc />
        public TestProgressRepository(IEntityRepository<TestProgressAggregate> repository, 
            ITemporaryStorageRetrieveService<TestProgressAggregate> temporaryStorage)
            : base(repository, temporaryStorage)
        {
        }


        #endregion
    }
}
