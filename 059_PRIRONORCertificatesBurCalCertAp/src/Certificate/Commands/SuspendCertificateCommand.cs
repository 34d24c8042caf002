/*
 * Defines a MediatR request with no data of its own, answered by Unit on success or an
 * IValidationState on failure.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands
{
    public record SuspendCertificateCommand : IRequest<Result<Unit, IValidationState>>;
}
