/*
 * Checks an import configuration update for one rule only: if value import is enabled, a
 * certificate id must be present. Any failure is reported as a validation state holding
 * CertificateIsRequired.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Import.Specifications
{
	using CSharpFunctionalExtensions;
	using Candidates;
	using MediatR;
	using NorreRo.Common.Domain.Titrators.Extensions;
	using DDD.Core.Domain;
	using DDD.Core.Domain.Validation;
	using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

	/// <summary>
	///     The format of ImportCertificateId is not validated here.
	///     UpdateImportSpecification is not satisfied if:
	///     	- CanImportCertificateValues -> true
	///     	- ImportCertificateId is null
	/// </summary>
	public class UpdateImportSpecification : ISpecification<UpdateImportConfigurationCandidate>
	{
		public Result<Unit, IValidationState> IsSatisfiedBy(UpdateImportConfigurationCandidate candidate)
		{
			// The local function captures candidate but is only called after the null check below,
			// so it never reads a null candidate.
			bool IsCertificateMissing() =>
                candidate.CanImportCertificateValues &&
                candidate.ImportCertificateId == null;


			candidate.ThrowIfNull(nameof(candidate));

			// With import disabled, the candidate passes whether or not an id is given. It fails
			// only when import is enabled and the id is null.
			return ValidationStateBuilder
				   .Pure()
				   .AppendErrorIf
				   (
                       IsCertificateMissing(),
                       ImportErrors.CertificateIsRequired()
				   );
		}
	}
}
