/*
 * Specification data for an ACC weighing certificate, extending the common weighing specification
 * with per-test point specifications (eccentricity, error of indication, repeatability,
 * temperature), customer tolerance point specifications, annex and tolerance selections and
 * terminal details. Many names match properties of IAccCertificate, where the numeric ones are
 * held as formatted NumberDisplay values instead of raw nullable doubles.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ACC.Models
{
    /// <summary>
    /// IAccSpecificationData
    /// </summary>
    public interface IAccSpecificationData : IWeighingSpecificationData
    {
        List<ErrorOfIndicationPointSpecification> AdditionalEoiPoints { get; set; }
        ErrorOfIndicationSpecification AdditionalErrorOfIndicationSpecification { get; set; }
        string ContactEmail { get; set; }
        string ContactName { get; set; }
        string ContactPhone { get; set; }
        List<CustomerToleranceEccentricityPointSpecification> CustomerEccentricitySpecs { get; set; }
        List<CustomerToleranceErrorOfIndicationPointSpecification> CustomerErrorOfIndicationSpecs { get; set; }
        List<CustomerToleranceRepeatabilityPointSpecification> CustomerRepeatabilitySpecs { get; set; }
        List<CustomerToleranceTemperaturePointSpecification> CustomerTemperatureSpecs { get; set; }
        DisplayMode DisplayMode { get; set; }
        List<EccentricityTestSpecification> EccentricitySpecs { get; set; }
        List<ErrorOfIndicationTestSpecification> ErrorOfIndicationSpecs { get; set; }
        /// <summary>
        /// Null means no high resolution value was given; IAccDevice holds a property of the same
        /// name as a NumberDisplay.
        /// </summary>
        double? HighResolutionValue { get; set; }
        string MemoNotes { get; set; }
        int NumberOfErrorOfIndicationPoints { get; set; }
        PartialCalibrationSpecfication PartialCalibrationSpec { get; set; }
        PreTestSpecification PreTestSpecification { get; set; }
        RepeatabilitySpecification RepeatabilitySpecification { get; set; }
        List<RepeatabilityTestSpecification> RepeatabilitySpecs { get; set; }
        /// <summary>
        /// Raw numbers that are null when absent; IAccCertificate exposes RequiredWeighingAccuracy,
        /// the safety factors and SmallestNetWeight as NumberDisplay values.
        /// </summary>
        double? RequiredWeighingAccuracy { get; set; }
        double? SafetyFactorAsFound { get; set; }
        double? SafetyFactor { get; set; } // db only, no backend or certificate field currently
        double? SafetyFactorAsLeft { get; set; }
        List<Annex> SelectedAnnexes { get; set; }
        /// <summary>
        /// ToleranceType is a flags enum, so one value can combine several tolerance bits.
        /// </summary>
        ToleranceType SelectedToleranceAnnex { get; set; }
        double? SmallestNetWeight { get; set; }
        /// <summary>
        /// Cannot be null, unlike the nullable numbers around it.
        /// </summary>
        double TemperatureCoefficient { get; set; }
        double TemperatureRange { get; set; }
        List<TemperatureTestSpecification> TemperatureSpecs { get; set; }
        string TemperatureUnitOfMeasure { get; set; }
        string TerminalAssetNumber { get; set; }
        string TerminalModel { get; set; }
        string TerminalSerialNumber { get; set; }
        /// <summary>
        /// The HB44, OIML and SCC flags are spelled in capitals here, unlike IAccCertificate
        /// counterparts such as UseHb44AcceptanceTolerance.
        /// </summary>
        bool UseHB44AcceptanceTolerance { get; set; }
        bool UseHB44MaintenanceTolerance { get; set; }
        bool UseMaxNMinusD { get; set; }
        bool UseOIMLInitialVerificationToleranceType { get; set; }
        bool UseOIMLInServiceToleranceType { get; set; }
        bool UseSCCApprovalTolerance { get; set; }
        bool UseSCCInServiceTolerance { get; set; }
        bool UseSmartCalTest { get; set; }
        bool UseSubstitutionMethod { get; set; }
        bool IsNeutralCertificate { get; set; }
        /// <summary>
        /// Nullable, which gives a third, unset state; IAccCertificate's
        /// UseUnknownSmallestNetWeight is a plain bool.
        /// </summary>
        bool? UseUnknowkSmallestNetWeight { get; set; }
    }
}
