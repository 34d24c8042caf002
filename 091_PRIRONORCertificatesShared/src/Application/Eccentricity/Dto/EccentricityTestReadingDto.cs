/*
 * Immutable snapshot of a single eccentricity test reading, where every value except the
 * identifier may be missing.
 */
using System;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;

public record EccentricityTestReadingDto
{
    /// <summary>
    /// The null! initializer only silences the nullable warning, so whoever creates the record must
    /// set ReadingId.
    /// </summary>
    public TestReadingId ReadingId { get; init; } = null!;

    public RangedNumeric? Indication { get; init; }

    public Numeric? Deviation { get; init; }

    public DateTimeOffset? TimeStamp { get; init; }

    public ValueSource Source { get; init; }
}
