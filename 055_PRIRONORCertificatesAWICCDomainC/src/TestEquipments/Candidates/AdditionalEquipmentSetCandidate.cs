/*
 * Input for AdditionalEquipmentSet's Create, Validate and Update: the item candidates and the
 * carry-over flag.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates
{
    public class AdditionalEquipmentSetCandidate
    {
        public IReadOnlyCollection<AdditionalEquipmentCandidate> EquipmentSet { get; set; }
        public bool StoreForNextCertificate { get; set; }
    }
}
