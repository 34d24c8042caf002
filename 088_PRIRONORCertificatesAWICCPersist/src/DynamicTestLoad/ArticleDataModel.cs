/*
 * One article used as a dynamic test load: its identification, nominal weights, dimensions, speed
 * and throughput, the conveyors it runs on, an image and the reference weights it was built from.
 * Most members are plain settable properties. The two pre-test members have private setters marked
 * JsonProperty, so Newtonsoft.Json fills them when reading, while code outside the class cannot
 * assign them.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicTestLoad
{
    using PRIRONOR.Certificates.AWICC.Persistence.Models.Device;

    public sealed class ArticleDataModel
    {
        public int TestLoadNumber { get; set; }

        public string TestLoadId { get; set; }

        public string Name { get; set; }

        public NumericDataModel NominalNetWeight { get; set; }

        public NumericDataModel NominalGrossWeight { get; set; }

        public NumericDataModel NominalTareWeight { get; set; }

        public bool RequiresEccentricityCalibration { get; set; }

        public NumericDataModel TargetThroughput { get; set; }

        public NumericDataModel Speed { get; set; }

        public NumericDataModel CorrectionFactor { get; set; }

        public NumericDataModel Length { get; set; }

        public NumericDataModel Width { get; set; }

        public NumericDataModel Height { get; set; }

        public IEnumerable<int> ConveyorsNumber { get; set; }

        /// <summary>
        /// Newtonsoft.Json writes a byte array as a base64 string.
        /// </summary>
        public byte[] ImageBytes { get; set; }

        public int PercentOfDeviceCapacity { get; set; }

        /// <summary>
        /// The reference weights test load suggested for the package's calibration.
        /// </summary>
        public NumericDataModel ReferenceWeightsTestLoad { get; set; }

        /// <summary>
        /// The reference weights the package's test load was built from.
        /// </summary>
        public IReadOnlyCollection<WeightIdDataModel> WeightIds { get; set; }

        /// <summary>
        /// Private setter, filled back from the file through JsonProperty.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public bool UsedInNAWIPreTest { get; private set; }

        /// <summary>
        /// Nullable, so JSON without this value reads back as null rather than zero.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public decimal? UsedInNAWIPreTestWithGrossWeight { get; private set; }

        public string NonMeasurableSpeedUnit { get; set; }
    }
}
