/*
 * Serializable record of one module: maker, type, certificate and revision, version, checksum, a
 * non-nullable YesNo NonConform answer and a verified flag that defaults to false.
 */
using System;

namespace PRIRONOR.Certificates.FLV.Models {
    [Serializable]
    public class Module {

        public string Manufacturer { get; set; }

        public string TypeOfModule { get; set; }

        public string CertNumber { get; set; }

        public string RevisionOfCert { get; set; }

        public string Version { get; set; }

        public string Checksum { get; set; }

        public YesNo NonConform { get; set; }

        public bool ChecksumAndVersionVerified { get; set; }
    }
}
