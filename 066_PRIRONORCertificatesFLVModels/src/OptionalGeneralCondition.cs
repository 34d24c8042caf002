/*
 * Same grades as GeneralCondition, plus Na as value 3.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
   
    public enum OptionalGeneralCondition
    {
        Good = 0,
        Acceptable,
        Poor,
        Na
    }
}
