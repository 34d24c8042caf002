using System;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.ACC.Models
{
    /// <summary>
    /// Device data for accredited certificates, with range-aware readability lookups.
    /// </summary>
    public interface IAccDevice : ICertificateWeighingDevice
    {
        CalibrationWeightSetType? AsFoundWeightsTypeUsedForCalibration { get; set; }
        CalibrationWeightSetType? AsLeftWeightsTypeUsedForCalibration { get; set; }
        NumberDisplay HighResolutionValue { get; set; }
        string InstrumentTypeCode { get; set; }
        bool IsGenericModel { get; set; }
        /// <summary>
        /// Relates to the Max minus n times d option in the specification data.
        /// </summary>
        bool IsMaxNMinusD { get; set; }
        string Location { get; set; }
        PreTest PreTestSettings { get; set; }
        /// <summary>
        /// Partial calibration can lower the usable maximum capacity; see GetMaxCapacity.
        /// </summary>
        PartialCalibration UsePartialCalibration { get; set; }

        /// <summary>
        /// Derived value, excluded from XML.
        /// </summary>
        [XmlIgnore]
        bool IsMetricDevice { get; }
        /// <summary>
        /// Pass true to get the full capacity whatever partial calibration is set.
        /// </summary>
        double GetMaxCapacity(bool ignorePartialCalibration);

        /// <summary>
        /// If the load/tare is supplied, this method gets the appropriate stable range.
        /// </summary>
        double GetReadability(Range range, bool ignoreOverride);
        /// <summary>
        /// If a load is supplied, this method gets the appropriate stable range.
        /// </summary>
        double GetReadability(double load, bool ignoreOverride);
        /// <summary>
        /// This method gets appropriate stable range based on load and tare.
        /// </summary>
        double GetReadability(double load, double tare, bool ignoreOverride);
        /// <summary>
        /// Gets the d value using the provided range option.
        /// </summary>
        double GetReadability(RangeOption option, bool ignoreOverride);
        /// <summary>
        /// Verification value at the given load.
        /// </summary>
        double GetVerification(double load);
    }
}
