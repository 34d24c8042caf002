/*
 * MediatR request for one dynamic eccentricity test, picked by article, lane, conveyor and stage;
 * the handler's Result holds either the test result or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Queries.GetDynamicEccentricity;

public sealed record GetDynamicEccentricityTestQuery(
    string ArticleId,
    int LaneNumber,
    int ConveyorNumber,
    string Stage) : IRequest<Result<DynamicEccentricityTestResult, IValidationState>>;

/// <summary>
/// Even on success, a message collection travels with the DTO.
/// </summary>
public sealed record DynamicEccentricityTestResult(
    DynamicEccentricityTestDto Dto,
    ValidationErrorCollection Messages);
