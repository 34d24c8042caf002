/*
 * MediatR command whose handler answers with a Result holding Unit on success or an
 * IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.AbandonTest;

public record AbandonTestCommand : IRequest<Result<Unit, IValidationState>>
{
    /// <summary>
    /// Nullable and settable, so a command with no test id can still reach the handler.
    /// </summary>
    public CertificateTestIdDto? CertificateTestId { get; set; }
}
