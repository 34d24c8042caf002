/*
 * Suspends, cancels or completes a certificate through a disposable service. No call takes a
 * certificate id, and each returns a Unit result or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services
{
	public interface ICertificateStateService : IDisposable
	{
		Task<Result<Unit, IValidationState>> SuspendCertificate(CancellationToken cancellationToken);
		Task<Result<Unit, IValidationState>> CancelCertificate(CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> CompleteCertificate(CancellationToken cancellationToken);
	}
}
