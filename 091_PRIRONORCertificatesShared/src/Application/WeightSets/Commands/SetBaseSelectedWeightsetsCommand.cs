/*
 * A MediatR request carrying a weight-set selection candidate, answered by either Unit or an
 * IValidationState. The generic base admits derived candidate types, and
 * SetSelectedWeightSetsCommand closes it over the base candidate type.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets;

namespace PRIRONOR.Certificates.Shared.Application.WeightSets.Commands;

public record SetBaseSelectedWeightsetsCommand<TSetCandidate>
    :IRequest<Result<Unit, IValidationState>>
    where TSetCandidate: SelectWeightSetsCandidate, new()
{
    public TSetCandidate WeightSets { get; init; } = new();
}

public record SetSelectedWeightSetsCommand:SetBaseSelectedWeightsetsCommand<SelectWeightSetsCandidate>;
