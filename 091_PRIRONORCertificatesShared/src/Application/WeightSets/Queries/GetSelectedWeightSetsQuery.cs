/*
 * Parameterless MediatR query for the currently selected weight sets. Its response pairs the set
 * DTOs with a UseCmv flag, each wrapped in Lockable, or it gives a validation state instead.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.WeightSets.Queries
{
    public record GetSelectedWeightSetsQuery : IRequest<Result<SelectedWeightSetsResponse, IValidationState>>;

    public record SelectedWeightSetsResponse()
    {
        public Lockable<IReadOnlyCollection<WeightSetDto>> WeightSets { get; init; }

        public Lockable<bool> UseCmv { get; init; }
    }
}
