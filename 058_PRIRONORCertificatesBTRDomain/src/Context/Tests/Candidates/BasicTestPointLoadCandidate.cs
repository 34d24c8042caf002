using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates
{
    /// <summary>
    /// The test load of one point, with the weights used for it.
    /// </summary>
    public record BasicTestPointLoadCandidate : LoadCandidate
    {
        public DeviceId DeviceId { get; init; }
        public int PointNo { get; init; }
    }
}
