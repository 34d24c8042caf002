/*
 * Persistence contract for InitialCertificate that inherits the generic data repository operations
 * and adds a lookup of the range list for one conveyor, returned as a Result with a
 * validation-state failure.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts
{
    public interface ICertificateRepository : IDataRepositoryBase<InitialCertificate>
    {
        Task<Result<RangeList, IValidationState>> GetRangeListForConveyor(
            int conveyorNumber, CancellationToken cancellationToken = default);
    }
}
