/*
 * Copies a device aggregate's software version onto the matching stored device. It searches the
 * D-sense entries first, then the burette drive entries. Matching is by component id, and exactly
 * one entry must match.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;

using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Aggregates;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;

#endregion

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.CoulometerBoard.Mappings
{
    public class SystemDeviceCalibrationDetailsWriteMapper :
        DataModelWriter<CertificateDataModel, SystemDeviceCalibrationDetailsAggregate>
    {
        #region Public members

        public override void Write(CertificateDataModel certData, SystemDeviceCalibrationDetailsAggregate aggregate)
        {
            // Single throws when no device or more than one device carries the component id, so a
            // missing or duplicated id stops the write before any value changes.
            var device = GetDevices(certData).Single(d => d.ComponentId == aggregate.Id.Value);
            device.SoftwareVersion = aggregate.SoftwareVersion;
        }
        #endregion

        #region Private and internal members

        /// <summary>
        /// This is an iterator, so its null check runs only when Single begins enumerating, not
        /// when GetDevices is called.
        /// </summary>
        private static IEnumerable<DeviceDataModel> GetDevices(CertificateDataModel source)
        {
            source.ThrowIfNull(nameof(source));

            foreach (var dSens in source.Devices.DSenses)
            {
                yield return dSens;
            }

            foreach (var buretteDensity in source.Devices.BuretteDrives)
            {
                yield return buretteDensity;
            }
        }

        #endregion
    }
}
