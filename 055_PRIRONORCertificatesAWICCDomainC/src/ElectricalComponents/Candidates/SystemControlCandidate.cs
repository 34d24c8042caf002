/*
 * Plain class holding an unvalidated type string; equality is by reference.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates;

public class SystemControlCandidate
{
    public string Type { get; set; }
}
