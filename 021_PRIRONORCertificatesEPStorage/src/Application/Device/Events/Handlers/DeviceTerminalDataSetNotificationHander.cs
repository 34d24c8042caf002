/*
 * Sets the terminal asset number, model and serial number on the stored certificate's device
 * details. If there is no certificate or no device, the handler does nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using TerminalDetails = PRIRONOR.Certificates.EP.Storage.Models.TerminalDetails;

namespace PRIRONOR.Certificates.EP.Storage.Application.Device.Events.Handlers
{
    public class DeviceTerminalDataSetNotificationHander : UpdateStorageNotificationHandler<TerminalDataSetEvent>
    {
        public DeviceTerminalDataSetNotificationHander(IStorageRegistry storageRegistry)
            : base(storageRegistry)
        {
        }

        protected override async Task DoUpdateStorage(TerminalDataSetEvent notification,
            IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            var cert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            // A missing certificate and one without device details both end the handler without
            // calling Set.
            if (cert?.Device == null)
            {
                return;
            }

            // The whole terminal details object is replaced, so no earlier terminal values
            // survive.
            cert.Device.Terminal = new TerminalDetails
            {
                AssetNo = notification.TerminalAssetNo, Model = notification.TerminalModel,
                SerialNo = notification.TerminalSerialNo
            };

            await storageResolver.Set(cert, cancellationToken).ConfigureAwait(false);
        }
    }
}
