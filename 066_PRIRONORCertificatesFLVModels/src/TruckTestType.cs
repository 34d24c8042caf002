/*
 * Names two truck test kinds; RollingWeight is 0, the enum's default value.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    public enum TruckTestType
    {
        RollingWeight,
        StaticTest,
    }
}
