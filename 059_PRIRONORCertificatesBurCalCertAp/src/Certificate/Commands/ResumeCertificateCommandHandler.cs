/*
 * Handles a resume request by registering the certificate's existing temporary storage, which is
 * identified by the request's certificate id, code and path. The registration runs as a Tap on a
 * pure, successful validation state, so the handler returns that success once the registration
 * task has finished.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands;

using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using DDD.Core.Domain.Validation;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

public class ResumeCertificateCommandHandler : IRequestHandler<ResumeCertificateCommand, Result<Unit, IValidationState>>
{
    private readonly ITemporaryStorageService _temporaryStorageService;

    public ResumeCertificateCommandHandler(PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage.ITemporaryStorageService temporaryStorageService)
    {
        // Construction fails at once when no storage service is injected, so Handle never has to
        // check the field.
        _temporaryStorageService = temporaryStorageService.ThrowIfNull(nameof(temporaryStorageService));
    }

    public async Task<Result<Unit, IValidationState>> Handle(ResumeCertificateCommand request, CancellationToken cancellationToken)
    {
        // A null request throws before any storage is touched.
        request.ThrowIfNull(nameof(request));

        return await ValidationStateBuilder.Pure().Tap(_ =>
        {
            return _temporaryStorageService.RegisterExistingStorage(request.CertificateId, request.CertificateCode, request.CertificatePath, cancellationToken);
        }).ConfigureAwait(false);
    }
}
