/*
 * Two-way outcome with no not-applicable choice: Pass 0, Fail 1.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
   
    public enum PassFail
    {
        Pass = 0,
        Fail
    }
}
