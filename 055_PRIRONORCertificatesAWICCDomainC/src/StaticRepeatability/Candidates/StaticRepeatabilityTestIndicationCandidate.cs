/*
 * Carries one static repeatability reading, with its error from the load, its MPE and a result
 * text.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Candidates;
using Common.Candidates;

public class StaticRepeatabilityTestIndicationCandidate : TestIndicationCandidate
{
    public decimal ErrorFromLoad { get; set; }
    public decimal MPE           { get; set; }
    public string  Result        { get; set; }
}
