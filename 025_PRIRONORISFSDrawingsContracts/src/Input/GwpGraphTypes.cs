using System.ComponentModel;

namespace PRIRONOR.ISFS.Drawings.Contracts.Input
{
    /// <summary>
    ///  Class for Enumeration of various types of graph.
    ///  The enum values follow the naming convention used in excel config file to define MinimumWeight{platterType}GraphValueMapping element in spreadsheet
    /// </summary>
    public enum GwpGraphTypes
    {
        /// <summary>
        /// None.
        /// </summary>
        None,
        /// <summary>
        /// Pass.
        /// </summary>
        [Description("Pass")]
        Pass,
        /// <summary>
        /// Fail.
        /// </summary>
        [Description("Fail")]
        Fail,
        /// <summary>
        /// Pass but safety factor not met.
        /// </summary>
        [Description("PassButSafteyFactorNotMet")]
        PassButSafteyFactorNotMet,
        /// <summary>
        /// Net weight not specified.
        /// </summary>
        [Description("NetWeightOrToleranceNotSpecified")]
        NetWeightNotSpecified,
        /// <summary>
        /// Tolerance not specified.
        /// </summary>
        [Description("NetWeightOrToleranceNotSpecified")]
        ToleranceNotSpecified,
        /// <summary>
        /// Min weight exceeds max capacity.
        /// </summary>
        [Description("MinWeightExceedsMaxCapacity")]
        MinWeightExceedsMaxCapacity,
        /// <summary>
        /// Safety factor one ffp pass.
        /// </summary>
        [Description("SafetyFactorOneFfpPass")]
        SafetyFactorOneFfpPass,
        /// <summary>
        /// Safety factor one ffp fail.
        /// </summary>
        [Description("SafetyFactorOneFfpFail")]
        SafetyFactorOneFfpFail,
        /// <summary>
        /// Safety factor not one ffp pass.
        /// </summary>
        [Description("SafetyFactorNotOneFfpPass")]
        SafetyFactorNotOneFfpPass,
        /// <summary>
        /// Safety factor not one ffp warning.
        /// </summary>
        [Description("SafetyFactorNotOneFfpWarning")]
        SafetyFactorNotOneFfpWarning,
        /// <summary>
        /// Safety factor not one ffp fail.
        /// </summary>
        [Description("SafetyFactorNotOneFfpFail")]
        SafetyFactorNotOneFfpFail,
        /// <summary>
        /// Safety factor tolerance not specified.
        /// </summary>
        [Description("SafetyFactorToleranceNotSpecified")]
        SafetyFactorToleranceNotSpecified,
        /// <summary>
        /// Smallest net weight not specified safety factor one.
        /// </summary>
        [Description("SmallestNetWeightNotSpecifiedSafetyFactorOne")]
        SmallestNetWeightNotSpecifiedSafetyFactorOne,
        /// <summary>
        /// Smallest net weight not specified safety factor not one.
        /// </summary>
        [Description("SmallestNetWeightNotSpecifiedSafetyFactorNotOne")]
        SmallestNetWeightNotSpecifiedSafetyFactorNotOne,
        /// <summary>
        /// Minimum weight failed, no safety factor given.
        /// </summary>
        [Description("FailNoSafetyFactor")]
        FailNoSafetyFactor,
        /// <summary>
        /// Minimum weight passed, no safety factor given.
        /// </summary>
        [Description("PassNoSafetyFactor")]
        PassNoSafetyFactor,
        /// <summary>
        /// No minimum weight data, no safety factor given.
        /// </summary>
        [Description("NoDataNoSafetyFactor")]
        NoDataNoSafetyFactor,
        /// <summary>
        /// No minimum weight data, safety factor at most one.
        /// </summary>
        [Description("NoDataLessThanEqualToOneSafetyFactor")]
        NoDataLessThanEqualToOneSafetyFactor,
        /// <summary>
        /// No minimum weight data, safety factor above one.
        /// </summary>
        [Description("NoDataGreaterThanOneSafetyFactor")]
        NoDataGreaterThanOneSafetyFactor,
        /// <summary>
        /// Smallest net weight and good weighing practice determined, safety factor at most one.
        /// </summary>
        [Description("SNWAndGwpDetermined")]
        SNWAndGwpDetermined,
        /// <summary>
        /// Smallest net weight and good weighing practice determined, safety factor above one.
        /// </summary>
        [Description("SNWAndGwpDeterminedWithGreaterThanOneSafetyFactor")]
        SNWAndGwpDeterminedWithGreaterThanOneSafetyFactor,
        /// <summary>
        /// Minimum weight passed, safety factor at most one.
        /// </summary>
        [Description("PassLessThanEqualToOneSafetyFactor")]
        PassLessThanEqualToOneSafetyFactor,
        /// <summary>
        /// Minimum weight passed but exceeds the max capacity.
        /// </summary>
        [Description("ExcedesMaxCap")]
        ExcedesMaxCap,
        /// <summary>
        /// Minimum weight failed, safety factor at most one.
        /// </summary>
        [Description("FailLessThanEqualToOneSafetyFactor")]
        FailLessThanEqualToOneSafetyFactor,
        /// <summary>
        /// Minimum weight failed, safety factor above one.
        /// </summary>
        [Description("FailGreaterThanOneSafetyFactor")]
        FailGreaterThanOneSafetyFactor,
        /// <summary>
        /// Minimum weight passed, safety factor above one.
        /// </summary>
        [Description("PassGreaterThanOneSafetyFactor")]
        PassGreaterThanOneSafetyFactor,
        /// <summary>
        /// Smallest net weight not determined (no required accuracy or safety factor).
        /// </summary>
        [Description("SNWNotDetermined")]
        SNWNotDetermined
    }
}
