/*
 * A data repository over CertificateDataModel storage for one domain and data model pair. It
 * changes a single thing in DataRepository: every add or update writes to storage and waits for
 * that write to finish. Cache, mapping and storage handling are left to the base class.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories.Impl;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using PRIRONOR.TypeMapping;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories
{
    public class BurCalCertDataRepository<TDomainModel, TDataModel> : DataRepository<CertificateDataModel, TDomainModel, TDataModel>
        where TDomainModel : class
        where TDataModel : class
    {
        public BurCalCertDataRepository(IDataRepositoryCache<TDomainModel> cache,
            ITypeMapper typeMapper,
            ITemporaryStorageService<CertificateDataModel, TDomainModel, TDataModel> temporaryStorageService)
            : base(cache, typeMapper, temporaryStorageService)
        {
        }

        public override Task<Result<Unit, IValidationState>> AddOrUpdateAsync(TDomainModel domainModel, CancellationToken cancellationToken, bool updateStorage = true, bool waitForStorage = false)
        {
            // The caller's updateStorage and waitForStorage are ignored and both are forced to
            // true, so a call with (false, false) still updates storage and waits for it.
            return base.AddOrUpdateAsync(domainModel, cancellationToken, true, true);
        }
    }
}
