/*
 * Holds the computed figures for one coulometer-board electric current: the mean, the systematic
 * and random errors each beside its limit and result, and the expanded uncertainty.
 * ElectricCurrent matches the same field on the measurement sets and is the only link between the
 * two lists in CoulometerBoardCalibrationDataModel.
 */
namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests.CoulometerBoards
{
    /// <summary>
    /// This class represents all the calculations for an specific electric current.
    /// </summary>
    public sealed class CoulometerBoardCalibrationElectricCurrentSetCalculationDataModel
    {
        public int ElectricCurrent { get; set; }
        public NumericDataModel Mean { get; set; }

        public NumericDataModel SystematicError { get; set; }
        public NumericDataModel SystematicErrorMPE { get; set; }
        /// <summary>
        /// These result enums have no StringEnumConverter, unlike the other test models, so default
        /// settings write them as numbers.
        /// </summary>
        public TestResultDataModel SystematicErrorTestResult { get; set; }

        public NumericDataModel RandomError { get; set; }
        public NumericDataModel RandomErrorMPE { get; set; }
        public TestResultDataModel RandomErrorTestResult { get; set; }

        public NumericDataModel ExpandedUncertainty { get; set; }
    }
}
