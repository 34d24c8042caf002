/*
 * Holds the left and right sets of dynamic eccentricity indication candidates as two separate
 * read-only collections.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates
{
    public class DynamicEccentricityTestExecutionCandidate
    {
        public IReadOnlyCollection<DynamicEccentricityTestIndicationCandidate> LeftIndications { get; set; }
        public IReadOnlyCollection<DynamicEccentricityTestIndicationCandidate> RightIndications { get; set; }
    }
}
