/*
 * Validates CreateCertificateCommand: the request's ArmDevice must not be null and its
 * CertificateId must not be empty.
 */
using FluentValidation;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Commands.Validators
{
    public class SetCustomerContactCommandCommandValidator : FluentUnitResRequestValidator<NorreRo.Engine.Application.Commands.CreateCertificateCommand>
	{
        public SetCustomerContactCommandCommandValidator()
		{
			RuleFor(x => x.CreateCertificateData.ArmDevice).NotNull();
			RuleFor(x => x.CreateCertificateData.ArmDevice).NotNull();
			RuleFor(x => x.CreateCertificateData.CertificateId).NotEmpty();
		}
	}
}
