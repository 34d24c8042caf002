/*
 * Record grouping a test name, an optional serial number, run options and a micrometer entity as
 * configuration input.
 */
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;

public record BuretteDriveLarsConfigCandidate(
    string TestName,
    string? SerialNumber,
    TestRunOptions RunOptions,
    PRIRONOR.Certificates.TCC.Domain.Equipment.Entities.MicrometerEntity Micrometer);
