/*
 * Turns a validated set of three DSens polarization measurements into four pass/fail results:
 * polarization gain, polarization offset, measurement gain and measurement offset.
 * DSensTestResults.Create validates the candidate through the specification factory, then builds
 * the combined uncertainties from the positive, zero and negative points. Next it computes each
 * result's error and limit from DMM and sensor means. Every value passes through the rounding
 * service before it is stored. Each DSensTestResult derives its verdict from its own error and
 * limit, and both classes compare by value.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects.Calculations
{
    /// <summary>
    /// One test outcome: the measured error, its allowed limit and the combined uncertainty
    /// reported next to them.
    /// </summary>
    public sealed class DSensTestResult : ValueObject
    {
        private DSensTestResult()
        {

        }

        public Numeric Error { get; init; }
        public Numeric Limit { get; init; }
        public Numeric CombinedUncertainty { get; init; }
        /// <summary>
        /// Computed on every read rather than stored, so it always matches Error and Limit. It is
        /// also left out of the equality components.
        /// </summary>
        public TestResult Result => GetTestResult();

        /// <summary>
        /// Creation never fails; the Result wrapper only lets it join the Combine chain in
        /// DSensTestResults.Create.
        /// </summary>
        internal static Result<DSensTestResult, IValidationState> Create(
            Numeric error, Numeric limit, Numeric combinedUncertainty) =>
            CSharpFunctionalExtensions.Result.Success<DSensTestResult, IValidationState>(new DSensTestResult
            {
                Error = error,
                Limit = limit,
                CombinedUncertainty = combinedUncertainty
            });

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Error;
            yield return Limit;
            yield return CombinedUncertainty;
        }

        /// <summary>
        /// Passes when the error's magnitude is within the limit, inclusive: error -0.003 with
        /// limit 0.005 passes. CombinedUncertainty has no effect on the verdict.
        /// </summary>
        private TestResult GetTestResult() => Math.Abs(Error) <= Limit ? TestResult.Passed : TestResult.Failed;
    }

    public class DSensTestResults : ValueObject
    {
        /// <summary>
        /// The gain constants are fractions multiplied by a measured span. The measurement offset
        /// constant is used directly as an absolute limit.
        /// </summary>
        private const decimal PolarizationVoltageGainPermissibleError = 0.005m;
        private const decimal PolarizationVoltageOffsetPermissibleError = 1m;
        private const decimal MeasurementGainPermissibleError = 0.005m;
        private const decimal MeasurementOffsetPermissibleError = 0.12m;

        private DSensTestResults()
        {

        }

        public DSensTestResult PolarizationGainTestResult { get; init; }
        public DSensTestResult PolarizationOffsetTestResult { get; init; }
        public DSensTestResult MeasurementGainTestResult { get; init; }
        public DSensTestResult MeasurementOffsetTestResult { get; init; }

        /// <exception cref="ArgumentNullException">If candidate is null.</exception>
        internal static Result<DSensTestResults, IValidationState> Create(DSensTestResultsCandidate candidate, DSensTestSetupCandidate dSensTestSetupCandidate, IDSensRoundingService roundingService, ISpecificationFactory specFactory)
        {
            // These guards run before any validation, so missing dependencies surface as
            // exceptions rather than as validation errors.
            candidate.ThrowIfNull(nameof(candidate));
            roundingService.ThrowIfNull(nameof(roundingService));
            specFactory.ThrowIfNull(nameof(specFactory));

            // A failed specification short-circuits the chain, so nothing below runs on an invalid
            // candidate.
            return specFactory
                .IsSatisfiedBy(candidate)
                .Bind(_ =>
                {
                    // The position in Polarizations sets the role: element 0 is the positive
                    // point, 1 the zero point and 2 the negative point. Reordering the collection
                    // swaps the gain and offset inputs.
                    var positivePol = candidate.Polarizations.ElementAt(0);
                    var zeroValuedPol = candidate.Polarizations.ElementAt(1);
                    var negativePol = candidate.Polarizations.ElementAt(2);

                    // A failure in the uncertainty calculation also stops the chain before any
                    // test result is built.
                    return
                        DSensCombinedUncertaintyCalculations.Create(positivePol, zeroValuedPol, negativePol, dSensTestSetupCandidate)
                            .Bind(calcs =>
                            {
                                // Each Combine joins one more result, with Flatten merging their
                                // error states. Map receives the four values in the order they
                                // were combined, which fixes which property each one fills.
                                return
                                    CalculatePolarizationGainValues(positivePol, negativePol, calcs, roundingService)
                                        .Combine(CalculatePolarizationOffSetValues(zeroValuedPol, calcs, roundingService),
                                            Flatten)
                                        .Combine(CalculateMeasurementGainValues(positivePol, negativePol, calcs, roundingService),
                                            Flatten)
                                        .Combine(CalculateMeasurementOffsetValues(zeroValuedPol, calcs, roundingService),
                                            Flatten)
                                        .Map((polGain, polOffset, measurGain, measurOffSet) => new DSensTestResults
                                        {
                                            PolarizationGainTestResult = polGain,
                                            PolarizationOffsetTestResult = polOffset,
                                            MeasurementGainTestResult = measurGain,
                                            MeasurementOffsetTestResult = measurOffSet

                                        });
                            });
                });

        }

        private static Result<DSensTestResult, IValidationState> CalculatePolarizationGainValues(
            DSensPolarization positivePol, DSensPolarization negativePol, DSensCombinedUncertaintyCalculations uncertaintyCalculations, IDSensRoundingService roundingService)
        {
            // The error is the measured DMM span minus the nominal span, and the limit is 0.5 % of
            // the nominal span. For example, points +10 and -10 give a delta of 20; measured means
            // of 10.02 and -9.99 give an error of 0.01 against a limit of 0.1, so the test passes.
            // If the positive value is not above the negative one, the limit is zero or negative.
            var deltaDvm = positivePol.PolarizationValue - negativePol.PolarizationValue;
            var error = (positivePol.Calculations.DMM.Mean.OriginalValue -
                       negativePol.Calculations.DMM.Mean.OriginalValue) - deltaDvm;
            var limit = deltaDvm * PolarizationVoltageGainPermissibleError;
            return DSensTestResult.Create(
                 error.ToNumeric(roundingService.RoundPolarizationGainAndOffsetTestResultValue),
                 limit.ToNumeric(roundingService.RoundPolarizationGainAndOffsetTestResultValue),
                 uncertaintyCalculations.PolarizationGainCombinedUncertaintyValue.ToNumeric(roundingService.RoundCombinedUncertaintyValue));
        }
        private static Result<DSensTestResult, IValidationState> CalculatePolarizationOffSetValues(
            DSensPolarization zeroValuedPol, DSensCombinedUncertaintyCalculations uncertaintyCalculations, IDSensRoundingService roundingService)
        {
            // At the zero point the DMM mean itself is the error, checked against a fixed limit of
            // 1. For example, a mean of 0.4 passes.
            var error = zeroValuedPol.Calculations.DMM.Mean.OriginalValue.ToNumeric(roundingService.RoundPolarizationGainAndOffsetTestResultValue);
            var limit = decimal.One.ToNumeric(roundingService.RoundPolarizationGainAndOffsetTestResultValue);
            var combinedUncertainty = uncertaintyCalculations.PolarizationOffsetCombinedUncertaintyValue.ToNumeric(roundingService.RoundCombinedUncertaintyValue);

            return DSensTestResult.Create(error, limit, combinedUncertainty);

        }
        private static Result<DSensTestResult, IValidationState> CalculateMeasurementGainValues(
            DSensPolarization positivePol, DSensPolarization negativePol, DSensCombinedUncertaintyCalculations uncertaintyCalculations, IDSensRoundingService roundingService)
        {
            // The reference span is the difference between the currents derived from the DMM, not
            // the nominal setpoints. For example, currents 5 and -5 give a span of 10; sensor
            // means of 5.03 and -4.99 give an error of 0.02 against a limit of 0.05, so the test
            // passes.
            var deltaIDvm = positivePol.Calculations.CalculatedCurrentValueDVM.OriginalValue -
                            negativePol.Calculations.CalculatedCurrentValueDVM.OriginalValue;
            var error = (positivePol.Calculations.Sensor.Mean.OriginalValue -
                        negativePol.Calculations.Sensor.Mean.OriginalValue) - deltaIDvm;
            var limit = deltaIDvm * MeasurementGainPermissibleError;
            return DSensTestResult.Create(
                 error.ToNumeric(roundingService.RoundMeasurementGainAndOffsetTestResultValue),
                 limit.ToNumeric(roundingService.RoundMeasurementGainAndOffsetTestResultValue),
                 uncertaintyCalculations.MeasurementGainCombinedUncertaintyValue.ToNumeric(roundingService.RoundCombinedUncertaintyValue));
        }
        private static Result<DSensTestResult, IValidationState> CalculateMeasurementOffsetValues(
            DSensPolarization zeroValuedPol, DSensCombinedUncertaintyCalculations uncertaintyCalculations, IDSensRoundingService roundingService)
        {
            // The sensor reading is compared with the DMM-derived current at the zero point. For
            // example, 0.05 - 0.01 = 0.04 is within the fixed 0.12 limit.
            var error = (zeroValuedPol.Calculations.Sensor.Mean.OriginalValue - zeroValuedPol.Calculations.CalculatedCurrentValueDVM.OriginalValue)
                .ToNumeric(roundingService.RoundMeasurementGainAndOffsetTestResultValue);
            var limit = MeasurementOffsetPermissibleError.ToNumeric(roundingService.RoundMeasurementGainAndOffsetTestResultValue);
            var combinedUncertainty = uncertaintyCalculations.MeasurementOffsetCombinedUncertaintyValue.ToNumeric(roundingService.RoundCombinedUncertaintyValue);

            return DSensTestResult.Create(error, limit, combinedUncertainty);
        }

        /// <summary>
        /// Equality covers all four results, and each of those compares by its error, limit and
        /// uncertainty.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return PolarizationGainTestResult;
            yield return PolarizationOffsetTestResult;
            yield return MeasurementGainTestResult;
            yield return MeasurementOffsetTestResult;
        }
    }

}
