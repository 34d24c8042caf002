namespace PRIRONOR.Certificates.TCC.Persistence.Models.Devices
{
    /// <summary>
    /// This class represents the test selection options of D-Sens calibration.
    /// </summary>
    public sealed class TestSelectionDataModel
    {
        /// <summary>
        /// Test options; more than one can be set at a time.
        /// </summary>
        public bool SkipAsFound { get; set; }
        public bool UseStrokeLength40 { get; set; }
        public bool UseStrokeLength65 { get; set; }
        public bool DigitalPolarizedSensorCalibration { get; set; }
    }
}
