/*
 * Marks a stored BTR certificate as canceled and then reports it to the ARM service as a queued
 * service document. The handler reads the model through the storage resolver it is given and
 * writes it back with Canceled set. Only after that does it call the ARM service inside
 * Retry.DoAsync, with the default interval and a count of 3, so the saved flag is already in
 * storage whatever the ARM call does.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.BTR.Persistence.Models.Certificate;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using NorreRo.Core.Utils;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow;

namespace PRIRONOR.Certificates.BTR.Persistence.Certificate.Events.Handlers
{
    public class CertificateCanceledNotificationHandler : UpdateStorageNotificationHandler<CertificateCanceledEvent>
    {
        private readonly IArmService _armService;
        private readonly IWorkflowStateHook _workflowStateHook;

        public CertificateCanceledNotificationHandler(IStorageRegistry storageRegistry, IArmService armService, IWorkflowStateHook workflowStateHook)
            : base(storageRegistry)
        {
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
        }

        protected override async Task DoUpdateStorage(CertificateCanceledEvent notification, IModelStorageResolver<BtrCertificateStorage> storageResolver, CancellationToken cancellationToken)
        {
            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            // Setting the flag on the model read just above and saving it with Set keeps every
            // other stored field as it was.
            certificate.Canceled = true;

            await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);

            await Retry.DoAsync(async () =>
            {
                // The location is read inside the retried lambda, so each attempt fetches it
                // again.
                var procedureOrigin = await storageResolver.GetLocation(cancellationToken).ConfigureAwait(false);

                // The primary id is the one device flagged IsPrimary, and SingleOrDefault throws
                // if more than one is flagged. With no Devices or no primary, the id comes from
                // the workflow's device state. The other devices go as an array of longs, or null
                // when Devices is null.
                await _armService.SaveServiceDocumentQueueWithDevicesAndAlternateIdAsync(certificate.CertificateId, procedureOrigin, false, true, certificate.Code, ServiceTools.Btr,
                    certificate.Devices?.SingleOrDefault(d => d.IsPrimary)?.DeviceId ?? _workflowStateHook.GetState<IDeviceWorkflowState>().DeviceId.Value,
                    certificate.Devices?.Where(d => !d.IsPrimary).Select(d => (long)d.DeviceId).ToArray(), null, certificate.ServiceProvider).ConfigureAwait(false);
            }, Retry.DefaultRetryInterval, 3).ConfigureAwait(false);
        }
    }
}
