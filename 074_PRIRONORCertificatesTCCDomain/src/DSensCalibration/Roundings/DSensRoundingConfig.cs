/*
 * Pairs a decimal polarization value with a DSens unit of measure.
 */
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Roundings;

public record DSensRoundingConfig(decimal PolarizationValue, DSensUnitOfMeasure Uom);
