/*
 * Records for a proposed test load, layered by inheritance: some add a test id, a tare, or a
 * change reason. Record equality also compares runtime type, so sibling variants never compare
 * equal.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

public record LoadCandidate
{
    public TestLoadDto? TestLoad { get; set; }
}

public record TestLoadCandidate : LoadCandidate
{
    public TestId TestId { get; init; } = null!;
}

public record AuditableTestLoadCandidate : TestLoadCandidate
{
    /// <summary>
    /// The reason defaults to IncorrectLoad, so an unset reason is never the enum's zero value.
    /// </summary>
    public ValueChangeReason Reason { get; set; } = ValueChangeReason.IncorrectLoad;
}

public record TaredLoadCandidate : LoadCandidate
{
    public Numeric? Tare { get; set; }
}

public record AuditableTaredLoadCandidate : TaredLoadCandidate
{
    public ValueChangeReason Reason { get; set; } = ValueChangeReason.IncorrectLoad;
}

public record TaredTestLoadCandidate : TestLoadCandidate
{
    public Numeric? Tare { get; set; }
}

/// <summary>
/// This derives from the auditable test load rather than the tared one, so Tare is declared again
/// here.
/// </summary>
public record AuditableTaredTestLoadCandidate : AuditableTestLoadCandidate
{
    public Numeric? Tare { get; set; }
}
