/*
 * Setup input: the test load, and an MPE that may be left null when no limit is given.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Candidates;
using Common.Candidates;

public class StaticRepeatabilityTestSetupCandidate
{
    public AwiccTestLoadCandidate                           TestLoad    { get; set; }
    public decimal?                                         Mpe         { get; set; }
}
