/*
 * Pass 0, Fail 1, and Na 2 for a test that does not apply.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    
    public enum OptionalPassFail
    {
        Pass = 0,
        Fail,
        Na
    }
}
