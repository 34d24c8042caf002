/*
 * Carries a MediatR request with no response value, made of certificate identifiers, contact,
 * provider and order text, plus a device.
 */
using MediatR;
using PRIRONOR.Certificates.Common.ArmService;

namespace PRIRONOR.Certificates.AWICC.Application.Certificate.Commands
{
    public class CreateAwiccCertificateCommand : IRequest
    {
        public string CertificateId { get; set; }
        public string CertificateCode { get; set; }
        public string AssignmentContactData { get; set; }
        public string ServiceProvider { get; set; }
        public string ServiceOrder { get; set; } 

        /// <summary>
        /// Validation rejects the command when this is null.
        /// </summary>
        public PRIRONOR.Certificates.Common.ArmService.Device ArmDevice { get; set; }
    }
}
