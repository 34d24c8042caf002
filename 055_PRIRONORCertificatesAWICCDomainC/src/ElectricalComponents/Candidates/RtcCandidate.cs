/*
 * Mutable record holding unvalidated RTC details; record equality compares all five properties.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates;

public record RtcCandidate
{
    public string Version { get; set; }
    public bool IoExtension { get; set; }
    public bool FimModule { get; set; }
    public string Model { get; set; }
    public string SerialNumber { get; set; }
}
