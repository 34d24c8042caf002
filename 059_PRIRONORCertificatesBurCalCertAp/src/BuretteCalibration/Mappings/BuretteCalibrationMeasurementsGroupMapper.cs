/*
 * Converts a domain burette measurements group into its DTO. It copies the state, weight category,
 * type and restart flag, turns each measurement into an index and rounded value, and flattens the
 * optional calculations into a nullable mean and standard deviation. A null source throws before
 * anything is read.
 */
using System.Linq;
using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Mappings;

public class BuretteCalibrationMeasurementsGroupMapper : ITypeMapper<BuretteMeasurementsGroup,
    BuretteCalibrationMeasurementsGroupDto> {
    public BuretteCalibrationMeasurementsGroupDto Map(BuretteMeasurementsGroup source) {
        source.ThrowIfNull(nameof(source));

        return new BuretteCalibrationMeasurementsGroupDto(
            source.State,
            source.WeightAt,
            source.Type,
            source.CanBeRestarted,
            source.Measurements?.Select(Map).ToReadOnlyCollection(),
            Map(source.Calculations)
        );
    }

    /// <summary>
    /// An empty Maybe yields null from GetValueOrDefault, so both mean and standard deviation
    /// become null in the DTO instead of throwing. The wrapper is read once for each of the two
    /// values.
    /// </summary>
    private static BuretteMeasurementsCalculationsDto Map(
        Maybe<BuretteMeasurementsGroupCalculations> calculations) {

        BuretteMeasurementsGroupCalculations? meanCalculations = calculations.GetValueOrDefault();
        Numeric? meanVal = meanCalculations?.Mean;
        decimal? mean = meanVal;
        BuretteMeasurementsGroupCalculations? deviationCalculations = calculations.GetValueOrDefault();
        Numeric? stdDevVal = deviationCalculations?.StandardDeviation;
        decimal? standardDeviation = stdDevVal;
        return new BuretteMeasurementsCalculationsDto(mean, standardDeviation);
    }

    /// <summary>
    /// A measurement with no value maps to a null rounded value but keeps its index.
    /// </summary>
    private static BuretteCalibrationMeasurementDto Map(BuretteMeasurement measurement) {
        return new BuretteCalibrationMeasurementDto(
            measurement.Index,
            measurement.Value?.RoundedValue);
    }
}
