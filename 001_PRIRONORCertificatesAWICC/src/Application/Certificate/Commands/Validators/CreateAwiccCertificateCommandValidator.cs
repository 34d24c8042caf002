/*
 * Validates the create-certificate command: the data block must be present, and when it is, the
 * ARM device must be non-null and the certificate id non-empty.
 */
using FluentValidation;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Certificate.Commands.Validators
{
    public class CreateAwiccCertificateCommandValidator : FluentUnitResRequestValidator<CreateCertificateCommand>
    {
        public CreateAwiccCertificateCommandValidator()
        {
            RuleFor(x => x.CreateCertificateData).NotNull();
            // These rules read through CreateCertificateData, so they run only when it is present.
            RuleFor(x => x.CreateCertificateData.ArmDevice).NotNull().When(x => x.CreateCertificateData != null);
            // NotEmpty also rejects default values, not only null.
            RuleFor(x => x.CreateCertificateData.CertificateId).NotEmpty().When(x => x.CreateCertificateData != null);
        }
    }
}
