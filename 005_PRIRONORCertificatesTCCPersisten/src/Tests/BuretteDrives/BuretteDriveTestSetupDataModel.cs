namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests.BuretteDrives
{
    /// <summary>
    /// This class represents the test setup options for a burette drive calibration.
    /// </summary>
    public sealed class BuretteDriveTestSetupDataModel
    {
        /// <summary>
        /// Test limits and targets, stored as plain decimals without the exact-scale converter.
        /// </summary>
        public decimal StrokeLength { get; set; }
        public decimal RelativeStroke { get; set; }
        public decimal NominalValue { get; set; }
        public decimal MaxRandomError { get; set; }
        public decimal MaxSystematicError { get; set; }
    }
}
