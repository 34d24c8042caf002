/*
 * Builds the TCC rounding rule set by handing the dependency provider to the RoundingRuleSet base
 * and then registering one rounding rule instance per string key for CoulometerBoard, DSens and
 * BuretteDrive values. The keys are public constants, so code that needs a rule can name it with
 * the same string used at registration. All registration happens in the constructor, so the rules
 * are registered as soon as an instance exists.
 */
using Castle.Windsor;

using PRIRONOR.Certificates.Shared.Domain.Services;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Roundings;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Roundings;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Roundings;


namespace PRIRONOR.Certificates.TCC.Domain.Roundings
{
    public class TccRoundingRuleSet : RoundingRuleSet
    {
        /// <summary>
        /// Each constant is the key passed to RegisterRule below, so changing a value changes the
        /// key its rule is registered under. Code that looks a rule up by the literal string
        /// instead of the constant would then no longer match.
        /// </summary>
        public const string CoulometerBoardCalibrationSystematicErrorValueRuleKey = "CoulometerBoardCalibration-SystematicErrorValue";
        public const string DsensMeasurementRoundingRuleKey = "DSens-Measurement-Rounding-Rule";
        public const string DSensMeanValueRuleKey = "DSens-MeanValue";
        public const string DSensRandomErrorValueRuleKey = "DSens-RandomErrorValue";
        public const string DSensCurrentDmmValueRuleKey = "DSens-CurrentDMMValue";
        public const string DSensPolarizationGainAndOffsetTestResultRuleKey = "DSens-PolarizationGainAndOffsetTestResult";
        public const string DSensMeasurementGainAndOffsetTestResultRuleKey = "DSens-MeasurementGainAndOffsetTestResult";
        public const string DSensMeasurementTestResultRuleKey = "DSens-MeasurementTestResult";
        /// <summary>
        /// These three BuretteDrive keys have no RuleKey suffix, but they are used the same way as
        /// the other constants.
        /// </summary>
        public const string BuretteDriveMeasurement = "BuretteDrive-Measurement";
        public const string BuretteDriveNominalValue = "BuretteDrive-NominalValue";
        public const string BuretteDriveCalculations = "BuretteDrive-Calculations";

        public const string CoulometerBoardCalibrationExpandedUncertaintyValueRuleKey = "CoulometerBoard-Calibration-Expanded-Uncertainty";
        public const string DSensCombinedUncertaintyRuleKey = "DSens-CombinedUncertainty";

        /// <summary>
        /// The base constructor runs before this body, so the base is already set up with the
        /// dependency provider when RegisterRule is called.
        /// </summary>
        public TccRoundingRuleSet(IDependencyProvider dependencyProvider) : base(dependencyProvider)
        {
            // CoulometerBoard specific rounding rules
            RegisterRule(new CoulometerBoardCalibrationSystematicErrorRoundingRule(), CoulometerBoardCalibrationSystematicErrorValueRuleKey);

            // DSens specific rounding rules
            RegisterRule(new DsensMeasurementRoundingRule(), DsensMeasurementRoundingRuleKey);
            RegisterRule(new DSensMeanValueRoundingRule(), DSensMeanValueRuleKey);
            RegisterRule(new DSensRandomErrorValueRoundingRule(), DSensRandomErrorValueRuleKey);
            RegisterRule(new DSensPolarizationGainAndOffsetTestResultRoundingRule(), DSensPolarizationGainAndOffsetTestResultRuleKey);
            RegisterRule(new DSensMeasurementGainAndOffsetTestResultRoundingRule(), DSensMeasurementGainAndOffsetTestResultRuleKey);
            RegisterRule(new DSensMeasurementTestResultRoundingRule(), DSensMeasurementTestResultRuleKey);
            RegisterRule(new DSensCurrentDmmValueRoundingRule(), DSensCurrentDmmValueRuleKey);

            // BuretteDrive specific rounding rule
            RegisterRule(new BuretteDriveMeasurementRoundingRule(), BuretteDriveMeasurement);
            RegisterRule(new BuretteDriveNominalValueRoundingRule(), BuretteDriveNominalValue);
            // The Calculations key is paired with the test result rounding rule, so a lookup under
            // BuretteDriveCalculations gets that rule.
            RegisterRule(new BuretteDriveTestResultRoundingRule(), BuretteDriveCalculations);

            // CoulometerBoard shows a different number of decimal places in the Uncertainty table
            RegisterRule(new CoulometerBoardCalibrationExpandedUncertaintyValueRoundingRule(), CoulometerBoardCalibrationExpandedUncertaintyValueRuleKey);

            // DSens specific rounding rule for combined uncertainty
            RegisterRule(new DSensCombinedUncertaintyRoundingRule(), DSensCombinedUncertaintyRuleKey);
        }
    }
}
