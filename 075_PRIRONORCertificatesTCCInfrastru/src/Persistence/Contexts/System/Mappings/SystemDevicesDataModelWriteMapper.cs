/*
 * Writes a collection of system devices into a certificate's device lists. Burette drives and
 * sensors are filtered by component type and converted into their own data model types. The
 * overload without a target certificate writes into a new CertificateDataModel.
 */
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.System.Mappings
{
    using PRIRONOR.TypeMapping;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using NorreRo.Common.Domain.Extensions;
    using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;
    using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
    using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.System.Extensions;

    /// <summary>
    /// Maps readonly list of system aggregates to CertificateDataModel
    /// </summary>
    public class SystemDevicesDataModelWriteMapper : IAsyncTypeMapper<IReadOnlyCollection<SystemDevice>, CertificateDataModel>
    {
        /// <inheritdoc />
        public Task<CertificateDataModel> MapAsync(IReadOnlyCollection<SystemDevice> source, CertificateDataModel initial, CancellationToken cancellationToken)
        {
            // Both arguments are checked before either device list is touched.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (initial == null)
            {
                throw new ArgumentNullException(nameof(initial));
            }

            // Each list is replaced outright by a new array of the filtered devices. Devices of
            // any other component type, such as Pc or Eva, are not written to either list.
            initial.Devices.BuretteDrives = source.Where(d => d.SystemModel.ComponentType == ComponentType.BuretteDrive).Select(CreateDeviceDataModel<BuretteDriveDataModel>).ToArray().ToReadOnlyCollection();
            initial.Devices.DSenses = source.Where(d => d.SystemModel.ComponentType == ComponentType.DSens).Select(CreateDeviceDataModel<DSensDataModel>).ToArray().ToReadOnlyCollection();

            // The mapping runs synchronously; the task is already complete and the same
            // certificate instance is returned. The cancellation token is never consulted.
            return Task.FromResult(initial);
        }

        /// <inheritdoc />
        public Task<CertificateDataModel> MapAsync(IReadOnlyCollection<SystemDevice> source, CancellationToken cancellationToken)
        {
            // The new certificate's Devices must already exist for MapAsync to assign the lists.
            return MapAsync(source, new CertificateDataModel(), cancellationToken);
        }

        /// <summary>
        /// The generic parameter chooses the concrete list element type, while the fields are
        /// filled the same way for both kinds of device.
        /// </summary>
        private static T CreateDeviceDataModel<T>(SystemDevice entity)
            where T : DeviceDataModel, new()
        {
            // ToDataModel throws for types outside its switch. Only BuretteDrive and DSens reach
            // this point, and both of those are mapped.
            var model = new T
            {
                ComponentId = entity.Id.Value,
                DeviceId = entity.DeviceId.Value,
                ComponentType = entity.SystemModel.ComponentType.ToDataModel(),
                ModelName = entity.ModelName,
                SerialNumber = entity.SerialNumber,
                AssetNumber = entity.AssetNumber,
                Manufacturer = entity.Manufacturer,
                TestSelection = new TestSelectionDataModel
                {
                    SkipAsFound = entity.TestSelection.SkipAsFound,
                    UseStrokeLength40 = entity.TestSelection.UseStrokeLength40,
                    UseStrokeLength65 = entity.TestSelection.UseStrokeLength65,
                    DigitalPolarizedSensorCalibration = entity.TestSelection.DigitalPolarizedSensorCalibration
                }
            };

            return model;
        }
    }
}
