/*
 * Options for the "resume" verb. A required queue id selects the queued service document to
 * reopen, and the service provider, order, contact data and assignment id are all optional.
 */
using CommandLine;

namespace NorreRo.Args
{
    [Verb("resume")]
    public class ResumeCertificateArgs : CertificateArgs
    {
        [Option("queueid", Required = true)]
        public int QueueId { get; set; }

        /// <summary>
        /// Optional here, unlike the "new" verb.
        /// </summary>
        [Option("sp", Required = false)]
        public string ServiceProviderNumber { get; set; }

        [Option("srvorder", Required = false)]
        public string ServiceOrder { get; set; }

        [Option("acontactdata", Required = false)]
        public string AssignmentContactData { get; set; }

        [Option("aid", Required = false)]
        public string AssignmentId { get; set; }

        public override RunAction RunAction => RunAction.ResumeCertificate;
    }
}
