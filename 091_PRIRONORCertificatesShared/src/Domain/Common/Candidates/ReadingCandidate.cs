/*
 * Records for a proposed reading value, layered by inheritance: an optional ranged value, then a
 * test reading id, then source and change reason.
 */
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

public record ReadingCandidate
{
    public RangedNumeric? Value { get; set; }
}

public record TestReadingCandidate : ReadingCandidate
{
    /// <summary>
    /// null! only quiets the nullable warning, so ReadingId stays null unless an object initializer
    /// sets it.
    /// </summary>
    public TestReadingId ReadingId { get; init; } = null!;
}

public record AuditableTestReadingCandidate : TestReadingCandidate
{
    public ValueSource Source { get; set; }
    public ValueChangeReason Reason { get; set; }
}
