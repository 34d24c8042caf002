/*
 * Converts calibration data between LARS-side DTOs, domain candidates and output DTOs through
 * static extension methods. On the way in, `ToCandidate` on the LARS DTO hands its electric
 * current sets to the private `ToCandidates`, which rebuilds each set and converts its values with
 * the per-measurement `ToCandidate`. On the way out, `ToDto` on the aggregate reuses the per-set
 * `ToDto` for measurements and flattens each calculation into a DTO. `ToLarsConfig` separately
 * builds the LARS configuration from a configuration candidate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.ValueObjects.Calculations;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Mappings;

public static class CoulometerBoardCalibrationMapperExtensions
{
    /// <summary>
    /// Only `ElectricCurrentSets` is read from the DTO; no other member reaches the candidate.
    /// </summary>
    public static CoulometerBoardCalibrationDataCandidate ToCandidate(
        this CoulometerBoardCalibrationLarsDto dto)
    {
        dto.ThrowIfNull(nameof(dto));

        return new CoulometerBoardCalibrationDataCandidate(
            ToCandidates(dto.ElectricCurrentSets));
    }

    /// <summary>
    /// Copies index, value and timestamp one to one, so a null `Value` (an invalid measurement)
    /// stays null in the candidate.
    /// </summary>
    public static CoulometerBoardCalibrationMeasurementCandidate ToCandidate(
        this CoulometerBoardCalibrationMeasurementValueDto dto)
    {
        dto.ThrowIfNull(nameof(dto));

        return new CoulometerBoardCalibrationMeasurementCandidate(
            dto.Index,
            dto.Value,
            dto.Created);
    }

    /// <summary>
    /// A null collection throws at once. A null element throws from inside the projection, under
    /// the name `electricCurrentSet`.
    /// </summary>
    private static IReadOnlyCollection<CoulometerBoardCalibrationElectricCurrentSetCandidate> ToCandidates(
        this IReadOnlyCollection<CoulometerBoardCalibrationElectricCurrentSetDto> electricCurrentSets)
    {
        electricCurrentSets.ThrowIfNull(nameof(electricCurrentSets));

        return electricCurrentSets.Select(electricCurrentSet =>
        {
            electricCurrentSet.ThrowIfNull(nameof(electricCurrentSet));

            return new CoulometerBoardCalibrationElectricCurrentSetCandidate(
                electricCurrentSet.ElectricCurrent,
                electricCurrentSet.Values?.Select(ToCandidate).ToReadOnlyCollection());
        }).AsReadOnlyCollection();
    }

    /// <summary>
    /// Performs the reverse of the per-set candidate conversion, rebuilding measurement DTOs from
    /// the domain values. Unlike `ToCandidates`, it reads `Values` without a null-conditional.
    /// </summary>
    public static CoulometerBoardCalibrationElectricCurrentSetDto ToDto(
        this CoulometerBoardCalibrationElectricCurrentSet measurement)
    {
        measurement.ThrowIfNull(nameof(measurement));

        return new CoulometerBoardCalibrationElectricCurrentSetDto(
            measurement.ElectricCurrent,
            measurement.Values
                .Select(m => new CoulometerBoardCalibrationMeasurementValueDto(
                    m.Index,
                    m.Value,
                    m.Created))
                .ToReadOnlyCollection());
    }

    /// <summary>
    /// Only the serial numbers of the multimeter and the generator interface tester are carried
    /// over, each wrapped in its own LARS config; the test name passes through unchanged.
    /// </summary>
    public static CoulometerBoardCalibrationLarsConfig ToLarsConfig(
        this CoulometerBoardCalibrationLarsConfigCandidate candidate)
    {
        candidate.ThrowIfNull(nameof(candidate));

        return new CoulometerBoardCalibrationLarsConfig(
            candidate.TestName,
            new DigitalMultimeterLarsConfig(candidate.DigitalMultimeter.SerialNumber),
            new GeneratorInterfaceTesterLarsConfig(candidate.GeneratorInterfaceTester.SerialNumber));
    }

    public static CoulometerBoardCalibrationDataDto ToDto(this CoulometerBoardCalibrationAggregate aggregate)
    {
        aggregate.ThrowIfNull(nameof(aggregate));

        // Each measurement set goes through the per-set `ToDto` above.
        var measurements = aggregate.Measurements.Select(ToDto).ToReadOnlyCollection();

        // Every calculation field is copied as is, except `ExpandedUncertainty`, which is reduced
        // to its `RoundedValue`.
        var calculations = aggregate.Calculations
            .Select(calculation => new CoulometerBoardCalibrationCalculationDto(
                calculation.ElectricCurrent,
                calculation.Mean,
                calculation.SystematicError,
                calculation.SystematicErrorMPE,
                calculation.SystematicErrorTestResult,
                calculation.RandomError,
                calculation.RandomErrorMPE,
                calculation.RandomErrorTestResult,
                calculation.ExpandedUncertainty.RoundedValue))
            .ToReadOnlyCollection();

        return new CoulometerBoardCalibrationDataDto(
            measurements,
            new CoulometerBoardCalibrationCalculationsDto(calculations));
    }
}
