/*
 * A single test kind with implicit values, from Repeatability (0) to Sensitivity (3).
 */
namespace PRIRONOR.Certificates.Shared.Enums
{
    public enum TestType
    {
        Repeatability,
        Eccentricity,
        Linearity,
        Sensitivity
    }
}
