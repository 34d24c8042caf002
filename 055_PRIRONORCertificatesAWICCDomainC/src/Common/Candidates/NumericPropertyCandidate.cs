/*
 * Optional decimal inputs for a numeric property: a value plus its increment and decrement
 * amounts.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;

public record NumericPropertyCandidate
{
    public decimal? Value { get; set; }
    public decimal? IncrementValue { get; set; }
    public decimal? DecrementValue { get; set; }
}
