/*
 * Immutable record of one measurement repetition; only Value may be null.
 */
using System;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;

    public record DSensMeasurementCandidate(long RepetitionIndex, decimal? Value, DateTimeOffset Created);
