/*
 * MediatR request for a TestOrderDto built from stage, lane, conveyor, weighing count and range
 * number, returned as a Result with IValidationState on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetStaticRepeatabilityTestOrder;

/// <summary>
/// No bounds are enforced here, so any int, including zero or negative, reaches the handler
/// unchanged.
/// </summary>
public record GetStaticRepeatabilityTestOrderQuery(
    string Stage,
    int LaneNumber,
    int ConveyorNumber,
    int NumberOfWeighings,
    int RangeNo)
    : IRequest<Result<TestOrderDto, IValidationState>>;
