using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects.Calculations;
using System;
using System.Linq;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Extensions;
/// <summary>
/// DSens map extensions.
/// </summary>
public static class DSensMapExtensions
{
    /// <summary>
    /// Converts DSens calibration aggregate into Polarizations DTO.
    /// </summary>
    /// <param name="aggregate">Domain model.</param>
    public static DSensPolarizationsDto ToDTO(this DSensCalibrationAggregate aggregate)
    {
        if (aggregate == null)
        {
            throw new ArgumentNullException(nameof(aggregate));
        }

        // Polarizations is enumerated without a null check, so the aggregate must always supply a
        // collection; each entry must be non-null or ToDTO throws.
        var polarizationDTO = aggregate.Polarizations.Select(p => p.ToDTO()).ToList();
        // Test results are optional: a null value stays null in the DTO instead of throwing.
        var testResultsDTO = aggregate.TestResults?.ToDTO();

        return new DSensPolarizationsDto(polarizationDTO, testResultsDTO);
    }

    /// <summary>
    /// Extension method translating polarization <see cref="DSensPolarization"/> value object to <see cref="DSensPolarizationDto"/>.
    /// </summary>
    /// <param name="polarization">Domain model value object.</param>
    public static DSensPolarizationDto ToDTO(this DSensPolarization polarization)
    {
        if (polarization == null)
        {
            throw new ArgumentNullException(nameof(polarization));
        }

        // DMM and Sensor are required here, since their ToDTO throws on null, while Calculations
        // may be absent and maps to null.
        var dmmDto = polarization.DMM.ToDTO();
        var sensorDto = polarization.Sensor.ToDTO();
        var polarizationValue = polarization.PolarizationValue;
        var calculationsDto = polarization.Calculations?.ToDTO();

        return new DSensPolarizationDto(dmmDto, sensorDto, polarizationValue, calculationsDto);
    }

    /// <summary>
    /// Extension method translating polarization calculations <see cref="DSensPolarizationCalculations"/> value object to
    /// <see cref="DSensPolarizationCalculationsDto"/>.
    /// </summary>
    /// <param name="calculations">Domain model value object.</param>
    public static DSensPolarizationCalculationsDto ToDTO(this DSensPolarizationCalculations calculations)
    {
        if (calculations == null)
        {
            throw new ArgumentNullException(nameof(calculations));
        }

        // Only formatted strings leave the domain, so the display shows values exactly as the
        // value objects format them.
        return new DSensPolarizationCalculationsDto(
            calculations.CalculatedCurrentValueDVM.FormattedValue,
            calculations.DMM.ToDTO(),
            calculations.Sensor.ToDTO());
    }

    /// <summary>
    /// Extension method translating measurements calculations <see cref="DSensMeasurementsCalculations"/> value object to
    /// <see cref="DSensMeasurementsCalculationsDto"/>.
    /// </summary>
    /// <param name="calculations">Domain model value object.</param>
    public static DSensMeasurementsCalculationsDto ToDTO(this DSensMeasurementsCalculations calculations)
    {
        if (calculations == null)
        {
            throw new ArgumentNullException(nameof(calculations));
        }

        return new DSensMeasurementsCalculationsDto(
            calculations.Mean.FormattedValue,
            calculations.RandomError.FormattedValue);
    }

    /// <summary>
    /// Extension method translating measurements collection <see cref="DSensMeasurements"/> value object to
    /// <see cref="DSensMeasurementsDto"/>.
    /// </summary>
    /// <param name="measurements">Domain model value object.</param>
    public static DSensMeasurementsDto ToDTO(this DSensMeasurements measurements)
    {
        if (measurements == null)
        {
            throw new ArgumentNullException(nameof(measurements));
        }

        return new DSensMeasurementsDto(
            measurements.Measurements.Select(m => m.ToDTO()).ToList());
    }

    /// <summary>
    /// Extension method translating measurement <see cref="DSensMeasurement"/> value object to
    /// <see cref="DSensMeasurementDto"/>.
    /// </summary>
    /// <param name="measurement">Domain model value object.</param>
    public static DSensMeasurementDto ToDTO(this DSensMeasurement measurement)
    {
        if (measurement == null)
        {
            throw new ArgumentNullException(nameof(measurement));
        }

        // A measurement without a value keeps its repetition index and maps to a null display
        // string.
        return new DSensMeasurementDto(
            measurement.RepetitionIndex,
            measurement.Value?.FormattedValue);
    }

    /// <summary>
    /// Extension method translating test results <see cref="DSensTestResults"/> value object to
    /// <see cref="DSensTestResultsDto"/>.
    /// </summary>
    /// <param name="testResults">Domain model value object.</param>
    public static DSensTestResultsDto ToDTO(this DSensTestResults testResults)
    {
        if (testResults == null)
        {
            throw new ArgumentNullException(nameof(testResults));
        }

        // All four test results are required; any missing one throws ArgumentNullException from
        // the nested ToDTO.
        return new DSensTestResultsDto(
            testResults.PolarizationGainTestResult.ToDTO(),
            testResults.PolarizationOffsetTestResult.ToDTO(),
            testResults.MeasurementGainTestResult.ToDTO(),
            testResults.MeasurementOffsetTestResult.ToDTO());
    }

    /// <summary>
    /// Extension method translating test result <see cref="DSensTestResult"/> value object to
    /// <see cref="DSensTestResultDto"/>.
    /// </summary>
    /// <param name="testResult">Domain model value object.</param>
    public static DSensTestResultDto ToDTO(this DSensTestResult testResult)
    {
        if (testResult == null)
        {
            throw new ArgumentNullException(nameof(testResult));
        }

        return new DSensTestResultDto(
            testResult.Error.FormattedValue,
            testResult.Limit.FormattedValue,
            testResult.CombinedUncertainty.FormattedValue,
            testResult.Result
        );
    }
}
