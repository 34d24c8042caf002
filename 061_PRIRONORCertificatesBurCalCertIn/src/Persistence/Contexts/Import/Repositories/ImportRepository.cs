/*
 * Repository for the import aggregate, persisted as an import data model. It serves both the
 * domain repository interface and the query interface. Persistence comes from the base class
 * through the injected factory, and the query side adds only GetImportData.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.ReadModels;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Repositories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Factories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Import;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Import.Repositories
{
    public class ImportRepository : BurCalCertDataRepositoryBase<ImportAggregate, ImportDataModel>, IImportRepository, IImportQueryRepository
    {
        public ImportRepository(IBurCalCertDataRepositoryFactory<ImportAggregate, ImportDataModel> repositoryFactory) : base(repositoryFactory)
        {
        }

        public async Task<Result<ImportReadModel, IValidationState>> GetImportData(CancellationToken cancellationToken)
        {
            // The read model type argument selects which projection the base produces.
            // ConfigureAwait(false) avoids resuming on a captured synchronization context.
            return await GetReadModelAsync<ImportReadModel>(cancellationToken).ConfigureAwait(false);
        }
    }
}
