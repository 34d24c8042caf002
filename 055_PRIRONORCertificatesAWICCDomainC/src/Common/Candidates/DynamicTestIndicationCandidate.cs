/*
 * Mutable input shape for a dynamic test indication: a plain decimal value with position,
 * confirmation flag and timestamp.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;

public class DynamicTestIndicationCandidate
{
    public Guid Id { get; set; }
    public decimal Value { get; set; }
    public int Position { get; set; }
    public bool Confirmed { get; set; }
    public DateTimeOffset Timestamp { get; set; }
}
