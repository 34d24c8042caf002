/*
 * Copies a burette calibration aggregate into the certificate storage record. It creates the
 * calibration section on first write, then overwrites measurements, calculations and device volume
 * on every call. Measurement groups are converted one by one, carrying their state, weight
 * checkpoint, burette type, readings and per-group statistics. Overall calculations become one
 * nested entry per checkpoint, or null when the aggregate has none. Uncertainties and certified
 * volumes are written only as a pair.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.BuretteCalibration.Extenions;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Extensions;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.BuretteCalibration;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.BuretteCalibration.Mapping
{
    public class BuretteCalibrationWriteMapper : DataModelWriter<CertificateDataModel, BuretteCalibrationAggregate>
    {
        public override void Write(CertificateDataModel source, BuretteCalibrationAggregate aggregate)
        {
            source.ThrowIfNull(nameof(source));
            aggregate.ThrowIfNull(nameof(aggregate));

            // Creates the section only when it is absent, so an existing one is updated in place.
            // Fields not assigned below, such as earlier uncertainty values, survive.
            source.BuretteCalibration ??= new BuretteCalibrationDataModel();

            source.BuretteCalibration.Measurements = MapToMeasurements(aggregate.MeasurementGroups);
            // When GetValueOrDefault yields null, MapToCalculations returns null and the stored
            // Calculations becomes null.
            source.BuretteCalibration.Calculations = MapToCalculations(aggregate.Calculations.GetValueOrDefault());
            source.BuretteCalibration.DeviceVolume = (int)aggregate.DeviceVolume;
            // Both objects must be present. If only one is, none of the six fields is written, and
            // values from a previous write remain stored.
            if (aggregate.UncertaintyValuePerVolume != null && aggregate.CertifiedVolumes != null)
            {
                source.BuretteCalibration.UncertaintyAt10 = aggregate.UncertaintyValuePerVolume.UncertaintyAt10;
                source.BuretteCalibration.UncertaintyAt50 = aggregate.UncertaintyValuePerVolume.UncertaintyAt50;
                source.BuretteCalibration.UncertaintyAt100 = aggregate.UncertaintyValuePerVolume.UncertaintyAt100;
                source.BuretteCalibration.CertifiedVolumeAt10 = aggregate.CertifiedVolumes.CertifiedVolumeAt10;
                source.BuretteCalibration.CertifiedVolumeAt50 = aggregate.CertifiedVolumes.CertifiedVolumeAt50;
                source.BuretteCalibration.CertifiedVolumeAt100 = aggregate.CertifiedVolumes.CertifiedVolumeAt100;
            }
        }

        /// <summary>
        /// Produces one storage group per domain group, in the same order. A group's Calculations
        /// may be null, but its Measurements list is always a list, empty when the source has none.
        /// </summary>
        private static IReadOnlyCollection<BuretteCalibrationMeasurementsGroupDataModel> MapToMeasurements(IReadOnlyCollection<BuretteMeasurementsGroup> groups)
        {
            return groups.Select(group => new BuretteCalibrationMeasurementsGroupDataModel
            {
                State = group.State.ToDataModel(),

                WeightAt = group.WeightAt.ToDataModel(),
                Type = group.Type.ToDataModel(),
                Measurements = Map(group.Measurements),

                Calculations = Map(group.Calculations.GetValueOrDefault())
            }).ToReadOnlyCollection();
        }

        /// <summary>
        /// Per-group statistics: null in gives null out, otherwise the mean and standard deviation
        /// are converted with their ToDataModel.
        /// </summary>
        private static BuretteMeasurementsCalculationsDataModel? Map(BuretteMeasurementsGroupCalculations? calculations)
        {
            if (calculations == null)
            {
                return null;
            }
            return new BuretteMeasurementsCalculationsDataModel
            {
                Mean = calculations.Mean.ToDataModel(),
                StandardDeviation = calculations.StandardDeviation.ToDataModel()
            };
        }

        /// <summary>
        /// A null sequence yields an empty read-only list, so both branches return a list. Each
        /// reading keeps its Index, and a reading without a Value is stored with a null Value
        /// because the null-conditional call skips conversion.
        /// </summary>
        private static ReadOnlyCollection<BuretteCalibrationMeasurementDataModel>? Map(IEnumerable<BuretteMeasurement>? measurements)
        {
            if (measurements == null)
            {
                return new List<BuretteCalibrationMeasurementDataModel>().AsReadOnly();
            }
            return measurements.Select(measurement => new BuretteCalibrationMeasurementDataModel
            {
                Index = measurement.Index,
                Value = measurement.Value?.ToDataModel()
            }).ToReadOnlyCollection();
        }

        private static BuretteCalibrationCalculationsDataModel? MapToCalculations(BuretteCalibrationCalculations? calculations)
        {
            // Converts one checkpoint's results. The series-burette intermediate normalized values
            // are copied as they are, the quantities are converted with ToDataModel, and both
            // error blocks go through MapError.
            BuretteCalibrationCalculationDataModel? MapWeightAtCalculations(BuretteCalibrationCalculation weightAtCalculation)
            {
                return new BuretteCalibrationCalculationDataModel
                {
                    IntermediateNormalizedValuesSeriesBurette = weightAtCalculation.IntermediateNormalizedValuesSeriesBurette,
                    WeightAt = weightAtCalculation.WeightAt.ToDataModel(),
                    VolumeTested = weightAtCalculation.VolumeTested.ToDataModel(),
                    DispensedVolume = weightAtCalculation.DispensedVolume.ToDataModel(),
                    MeanNormalized = weightAtCalculation.MeanNormalized.ToDataModel(),
                    SystematicError = MapError(weightAtCalculation.SystematicError),
                    RandomError = MapError(weightAtCalculation.RandomError),
                    Uncertainty = weightAtCalculation.Uncertainty.ToDataModel()
                };
            }

            // Converts the Error, MPE and Result of one error block.
            BuretteCalibrationCalculationErrorDataModel? MapError(BuretteCalibrationCalculationError error)
            {
                return new BuretteCalibrationCalculationErrorDataModel
                {
                    Error = error.Error.ToDataModel(),
                    MPE = error.MPE.ToDataModel(),
                    Result = error.Result.ToDataModel()
                };
            }

            // Checked after the local functions are declared. With no calculations, neither helper
            // runs and null is returned.
            if (calculations == null)
            {
                return null;
            }
            // All three checkpoints are filled: WeightAt10, WeightAt50 and WeightAt100.
            return new BuretteCalibrationCalculationsDataModel
            {
                WeightAt10 = MapWeightAtCalculations(calculations.WeightAt10),
                WeightAt50 = MapWeightAtCalculations(calculations.WeightAt50),
                WeightAt100 = MapWeightAtCalculations(calculations.WeightAt100)
            };
        }
    }
}
