/*
 * Indexed measurement record where value and nominal are optional and creation time is required.
 */
using System;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;

public record BuretteDriveMeasurementCandidate(
    long Index,
    decimal? Value,
    decimal? NominalValue,
    DateTimeOffset Created)
{
}
