/*
 * Rebuilds the list of system devices from a stored certificate. Each stored burette drive and
 * sensor is mapped to a candidate with its test selection and validated by SystemDevice.Create
 * against the injected specification factory. A device that fails validation is logged and
 * skipped, so the returned collection can be shorter than the stored lists.
 */
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.System.Mappings
{
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.Linq;
    using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
    using PRIRONOR.Certificates.Shared.Repositories;
    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
    using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Candidates;
    using PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;
    using CSharpFunctionalExtensions;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using global::System;
    using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
    using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.System.Extensions;
    using Castle.Core.Logging;

    /// <summary>
    /// Maps a system data model data object to a readonly list of system devices
    /// </summary>
    public class SystemDevicesDataModelReadMapper : DataModelReader<CertificateDataModel, ReadOnlyCollection<SystemDevice>>
    {
        /// <summary>
        /// Neither field is null-checked; a null logger shows up only when a rejected device has to
        /// be logged.
        /// </summary>
        private readonly ILogger _logger;
        private readonly ISpecificationFactory _specFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemDevicesDataModelReadMapper"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="specFactory">The spec factory.</param>
        public SystemDevicesDataModelReadMapper(ILogger logger, ISpecificationFactory specFactory)
        {
            _logger = logger;
            _specFactory = specFactory;
        }

        /// <summary>
        /// Reads the stored burette drives and sensors back as system devices; a stored device that
        /// the specifications reject is logged and left out.
        /// </summary>
        public override ReadOnlyCollection<SystemDevice> Read(CertificateDataModel source)
        {
            // Only the certificate itself must be non-null; missing device lists are handled
            // below.
            source.ThrowIfNull(nameof(source));
            // The lists are concatenated, not unioned, so duplicates are kept. A null Devices or a
            // null list counts as empty, and burette drives always come before sensors.
            var stored = Enumerable.Empty<DeviceDataModel>()
                .Concat(source.Devices?.BuretteDrives ?? Enumerable.Empty<DeviceDataModel>())
                .Concat(source.Devices?.DSenses ?? Enumerable.Empty<DeviceDataModel>());

            var devices = new List<SystemDevice>();
            foreach (var device in stored)
            {
                // A validation failure comes back as a Result and is handled below, but an
                // exception thrown while mapping escapes Read.
                var read = TrySelectDevices(device);
                if (read.IsSuccess)
                {
                    devices.Add(read.Value);
                }
                else
                {
                    // The message names only the device id, not the validation state.
                    _logger.Error($"The device {device.DeviceId} of the stored certificate could not be read.");
                }
            }

            return devices.AsReadOnly();
        }

        /// <summary>
        /// FromDataModel throws ArgumentException for any type outside its switch. For example, a
        /// stored device typed Titrator makes Read throw instead of being logged and skipped.
        /// </summary>
        private static SystemDeviceCandidate Map(DeviceDataModel dataModel)
        {
            dataModel.ThrowIfNull(nameof(dataModel));
            return new SystemDeviceCandidate(
                dataModel.ComponentId,
                dataModel.DeviceId,
                dataModel.ComponentType.FromDataModel(),
                dataModel.SerialNumber,
                dataModel.ModelName,
                dataModel.Manufacturer,
                dataModel.AssetNumber,
                Map(dataModel.TestSelection));
        }

        /// <summary>
        /// The order of the arguments follows the constructor: skip as-found, stroke length 40,
        /// stroke length 65, then the digital polarized sensor calibration.
        /// </summary>
        private static SetTestSelectionCandidate Map(TestSelectionDataModel dataModel)
        {
            dataModel.ThrowIfNull(nameof(dataModel));
            return new SetTestSelectionCandidate(dataModel.SkipAsFound, dataModel.UseStrokeLength40, dataModel.UseStrokeLength65, dataModel.DigitalPolarizedSensorCalibration);
        }

        /// <summary>
        /// Keeps the validating step separate from the plain mapping, so Read only has to branch on
        /// the Result.
        /// </summary>
        private Result<SystemDevice, IValidationState> TrySelectDevices(DeviceDataModel device)
        {
            var candidate = Map(device);
            return SystemDevice.Create(candidate, _specFactory);
        }
    }
}
