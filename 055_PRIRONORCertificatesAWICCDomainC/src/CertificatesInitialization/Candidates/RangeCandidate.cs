/*
 * A mutable record holding one numbered range. Its decimal values are nullable, so each may stay
 * unset, and instances compare by value.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;

public record RangeCandidate
{
    public int Number { get; set; }
    
    public decimal? Capacity { get; set; }
    
    public decimal? D { get; set; }
    
    public decimal? E { get; set; }
    
    public decimal? HighResolutionValue { get; set; }
}
