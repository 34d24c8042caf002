/*
 * Carries a device's identifying data: a Guid component id, an integer device id and five strings,
 * all required and settable only in an object initializer.
 */
using System;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates
{
    public class CertificateDeviceCandidate
    {
        public required Guid ComponentId { get; init; }
        public required int DeviceId { get; init; }
        public required string ModelName { get; init; }
        public required string SerialNumber { get; init; }
        public required string AssetNumber { get; init; }
        public required string Manufacturer { get; init; }
        public required string SoftwareVersion { get; init; }
    }
}
