using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests.BuretteDrives
{
    /// <summary>
    /// This class represents the information associated with the calibration data of a burette drive.
    /// </summary>
    public sealed class BuretteDriveCalibrationDataModel : CalibrationDataModel
    {
        /// <summary>
        /// All three members start as non-null empty objects, so readers do not need null checks by
        /// default.
        /// </summary>
        public BuretteDriveTestSetupDataModel TestSetup { get; set; } = new BuretteDriveTestSetupDataModel();
        /// <summary>
        /// Holds the readings for every stroke; each one carries its own NominalValue.
        /// </summary>
        public ReadOnlyCollection<BuretteDriveMeasurementDataModel> Measurements { get; set; } = new List<BuretteDriveMeasurementDataModel>().AsReadOnly();
        public BuretteDriveCalculationsDataModel Calculations { get; set; } = new BuretteDriveCalculationsDataModel();
    }
}
