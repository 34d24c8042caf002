/*
 * Works out the measurement uncertainty of a scale at one test load during calibration. Eight
 * components, u1 to u8, are each computed by their own value object from the test load, conveyor,
 * device, eccentricity and repeatability results and the injected services. They are then
 * combined, and a coverage factor k is chosen from the effective degrees of freedom. The expanded
 * uncertainty is formed from these and then adjusted using the D-value from u1. The resulting
 * value object keeps every intermediate result, identified by load position, lane and conveyor,
 * and compares by all of them.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Common.Models;
using CertificateDevice = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Entities.CertificateDevice;
using PRIRONOR.Certificates.Common.Processes;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects
{
    public class UncertaintyAtCalibration : ValueObject
    {
        /// <summary>
        /// The steps run in a fixed order because each later stage uses earlier ones. The combined
        /// value needs all eight components, and k needs the combined value and u4. The calculated
        /// expanded value needs both, and the final expanded value needs u1's D-value. The finished
        /// object is returned as a successful Result through implicit conversion.
        /// </summary>
        internal static Result<UncertaintyAtCalibration, IValidationState> Calculate(
            int laneNumber,
            Conveyor conveyor,
            TestLoad testLoad,
            CertificateDevice device,
            StaticEccentricityTest eccentricity,
            IReadOnlyCollection<StaticRepeatabilityTest> repeatability,
            IAwiccHighResolutionService highResolutionService,
            bool adjustmentsMade,
            IAwiccProjectSettings awiccProjectSettings,
            IChangeInApparentMassProcess changeInApparentMass,
            IConvectionCorrection convectionCorrection,
            IWeightConversionService weightConversion,
            IDegreeOfFreedomKFactorProcess kFactorProcess,
            IAirBouyancyConfig airBouyancyConfig)
        {
            // Calculate each uncertainty component
            var u1 = RoundingErrorOfIndicationAtLoad.CalculateU1(
                testLoad,
                conveyor,
                highResolutionService);

            // u2 does not take the test load; it is worked out from the conveyor and the
            // high-resolution service alone.
            var u2 = RoundingErrorOfNoLoadIndication.CalculateU2(
                conveyor,
                highResolutionService);

            // u3 comes from the eccentricity test result for this test load.
            var u3 = ErrorDueToOffCenterPosition.CalculateU3(testLoad, eccentricity);

            // Each repeatability test is reduced to its range number and unrounded standard
            // deviation. A null collection gives a null map, and two tests with the same range
            // number make ToDictionary throw.
            var u4 = ErrorDueToRepeatability.CalculateU4(
                conveyor,
                testLoad,
                repeatability?.ToDictionary(x => x.Id.RangeNo,
                    x => x.Results.UnroundedStandardDeviation));

            // u5 comes from the test load alone, from its total maximum permissible error.
            var u5 = UncertaintyDueToReferenceMass.CalculateU5(testLoad);

            // u6 needs the device's temperature range, whether adjustments were made, and the air
            // buoyancy class configuration.
            var u6 = CorrectionForAirBuoyancy.CalculateU6(testLoad, device.TemperatureRange, adjustmentsMade, airBouyancyConfig);

            var u7 = CorrectionForDriftOfWeights.CalculateU7(testLoad, awiccProjectSettings);

            // u8 uses the device's mass unit with the weight conversion service, alongside the
            // convection and apparent-mass services and the project settings.
            var u8 = CorrectionForConvection.CalculateU8(
                testLoad,
                changeInApparentMass,
                convectionCorrection,
                awiccProjectSettings,
                device.UnitsOfMeasure.MassUnitOfMeasure,
                weightConversion);

            // Create the combined uncertainty
            var combinedUncertainty = Common
                .UncertaintyCombined.CreateAtCalibration(u1, u2, u3, u4, u5, u6, u7, u8);

            // Calculate K-value for coverage probability
            var kValue = CalculateKValue(
                conveyor,
                testLoad,
                repeatability,
                combinedUncertainty,
                u4,
                kFactorProcess);

            // Create the calculated expanded uncertainty using the calculation precision
            var calculatedExpandedUncertainty = Common
                .UncertaintyCalculatedExpanded.CreateForStatic(combinedUncertainty, kValue, CalculationPrecision);

            // Get the D-value from u1 (RoundingErrorOfIndicationAtLoad)
            var dValue = u1.DValue;

            // Create the expanded uncertainty based on D-value
            var expandedUncertainty = Common
                .UncertaintyExpanded.CreateFromDValue(calculatedExpandedUncertainty, dValue);

            // Only the test load's position, the lane and the conveyor number identify where the
            // result belongs; the remaining arguments are the computed values.
            return new UncertaintyAtCalibration(
                testLoad.LoadPosition,
                laneNumber,
                conveyor.Number,
                u1,
                u2,
                u3,
                u4,
                u5,
                u6,
                u7,
                u8,
                combinedUncertainty,
                calculatedExpandedUncertainty,
                expandedUncertainty);
        }

        /// <summary>
        /// Calculates the k-value for coverage probability based on degrees of freedom
        /// </summary>
        private static decimal CalculateKValue(
            Conveyor conveyor,
            TestLoad testLoad,
            IEnumerable<StaticRepeatabilityTest> repTests,
            Common.UncertaintyCombined uncertaintyCombined,
            ErrorDueToRepeatability stdDev,
            IDegreeOfFreedomKFactorProcess kFactor)
        {
            // Find the applicable range for the test load
            var range = conveyor.Ranges.GetValueRange((decimal)testLoad.Value);

            // Get the number of indications in the range for degrees of freedom calculation
            var numberOfIndications = repTests
                .FirstOrDefault(x => x.Id.RangeNo == range.Id.Value).Execution.Indications.Count;

            // Calculate degrees of freedom using Welch-Satterthwaite formula
            var freedomDegrees = CalculateWelchSatterthwaiteFormula(
                    uncertaintyCombined, (decimal)stdDev.Value, numberOfIndications)
                .GetValueOrDefault(double.PositiveInfinity);

            // Get k-value for the degrees of freedom
            decimal kValue = (decimal)kFactor.GetKFactor(freedomDegrees);

            // k is chosen for the conveyor range that contains the test load, using the indication
            // count of that range's repeatability test. When the Welch-Satterthwaite step gives no
            // value, positive infinity is passed as the degrees of freedom, so the k-factor
            // process is asked for k at unlimited degrees of freedom. The double it returns is
            // cast to decimal.
            return kValue;
        }

        /// <summary>
        /// Calculates the degrees of freedom using the Welch-Satterthwaite formula
        /// </summary>
        private static double? CalculateWelchSatterthwaiteFormula(
            Common.UncertaintyCombined uncertaintyCombined,
            decimal standardDeviation,
            int numberOfReadings)
        {
            // The degrees of freedom of the repeatability readings are one fewer than their count;
            // for example, 5 readings give 4. A null return sends k to infinite degrees of
            // freedom, which happens for a single reading, for ten or more readings, or for a zero
            // standard deviation.
            var newFreedomDegrees = numberOfReadings - 1;

            // If the number of measurements is less than 10, means a small sample size,
            // and standard uncertainty is greater than 0,
            // Then, it needs to perform corrections on the combined uncertainty (uses Welch-Satterthwaite formula)
            if (newFreedomDegrees == 0 || numberOfReadings >= 10 || standardDeviation == decimal.Zero)
                return null;

            // The effective degrees of freedom are uc^4 divided by (s^4 / ν), using the rounded
            // combined value. Example: uc = 0.02, s = 0.01 and 5 readings (ν = 4) give 1.6e-7 /
            // 2.5e-9 = 64.
            var numerator = Math.Pow((double)uncertaintyCombined.Value.RoundedValue, 4);
            var denominator = Math.Pow((double)standardDeviation, 4) / newFreedomDegrees;
            var result = numerator / denominator;
            // Flooring keeps the degrees of freedom whole and never rounds them up; for example,
            // 64.7 becomes 64.
            return Math.Floor(result);
        }

        public int LoadPosition { get; }

        public int LaneNumber { get; }

        public int ConveyorNumber { get; }

        public RoundingErrorOfIndicationAtLoad RoundingErrorOfIndicationAtLoad { get; }

        public RoundingErrorOfNoLoadIndication RoundingErrorOfNoLoadIndication { get; }

        public ErrorDueToOffCenterPosition ErrorDueToOffCenterPosition { get; }

        public ErrorDueToRepeatability ErrorDueToRepeatability { get; }

        public UncertaintyDueToReferenceMass UncertaintyDueToReferenceMass { get; }

        public CorrectionForAirBuoyancy CorrectionForAirBuoyancy { get; }

        public CorrectionForDriftOfWeights CorrectionForDriftOfWeights { get; }

        public CorrectionForConvection CorrectionForConvection { get; }

        public Common.UncertaintyCombined CombinedUncertainty { get; }

        public Common.UncertaintyCalculatedExpanded CalculatedExpandedUncertainty { get; }

        public Common.UncertaintyExpanded ExpandedUncertainty { get; }

        public UncertaintyAtCalibration(
            int loadPosition,
            int laneNumber,
            int conveyorNumber,
            RoundingErrorOfIndicationAtLoad roundingErrorOfIndicationAtLoad,
            RoundingErrorOfNoLoadIndication roundingErrorOfNoLoadIndication,
            ErrorDueToOffCenterPosition errorDueToOffCenterPosition,
            ErrorDueToRepeatability errorDueToRepeatability,
            UncertaintyDueToReferenceMass uncertaintyDueToReferenceMass,
            CorrectionForAirBuoyancy correctionForAirBuoyancy,
            CorrectionForDriftOfWeights correctionForDriftOfWeights,
            CorrectionForConvection correctionForConvection,
            Common.UncertaintyCombined combinedUncertainty,
            Common.UncertaintyCalculatedExpanded calculatedExpandedUncertainty,
            Common.UncertaintyExpanded expandedUncertainty)
        {
            // Every component and derived uncertainty must be present, and a null one throws
            // ArgumentNullException; the three integer identifiers need no check.
            RoundingErrorOfIndicationAtLoad = roundingErrorOfIndicationAtLoad ?? throw new ArgumentNullException(nameof(roundingErrorOfIndicationAtLoad));
            RoundingErrorOfNoLoadIndication = roundingErrorOfNoLoadIndication ?? throw new ArgumentNullException(nameof(roundingErrorOfNoLoadIndication));
            ErrorDueToOffCenterPosition = errorDueToOffCenterPosition ?? throw new ArgumentNullException(nameof(errorDueToOffCenterPosition));
            ErrorDueToRepeatability = errorDueToRepeatability ?? throw new ArgumentNullException(nameof(errorDueToRepeatability));
            UncertaintyDueToReferenceMass = uncertaintyDueToReferenceMass ?? throw new ArgumentNullException(nameof(uncertaintyDueToReferenceMass));
            CorrectionForAirBuoyancy = correctionForAirBuoyancy ?? throw new ArgumentNullException(nameof(correctionForAirBuoyancy));
            CorrectionForDriftOfWeights = correctionForDriftOfWeights ?? throw new ArgumentNullException(nameof(correctionForDriftOfWeights));
            CorrectionForConvection = correctionForConvection ?? throw new ArgumentNullException(nameof(correctionForConvection));
            CombinedUncertainty = combinedUncertainty ?? throw new ArgumentNullException(nameof(combinedUncertainty));
            CalculatedExpandedUncertainty = calculatedExpandedUncertainty ?? throw new ArgumentNullException(nameof(calculatedExpandedUncertainty));
            ExpandedUncertainty = expandedUncertainty ?? throw new ArgumentNullException(nameof(expandedUncertainty));
            LoadPosition = loadPosition;
            LaneNumber = laneNumber;
            ConveyorNumber = conveyorNumber;
        }

        /// <summary>
        /// Used as the precision of the calculated expanded uncertainty here and of u5's stored
        /// value.
        /// </summary>
        public const int CalculationPrecision = 16; // Applies for all uncertainty components.

        /// <summary>
        /// Equality covers the three identifiers and all eleven stored values, so two results match
        /// only when position, lane, conveyor and every component and derived uncertainty agree.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return LoadPosition;
            yield return LaneNumber;
            yield return ConveyorNumber;
            yield return RoundingErrorOfIndicationAtLoad;
            yield return RoundingErrorOfNoLoadIndication;
            yield return ErrorDueToOffCenterPosition;
            yield return ErrorDueToRepeatability;
            yield return UncertaintyDueToReferenceMass;
            yield return CorrectionForAirBuoyancy;
            yield return CorrectionForDriftOfWeights;
            yield return CorrectionForConvection;
            yield return CombinedUncertainty;
            yield return CalculatedExpandedUncertainty;
            yield return ExpandedUncertainty;
        }
    }
}
