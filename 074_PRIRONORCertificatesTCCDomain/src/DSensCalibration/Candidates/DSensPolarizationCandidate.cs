/*
 * Ties one polarization value to separate read-only collections of Dmm and sensor measurement
 * candidates.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;

public record DSensPolarizationCandidate(
    PolarizationValueCandidate PolarizationValue,
    IReadOnlyCollection<DSensMeasurementCandidate> DmmMeasurements,
    IReadOnlyCollection<DSensMeasurementCandidate> SensorMeasurements
);
