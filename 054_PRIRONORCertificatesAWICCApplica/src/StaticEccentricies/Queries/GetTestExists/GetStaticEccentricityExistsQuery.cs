/*
 * Defines a MediatR query for whether a static eccentricity test exists for a stage, conveyor and
 * lane, answering true/false or a validation state.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetTestExists;

public record GetStaticEccentricityExistsQuery(string Stage, int ConveyorNumber, int LaneNumber) : IRequest<Result<bool, IValidationState>>;
