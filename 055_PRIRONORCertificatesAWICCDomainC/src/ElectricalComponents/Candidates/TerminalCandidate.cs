/*
 * Mutable record of unvalidated terminal details as strings; equality compares all five
 * properties.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates;

public record TerminalCandidate
{
    public string Manufacturer { get; set; }
    public string Model { get; set; }
    public string SoftwareVersion { get; set; }
    public string SerialNo { get; set; }
    public string AssetNumber { get; set; }
}
