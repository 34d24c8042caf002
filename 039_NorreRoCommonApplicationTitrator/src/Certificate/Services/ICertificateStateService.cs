using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Application.Titrators.Certificate.Services;

/// <summary>
/// Reports the end of the current titrator certificate (suspended, cancelled or completed) to the
/// device registry.
/// </summary>
public interface ICertificateStateService : IDisposable
{
    Task<Result<Unit, IValidationState>> SuspendCertificate(CancellationToken cancellationToken);

    Task<Result<Unit, IValidationState>> CancelCertificate(CancellationToken cancellationToken);

    Task<Result<Unit, IValidationState>> CompleteCertificate(CancellationToken cancellationToken);
}
