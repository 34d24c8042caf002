using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates
{
    public record BasicTestSetupCandidate
    {
        public DeviceId DeviceId { get; init; }
        public TestSource Source { get; init; }
        public IReadOnlyCollection<BasicTestPointSetupCandidate> Points { get; init; } = new BasicTestPointSetupCandidate[0];
    }

    public record BasicTestCandidate
    {
        public DeviceId DeviceId { get; init; }
        public TestSource Source { get; init; }
        public IReadOnlyCollection<BasicTestPointLoadCandidate> Points { get; init; } = new BasicTestPointLoadCandidate[0];
    }
}
