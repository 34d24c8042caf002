/*
 * Weight-set selection candidate plus a flag to keep the choice for the next certificate.
 */
using PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets;

public sealed record AwiccSelectedWeightSets : SelectWeightSetsCandidate
{
    public bool StoreForNextCertificate { get; set; }
}
