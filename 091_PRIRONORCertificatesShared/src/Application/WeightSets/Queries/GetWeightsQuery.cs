/*
 * MediatR query that asks for weight set items by their identifiers. The result is an array of
 * item DTOs or a validation state on failure.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.WeightSets.Queries
{
    public record GetWeightsQuery : IRequest<Result<WeightSetItemDto[], IValidationState>>
    {
        public IEnumerable<WeightId> WeightIds { get; init; }
    }
}
