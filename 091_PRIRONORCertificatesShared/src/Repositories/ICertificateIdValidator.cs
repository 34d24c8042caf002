/*
 * Checks a certificate id string asynchronously. Success carries MediatR's Unit and failure an
 * IValidationState.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Repositories
{
    public interface ICertificateIdValidator
    {
        Task<Result<MediatR.Unit, IValidationState>> Validate(string certificateId, CancellationToken cancellationToken);
    }
}
