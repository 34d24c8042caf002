using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicCalibration
{
    /// <summary>
    /// The dynamic calibration result of one test (package, lane, conveyor, stage); a catchweigher's also keeps
    /// the observed error combined from its repeatability and eccentricity tests.
    /// </summary>
    public sealed class DynamicCalibrationDataModel
    {
        public CertificateTestIdDataModel Id { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel Result { get; set; }

        public DynamicTestObservedErrorDataModel ObservedError { get; set; }
    }
}
