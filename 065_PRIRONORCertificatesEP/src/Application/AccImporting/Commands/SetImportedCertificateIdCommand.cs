/*
 * MediatR request with no response value, carrying an imported certificate id string and a
 * certificate data file path.
 */
namespace PRIRONOR.Certificates.EP.Application.AccImporting.Commands
{
    using MediatR;

    public class SetImportedCertificateIdCommand : IRequest
    {
        public string ImportedCertificateId { get; set; }
        public string CertificateDataFilePath { get; set; }
    }
}
