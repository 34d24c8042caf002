/*
 * A MediatR request carrying what is needed to create a certificate, device data included;
 * handling it yields either Unit on success or a validation state.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;
using PRIRONOR.Certificates.Common.ArmService;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Commands
{
    public class CreateCertificateCommand : IRequest<Result<Unit, IValidationState>>
    {
        public string CertificateId { get; set; }

        public string CertificateCode { get; set; }

        public string AssignmentContactData { get; set; }

        public string ServiceProvider { get; set; }

        public string ServiceOrder { get; set; }

        public PRIRONOR.Certificates.Common.ArmService.Device ArmDevice { get; set; }
    }
}
