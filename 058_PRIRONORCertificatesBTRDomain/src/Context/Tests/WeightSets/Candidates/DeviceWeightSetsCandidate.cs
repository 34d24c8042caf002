using PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Candidates
{
    /// <summary>
    /// The weight sets chosen for one device's test.
    /// </summary>
    public record DeviceWeightSetsCandidate : SelectWeightSetsCandidate
    {
        public DeviceId DeviceId { get; init; }
    }
}
