/*
 * Groups optional text fields describing where a device sits; any may be null.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
public record DeviceLocationCandidate
{
    public string? Building { get; set; }
    public string? Floor { get; set; }
    public string? Room { get; set; }
    public string? LocationNotes { get; set; }
}
