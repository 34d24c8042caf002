/*
 * Bundles a read-only collection of weight sets with a UseCmv flag, both settable only at
 * initialization.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets;

public record SelectWeightSetsCandidate
{
    public bool UseCmv { get; init; }
    public IReadOnlyCollection<WeightSetDto> WeightSets { get; init; }
}
