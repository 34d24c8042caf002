/*
 * Options for the "new" verb. The service provider is required, while service order, contact data
 * and assignment id are optional.
 */
using CommandLine;

namespace NorreRo.Args
{
    [Verb("new")]
    public class NewCertificateArgs : CertificateArgs
    {
        [Option("sp", Required = true)]
        public string ServiceProviderNumber { get; set; }

        [Option("srvorder", Required = false)]
        public string ServiceOrder { get; set; }

        /// <summary>
        /// Expected as base64; the flows decode it and treat text that fails to decode as empty.
        /// </summary>
        [Option("acontactdata", Required = false)]
        public string AssignmentContactData { get; set; }

        [Option("aid", Required = false)]
        public string AssignmentId { get; set; }

        public override RunAction RunAction => RunAction.NewCertificate;
    }
}
