/*
 * MediatR request for one dynamic repeatability record, selected by article, lane, conveyor and
 * stage.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability
{
/// <summary>
/// The Result holds either the DTO on success or an IValidationState on failure.
/// </summary>
public record GetDynamicRepeatabilityQuery(
        string ArticleId,
        int LaneNumber,
        int ConveyorNumber,
        string Stage)
        : IRequest<Result<DynamicRepeatabilityDto, IValidationState>>;
}
