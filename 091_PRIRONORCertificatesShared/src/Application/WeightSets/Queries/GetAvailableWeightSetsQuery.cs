/*
 * Defines a MediatR request for the available weight sets, answered as an array or a validation
 * state.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;

namespace PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;

public record GetAvailableWeightSetsQuery : IRequest<Result<WeightSetDto[], IValidationState>>;
