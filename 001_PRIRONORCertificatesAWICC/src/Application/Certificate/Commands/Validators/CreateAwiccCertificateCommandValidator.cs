using FluentValidation;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Certificate.Commands.Validators
{
    /// <summary>
    /// Rejects creation requests with no data, no device or an empty certificate id before the
    /// handler runs.
    /// </summary>
    public class CreateAwiccCertificateCommandValidator : FluentUnitResRequestValidator<CreateCertificateCommand>
    {
        public CreateAwiccCertificateCommandValidator()
        {
            RuleFor(x => x.CreateCertificateData).NotNull();
            // This rule reads through CreateCertificateData, so it relies on the rule above for
            // data that is present.
            RuleFor(x => x.CreateCertificateData.ArmDevice).NotNull();
            RuleFor(x => x.CreateCertificateData.CertificateId).NotEmpty();
        }
    }
}
