/*
 * Carries DSens test results as a read-only collection of polarization value objects, compared by
 * value as a record.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates
{
    public record DSensTestResultsCandidate(IReadOnlyCollection<DSensPolarization> Polarizations);
}
