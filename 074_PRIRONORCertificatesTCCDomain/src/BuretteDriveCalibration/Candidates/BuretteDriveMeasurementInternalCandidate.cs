/*
 * Assembly-internal measurement record that adds stroke and repetition indexes beside the overall
 * index.
 */
using System;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;

internal record BuretteDriveMeasurementInternalCandidate(
    long Index,
    long StrokeIndex,
    long RepetitionIndex,
    decimal? Value,
    decimal? NominalValue,
    DateTimeOffset Created)
;
