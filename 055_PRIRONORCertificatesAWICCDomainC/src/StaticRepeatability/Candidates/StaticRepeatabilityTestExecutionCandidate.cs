/*
 * Holds the indications collected while a static repeatability test is carried out.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Candidates;
using System.Collections.Generic;

public class StaticRepeatabilityTestExecutionCandidate
{
    public IReadOnlyCollection<StaticRepeatabilityTestIndicationCandidate> Indications { get; set; }
}
