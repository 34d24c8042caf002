/*
 * Input for WeightSetsEquipment.Create: weight set candidates and two flags; WeightSets defaults
 * to an empty array.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates
{
    public sealed class WeightSetsEquipmentCandidate
    {
        public bool UseCmv { get; set; }

        public bool StoreForNextCertificate { get; set; }

        public IReadOnlyCollection<WeightSetCandidate> WeightSets { get; set; } = new WeightSetCandidate[] { };
    }
}
