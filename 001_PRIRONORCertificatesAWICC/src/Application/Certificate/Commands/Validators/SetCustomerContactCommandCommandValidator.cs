/*
 * Declares FluentValidation rules for the create certificate command and registers them in the
 * constructor.
 */
using FluentValidation;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Certificate.Commands.Validators
{
    public class SetCustomerContactCommandCommandValidator : FluentRequestValidator<CreateAwiccCertificateCommand>
    {
        public SetCustomerContactCommandCommandValidator()
        {
            RuleFor(x => x.ArmDevice).NotNull();
            // NotEmpty rejects identifiers that are null, empty or only whitespace.
            RuleFor(x => x.CertificateId).NotEmpty();
        }
    }
}
