/*
 * Defines the request that asks whether an as-found test exists for one conveyor, lane and
 * article, answered with a boolean or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetAsFoundTestExists;

public record GetDynamicRepeatabilityAsFoundTestExistsQuery(int ConveyorNumber, int LaneNumber, string ArticleId)
  : IRequest<Result<bool, IValidationState>>;
