/*
 * Declares a MediatR query, keyed by conveyor, lane and article, whose handler answers yes/no or
 * returns a validation failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Queries.GetAsFoundTestExists;

public record GetDynamicEccentricityAsFoundTestExistsQuery(int ConveyorNumber, int LaneNumber, string ArticleId)
    : IRequest<Result<bool, IValidationState>>;
