/*
 * Turns the stored device list into domain devices, each either a DsmDevice or a
 * ManuallyEnteredDevice. Every stored device's candidate goes to the device factory, and the
 * factory results are collected into one read-only collection.
 */
using System.Collections.ObjectModel;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.Common;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Services;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Linq;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Devices.Readers
{
    public sealed class DeviceAggregatesReader :
        DataModelReader<DeviceCollectionDataModel, ReadOnlyCollection<OneOf<DsmDevice, ManuallyEnteredDevice>>>
    {
        private readonly ILogger _logger;
        private readonly IDeviceFactory _deviceFactory;

        public DeviceAggregatesReader(IDeviceFactory deviceFactory, ILogger logger)
        {
            _deviceFactory = deviceFactory.ThrowIfNull(nameof(deviceFactory));
            _logger = logger.ThrowIfNull(nameof(logger));
        }

        /// <summary>
        /// Every stored device is read; a device the factory rejects surfaces as an exception.
        /// </summary>
        public override ReadOnlyCollection<OneOf<DsmDevice, ManuallyEnteredDevice>> Read(DeviceCollectionDataModel source)
        {
            source.ThrowIfNull(nameof(source));

            // Select is lazy, so the factory runs while ValidationStateBuilder.Aggregate
            // enumerates the results. The aggregated Value is then turned into a read-only
            // collection.
            return ValidationStateBuilder.Aggregate(source.Devices.Select(CreateDevice)).Value.ToReadOnlyCollection();
        }

        private Result<PRIRONOR.Certificates.BurCalCert.Domain.Common.OneOf<PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates.DsmDevice, PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates.ManuallyEnteredDevice>,IValidationState> CreateDevice(DeviceDataModel device)
        {
            // Each stored device is first turned into a candidate, and the factory decides which
            // of the two device kinds it becomes.
            return _deviceFactory.Create(device.ToCandidate());
        }
    }
}
