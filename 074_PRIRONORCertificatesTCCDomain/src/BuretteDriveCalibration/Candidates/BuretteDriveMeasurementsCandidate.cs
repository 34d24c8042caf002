/*
 * Wraps a read-only collection of measurement candidates as one record.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;

public record BuretteDriveMeasurementsCandidate(
    IReadOnlyCollection<BuretteDriveMeasurementCandidate> Items);
