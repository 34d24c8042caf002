/*
 * Declares an empty MediatR request whose answer is either no value or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.CancelCertificate
{
    public record CancelCertificateCommand : IRequest<Result<Unit, IValidationState>>
    {
    }
}
