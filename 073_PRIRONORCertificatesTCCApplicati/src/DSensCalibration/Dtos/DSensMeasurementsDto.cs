/*
 * Carries measurements, each pairing a repetition index with its displayed value as text.
 */
namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;

public record DSensMeasurementsDto(IReadOnlyCollection<DSensMeasurementDto> Measurements);

public record DSensMeasurementDto(long RepetitionIndex, string DisplayValue);
