using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates
{
    public record BasicTestPointsDecreaseCandidate
    {
        public DeviceId DeviceId { get; init; }
        public int NumberOfPoints { get; init; }
    }

    public record BasicTestRemarksCandidate
    {
        public DeviceId DeviceId { get; init; }
        public string Remarks { get; init; }
    }

    public record BasicTestFinishCandidate
    {
        public DeviceId DeviceId { get; init; }
    }
}
