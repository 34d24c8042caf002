/*
 * Holds a two-way answer; Yes is 0, so default(YesNo) reads Yes, not No.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    public enum YesNo
    {
        Yes,
        No
    }
}
