/*
 * Accepting an import loads the current import, looks up the cached certificate it points to,
 * reads the reference burette id from that certificate's equipment set, and dispatches an
 * ImportAcceptedIntegrationEvent carrying that id. Each step runs only when the previous one
 * succeeded, and the first failing step's validation state becomes the handler's result. An import
 * with no certificate id still dispatches the event, with a null burette id.
 */
using PRIRONOR.Certificates.BurCalCert.Application.Import.Events;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Services;
using PRIRONOR.Certificates.BurCalCert.Domain.Import;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Application;
using MediatR;
using CSharpFunctionalExtensions;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.Shared.Types;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Commands;

public sealed record AcceptImportCommand : IRequest<Result<Unit, IValidationState>>;

public sealed class AcceptImportCommandHandler :
    IRequestHandler<AcceptImportCommand, Result<Unit, IValidationState>>
{
    private readonly IImportRepository _importRepository;
    private readonly IApplicationEventDispatcher _applicationEventDispatcher;
    private readonly IImportCertificatesCache _importCertificatesCache;

    public AcceptImportCommandHandler(
        IImportRepository importRepository,
        IApplicationEventDispatcher applicationEventDispatcher,
        IImportCertificatesCache importCertificatesCache)
    {
        _importRepository = importRepository.ThrowIfNull();
        _applicationEventDispatcher = applicationEventDispatcher.ThrowIfNull();
        _importCertificatesCache = importCertificatesCache.ThrowIfNull();
    }

    /// <summary>
    /// AsUnit drops the burette id after dispatch, so callers only see success or a validation
    /// state.
    /// </summary>
    public async Task<Result<Unit, IValidationState>> Handle(AcceptImportCommand request,
        CancellationToken cancellationToken) =>
        await _importRepository.GetAsync(cancellationToken)
            .Bind(import => GetReferenceBuretteFromImportedCertificate(import.ImportCertificateId, cancellationToken))
            .Tap(referenceBuretteId =>
                _applicationEventDispatcher.DispatchAsync(
                    new ImportAcceptedIntegrationEvent(referenceBuretteId),
                    cancellationToken))
            .AsUnit()
            .ConfigureAwait(false);

    /// <summary>
    /// A null certificate id short-circuits to a successful null. Otherwise EquipmentSet or
    /// ReferenceBurette may be null, giving a null id; Ensure then compares null &gt; 0 as false,
    /// so a missing burette fails with ReferenceBuretteIdIsNotValid exactly like id 0, while id 12
    /// passes through as 12.
    /// </summary>
    private async Task<Result<long?, IValidationState>> GetReferenceBuretteFromImportedCertificate(CertificateId certId, CancellationToken cancellationToken) =>
        (certId == null) ?
            ValidationStateBuilder.Pure((long?)null) :
            await _importCertificatesCache.GetByCertificateId(certId.Value, cancellationToken)
            .Map(cert => cert.CertificateData)
            .Map(certData => certData.EquipmentSet?.ReferenceBurette?.Id)
            .Ensure(referenceBuretteId => referenceBuretteId > 0, ImportErrors.ReferenceBuretteIdIsNotValid().ToValidationState())
            .ConfigureAwait(true);
}
