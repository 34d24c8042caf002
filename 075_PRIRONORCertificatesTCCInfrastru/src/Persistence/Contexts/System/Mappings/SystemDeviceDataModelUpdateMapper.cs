/*
 * Copies a system device's test selection back onto the matching stored device in a certificate.
 * The sensor and burette drive lists are searched together by device id, and only the four test
 * selection flags are overwritten.
 */
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.System.Mappings
{
    using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
    using PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using global::System;
    using global::System.Linq;
    using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

    /// <summary>
    /// Maps a system aggregate to system data model
    /// </summary>
    public class SystemDeviceDataModelUpdateMapper : DataModelWriter<CertificateDataModel, SystemDevice>
    {
        /// <inheritdoc />
        public override void Write(CertificateDataModel certData, SystemDevice aggregate)
        {
            var devices = certData.Devices.DSenses.Union<DeviceDataModel>(certData.Devices.BuretteDrives);
            // The first device with a matching id is used; if no device matches, the write stops
            // with an InvalidOperationException and nothing is changed.
            var dataModel = devices.FirstOrDefault(device => device.DeviceId == aggregate.DeviceId.Value) ?? throw new InvalidOperationException($"Could not update cert data. Device id {aggregate.DeviceId.Value} not found.");

            // Only the test selection is written; identity fields such as the serial number stay
            // as stored.
            UpdateDataModel(dataModel, aggregate.TestSelection);
        }

        /// <summary>
        /// The flags are written onto the stored device's existing TestSelection object rather than
        /// onto a new one.
        /// </summary>
        private static void UpdateDataModel(DeviceDataModel dataModel, SystemDeviceTestSelection testSelection)
        {
            testSelection.ThrowIfNull(nameof(testSelection));
            dataModel.TestSelection.SkipAsFound = testSelection.SkipAsFound;
            dataModel.TestSelection.UseStrokeLength40 = testSelection.UseStrokeLength40;
            dataModel.TestSelection.UseStrokeLength65 = testSelection.UseStrokeLength65;
            dataModel.TestSelection.DigitalPolarizedSensorCalibration = testSelection.DigitalPolarizedSensorCalibration;
        }
    }
}
