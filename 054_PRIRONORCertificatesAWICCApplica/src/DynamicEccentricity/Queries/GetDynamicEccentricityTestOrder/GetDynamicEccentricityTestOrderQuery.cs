/*
 * MediatR request for a test order; a failure comes back as a validation state instead of a
 * TestOrderDto.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Queries.GetDynamicEccentricityTestOrder;

/// <summary>
/// Stage comes first here but ArticleId comes first in the test query, so positional construction
/// must follow this order.
/// </summary>
public record GetDynamicEccentricityTestOrderQuery(
    string Stage,
    int LaneNumber,
    int ConveyorNumber,
    string ArticleId,
    int NumberOfWeighings,
    bool IsLeftBand) : IRequest<Result<TestOrderDto, IValidationState>>;
