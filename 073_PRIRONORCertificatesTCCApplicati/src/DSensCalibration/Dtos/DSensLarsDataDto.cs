/*
 * Nested immutable records: component software versions, then entries that each pair a
 * polarization value with separate read-only multimeter and sensor measurement collections.
 */
using System.Collections.Generic;


namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;

public record DSensLarsDataDto(DSensComponentInfoDto Info,
    IReadOnlyCollection<DSensLarsPolarizationDto> Polarizations);

public record DSensComponentInfoDto(string SoftwareVersion, string TitratorSoftwareVersion);

public record DSensLarsPolarizationDto(decimal PolarizationValue,
    IReadOnlyCollection<DSensLarsMeasurementDto> DmmMeasurements,
    IReadOnlyCollection<DSensLarsMeasurementDto> SensorMeasurements);
