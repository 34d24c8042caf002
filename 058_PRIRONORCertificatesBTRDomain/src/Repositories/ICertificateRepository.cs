using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BTR.Domain.Repositories
{
    /// <summary>
    /// This is the main entity which will serve as the parent data structure (for local storage and reporting) to a number of other entities that
    /// can be derived by the MT3000 JSON V8 format.
    /// </summary>
    public interface ICertificateRepository
    {
        /// <summary>
        /// Takes no certificate id, so the caller cannot choose which certificate is loaded.
        /// </summary>
        Task<Result<BtrCertificateAggregate, IValidationState>> GetCertificate(CancellationToken cancellationToken);
        /// <summary>
        /// Success carries only Unit, not the stored aggregate.
        /// </summary>
        Task<Result<Unit, IValidationState>> AddCertificateAsync(BtrCertificateAggregate certificate, CancellationToken cancellationToken);
    }
}
