/*
 * Defines a MediatR request that asks for a test order, identified by stage, lane, conveyor and
 * article, for a given number of weighings, with a validation state on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Queries.GetDynamicReproducibilityTestOrder
{
    public record GetDynamicReproducibilityTestOrderQuery(
        string Stage, 
        int LaneNumber, 
        int ConveyorNumber, 
        string ArticleId, 
        int NumberOfWeighings) : IRequest<Result<PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC.TestOrderDto, IValidationState>>
    {
    }
}
