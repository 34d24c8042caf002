/*
 * Plain input shapes for an SEOI test before validation: a test candidate bundles setup (point
 * count and positioned test loads), execution (indications with result, error and MPE), stage,
 * conveyor and lane numbers.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Candidates
{
    public class SEOITestCandidate
    {
        public SEOITestSetupCandidate Setup { get; set; }
        public SEOITestExecutionCandidate Execution { get; set; }

        public string Stage { get; set; }

        public int ConveyorNumber { get; set; }

        public int LaneNumber { get; set; }
    }

    public class SEOITestExecutionCandidate
    {
        public IReadOnlyCollection<SEOITestIndicationCandidate> Indications { get; set; }
    }

    public class SEOITestIndicationCandidate : Common.Candidates.TestIndicationCandidate
    {
        public string Result { get; set; }
        public decimal Error { get; set; }
        public decimal? MPE { get; set; }
    }

    /// <summary>
    /// Sealed record, so it gets record value equality; Position is the only member it adds to the
    /// common test load candidate.
    /// </summary>
    public sealed record SEOITestLoadCandidate : Common.Candidates.AwiccTestLoadCandidate
    {
        public int Position { get; set; }
    }

    public class SEOITestSetupCandidate
    {
        public int NumberOfTestPoints { get; set; }

        public IReadOnlyCollection<SEOITestLoadCandidate> TestLoadList { get; set; }
    }
}
