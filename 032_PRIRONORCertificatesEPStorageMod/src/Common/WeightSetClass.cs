/*
 * Weight classes from several systems; E1 is 0, the default.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

public enum WeightSetClass {
    E1,
    E2,
    F1,
    F2,
    M1,
    M1_2,
    M2,
    M2_3,
    M3,
    Astm0,
    Astm1,
    Astm2,
    Astm3,
    Astm4,
    Astm5,
    Astm6,
    Astm7,
    NistF
}
