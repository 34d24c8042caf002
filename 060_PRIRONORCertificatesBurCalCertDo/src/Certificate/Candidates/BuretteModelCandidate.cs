/*
 * Plain data holder for a burette's identifying details: device ID, model name, serial, asset
 * number, manufacturer and software version, with no validation.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates
{
    public class BuretteModelCandidate
    {
        public int DeviceId { get; set; }
        public string ModelName { get; set; }
        public string SerialNumber { get; set; }
        public string AssetNumber { get; set; }
        public string Manufacturer { get; set; }
        public string SoftwareVersion { get; set; }
    }
}
