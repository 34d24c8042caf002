using System.Collections.Generic;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests.CoulometerBoards
{
    /// <summary>
    /// This class represents the information associated with the calibration of a C-Board.
    /// </summary>
    public sealed class CoulometerBoardCalibrationDataModel : CalibrationDataModel
    {
        /// <summary>
        /// This collection and Calculations have no default and are null until they are assigned.
        /// </summary>
        public IReadOnlyCollection<CoulometerBoardCalibrationElectricCurrentSetDataModel> EletricCurrentSets { get; set; }

        /// <summary>
        /// Holds one entry per electric current, matched to a current set through ElectricCurrent.
        /// </summary>
        public IReadOnlyCollection<CoulometerBoardCalibrationElectricCurrentSetCalculationDataModel> Calculations { get; set; }
    }
}
