/*
 * Requires a non-empty CertificateDataFilePath whenever ImportedCertificateId is not null or
 * whitespace. A cleared id needs no path.
 */
using FluentValidation;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;

namespace PRIRONOR.Certificates.EP.Application.AccImporting.Commands.Validators
{
	public class SetImportedCertificateIdCommandValidator : FluentRequestValidator<global::NorreRo.Common.Application.ImportCertificate.Commands.SetImportedCertificateIdCommand>
	{
		public SetImportedCertificateIdCommandValidator()
		{
			ConfigureValidator();
		}

		private void ConfigureValidator()
		{
			RuleFor(x => x.CertificateDataFilePath)
				.NotEmpty()
				.When(x => !string.IsNullOrWhiteSpace(x.ImportedCertificateId));
		}
	}
}
