/*
 * Holds a decimal polarization value with its unit of measure; record equality compares both.
 */
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;

public sealed record DSensCalibrationContextCandidate(decimal PolarizationValue, DSensUnitOfMeasure UnitOfMeasure);
