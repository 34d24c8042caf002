/*
 * Builds the burette calibration results for the categories WeightAt10, WeightAt50 and WeightAt100
 * from one candidate. For each category it takes the reference burette group and the series
 * burette group from the candidate's measurement groups. It also takes that category's certified
 * volume and reference uncertainty and passes them, together with the device volume, to
 * BuretteCalibrationCalculation.Create. The three results are combined, and their validation
 * failures are merged into one state with ValidationStateBuilder.Flatten. The object is built only
 * if all three categories succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects
{
    public class BuretteCalibrationCalculations : ValueObject
    {
        /// <summary>
        /// Create calls this constructor only from Map, after all three calculations have
        /// succeeded; the ThrowIfNull guards cover any other caller.
        /// </summary>
        private BuretteCalibrationCalculations(
            BuretteCalibrationCalculation weightAt10,
            BuretteCalibrationCalculation weightAt50,
            BuretteCalibrationCalculation weightAt100)
        {
            WeightAt10 = weightAt10.ThrowIfNull(nameof(weightAt10));
            WeightAt50 = weightAt50.ThrowIfNull(nameof(weightAt50));
            WeightAt100 = weightAt100.ThrowIfNull(nameof(weightAt100));
        }

        public BuretteCalibrationCalculation WeightAt10 { get; }
        public BuretteCalibrationCalculation WeightAt50 { get; }
        public BuretteCalibrationCalculation WeightAt100 { get; }

        /// <summary>
        /// All three category calculations are built eagerly before Combine runs, so one category
        /// failing does not stop the other two from being validated. A missing or duplicate
        /// measurement group throws from GetMeasurementGroup rather than producing a validation
        /// error. The order of the Map parameters follows the order of the Combine calls.
        /// </summary>
        internal static Result<BuretteCalibrationCalculations, IValidationState>
            Create(BuretteCalibrationCalculationsCandidate candidate) =>
            CreateWeightAt10Calculation(candidate)
                .Combine(CreateWeightAt50Calculation(candidate), ValidationStateBuilder.Flatten)
                .Combine(CreateWeightAt100Calculation(candidate), ValidationStateBuilder.Flatten)
                .Map((weightAt10, weightAt50, weightAt100) =>
                    new BuretteCalibrationCalculations(weightAt10, weightAt50, weightAt100));

        /// <summary>
        /// The three category builders differ only in the category they pass; each picks its
        /// reference group by RefBurette and its series group by SeriesBurette.
        /// </summary>
        private static Result<BuretteCalibrationCalculation, IValidationState>
            CreateWeightAt10Calculation(BuretteCalibrationCalculationsCandidate candidate) =>
            CreateCalculation(candidate.UncertaintyValuePerVolume,
                BuretteCalibrationCategory.WeightAt10,
                candidate.CertifiedVolumes,
                candidate.DeviceVolume,
                GetMeasurementGroup(candidate.MeasurementsGroups,
                    BuretteCalibrationCategory.WeightAt10,
                    BuretteCalibrationType.RefBurette),
                GetMeasurementGroup(candidate.MeasurementsGroups,
                    BuretteCalibrationCategory.WeightAt10,
                    BuretteCalibrationType.SeriesBurette));

        private static Result<BuretteCalibrationCalculation, IValidationState>
            CreateWeightAt50Calculation(BuretteCalibrationCalculationsCandidate candidate) =>
            CreateCalculation(candidate.UncertaintyValuePerVolume,
                BuretteCalibrationCategory.WeightAt50,
                candidate.CertifiedVolumes,
                candidate.DeviceVolume,
                GetMeasurementGroup(candidate.MeasurementsGroups,
                    BuretteCalibrationCategory.WeightAt50,
                    BuretteCalibrationType.RefBurette),
                GetMeasurementGroup(candidate.MeasurementsGroups,
                    BuretteCalibrationCategory.WeightAt50,
                    BuretteCalibrationType.SeriesBurette));

        private static Result<BuretteCalibrationCalculation, IValidationState>
            CreateWeightAt100Calculation(BuretteCalibrationCalculationsCandidate candidate) =>
            CreateCalculation(candidate.UncertaintyValuePerVolume,
                BuretteCalibrationCategory.WeightAt100,
                candidate.CertifiedVolumes,
                candidate.DeviceVolume,
                GetMeasurementGroup(candidate.MeasurementsGroups,
                    BuretteCalibrationCategory.WeightAt100,
                    BuretteCalibrationType.RefBurette),
                GetMeasurementGroup(candidate.MeasurementsGroups,
                    BuretteCalibrationCategory.WeightAt100,
                    BuretteCalibrationType.SeriesBurette));

        /// <summary>
        /// Single throws InvalidOperationException when no group matches the category and type, or
        /// when more than one does. Each of the six category/type pairs must therefore appear
        /// exactly once, and any other groups are ignored.
        /// </summary>
        private static BuretteMeasurementsGroup GetMeasurementGroup(IReadOnlyCollection<BuretteMeasurementsGroup> MeasurementsGroups, BuretteCalibrationCategory weightAt, BuretteCalibrationType type) =>
            MeasurementsGroups.Single(measurement => 
                Equals(measurement.WeightAt, weightAt)
                && Equals(measurement.Type, type));

        /// <summary>
        /// The reference uncertainty is passed first and the certified volume second. Both decimals
        /// come from the same category, so swapping them would compile and give wrong results
        /// silently.
        /// </summary>
        private static Result<BuretteCalibrationCalculation, IValidationState> 
            CreateCalculation(UncertaintyValuePerVolume uncertaintyValuePerVolume, 
                              BuretteCalibrationCategory category, 
                              CertifiedVolumes certifiedVolumes,
                              BuretteVolume deviceVolume,
                              BuretteMeasurementsGroup referenceBurette,
                              BuretteMeasurementsGroup seriesBurette) =>
            BuretteCalibrationCalculation.Create(new BuretteCalibrationCalculationCandidate(
                GetReferenceBuretteUncertaintyAt(category, uncertaintyValuePerVolume),
                GetCertifiedVolume(category, certifiedVolumes),
                deviceVolume,
                referenceBurette,
                seriesBurette,
                category));

        /// <summary>
        /// Only the three categories used in this class are mapped; any other category value throws
        /// NotImplementedException.
        /// </summary>
        private static decimal GetCertifiedVolume(BuretteCalibrationCategory category, CertifiedVolumes certifiedVolumes)
        {
            return category switch
            {
                BuretteCalibrationCategory.WeightAt10 => certifiedVolumes.CertifiedVolumeAt10,
                BuretteCalibrationCategory.WeightAt50 => certifiedVolumes.CertifiedVolumeAt50,
                BuretteCalibrationCategory.WeightAt100 => certifiedVolumes.CertifiedVolumeAt100,
                _ => throw new NotImplementedException()
            };
        }

        /// <summary>
        /// This mirrors GetCertifiedVolume: the same three categories are mapped, and any other
        /// value throws.
        /// </summary>
        private static decimal GetReferenceBuretteUncertaintyAt(BuretteCalibrationCategory weightAt, UncertaintyValuePerVolume uncertaintyValuePerVolume) =>
            weightAt switch
            {
                BuretteCalibrationCategory.WeightAt10 => uncertaintyValuePerVolume.UncertaintyAt10,
                BuretteCalibrationCategory.WeightAt50 => uncertaintyValuePerVolume.UncertaintyAt50,
                BuretteCalibrationCategory.WeightAt100 => uncertaintyValuePerVolume.UncertaintyAt100,
                _ => throw new NotImplementedException()
            };

        /// <summary>
        /// Equality compares the three calculations in a fixed order, so two results are equal only
        /// when each category matches the same category in the other.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return WeightAt10;
            yield return WeightAt50;
            yield return WeightAt100;
        }
    }
}
