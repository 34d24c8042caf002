/*
 * Defines a parameterless MediatR command to suspend a certificate.
 */
using CSharpFunctionalExtensions;
using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;


namespace PRIRONOR.Certificates.TCC.Application.Certificate.Commands
{
    /// <summary>
    /// A success result carries no value, and a failure carries a validation state.
    /// </summary>
    public record SuspendCertificateCommand()
        : IRequest<Result< Unit, IValidationState>>;
}
