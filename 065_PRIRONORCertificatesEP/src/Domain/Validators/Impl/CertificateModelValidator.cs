/*
 * Checks that a certificate's test stages are complete enough for the state it is moving to,
 * taking the certificate model and the target CertificateState together as one tuple. Every failed
 * check throws DomainValidationException rather than returning an error result, so the returned
 * task only ever carries the success value from Pure(). States other than Finished and Suspended
 * pass with no checks at all.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.EP.Domain.Validators.Impl
{
	public class CertificateModelValidator : IModelValidator<(EpCertificateModel,CertificateState)>
	{
		public System.Threading.Tasks.Task<Result<Unit, IValidationState>> Validate(
			(EpCertificateModel,CertificateState) entity,
			System.Threading.CancellationToken cancellationToken)
		{
			if (entity.Item1 == null)
			{
				throw new System.ArgumentNullException("certificate");
			}

			// For Finished, only the stages set in the CertificateStages flags are inspected, and
			// each one must have its test set present with all tests done. For example, a
			// certificate flagged only AsFound may have no As Left tests.
			if (entity.Item2 == CertificateState.Finished)
			{
				//Validate As Found
				if (entity.Item1.CertificateStages.HasFlag(CertificateStages.AsFound))
				{
					if (entity.Item1.Tests.AsFound is null)
					{
						throw new DomainValidationException("Certificate has no As Found tests");
					}

					if (!entity.Item1.Tests.AsFound.AllTestsDone())
					{
						throw new DomainValidationException("As Found tests are not finished");
					}
				}
				
				//Validate As Left
				if (entity.Item1.CertificateStages.HasFlag(CertificateStages.AsLeft))
				{
					if (entity.Item1.Tests.AsLeft is null)
					{
						throw new DomainValidationException("Certificate has no As Left tests");
					}

					if (!entity.Item1.Tests.AsLeft.AllTestsDone())
					{
						throw new DomainValidationException("As Left tests are not finished");
					}
				}
			}
			else if (entity.Item2 == CertificateState.Suspended)
			{
				//Validate As Found
				if (entity.Item1.Tests.AsFound is null)
				{
					// For Suspended, the stage flags are ignored. As Found must exist and be
					// complete, and As Left must be absent, whatever stages the certificate
					// declares.
					throw new DomainValidationException("Certificate has no As Found tests");
				}

				if (!entity.Item1.Tests.AsFound.AllTestsDone())
				{
					throw new DomainValidationException("As Found tests are not finished");
				}

				//Validate As Left
				if (entity.Item1.Tests.AsLeft is not null)
				{
					throw new DomainValidationException("Certificate has As Left tests");
				}
			}

			// Reached only when no check threw; returned as an already-completed task because
			// nothing here is awaited.
			return System.Threading.Tasks.Task.FromResult(Pure());
		}
	}
}
