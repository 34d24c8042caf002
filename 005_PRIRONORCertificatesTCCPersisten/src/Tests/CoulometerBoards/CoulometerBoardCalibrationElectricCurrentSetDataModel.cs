using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests.CoulometerBoards
{
    /// <summary>
    /// This class represents the information associated with a calibration electric current and the measurements taken.
    /// </summary>
    public sealed class CoulometerBoardCalibrationElectricCurrentSetDataModel
    {
        /// <summary>
        /// Key that links this set to the calculation entry with the same value.
        /// </summary>
        public int ElectricCurrent { get; set; }
        /// <summary>
        /// Starts empty, never null, unless the property is replaced.
        /// </summary>
        public ReadOnlyCollection<CoulometerBoardMeasurementDataModel> Measurements { get; set; } = new List<CoulometerBoardMeasurementDataModel>().AsReadOnly();
    }
}
