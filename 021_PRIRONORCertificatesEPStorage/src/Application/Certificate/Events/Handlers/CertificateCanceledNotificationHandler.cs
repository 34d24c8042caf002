/*
 * Marks the stored certificate as canceled, submits it to the ARM service queue and then writes
 * the certificate back to storage. The handler reads the certificate through the resolver supplied
 * by the UpdateStorageNotificationHandler base. It sets the flag in memory first and persists it
 * last, after the retried queue call has returned. When the certificate has no device details, the
 * device ID comes from the workflow state hook instead.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Core.Utils;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.Certificate.Events.Handlers;

public class CertificateCanceledNotificationHandler : UpdateStorageNotificationHandler<CertificateCanceledEvent>
{
    private readonly IArmService _armService;
    private readonly IWorkflowStateHook _workflowStateHook;

    public CertificateCanceledNotificationHandler(IArmService armService, IStorageRegistry storageRegistry, IWorkflowStateHook workflowStateHook) : base(storageRegistry)
    {
        _armService = armService ?? throw new ArgumentNullException(nameof(armService));
        _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
    }

    protected override async Task DoUpdateStorage(CertificateCanceledEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
    {
        if (storageResolver == null)
        {
            throw new ArgumentNullException(nameof(storageResolver));
        }

        var cert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
        cert.Canceled = true;

        // The whole submission is retried as one unit. The location and device ID are read inside
        // the lambda, so each attempt reads them again.
        await Retry.DoAsync(async () =>
        {
            var certificateId = cert.CertificateId;
            var certificateLocation = await storageResolver.GetLocation(cancellationToken).ConfigureAwait(false);
            var certificateCode = cert.Code;
            // A certificate without device details falls back to the device ID held in
            // IDeviceWorkflowState.
            var deviceId = cert.Device?.DeviceId ?? _workflowStateHook.GetState<IDeviceWorkflowState>().DeviceId.Value;
            var serviceProvider = cert.ServiceProvider;

            // Passes false then true for the two flags. The finished handler passes true, false,
            // and the suspended handler passes false, false.
            await _armService
                .SaveServiceDocumentQueueWithAlternateIdAsync(certificateId, certificateLocation,
                    false,
                    true, certificateCode, ServiceTools.MtCertEP, deviceId, serviceProvider: serviceProvider).ConfigureAwait(false);
        }).ConfigureAwait(false);

        // The canceled flag set above is stored only after the queue call has completed.
        await storageResolver.Set(cert, cancellationToken).ConfigureAwait(false);
    }
}
