/*
 * Requests test-plan conveyor data for one conveyor and lane, returning a Result with a
 * TestPlanConveyorDataDto or an IValidationState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrixConveyorConfiguration;

/// <summary>
/// Both ints take part in record equality and are not range-checked here.
/// </summary>
public record GetTestPlanMatrixConveyorConfigurationQuery(int ConveyorNumber, int LaneNumber) 
    : IRequest<Result<TestPlanConveyorDataDto, IValidationState>>;
