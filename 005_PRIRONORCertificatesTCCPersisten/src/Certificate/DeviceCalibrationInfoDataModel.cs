using System;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Certificate
{
    /// <summary>
    /// This class represents the information details of a calibration of devices
    /// </summary>
    public sealed class DeviceCalibrationInfoDataModel
    {
        /// <summary>
        /// Key that matches a component in Devices.
        /// </summary>
        public Guid ComponentId { get; set; }
        /// <summary>
        /// Null until the matching stage has been certified.
        /// </summary>
        public Nullable<DateTime> AsFoundCertificationDate { get; set; }
        public Nullable<DateTime> AsLeftCertificationDate { get; set; }
    }
}
