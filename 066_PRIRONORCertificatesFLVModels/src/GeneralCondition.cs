/*
 * Three-step condition grade: Good 0, Acceptable 1, Poor 2.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
   
    public enum GeneralCondition
    {
        Good = 0,
        Acceptable,
        Poor
    }
}
