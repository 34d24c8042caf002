using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates
{
    /// <summary>
    /// A test point as spec data or the setup screen gives it: its number and a nominal load (none when null).
    /// </summary>
    public record BasicTestPointSetupCandidate
    {
        public DeviceId DeviceId { get; init; }
        public int PointNo { get; init; }
        public decimal? TestLoad { get; init; }
    }
}
