/*
 * Three kinds of adjustment weight: none (0), built in (1) or external (2).
 */
namespace PRIRONOR.Certificates.Shared.Domain.Device
{
    public enum AdjustmentWeightType
    {
        NoAdjustment = 0,
        BuiltIn,
        External
    }
}
