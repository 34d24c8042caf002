/*
 * Yes 0, No 1, and Na 2 where the question does not apply.
 */
namespace PRIRONOR.Certificates.FLV.Models
{

    public enum OptionalYesNo
    {
        Yes = 0,
        No,
        Na
    }
}
