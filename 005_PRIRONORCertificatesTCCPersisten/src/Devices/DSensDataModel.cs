using System.Collections.Generic;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.DSenses;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Devices
{
    /// <summary>
    /// This class represents the information associated with the calibration of D-Sens device.
    /// </summary>
    public sealed class DSensDataModel : DeviceDataModel
    {
        /// <summary>
        /// Starts empty, never null, unless the property is replaced.
        /// </summary>
        public ReadOnlyCollection<DSensCalibrationDataModel> Tests { get; set; } = new List<DSensCalibrationDataModel>().AsReadOnly();
    }
}
