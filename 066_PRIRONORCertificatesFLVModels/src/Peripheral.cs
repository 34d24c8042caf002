/*
 * One peripheral: nullable type, certificate and revision, maker, serial, model, version,
 * checksum, a non-nullable YesNo Conform answer and a verified flag that defaults to false.
 */
using System;

namespace PRIRONOR.Certificates.FLV.Models
{
    [Serializable]
    public class Peripheral
    {
        public PeripheralType? PeripheralType { get; set; }

        public string CertNumber { get; set; }

        public string RevisionOfCert { get; set; }

        public string Manufacturer { get; set; }

        public string SerialNumber { get; set; }

        public string TypeModel { get; set; }

        public string Version { get; set; }

        public string Checksum { get; set; }

        public YesNo Conform { get; set; }

        public bool ChecksumAndVersionVerified { get; set; }
    }
}
