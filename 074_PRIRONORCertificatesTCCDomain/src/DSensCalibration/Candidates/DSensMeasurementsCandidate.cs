/*
 * Wraps the polarization candidates in a single read-only collection.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;

public record DSensMeasurementsCandidate(
    IReadOnlyCollection<DSensPolarizationCandidate> Polarizations
);
