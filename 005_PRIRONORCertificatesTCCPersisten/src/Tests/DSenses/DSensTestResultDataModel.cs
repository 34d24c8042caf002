namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests.DSenses
{
    /// <summary>
    /// This class represents the results of a test of a D-Sens device.
    /// </summary>
    public sealed class DSensTestResultDataModel
    {
        /// <summary>
        /// Error, limit and uncertainty are all rounded values that may be null until calculated.
        /// </summary>
        public NumericDataModel Error { get; set; }
        public NumericDataModel Limit { get; set; }
        public NumericDataModel CombinedUncertainty { get; set; }

        /// <summary>
        /// Unlike the other result enums, this one has no converter attribute, so it is written as
        /// a number.
        /// </summary>
        public TestResultDataModel Result { get; set; }
    }
}
