/*
 * One recorded reading of a repeatability test point: its id, optional indication, timestamp and
 * the source the value came from.
 */
using System;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;

public class RepeatabilityTestReadingDto
{
    public TestReadingId ReadingId { get; init; }

    public RangedNumeric? Indication { get; init; }

    public DateTimeOffset TimeStamp { get; init; }

    public ValueSource ValueSource { get; init; }
}
