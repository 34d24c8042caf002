/*
 * Declares a MediatR request that carries no data, and whose handler replies with a Result holding
 * either Unit on success or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ConfirmAsLeftStage
{
    public record ConfirmAsLeftStageCommand : IRequest<Result<Unit, IValidationState>>
    {
    }
}
