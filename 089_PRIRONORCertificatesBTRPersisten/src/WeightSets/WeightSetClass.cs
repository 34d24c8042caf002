/*
 * Accuracy classes for weight sets. The later members continue the numbering after NistF in
 * declared order.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets
{
    public enum WeightSetClass
    {
        E1, E2, F1, F2, M1, M1_2, M2, M2_3, M3, Astm0, Astm1, Astm2, Astm3, Astm4, Astm5, Astm6, Astm7, NistF,

        I,

        II,

        III,

        IIII,

        OIML_M3,

        OIML_M2,

        OIML_M1_2,

        OIML_M1,

        OIML_F2
    }
}
