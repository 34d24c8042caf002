/*
 * Names the dynamic reproducibility indication candidate, adding nothing to the inherited
 * TestIndicationCandidate members.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Candidates
{
    public class DynamicReproducibilityTestIndicationCandidate : TestIndicationCandidate
    {
    }
}
