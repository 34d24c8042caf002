/*
 * Carries the junction box type string, which starts null.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates
{
    public class JunctionBoxCandidate
    {
        public string Type { get; set; }
    }
}
