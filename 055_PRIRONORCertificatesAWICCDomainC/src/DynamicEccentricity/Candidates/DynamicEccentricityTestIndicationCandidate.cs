/*
 * Adds a textual result and a decimal error to the shared test indication candidate fields.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates
{
    public class DynamicEccentricityTestIndicationCandidate : TestIndicationCandidate
    {
        public string Result { get; set; }
        public decimal Error { get; set; }
    }
}
