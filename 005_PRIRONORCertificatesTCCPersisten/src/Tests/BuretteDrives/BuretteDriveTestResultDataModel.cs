using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests.BuretteDrives
{
    /// <summary>
    /// This class represents the test calculations associated with a given stroke of a burette drive.
    /// </summary>
    public sealed class BuretteDriveTestResultDataModel
    {
        /// <summary>
        /// All four values may be null until calculated.
        /// </summary>
        public NumericDataModel Mean { get; set; }
        public NumericDataModel SystematicError { get; set; }
        public NumericDataModel RandomError { get; set; }
        public NumericDataModel Uncertainty { get; set; }

        /// <summary>
        /// Written as the enum member name, so renaming a member changes the stored JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel RandomErrorTestResult { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel SystematicErrorTestResult { get; set; }
    }
}
