/*
 * Options shared by the new and resume verbs: a device id and a certificate code, both required.
 */
using CommandLine;

namespace NorreRo.Args
{
    public abstract class CertificateArgs : RunArgs
    {
        [Option("device", Required = true)]
        public long DeviceId { get; set; }

        [Option("code", Required = true)]
        public string CertificateCode { get; set; }
    }
}
