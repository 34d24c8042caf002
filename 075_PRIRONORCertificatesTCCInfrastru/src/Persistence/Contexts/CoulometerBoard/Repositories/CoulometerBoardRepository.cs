/*
 * Repository for the coulometer board aggregate behind ICoulometerBoardRepository. It declares
 * nothing of its own and hands an entity repository and a temporary-storage service for a single
 * aggregate to AggregateRepository, which supplies all behaviour.
 */
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Repositories;
using PRIRONOR.Certificates.TCC.Infrastructure.Common.Repositories;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.CoulometerBoard.Repositories
{
    public class CoulometerBoardRepository :
        AggregateRepository<CoulometerBoardAggregate>,
        ICoulometerBoardRepository
    {
        public CoulometerBoardRepository(
            IEntityRepository<CoulometerBoardAggregate> repository,
            ITemporaryStorageRetrieveService<CoulometerBoardAggregate> temporaryStorage)
            : base(repository, temporaryStorage)
        {
        }
    }
}
