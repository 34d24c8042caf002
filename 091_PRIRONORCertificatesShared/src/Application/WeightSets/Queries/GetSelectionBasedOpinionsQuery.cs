/*
 * MediatR query that carries the selected weight sets and expects back a collection of weight set
 * DTOs based on that selection, or a validation state.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;

namespace PRIRONOR.Certificates.Shared.Application.WeightSets.Queries
{
    public record GetSelectionBasedOpinionsQuery : IRequest<Result<IReadOnlyCollection<WeightSetDto>, IValidationState>>
    {
        public IReadOnlyCollection<WeightSetDto> SelectedWeightSets { get; init; }
    }
}
