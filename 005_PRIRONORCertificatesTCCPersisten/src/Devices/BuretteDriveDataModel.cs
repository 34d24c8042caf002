using System.Collections.Generic;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.BuretteDrives;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Devices
{
    /// <summary>
    /// This class represents the information associated with the calibrations of a burette drive.
    /// </summary>
    public sealed class BuretteDriveDataModel : DeviceDataModel
    {
        /// <summary>
        /// Starts empty, never null, unless the property is replaced.
        /// </summary>
        public ReadOnlyCollection<BuretteDriveCalibrationDataModel> Tests { get; set; } = new List<BuretteDriveCalibrationDataModel>().AsReadOnly();
    }
}
