/*
 * Records a coulometer board calibration as six fixed electric current sets, each holding ten
 * indexed measurement values. Create fills the sets with default values built from no candidates.
 * SetCalibrationData checks the incoming candidate against the specification factory, rebuilds
 * Measurements from it, and then computes per-set calculations from the calculation and rounding
 * services. SetIsSuccess is then passed to ValidationStateBuilder.Finally, and it derives
 * TestResult and IsCalibrationCompleted from whatever Calculations holds at that point.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.ValueObjects.Calculations;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration
{
    public sealed class CoulometerBoardCalibrationAggregate : TccAggregateRoot<DeviceTestId>
    {
        private readonly ICoulometerBoardCalibrationMeasurementsCalculationService _calculationService;
        private readonly ISpecificationFactory _specificationFactory;
        private readonly IRoundingService _roundingService;

        /// <summary>
        /// True unless there are exactly six sets and none of them reports itself partial, so any
        /// count other than six counts as partial.
        /// </summary>
        private bool IsPartial =>
            Measurements.Count == 6 ? Measurements.Any(m => m.IsPartial) : true;

        public TestResult TestResult { get; private set; }

        public bool IsCalibrationCompleted { get; private set; }

        public string SerialNumber { get; private set; }

        /// <summary>
        /// Starts empty; Create replaces it with the six default sets.
        /// </summary>
        public IReadOnlyCollection<CoulometerBoardCalibrationElectricCurrentSet> Measurements { get; private set; } =
            Array.Empty<CoulometerBoardCalibrationElectricCurrentSet>();

        public IReadOnlyCollection<CoulometerBoardCalibrationElectricCurrentSetCalculation> Calculations { get; private set; } =
            Array.Empty<CoulometerBoardCalibrationElectricCurrentSetCalculation>();

        private CoulometerBoardCalibrationAggregate(DeviceTestId id,
            ICoulometerBoardCalibrationMeasurementsCalculationService calculationService,
            ISpecificationFactory specificationFactory, IRoundingService roundingService)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            _calculationService =
                calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _specificationFactory =
                specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
            _roundingService =
                roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        }

        /// <summary>
        /// Building the sets from an empty candidate list gives every set ten default values
        /// stamped with the current time. A validation failure from that build comes back through
        /// Check instead of an aggregate.
        /// </summary>
        public static Result<CoulometerBoardCalibrationAggregate, IValidationState> Create(DeviceTestId id,
            ICoulometerBoardCalibrationMeasurementsCalculationService calculationService,
            ISpecificationFactory specificationFactory, IRoundingService roundingService) =>
            ValidationStateBuilder.Pure(new CoulometerBoardCalibrationAggregate(id, calculationService,
                specificationFactory, roundingService))
            .Check(calibration => CreateCurrentSets(Array.Empty<CoulometerBoardCalibrationElectricCurrentSetCandidate>())
                .Tap(defaultCurrentSets => calibration.Measurements = defaultCurrentSets));

        /// <summary>
        /// Measurements is assigned before CreateCalculations runs, because IsPartial reads the
        /// property and not the lambda argument. If the calculation step fails, the new
        /// Measurements stay assigned.
        /// </summary>
        public Result<Unit, IValidationState> SetCalibrationData(CoulometerBoardCalibrationDataCandidate calibrationDataCandidate,
            DigitalMultimeterEntity digitalMultimeterEntity)
        {
            calibrationDataCandidate.ThrowIfNull(nameof(calibrationDataCandidate));
            digitalMultimeterEntity.ThrowIfNull(nameof(digitalMultimeterEntity));

            return ValidationStateBuilder.AsUnit(ValidationStateBuilder.Finally(_specificationFactory.IsSatisfiedBy(calibrationDataCandidate)
                .Bind(_ => CreateCurrentSets(calibrationDataCandidate.ElectricCurrentSets))
                .Tap(measurements => Measurements = measurements)
                .Check(mesurements => CreateCalculations(mesurements, digitalMultimeterEntity)),
                SetIsSuccess));
        }

        private static Result<IReadOnlyCollection<CoulometerBoardCalibrationElectricCurrentSet>, IValidationState>
            CreateCurrentSets(IReadOnlyCollection<CoulometerBoardCalibrationElectricCurrentSetCandidate> candidates)
        {
            candidates.ThrowIfNull(nameof(candidates));

            // The sets are produced in the order GetAvailableEletricCurrentSets returns, and their
            // results are combined by ValidationStateBuilder.Aggregate.
            return ValidationStateBuilder.Aggregate(GetAvailableEletricCurrentSets()
                .Select(electricCurrentSet => CreateCurrentSet(electricCurrentSet, candidates)))
                .Map(currentSets => currentSets.AsReadOnlyCollection());
        }

        private static Result<CoulometerBoardCalibrationElectricCurrentSet, IValidationState> CreateCurrentSet(
            ElectricCurrentSet currentSet, IReadOnlyCollection<CoulometerBoardCalibrationElectricCurrentSetCandidate> candidates)
        {
            // SingleOrDefault throws if two candidates name the same current set. A set with no
            // candidate gives null, and all ten of its slots then get default values.
            var currentCandidate = candidates.SingleOrDefault(c => c.ElectricCurrentSet == currentSet);

            return ValidationStateBuilder.Aggregate(Enumerable.Range(1, 10)
                    .Select(index =>
                    {
                        // Only indices 1 to 10 are looked up, so a candidate value with any other
                        // index is ignored. Two values with the same index make SingleOrDefault
                        // throw. A missing index gets a default value timestamped with
                        // DateTimeOffset.Now.
                        var candidate = currentCandidate
                            ?.Values.SingleOrDefault(c => c.Index == index) ??
                            new CoulometerBoardCalibrationMeasurementCandidate(index, default, DateTimeOffset.Now);

                        return CoulometerBoardCalibrationMeasurementValue.Create(new CoulometerBoardCalibrationMeasurementInternalCandidate(index, Numeric.Create(candidate.Value), candidate.Created));
                    }))
                .Map(measurements => measurements.AsReadOnlyCollection())
                .Bind(measurements => CoulometerBoardCalibrationElectricCurrentSet.Create(currentSet, measurements));
        }

        private Result<Unit, IValidationState> CreateCalculations(
            IReadOnlyCollection<CoulometerBoardCalibrationElectricCurrentSet> measurements, DigitalMultimeterEntity digitalMultimeterEntity)
        {
            // Cleared first, so a partial or failed run leaves no stale calculations, and
            // SetIsSuccess then reports the calibration as not completed.
            Calculations = Array.Empty<CoulometerBoardCalibrationElectricCurrentSetCalculation>();

            // When the data is partial, the method returns a successful unit with no calculations,
            // so incomplete data is stored without an error. Otherwise the measurements must pass
            // the calculations specification before any set is calculated.
            return IsPartial ? ValidationStateBuilder.Pure() :
                ValidationStateBuilder.AsUnit(ValidationStateBuilder.Pure()
                .Check(_ => _specificationFactory.IsSatisfiedBy(new CoulometerBoardCalculationsCandidate(measurements)))
                .Bind(_ => ValidationStateBuilder.Aggregate(measurements.Select(measurement =>
                            CreateCalculation(measurement.ElectricCurrent, measurement.Values, digitalMultimeterEntity)))
                        .Map(collection => collection.AsReadOnlyCollection()))
                .Tap(calculations => Calculations = calculations));
        }

        private Result<CoulometerBoardCalibrationElectricCurrentSetCalculation, IValidationState> CreateCalculation(
            ElectricCurrentSet electricCurrent, IReadOnlyCollection<CoulometerBoardCalibrationMeasurementValue> measurements, DigitalMultimeterEntity digitalMultimeterEntity)
        {
            // The systematic error is derived from the computed mean, while the random error works
            // directly on the raw measurement values.
            var mean = _calculationService.CalculateMean(electricCurrent, measurements);
            var systematicError = _calculationService.CalculateSystematicError(mean, electricCurrent);
            var randomError = _calculationService.CalculateRandomError(electricCurrent, measurements);

            return CoulometerBoardCalibrationElectricCurrentSetCalculation.Create(_roundingService,
                electricCurrent, mean, systematicError, randomError, digitalMultimeterEntity);
        }

        /// <summary>
        /// Passed only when every calculation passes both its random and its systematic error
        /// check. For example, if five sets pass both checks and one fails its random error check,
        /// the result is Failed. With no calculations, TestResult goes back to its default and the
        /// calibration is marked not completed.
        /// </summary>
        private void SetIsSuccess()
        {
            if (Calculations.Count > 0)
            {
                TestResult = Calculations.All(calculation =>
                    calculation.RandomErrorTestResult == TestResult.Passed && calculation.SystematicErrorTestResult == TestResult.Passed)
                    ? TestResult.Passed
                    : TestResult.Failed;
                IsCalibrationCompleted = true;
            }
            else
            {
                TestResult = default;
                IsCalibrationCompleted = false;
            }
        }

        /// <summary>
        /// Gives the fixed order of the six current sets, and this count of six is what IsPartial
        /// checks for.
        /// </summary>
        private static IReadOnlyCollection<ElectricCurrentSet> GetAvailableEletricCurrentSets() =>
            new[]
        {
            ElectricCurrentSet.ElectricCurrent000,
            ElectricCurrentSet.ElectricCurrent050,
            ElectricCurrentSet.ElectricCurrent100,
            ElectricCurrentSet.ElectricCurrent200,
            ElectricCurrentSet.ElectricCurrent300,
            ElectricCurrentSet.ElectricCurrent400
            };
    }
}
