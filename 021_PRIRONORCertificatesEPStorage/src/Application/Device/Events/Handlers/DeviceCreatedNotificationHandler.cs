/*
 * Two handlers copy weighing-device events into the stored EP certificate. Each handler loads the
 * certificate through the resolver that the base class passes in, changes its Device, and saves it
 * back with Set, in that order. The created event builds a new WeighingDevice from the event,
 * converting three enums with the enum mapper and numbering the ranges in event order. The
 * location event only replaces the calibration place on the device that is already stored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application.EnumConverters;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TD.Contracts.Devices.Enums;
using MassUnitOfMeasure = PRIRONOR.Certificates.EP.Storage.Models.Common.MassUnitOfMeasure;

namespace PRIRONOR.Certificates.EP.Storage.Application.Device.Events.Handlers
{
    /// <summary>
    /// Because the created event assigns a whole new device, any device data stored before it is
    /// discarded, including a calibration place. A location event therefore has to arrive after the
    /// created event, or its location is lost.
    /// </summary>
    public class DeviceCreatedNotificationHandler
        : UpdateStorageNotificationHandler<WeighingDeviceCreatedEvent>
    {
        private readonly IEnumMapper _enumMapper;

        public DeviceCreatedNotificationHandler(IStorageRegistry storageRegistry, IEnumMapper enumMapper)
            : base(storageRegistry)
        {
            _enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
        }

        /// <summary>
        /// Gets the certificate, builds the device from the event and saves it; the certificate is
        /// written back only after the device is attached.
        /// </summary>
        protected override async Task DoUpdateStorage(WeighingDeviceCreatedEvent notification,
            IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));
            if (storageResolver == null)
                throw new ArgumentNullException(nameof(storageResolver));
            var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            // ToList runs the lazy MapRanges iterator once, here, so the stored Collection holds
            // fixed range numbers. A null Ranges throws when ToList enumerates it.
            var device = new WeighingDevice
            {
                AlternateAssetNo = notification.AlternateAssetId,
                Model = notification.ModelName,
                InstrumentType = _enumMapper.Convert<PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType, PRIRONOR.Certificates.EP.Storage.Models.Common.InstrumentType>(notification.InstrumentType),
                Class = notification.DeviceClass,
                AlternateModel = notification.AlternateModelName,
                AssetNo = notification.AssetNumber,
                DeviceId = notification.DeviceId,
                Type = _enumMapper.Convert<PRIRONOR.TD.Contracts.Devices.Enums.DeviceType, PRIRONOR.Certificates.EP.Storage.Models.Common.DeviceType>(notification.DeviceType),
                Manufacturer = notification.Manufacturer,
                SerialNo = notification.SerialNumber,
                UoM = _enumMapper.Convert<PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure, PRIRONOR.Certificates.EP.Storage.Models.Common.MassUnitOfMeasure>(notification.UnitOfMeasure),
                Ranges = new Collection<WeighingDeviceRange>(MapRanges(notification.Ranges).ToList())
            };
            // Replaces the whole device rather than merging fields into it.
            certificate.Device = device;
            await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Lazily yields one stored range per event range, keeping the input order and formatting
        /// each value with ToDisplay.
        /// </summary>
        private static IEnumerable<WeighingDeviceRange> MapRanges(
            IEnumerable<PRIRONOR.Certificates.Shared.Application.WeighingDevice.Events.RangeNotifyInfo> ranges)
        {
            var rangeNo = 0;
            foreach (var range in ranges)
            {
                yield return new WeighingDeviceRange
                {
                    RangeNo = ++rangeNo,
                    Capacity = range.Capacity.ToDisplay(),
                    DValue = range.DValue.ToDisplay(),
                    EValue = range.EValue.ToDisplay(),
                };
            }
        }
    }

    /// <summary>
    /// Handles a location set on the device and leaves every other device field unchanged.
    /// </summary>
    public class DeviceLocationSetNotificationHandler
        : UpdateStorageNotificationHandler<PRIRONOR.Certificates.Shared.Application.DeviceLocation.Events.DeviceLocationSetEvent>
    {
        public DeviceLocationSetNotificationHandler(IStorageRegistry storageRegistry)
            : base(storageRegistry)
        {
        }
        
        protected override async Task DoUpdateStorage(PRIRONOR.Certificates.Shared.Application.DeviceLocation.Events.DeviceLocationSetEvent notification,
            IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));
            if (storageResolver == null)
                throw new ArgumentNullException(nameof(storageResolver));
            var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            // Writes to the Device that the created event stored, and replaces any earlier
            // calibration place as a whole.
            certificate.Device.CalibrationPlace = new Location
            {
                Building = notification.Building,
                Floor = notification.Floor,
                Room = notification.Room
            };
            await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
