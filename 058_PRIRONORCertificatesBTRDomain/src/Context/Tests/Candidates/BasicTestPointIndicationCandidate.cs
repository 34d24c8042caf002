using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates
{
    /// <summary>
    /// A reading of one point (as found or as left, by its reading id).
    /// </summary>
    public record BasicTestPointIndicationCandidate : TestReadingCandidate
    {
        public DeviceId DeviceId { get; init; }
        public RangedNumeric? InitialValue { get; init; }
    }

    public record BasicTestPointIndicationConfirmCandidate
    {
        public DeviceId DeviceId { get; init; }
        public TestReadingId ReadingId { get; init; }
    }

    public record BasicTestPointIndicationRangeCandidate
    {
        public DeviceId DeviceId { get; init; }
        public TestReadingId ReadingId { get; init; }
        public WeighingRangeId RangeId { get; init; }
    }
}
