/*
 * Each TestTypes bit equals 1 << the matching TestType, so Linearity, which is 2, gives 4;
 * TestType has no None value.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

[System.Flags]
public enum TestTypes {
    None = 0,
    Repeatability = 1 << 0,
    Eccentricity = 1 << 1,
    Linearity = 1 << 2,
    Sensitivity = 1 << 3
}

public enum TestType {
    Repeatability,
    Eccentricity,
    Linearity,
    Sensitivity
}
