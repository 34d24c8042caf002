/*
 * Handles a suspend request by passing it to the certificate state service and returning that
 * service's result unchanged.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands;

using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using DDD.Core.Domain.Validation;
using MediatR;
using NorreRo.Common.Application.Titrators.Certificate.Services;

public class SuspendCertificateCommandHandler : IRequestHandler<SuspendCertificateCommand, Result<Unit, IValidationState>>
{
    private ICertificateStateService _certificateStateService;

    public SuspendCertificateCommandHandler(ICertificateStateService certificateStateService)
    {
        _certificateStateService = certificateStateService;
    }

    public async Task<Result<Unit, IValidationState>> Handle(SuspendCertificateCommand request, CancellationToken cancellationToken)
    {
        // The service is checked here rather than in the constructor, so a null service makes each
        // call to Handle throw.
        _certificateStateService.ThrowIfNull("certificateStateService");
        
        return await _certificateStateService.SuspendCertificate(cancellationToken).ConfigureAwait(false);
    }
}
