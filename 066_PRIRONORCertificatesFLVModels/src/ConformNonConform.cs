/*
 * Binary conformity answer: Conform is 0 and NonConform follows as 1.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    
    public enum ConformNonConform
    {
        Conform = 0,
        NonConform
    }
}
