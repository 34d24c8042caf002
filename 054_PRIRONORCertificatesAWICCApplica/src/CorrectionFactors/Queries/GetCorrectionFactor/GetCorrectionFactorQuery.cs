/*
 * Defines the request for one correction factor, keyed by lane number, conveyor number and
 * certificate stage, answered with a DTO or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetCorrectionFactor
{
    public record GetCorrectionFactorQuery(int LaneNumber, int ConveyorNumber, string CertificateStage) : IRequest<Result<CorrectionFactorDto, IValidationState>>
    {
    }
}
