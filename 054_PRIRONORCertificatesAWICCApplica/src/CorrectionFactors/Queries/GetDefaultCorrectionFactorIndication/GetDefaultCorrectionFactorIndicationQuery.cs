/*
 * Defines a request with no parameters for the default correction factor indication, because its
 * handler looks up the current stage itself.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetDefaultCorrectionFactorIndication
{
    public record GetDefaultCorrectionFactorIndicationQuery : IRequest<Result<CorrectionFactorIndicationDto, IValidationState>>
    {
    }
}
