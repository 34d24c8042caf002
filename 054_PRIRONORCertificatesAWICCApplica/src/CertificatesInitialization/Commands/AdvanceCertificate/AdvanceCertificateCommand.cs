/*
 * Defines a MediatR request to advance the certificate, with Forward and Back flags both
 * defaulting to false; the handler answers with Unit or a validation state.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AdvanceCertificate
{
    public sealed record AdvanceCertificateCommand(bool Forward = false, bool Back = false) : IRequest<Result<Unit, IValidationState>>;
}
