using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;

/// <summary>
/// Represents a certificate repository.
/// </summary>
public interface ICertificateRepository
{
    /// <summary>
    /// Creates or updates a certificate.
    /// </summary>
    /// <remarks>
    /// This method also verify existence of the entity according
    /// to entities keys.
    /// </remarks>
    /// <param name="certificate">A certificate aggregate</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A value of <see cref="Unit"/></returns>
    Task<Result<Unit, IValidationState>> AddOrUpdateAsync(BurCalCertCertificateAggregate certificate, CancellationToken cancellationToken);

    /// <summary>
    /// Gets a certificate.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A value of <see cref="BurCalCertCertificateAggregate"/></returns>
    Task<Result<BurCalCertCertificateAggregate, IValidationState>> GetAsync(CancellationToken cancellationToken);
}
