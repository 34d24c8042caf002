/*
 * Removes a device entry from the certificate storage when a device-removed event arrives. The
 * override reads the storage through the resolver it is given, deletes the entry whose DeviceId
 * matches the event, and writes the storage back.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Castle.Core.Logging;

using PRIRONOR.Certificates.BTR.Application.BasicTest.Events;
using PRIRONOR.Certificates.BTR.Persistence.Models.Certificate;
using PRIRONOR.Certificates.BTR.Persistence.Models.Device;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.BTR.Persistence.Certificate.Events.Handlers
{
    public class DeviceRemovedNotificationHandler : UpdateStorageNotificationHandler<DeviceRemovedEvent>
    {
        
        private readonly ILogger _logger;
        public DeviceRemovedNotificationHandler( IStorageRegistry storageRegistry, ILogger logger)
            : base(storageRegistry)
        {
            // A null logger is rejected at construction, so the handler cannot be built without
            // one.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        protected override async Task DoUpdateStorage(DeviceRemovedEvent notification, IModelStorageResolver<BtrCertificateStorage> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            var storage = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            WeighingDeviceStorage companyScalestorage = storage.Devices
                .SingleOrDefault(d => d.DeviceId== notification.DeviceId.Value);
            if (companyScalestorage != null)
            {
                storage.Devices.Remove(companyScalestorage);
                // Set runs only after a removal, so an unknown device id leaves the storage
                // unwritten.
                await storageResolver.Set(storage, cancellationToken).ConfigureAwait(false);
            }

        }
    }
}
