/*
 * Carries a MediatR request with no response value that names a certificate by id, code and path.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Certificate.Commands
{
    public class LoadAwiccCertificateCommand : IRequest
    {
        public string CertificateId { get; set; }
        public string CertificateCode { get; set; }
        public string CertificatePath { get; set; }
    }
}
