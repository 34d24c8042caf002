/*
 * Flattens a burette drive calibration aggregate into a measurements DTO with one entry per
 * stroke. Measurement items are grouped by stroke, and each group collects the rounded values of
 * its repetitions. The group's stroke value then chooses which of the aggregate's For10, For50 or
 * For100 nominal stroke calculations supply its test results.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.TypeMapping;
using System;
using System.Linq;
using BuretteDriveCalibrationAggregate = PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Aggregates.BuretteDriveCalibrationAggregate;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Mappings
{
    public class BuretteDriveCalibrationToDtoMapper :
        ITypeMapper<BuretteDriveCalibrationAggregate,
            Dtos.BuretteDriveMeasurementsDto>
    {
        public Dtos.BuretteDriveMeasurementsDto Map(BuretteDriveCalibrationAggregate source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Grouping on the anonymous key compares index, value and percentage by value, so
            // repetitions of the same stroke fall into one group. The group's nominal value is the
            // smallest among its repetitions, and a repetition without a numeric value gets a null
            // rounded value.
            return new Dtos.BuretteDriveMeasurementsDto(
                source
                    .Measurements
                    .Items
                    .GroupBy(i => new { i.StrokeIndex, i.StrokeValue, i.StrokePercentage })
                    .Select(group => new Dtos.BuretteDriveMeasurementDto(
                        group.Key.StrokePercentage,
                        group.Min(i => i.NominalValue),
                        group
                            .Select(m => new Dtos.BuretteDriveStrokeRepetitionDto(
                                m.RepetitionIndex,
                                m.NumericValue?.RoundedValue))
                            .ToReadOnlyCollection(),
                        ResolveTestResults(group.Key.StrokeValue, source.Calculations)))
                .ToReadOnlyCollection());
        }

        public Dtos.BuretteDriveMeasurementsDto Map(
            BuretteDriveCalibrationAggregate source,
            Dtos.BuretteDriveMeasurementsDto initial)
        {
            throw new NotSupportedException();
        }

        private static Dtos.BuretteDriveTestResultDto ResolveTestResults(
            decimal stroke,
            Domain.BuretteDriveCalibration.ValueObjects.BuretteDriveCalculations calculations)
        {
            // Compares the stroke against each nominal stroke in turn. A stroke that matches none
            // of the three yields a null result, while a match whose calculations are missing
            // yields an all-default result.
            return Domain.BuretteDriveCalibration.ValueObjects.NominalStroke.For10.Value == stroke
                ? Map(calculations?.Stroke10)
                : Domain.BuretteDriveCalibration.ValueObjects.NominalStroke.For50.Value == stroke
                    ? Map(calculations?.Stroke50)
                    : Domain.BuretteDriveCalibration.ValueObjects.NominalStroke.For100.Value == stroke
                        ? Map(calculations?.Stroke100)
                        : null;
        }

        private static Dtos.BuretteDriveTestResultDto Map(Domain.BuretteDriveCalibration.ValueObjects.BuretteDriveStrokeCalculations calculations)
        {
            // Null stroke calculations, including those reached through a null calculations
            // object, map to a result whose six fields are all default.
            return calculations == null
                ? MapDefault()
                : new Dtos.BuretteDriveTestResultDto(
                    calculations.Mean,
                    calculations.RandomError,
                    calculations.SystematicError,
                    calculations.Uncertainty,
                    calculations.RandomErrorResult,
                    calculations.SystematicErrorResult);
        }

        private static Dtos.BuretteDriveTestResultDto MapDefault()
        {
            return new Dtos.BuretteDriveTestResultDto(default, default,
                default, default,
                default, default);
        }
    }
}
