/*
 * MediatR request carrying resume data; the handler returns Unit on success or a validation state
 * on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Engine.Application.Commands
{
    public record LoadCertificateCommand
        : IRequest<Result<Unit, IValidationState>>
    {
        public ResumeCertificateCandidate ResumeCertificateData { get; init; }
    }
}
